using System;
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Extension;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.Service.AI;
using UnityEngine;

namespace Brivenex.AC
{
   
    /// <summary>
    /// 敌人发射技能行为
    /// </summary>
    public class EnemySpellBehaviour : MonoBehaviour
    {
        private const string MagicPrefabPath = "Prefabs/Magic/";

        private CharBasicController _charBasicController;
        /// <summary>
        /// The move service
        /// </summary>
        private IMoveService _iMoveService;
        /// <summary>
        /// The enemy close player area behaviour
        /// </summary>
        private EnemyClosePlayerAreaBehaviour _enemyClosePlayerAreaBehaviour;
        /// <summary>
        /// The combat target finding ai
        /// </summary>
        private CombatTargetFindingAi _combatTargetFindingAi;
        /// <summary>
        /// The is fire ball
        /// </summary>
        private bool _isFireBall;
        /// <summary>
        /// 是否繁忙
        /// </summary>
        private bool _isBusy;
        /// <summary>
        /// The create magic prefabs coroutine
        /// </summary>
        private IEnumerator _createMagicPrefabsCoroutine;

        /// <summary>
        /// The cur spell prefabs
        /// </summary>
        private GameObject CurSpellPrefabs;
        /// <summary>
        /// The light prefabs
        /// </summary>
        public GameObject LightPrefabs;
        /// <summary>
        /// The cur light
        /// </summary>
        private GameObject _curLight;
        /// <summary>
        /// The last target light position
        /// </summary>
        private Vector3 _lastTargetLightPosition;
        /// <summary>
        /// The last target position
        /// </summary>
        private Vector3 _lastTargetPosition;

        /// <summary>
        /// The generate offset
        /// </summary>
        public Vector3 GenerateOffset = Vector3.zero;

        /// <summary>
        /// The wait for create magic time
        /// </summary>
        public float WaitForCreateMagicTime = 1f;

        /// <summary>
        /// Occurs when [on random spelled].
        /// </summary>
        public event EventHandler OnRandomSpelled;

        /// <summary>
        /// Occurs when [on control lighted].
        /// </summary>
        public event EventHandler OnControlLighted;

        /// <summary>
        /// Occurs when [on return idle stateed].
        /// </summary>
        public event EventHandler OnReturnIdleStateed;

        void Start()
        {
            EnemyDamageBehaviour component = gameObject.GetComponent<EnemyDamageBehaviour>();
            // Before destruction, stop new casts and destroy the light. The light is created on
            // the first cast and reused afterwards, so nothing else removes it.
            component.OnPreviewDestroy += (s, t) =>
            {
                OnRandomSpelled -= EnemySpellBehaviour_OnRandomSpelled;
                if (_curLight != null)
                {
                    Destroy(_curLight);
                }
            };

            // Counts one spell-caster kill each time this enemy is destroyed.
            component.OnDestroyed += (s, t) => { GameInfo.Instance.AddKillSpellCount(); };
            // 节点对应行为响应
            _enemyClosePlayerAreaBehaviour = GetComponentInChildren<EnemyClosePlayerAreaBehaviour>();
            _charBasicController = GetComponent<CharBasicController>();
            // Registers the target finder on demand so that the GetInstance call below finds it.
            if (!_charBasicController.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                _charBasicController.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }
            _combatTargetFindingAi = _charBasicController.ServiceLocator.GetInstance<CombatTargetFindingAi>();
            // IMoveService is not registered here, so it must already be in the locator. The cast
            // coroutine writes CanRun on it.
            _iMoveService = _charBasicController.ServiceLocator.GetInstance<IMoveService>();
            if (_enemyClosePlayerAreaBehaviour != null)
            {
                _enemyClosePlayerAreaBehaviour.OnClosePlayerAreaed += (o, e) =>
                {
                    // The cast coroutine clears _isBusy only after both of its waits, so enter and
                    // stay signals during a cast are ignored.
                    if (!_isBusy)
                    {
                        OnRandomSpelledEvent();
                        _isBusy = true;
                    }
                };
                _enemyClosePlayerAreaBehaviour.OnStayPlayAreaed += (s, t) =>
                {
                    if (!_isBusy)
                    {
                        OnRandomSpelledEvent();
                        _isBusy = true;
                    }
                };
            }


            OnRandomSpelled += EnemySpellBehaviour_OnRandomSpelled;
            OnControlLighted += (s, t) =>
            {
                if (_curLight)
                {
                    _curLight.gameObject.SetActive(true);
                }
            };
            OnReturnIdleStateed += (s, t) =>
            {
                if (_curLight)
                {
                    _curLight.gameObject.SetActive(false);
                }
            };
        }

        /// <summary>
        /// Enemies the spell behaviour on random spelled.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void EnemySpellBehaviour_OnRandomSpelled(object sender, System.EventArgs e)
        {
            _createMagicPrefabsCoroutine = CreateMagicPrefabsCoroutine();
            StartCoroutine(_createMagicPrefabsCoroutine);
        }

