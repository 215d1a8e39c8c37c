/*
 * Builds Gargoyle animation names from the direction toward its combat target. Before fetching the
 * CombatTargetFindingAi from the character's service locator, it registers one if none is there.
 */
using Brivenex.AC.Service;
using UnityEngine;
using Brivenex.AC.Service.AI;
using Brivenex.AC.Helper;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Common;

namespace Brivenex.AC.Controller.Animation.Enemy
{
    public class GargoyleAnimController : EnemySpineAnimController
    {
        private CombatTargetFindingAi _combatTargetFindingAi;

        protected override void Start()
        {
            base.Start();
            // Registers only when the type is absent, so a second start does not register it
            // again.
            if (!CharBasic.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                CharBasic.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }
            _combatTargetFindingAi = CharBasic.ServiceLocator.GetInstance<CombatTargetFindingAi>();
        }

        bool IsFront()
        {
           
            bool isFrob = _combatTargetFindingAi.TargetDir.y > 0;
            return isFrob;

        }

        protected override string GetAnimationName(string anim)
        {           
            // The name uses Front when the target lies above (y > 0) and Back otherwise. The side
            // is mirrored: a target with x < 0 gives Right, and any other x, including 0, gives
            // Left. Example: TargetDir (-1, 0.5) with X gives Front_Right_X.
            anim = string.Format("{0}_{1}_{2}",IsFront()?"Front":"Back", (DirectionType)(_combatTargetFindingAi.TargetDir.x < 0 ? (int)DirectionType.Right : (int)DirectionType.Left), anim);

            return anim;
        }

    }
}
