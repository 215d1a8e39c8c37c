/*
 * Charges along a chain of ChangeRushTarget markers: it starts toward RushTarget, and touching a
 * marker retargets it to that marker's NextTarget and enables that marker.
 */
using Brivenex.AC.AI;
using UnityEngine;

namespace Brivenex.AC
{
    /// <summary>
    /// 虫洞复合体的冲撞
    /// </summary>
    public class EnemyRushTargetAI : EnemyBasicAI
    {
        public ChangeRushTarget RushTarget;

        protected override void InitialTarget()
        {
            if (RushTarget != null)
                TargetTransform = RushTarget.transform;
        }

        private void OnTriggerEnter(Collider other)
        {
            var change = other.gameObject.GetComponent<ChangeRushTarget>();
            if (change == null)
            {
                return;
            }
            // When NextTarget is null, RushTarget becomes null while TargetTransform keeps
            // pointing at the last marker.
            RushTarget = change.NextTarget;
            if (RushTarget != null)
            {
                RushTarget.enabled = true;
                TargetTransform = RushTarget.transform;
            }
        }
    }
}
