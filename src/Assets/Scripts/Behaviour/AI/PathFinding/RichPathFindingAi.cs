/*
 * Adds flee and random-walk requests from the current position. Both go through StartPath, so
 * completion, steering and arrival work as for an ordinary goal.
 */
using UnityEngine;

namespace Brivenex.AC.Behaviour.AI.PathFinding
{
    public  class RichPathFindingAi : PathFindingAi
    {
        public void GoFlee(Vector3 targetPosition,int farAway,float maxDeviationsAngle)
        {
            var p  = Pathfinding.FleePath.Construct(CurrentPosition, targetPosition, farAway);
            StartPath(p, -1);
        }

        public void GoRandom(int walkLength,int graphMask = -1 )
        {
            // walkLength is the RandomPath length, and the graph mask is passed on unchanged.
            var p = Pathfinding.RandomPath.Construct(CurrentPosition, walkLength);
            StartPath(p, graphMask);
        }
    }
}
