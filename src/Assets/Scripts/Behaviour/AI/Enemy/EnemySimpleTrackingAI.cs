/*
 * Keeps sending path-finding toward the target given by CombatTargetFindingAi. It does so once at
 * Start, again whenever a path ends, and every WaitForTargetTime seconds while enabled.
 */
using UnityEngine;
using System.Collections;
using Brivenex.AC.AI;
using Brivenex.AC.CharControllor;
using Brivenex.AC.Controller;
using Brivenex.AC.Service.AI;

namespace Brivenex.AC.Behaviour.AI.Enemy
{
    public class EnemySimpleTrackingAI : AiBase
    {
        private CharBasicController _charBasic;
        private CombatTargetFindingAi _combatTargetFindingAi;
        public float WaitForTargetTime = 5;

        private void Start()
        {
            _charBasic = GetComponent<CharBasicController>();
            // Registers the finding service on this character's locator only if it is absent, then
            // fetches it.
            if (!_charBasic.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                _charBasic.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }
            _combatTargetFindingAi = _charBasic.ServiceLocator.GetInstance<CombatTargetFindingAi>();
            transform.position = gameObject.transform.position;

            PathFindingAi.GoToPosition(_combatTargetFindingAi.TargetPosition);
            PathFindingAi.OnTargetArrived += (o, e) =>
            {
                GoToTargetPosition();
            };
            StartCoroutine(FindTargetCortoutine());
        }

        IEnumerator FindTargetCortoutine()
        {
            // Checked after each wait, so disabling ends the loop and enabling again does not
            // restart it.
            while (enabled)
            {
                yield return new WaitForSeconds(WaitForTargetTime);
                PathFindingAi.GoToPosition(_combatTargetFindingAi.TargetPosition);
            }
        }

        private void GoToTargetPosition()
        {
            PathFindingAi.GoToPosition(_combatTargetFindingAi.TargetPosition);
        }
    }
}
