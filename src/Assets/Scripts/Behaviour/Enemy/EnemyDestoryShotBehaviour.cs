/*
 * Keeps an enemy's ranged combat off until its damage behaviour raises the preview-destroy event,
 * then stops its movement and turns ranged combat on half a second later. Start must run first,
 * since it fetches the services from the controller's service locator and subscribes the handler.
 */
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using System.Collections;
using Brivenex.AC.Common;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Enemy
{
    /// <summary>
    /// Enemy Destroyed Shot Attack
    /// </summary>
    public class EnemyDestoryShotBehaviour : PropertyReceiver
    {
        private EnemyDamageBehaviour _damageBehaviour;
        private CharBasicController _charBasicController;
        private IRangeCombatService _iRangeCombatService;
        private IMoveService _iMoveService;

         private void Start()
        {
            _damageBehaviour = gameObject.GetComponent<EnemyDamageBehaviour>();
            _charBasicController = GetComponent<CharBasicController>();
            _iMoveService = _charBasicController.ServiceLocator.GetInstance<IMoveService>();
            _iRangeCombatService = _charBasicController.ServiceLocator.GetInstance<IRangeCombatService>();
            if(_iRangeCombatService != null)
            {
                // Ranged combat is off from the start, so it only runs after the destroy sequence.
                _iRangeCombatService.CanRun = false;
            }
            
            if (_damageBehaviour != null)
            {
                _damageBehaviour.OnPreviewDestroy += _damageBehaviour_OnDestroyed;
            }
        }

        private void _damageBehaviour_OnDestroyed(object sender, EventArgs.DestroyCharEventArgs e)
        {
            // Movement stops and the controller is switched on before the delay, so the enemy
            // stays in place while waiting.
            _iMoveService.CanRun = false;
            _charBasicController.enabled = true;
            StartCoroutine(StartShotCortoutine());
        }

        private IEnumerator StartShotCortoutine()
        {
            // A 0.5 second pause separates the preview-destroy event from ranged combat turning
            // on.
            yield return new WaitForSeconds(0.5f);
            DestoryedShot();
        }

        private void DestoryedShot()
        {
            _iRangeCombatService.CanRun = true;
        }
    }
}
