// Stand-in for the A* Pathfinding Project's AstarPath (global): there is no graph, so Scan and graph updates do nothing,
// GetNearest returns the point itself and a path started here is answered on the next frame with a straight line.
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    private static readonly List<Path> _queue = new List<Path>();

    public bool IsAnyGraphUpdatesQueued
    {
        get { return false; }
    }

    public static void StartPath(Path p)
    {
        _queue.Add(p);
    }

    public void Scan()
    {
    }

    public NNInfo GetNearest(Vector3 position, NNConstraint constraint, GraphNode hint)
    {
        return new NNInfo { clampedPosition = position };
    }

    private void Awake()
    {
        active = this;
    }

    private void OnDestroy()
    {
        if (active == this)
        {
            active = null;
        }
    }

    private void Update()
    {
        var paths = _queue.ToArray();
        _queue.Clear();
        foreach (var p in paths)
        {
            p.Complete(p.callback);
        }
    }
}
