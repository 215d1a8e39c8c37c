// Stand-in for the A* Pathfinding Project's path types (namespace Pathfinding): every path is the straight line from
// its start to its end. A random path walks searchLength world units in a random direction, a flee path away from the
// point to avoid.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public abstract class Path
    {
        private static uint _nextPathId;

        public readonly uint pathID = ++_nextPathId;
        public OnPathDelegate callback;
        /// <summary>
        /// error stays false and errorLog stays empty on every path here, unlike the A* Pathfinding
        /// Project, which sets both when no route is found.
        /// </summary>
        public bool error;
        public string errorLog = string.Empty;
        public List<Vector3> vectorPath;

        internal Vector3 StartPoint;
        internal Vector3 EndPoint;

        public bool IsDone()
        {
            return vectorPath != null;
        }

        internal void Complete(OnPathDelegate onComplete)
        {
            vectorPath = new List<Vector3> { StartPoint, EndPoint };
            if (onComplete != null)
            {
                onComplete(this);
            }
        }
    }

    public class ABPath : Path
    {
        public static ABPath Construct(Vector3 start, Vector3 end)
        {
            return new ABPath { StartPoint = start, EndPoint = end };
        }
    }

    public class RandomPath : ABPath
    {
        public static RandomPath Construct(Vector3 start, int length)
        {
            var angle = Random.Range(0f, 2 * Mathf.PI);
            return new RandomPath { StartPoint = start, EndPoint = start + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * length };
        }
    }

    public class FleePath : RandomPath
    {
        public static FleePath Construct(Vector3 start, Vector3 avoid, int searchLength)
        {
            return new FleePath { StartPoint = start, EndPoint = start + (start - avoid).normalized * searchLength };
        }
    }

    public class NNConstraint
    {
        public static readonly NNConstraint None = new NNConstraint();

        public int graphMask = -1;
    }

    public class PathNNConstraint : NNConstraint
    {
    }

    public struct NNInfo
    {
        public Vector3 clampedPosition;
    }

    public abstract class GraphNode
    {
    }

    public class GraphUpdateScene : MonoBehaviour
    {
        public Vector3[] points;
        public int setTag;
    }
}
