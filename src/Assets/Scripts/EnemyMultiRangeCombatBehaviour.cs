/*
 * Switches an enemy between moving and ranged attack as the player enters or leaves a nearby area,
 * and keeps re-rolling which projectile it uses. Start takes the movement and range-combat
 * services from the character's service locator, turns combat off, and hooks the child area's two
 * events: entering turns movement off and combat on, and leaving does the reverse. A coroutine
 * then loops while the component is enabled. Before each roll it waits the configured firing
 * cooldown, then writes the chosen prefab path into the shared RangeConfig data.
 */
using System.Collections;
using Brivenex.AC.Behaviour.Config;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using UnityEngine;

namespace Brivenex.AC {
    public class EnemyMultiRangeCombatBehaviour : MonoBehaviour {
        private RangeConfig _rangeConfig;
        private EnemyClosePlayerAreaBehaviour _enemyClosePlayerAreaBehaviour;
        private CharBasicController _charBasicController;
        private IMoveService _iMoveService;
        private IRangeCombatService _iRangeCombatService;


        private void Start() {
            _enemyClosePlayerAreaBehaviour = GetComponentInChildren<EnemyClosePlayerAreaBehaviour>();
            _rangeConfig = GetComponent<RangeConfig>();
            _charBasicController = GetComponent<CharBasicController>();
            _iMoveService = _charBasicController.ServiceLocator.GetInstance<IMoveService>();
            _iRangeCombatService = _charBasicController.ServiceLocator.GetInstance<IRangeCombatService>();
            // Combat stays off until the player first enters the area; without a child area
            // behaviour nothing here turns it on.
            _iRangeCombatService.CanRun = false;

            if (_enemyClosePlayerAreaBehaviour != null) {
                _enemyClosePlayerAreaBehaviour.OnClosePlayerAreaed += (o, e) => {
                    _iMoveService.CanRun = false;
                    _iRangeCombatService.CanRun = true;
                };

                _enemyClosePlayerAreaBehaviour.OnAwayPlayerAreaed += (o, e) => {
                    _iMoveService.CanRun = true;
                    _iRangeCombatService.CanRun = false;
                };
            }
            StartCoroutine(GetRandomRangeCombat());
        }


        private IEnumerator GetRandomRangeCombat() {
            while (enabled) {
                // The cooldown is read from the config on every pass, so changes to FiringCooling
                // take effect from the next roll.
                yield return StartCoroutine(UtilHelper.WaitForSeconds(_rangeConfig.Data.FiringCooling));

                // The int overload excludes the upper bound, so rand is 0, 1 or 2, one for each
                // case below.
                int rand = Random.Range(0, 3);

                switch (rand) {
                    case 0:
                        _rangeConfig.Data.BulletPrefabPath = "Magic_Tome_AXE";
                        break;
                    case 1:
                        _rangeConfig.Data.BulletPrefabPath = "Magic_Tome_Hammer";
                        break;
                    case 2:
                        _rangeConfig.Data.BulletPrefabPath = "Magic_Tome_Sword";
                        break;
                }
            }
        }
    }
}
