/*
 * Keeps the character rotated toward the current combat target. Start registers a shared
 * CombatTargetFindingAi in the character's service locator when none exists. A coroutine then sets
 * the Z rotation every frame from the angle UtilHelper computes between the character and the
 * target transform.
 */
using System.Collections;
using Brivenex.AC.Helper;
using Brivenex.AC.Service.AI;
using UnityEngine;

namespace Brivenex.AC.Behaviour.AI
{
    public class TowardAi : AiBase
    {
        private CombatTargetFindingAi _combatTargetFindingAi;
        // Use this for initialization
        void Start()
        {
            if (!CharBasic.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                CharBasic.ServiceLocator.Register<CombatTargetFindingAi ,CombatTargetFindingAi>(true);
            }

            _combatTargetFindingAi = CharBasic.ServiceLocator.GetInstance<CombatTargetFindingAi>();

            StartCoroutine(TowardToTarget());
        }


        IEnumerator TowardToTarget()
        {
            while (true)
            {
                var angle = UtilHelper.GetZangleFromTransformPosition(CharBasic.TransformService, _combatTargetFindingAi.TargetTransform);
                Tr.SetEulerAnglesZ(angle);
                // A yielded int waits one frame in Unity, so the angle is updated every frame.
                yield return 3;
            }
        }
    }
}