        /// <summary>
        /// Creates the magic prefabs coroutine.
        /// </summary>
        /// <returns>IEnumerator.</returns>
        private IEnumerator CreateMagicPrefabsCoroutine()
        {
            // On the first cast _curLight is still null when this event fires, so the handler does
            // nothing and the new light keeps its prefab's active state.
            OnControlLightedEvent();
            CreateLightToEnemy();
            // Cast cycle: light at the target, wait, spawn the spell, hide the light, wait again.
            // With the default WaitForCreateMagicTime of 1, one cast keeps the enemy busy and
            // unable to move for 2 s.
            yield return StartCoroutine(UtilHelper.WaitForSeconds(WaitForCreateMagicTime));
            CreateMagicToEnemy();
            OnReturnIdleStateedEvent();
            yield return StartCoroutine(UtilHelper.WaitForSeconds(WaitForCreateMagicTime));
            // Movement and new casts are re-enabled only here, after both waits.
            _isBusy = false;
            _iMoveService.CanRun = true;
            this.StopCoroutine(_createMagicPrefabsCoroutine);
        }

        /// <summary>
        /// Creates the magic to enemy.
        /// </summary>
        private void CreateMagicToEnemy()
        {
            // CurSpellPrefabs is null when Resources.Load finds nothing at the chosen path. No
            // spell spawns then, but the cycle still completes.
            if (CurSpellPrefabs != null)
            {
                var instance = GameObject.Instantiate(CurSpellPrefabs, _lastTargetPosition,
                     CurSpellPrefabs.transform.rotation) as GameObject;
                // Uses the target position captured when the light was placed, not the current
                // one. For example, a target at (3,2) with offset (0,1,0) spawns the spell at
                // (3,3,0).
                instance.transform.position = _lastTargetPosition + GenerateOffset;
                instance.tag = "Enemy";
            }
        }

        /// <summary>
        /// Creates the light to enemy.
        /// </summary>
        private void CreateLightToEnemy()
        {
            // The prefab and the target position are fixed at cast start. Movement stays stopped
            // until the coroutine ends.
            CurSpellPrefabs = Resources.Load<GameObject>(GetRandomPrefabsPath());
            _iMoveService.CanRun = false;
            // The light sits at z = -1 and the spell at z = 0, both at the target's x and y at
            // this moment.
            _lastTargetLightPosition = new Vector3(_combatTargetFindingAi.TargetPosition.x, _combatTargetFindingAi.TargetPosition.y, -1f);
            _lastTargetPosition = new Vector3(_combatTargetFindingAi.TargetPosition.x, _combatTargetFindingAi.TargetPosition.y, 0f);
            if (_curLight == null)
            {
                _curLight = GameObject.Instantiate(LightPrefabs, _lastTargetLightPosition,
                    LightPrefabs.transform.rotation) as GameObject;
            }
            _curLight.gameObject.transform.position = _lastTargetLightPosition;
        }

        /// <summary>
        /// Gets the magic prefab path.
        /// </summary>
        /// <param name="prefabName">Name of the prefab.</param>
        /// <returns>string.</returns>
        private static string GetMagicPrefabPath(string prefabName)
        {
            // Builds a Resources-relative path. For example, "IceMagic" gives
            // "Prefabs/Magic/IceMagic".
            return string.Format(string.Format("{0}", MagicPrefabPath) + "{0}", prefabName);
        }

        /// <summary>
        /// Gets the random prefabs path.
        /// </summary>
        /// <returns>string.</returns>
        private string GetRandomPrefabsPath()
        {
            // The int overload excludes the upper bound, so the result is 0, 1 or 2 with equal
            // chance. Each value maps to one case below.
            var random = UnityEngine.Random.Range(0, 3);
            string path = string.Empty;
            switch (random)
            {
                case 0:
                    // Records whether the fire prefab was picked for this cast.
                    _isFireBall = true;
                    path = GetMagicPrefabPath("FireMagicLate"); break;
                case 1:
                    _isFireBall = false;
                    path = GetMagicPrefabPath("IceMagic"); break;
                case 2:
                    _isFireBall = false;
                    path = GetMagicPrefabPath("ElectricMagic"); break;
            }
            return path;
        }

        /// <summary>
        /// Called when [random spelled event].
        /// </summary>
        private void OnRandomSpelledEvent()
        {
            if (OnRandomSpelled != null)
            {
                OnRandomSpelled(this.gameObject, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when [control lighted event].
        /// </summary>
        private void OnControlLightedEvent()
        {
            if (OnControlLighted != null)
            {
                OnControlLighted(this.gameObject, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when [return idle stateed event].
        /// </summary>
        private void OnReturnIdleStateedEvent()
        {
            if (OnReturnIdleStateed != null)
            {
                OnReturnIdleStateed(this.gameObject, System.EventArgs.Empty);
            }
        }
    }
}
