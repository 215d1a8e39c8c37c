// Stand-in for the A* Pathfinding Project's Seeker (global, as in 3.x): a path asked for is answered on the next frame
// through the callback with a straight path; a new request cancels the one still pending.
using Pathfinding;
using UnityEngine;

public class Seeker : MonoBehaviour
{
    private Path _path;
    private OnPathDelegate _callback;

    public bool IsDone()
    {
        return _path == null;
    }

    public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback, int graphMask)
    {
        return StartPath(ABPath.Construct(start, end), callback, graphMask);
    }

    public Path StartPath(Path p, OnPathDelegate callback, int graphMask)
    {
        _path = p;
        _callback = callback;
        return p;
    }

    private void Update()
    {
        if (_path == null)
        {
            return;
        }
        var p = _path;
        var callback = _callback;
        _path = null;
        p.Complete(callback);
    }
}
