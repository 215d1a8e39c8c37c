/*
 * Snaps a world position to the nearest point on the active A* Pathfinding graphs. The
 * one-argument overload searches with NNConstraint.None, which accepts any node, and the optional
 * hint node may seed the search.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Entities.MapBuilder;
using Brivenex.AC.Manager;
using UnityEngine;
using Brivenex.AC.Data.Level;
using Brivenex.AC.Manager.Level;
using Pathfinding;
namespace Brivenex.AC.Helper
{
    public static class MapHelper
    {

        public static Vector3 GetNearestPoint(Vector3 targetPosition)
        {
            return GetNearestPoint(targetPosition, NNConstraint.None);
        }
        public static Vector3 GetNearestPoint(Vector3 targetPosition, NNConstraint constraint,
                                                      GraphNode hint = null)
        {
            return AstarPath.active.GetNearest(targetPosition, constraint, hint).clampedPosition;
        }
    }
}
