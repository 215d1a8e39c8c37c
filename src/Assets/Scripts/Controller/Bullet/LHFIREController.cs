/*
 * A pooled fire attack effect. Each time the object is enabled, it starts a lifetime countdown and
 * readies its particle effect with damage switched off. Shot attaches the first particle system to
 * the player and places, rotates and sorts it by facing direction. It then starts a coroutine that
 * plays the effect and opens the hurt collider for one particle duration. An aim-input handler
 * stops the effect if the combat direction moves away from the one held at shot time. After
 * LifeTime plus DelayDestroyTime, the release step removes that handler and returns the object to
 * the bullet pool, so it relies on Shot having set the aim service.
 */
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Brivenex.AC.Controller.Bullet
{
    public class LHFIREController : MonoBehaviour
    {
        public float Attack = 5f;
        /// <summary>
        /// Seconds counted with the game's Timer before the release wait begins.
        /// </summary>
        public float LifeTime = 2.5f;
        /// <summary>
        /// Extra seconds waited after LifeTime before returning to the pool, e.g. 2.5 + 0.3 gives
        /// release about 2.8 seconds after enabling.
        /// </summary>
        public float DelayDestroyTime = 0.3f;
        /// <summary>
        /// Sorting layer used for the Down, Left and Right directions; Up uses "OverLay".
        /// </summary>
        private const string _partDownSortName = "Fly";
        private ParticleSystem _particleSystem;
        private ParticleSystem[] _particleSystemSet;
        /// <summary>
        /// Kept so the play coroutine can pass its own instance to StopCoroutine.
        /// </summary>
        private IEnumerator _waitForPalyCortoutine;
        private PlayerController _charBasicController;
        private Behaviour.GameProps.CloseHurtBehaviour _closeHurtBehaviour;
        private Collider _collider;
        private Interface.IRangeAimService _aim;
        /// <summary>
        /// Stored so the same delegate instance can be removed from the aim service on release.
        /// </summary>
        private System.EventHandler _onAimInputed;

        private IEnumerator AutoReleaseBulletGameObjectCoroutine(GameObject goBullet)
        {
            var countUpTime = 0f;
            while (true)
            {
                // 回到Pool前先確定單位是否還在忙碌
                if (goBullet == null || !goBullet.activeInHierarchy)
                {
                    yield break;
                }

                countUpTime += Timer.Instance.DeltaTime;
                if (LifeTime <= countUpTime)
                {
                    break;
                }

                gameObject.SetActive(true);
                // Yielding 0 waits one frame before counting the next DeltaTime.
                yield return 0;
            }

            // 不能马上就销毁，要么导致延续性伤害会消失的
            yield return StartCoroutine(Helper.UtilHelper.WaitForSeconds(DelayDestroyTime));

            // Unsubscribing before pooling keeps a reused instance from carrying an earlier shot's
            // handler.
            _aim.OnAimInputed -= _onAimInputed;
            Common.SingletonMonoBehaviour<Common.BulletObjectPool>.Instance.ReleaseGameObject(goBullet);
        }

        /// <summary>
        /// Runs on every pool reactivation. It restarts the countdown and turns the collider and
        /// damage flag off, so hurting starts only when WaitForPalyCortoutine plays the effect.
        /// </summary>
        void OnEnable()
        {
            StartCoroutine(AutoReleaseBulletGameObjectCoroutine(gameObject));

            _particleSystem = GetComponentInChildren<ParticleSystem>();
            _particleSystemSet = GetComponentsInChildren<ParticleSystem>();
           
            if (_particleSystem != null)
            {
                _particleSystem.Stop();
                _closeHurtBehaviour =
                    _particleSystem.GetComponentInChildren<Behaviour.GameProps.CloseHurtBehaviour>();
                // The collider is the BoxCollider on the same object as the hurt behaviour.
                _collider = _closeHurtBehaviour.GetComponent<BoxCollider>();
                _closeHurtBehaviour.CanCloseDamage = false;
                _collider.enabled = false;
            }
        }

        private IEnumerator WaitForPalyCortoutine()
        {
            if (enabled)
            {
                // Waits one frame so the transform and sorting set by Shot are in place before
                // playing.
                yield return null;
                _particleSystem.Play();
                _collider.enabled = true;
                _closeHurtBehaviour.CanCloseDamage = true;
                // The hurt window lasts one particle-system duration.
                yield return StartCoroutine(Helper.UtilHelper.WaitForSeconds(_particleSystem.duration));
                _particleSystem.Stop();
                _collider.enabled = false;
                _particleSystem.Stop();
                StopCoroutine(_waitForPalyCortoutine);
            }
        }

        public void Shot(float angle, bool invertAim)
        {
            _particleSystem = GetComponentInChildren<ParticleSystem>();
            _particleSystemSet = GetComponentsInChildren<ParticleSystem>();
            _particleSystem.Stop();

            // The player is located by scene search, and its service locator supplies the aim
            // service.
            _charBasicController = FindObjectOfType<PlayerController>();
            _aim = _charBasicController.ServiceLocator.GetInstance<Interface.IRangeAimService>();
            var charBasicController = _charBasicController.ServiceLocator.GetInstance<Interface.IRangeCombatService>();
            var playAnim = _charBasicController.GetComponentInChildren<Controller.Animation.PlayerSpineAnimController>();

            // Captured once per shot; the handler compares later aim input against it.
            var oriAim = playAnim.CombatDir;
            // Every aim input clears IsInterrupt. If the direction now differs and the particle
            // system still exists, the effect stops and the animation is flagged as interrupted.
            _onAimInputed = delegate(object s, System.EventArgs t)
            {
                playAnim.IsInterrupt = false;
                if (playAnim.CombatDir != oriAim && _particleSystem)
                {
                    _particleSystem.Stop();
                    playAnim.IsInterrupt = true;
                }
            };
            _aim.OnAimInputed += _onAimInputed;

            // Parenting to the player makes the effect follow it; the direction switch below
            // overrides this zero position.
            _particleSystem.transform.parent = _charBasicController.transform;
            _particleSystem.transform.localPosition = new Vector3(0f, 0f, 0f);

            var sortingOrder = 0;
            var sortingLayerName = "OverLay";
            var realAim = playAnim.CombatDir;
            // With invertAim the combat direction is mirrored, e.g. Left becomes Right; otherwise
            // the player's CurrentDir is used. A null direction keeps layer "OverLay", order 0 and
            // the zero position.
            if (invertAim)
            {
                if (realAim != null)
                    switch (realAim.Value)
                    {
                        case DirectionType.Down:
                            realAim = DirectionType.Up;
                            break;
                        case DirectionType.Up:
                            realAim = DirectionType.Down;
                            break;
                        case DirectionType.Left:
                            realAim = DirectionType.Right;
                            break;
                        case DirectionType.Right:
                            realAim = DirectionType.Left;
                            break;
                    }
            }
            else
            {
                realAim = _charBasicController.CurrentDir;
            }

            if (realAim != null)
                switch (realAim.Value)
                {
                    case DirectionType.Down:
                        // Down draws five orders above the player's renderer. Up draws one below
                        // it in "OverLay", so it appears behind the player.
                        sortingOrder = playAnim.GetComponent<Renderer>().sortingOrder + 5;
                        _particleSystem.transform.localPosition = new Vector3(0f, 1.2f, -0.2f);
                        // The X rotation adds angle to a base pitch, e.g. Down with angle 10 gives
                        // Euler(100, 90, 0).
                        _particleSystem.transform.rotation = Quaternion.Euler(new Vector3(90f + angle, 90f, 0f));
                        sortingLayerName = _partDownSortName;
                        break;
                    case DirectionType.Left:
                        sortingLayerName = _partDownSortName;
                        sortingOrder = playAnim.GetComponent<Renderer>().sortingOrder;
                        _particleSystem.transform.localPosition = new Vector3(-0.6f, 1.1f, -0.2f);
                        _particleSystem.transform.rotation = Quaternion.Euler(new Vector3(angle, -90f, 0f));
                        break;
                    case DirectionType.Right:
                        sortingLayerName = _partDownSortName;
                        sortingOrder = playAnim.GetComponent<Renderer>().sortingOrder;
                        _particleSystem.transform.localPosition = new Vector3(0.6f, 1.1f, -0.2f);
                        _particleSystem.transform.rotation = Quaternion.Euler(new Vector3(angle, 90f, 0f));
                        break;
                    case DirectionType.Up:
                        sortingLayerName = "OverLay";
                        sortingOrder = playAnim.GetComponent<Renderer>().sortingOrder - 1;
                        _particleSystem.transform.localPosition = new Vector3(0f, 1f, -0.2f);
                        _particleSystem.transform.rotation = Quaternion.Euler(new Vector3(-90f + angle, -90f, 0f));
                        break;
                }

            // The set was gathered before reparenting, so it still includes the particle system
            // moved onto the player.
            foreach (var ps in _particleSystemSet)
            {
                ps.GetComponent<Renderer>().sortingLayerName = sortingLayerName;
                ps.GetComponent<Renderer>().sortingOrder = sortingOrder;
            }

            //  攻击体缓动启动
            _waitForPalyCortoutine = WaitForPalyCortoutine();
            StartCoroutine(_waitForPalyCortoutine);
        }
    }
}
