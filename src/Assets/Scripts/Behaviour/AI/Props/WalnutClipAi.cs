/*
 * Repeatedly drops a prop from a fixed height onto the current combat target. The Attack loop runs
 * while enemies exist and the prop is idle, and calls GoToPosition. That call snaps the prop above
 * the target's x at the home height and starts MoveVertical. MoveVertical shows the shadow, falls
 * at Speed until it passes the target's y, plays an effect, waits 0.4 seconds and returns home.
 * Update turns the collider on only in the lower part of the fall, and each scene load restarts
 * the loop from home.
 */
using System;
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Foundation;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.Service.AI;
using UnityEngine;
using Timer = Brivenex.AC.Foundation.Timer;

namespace Brivenex.AC.Behaviour.AI.Props
{
    public class WalnutClipAi : MonoBehaviour
    {
        public float Speed = 24;
        public float Tick = 6f;

        /// <summary>
        /// Both the home position and the height every drop starts from.
        /// </summary>
        private Vector3 _originalPosition = new Vector3(0, 48, 0);

        private ICharBasicController _charBasic;
        private CombatTargetFindingAi _combatTargetFindingAi;
        /// <summary>
        /// The drop distance after which the collider becomes active; it is set per drop by
        /// MoveVertical.
        /// </summary>
        private float _targetY;
        private Transform _tr;
        private Collider _collider;
        public Other.FakeShadowBehaviour FakeShadow;
        private bool _isBusy;
        private GameObject effectPrefab;


        #region unity message

        protected void Start()
        {
            _collider = GetComponent<Collider>();
            _tr = transform;
            _charBasic = GetComponent<CharBasicController>();
            // The target finder is registered in the locator only when it is absent, so components
            // on the same character share one instance.
            if (!_charBasic.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                _charBasic.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }
            _combatTargetFindingAi = _charBasic.ServiceLocator.GetInstance<CombatTargetFindingAi>();

            // When the prop has a parent, the parent is kept across scenes instead of the prop
            // itself.
            if (this.transform.parent != null)
            {
                DontDestroyManager.Instance.Add(this.transform.parent.gameObject);
            }
            else
            {
                DontDestroyManager.Instance.Add(this.gameObject);
            }

            transform.position = _originalPosition;
            StopAllCoroutines();
            _tr.position = _originalPosition;
            _isBusy = false;
            FakeShadow.gameObject.SetActive(false);
            StartCoroutine(Attack());

            Manager.SceneManager.Instance.OnSceneLevelLoaded += (o,e) =>
            {
                StopAllCoroutines();
                _tr.position = _originalPosition;
                _isBusy = false;
                FakeShadow.gameObject.SetActive(false);
                StartCoroutine(Attack());
            };
        }

        private void Update()
        {
            // For example, a drop from y 48 to y 8 sets _targetY to 32, so the collider turns on
            // at y 16 or below. Before the first drop _targetY is 0, so at home the difference 0 ≥
            // 0 leaves the collider on.
            if (_originalPosition.y - _tr.position.y >= _targetY)
            {
                _collider.enabled = true;
            }
            else
            {
                _collider.enabled = false;
            }
        }

        #endregion


        #region coroutines

        private IEnumerator Attack()
        {
            // Unity treats a yielded int like null, so this waits a single frame.
            yield return 12;
            while (true)
            {
                if (EnemyManager.Instance.Count > 0)
                {
                    if (!_isBusy)
                    {
                        GoToPosition(_combatTargetFindingAi.TargetPosition);
                    }
                    // The Tick wait applies whether or not a drop started, so busy periods also
                    // wait a full Tick.
                    yield return new WaitForSeconds(Tick);
                }
                else
                {
                    // With no enemies, the loop checks again the next frame.
                    yield return 30;
                }
            }
        }

        protected IEnumerator MoveVertical(Vector3 target)
        {
            FakeShadow.gameObject.transform.position = target + new Vector3(0, -0.33F, 0);
            FakeShadow.gameObject.SetActive(true);
            _collider.enabled = false;
            var targetY = target.y;
            // The collider is held off for the first 80% of the fall distance.
            _targetY = (_tr.position.y - target.y) * 0.8f;
            // The fall moves down by Speed times the Timer's delta time each frame and can end
            // slightly below the target.
            while (_tr.position.y > targetY)
            {
                _tr.position += new Vector3(0, -1, 0) * Speed * Timer.Instance.DeltaTime;
                yield return null;
            }

            if (effectPrefab == null)
            {
                // With no cached effect object, an effect is loaded at the landing point through
                // BaseLoader.
                StartCoroutine(BaseLoader.Instance.Load("The Nutcracker", target));
            }
            else
            {
                effectPrefab.transform.position = target;
                var particles = effectPrefab.GetComponentsInChildren<ParticleSystem>();
                foreach (var particle in particles)
                {
                    particle.Play();
                }
            }
            yield return new WaitForSeconds(0.4F);
            // The prop becomes free for the next drop only after the 0.4-second pause.
            _isBusy = false;
            _tr.position = _originalPosition;
            FakeShadow.gameObject.SetActive(false);
        }

        #endregion

        private void GoToPosition(Vector3 position)
        {
            // The enemy check is repeated here, so a call with no enemies leaves _isBusy false.
            if (EnemyManager.Instance.Count <= 0)
            {
                return;
            }
            _isBusy = true;
            var targetDir = position;
            // The prop starts directly above the target at the home height, with z forced to 0.
            _tr.position = new Vector3(targetDir.x, _originalPosition.y, 0);
            StartCoroutine(MoveVertical(position));
        }
    }
}
