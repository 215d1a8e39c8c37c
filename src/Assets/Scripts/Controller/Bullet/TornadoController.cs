/*
 * Spawns a player projectile and aims it with the right stick; if the stick is inside a small dead
 * zone, the projectile removes itself at once. Otherwise Shot places it at an offset from the
 * player based on the player's facing and picks its sorting layer. A coroutine then moves it along
 * one of four axes, speeding up each frame, until LifeTime runs out and it destroys itself. While
 * it is alive, a trigger contact with an Enemy- or Boss-tagged collider that has a Rigidbody deals
 * damage that ignores defence. Targets that expose a range combat service also get a chaos status.
 */
using System.Collections;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Brivenex.AC.Controller.Bullet
{
    public class TornadoController : MonoBehaviour
    {
        /// <summary>
        /// Added to the speed every second the coroutine runs. With Speed 5 and accelSpeed 2, the
        /// projectile moves at 7 after one second.
        /// </summary>
        public float accelSpeed;
        public float Attack = 5f;
        /// <summary>
        /// Remaining seconds of flight. The coroutine counts this field down in place, so it does
        /// not keep its starting value.
        /// </summary>
        public float LifeTime = 3f;
        /// <summary>
        /// Starting speed, and afterwards the current speed, because the coroutine writes its speed
        /// back here every frame.
        /// </summary>
        public float Speed = 5f;
        private IEnumerator _moveCoroutine;
        private PlayerController _charBasicController;
        private string _selfTag = string.Empty;

        private const string _partUpSortName = "Effect";
        private const string _partDownSortName = "Building";

        private void Start()
        {
            _selfTag = "Player";
            _charBasicController = FindObjectOfType<PlayerController>();
            // The stick is read only once, at spawn, so the direction of travel is fixed for the
            // projectile's whole life.
            var h = Input.GetAxis("Right-Horizontal");
            var v = Input.GetAxis("Right-Vertical");

            // Dead zone check. With h = 0.05 and v = 0.08, both values are under 0.1 and the
            // projectile is destroyed before it ever moves.
            if (Mathf.Abs(v) < 0.1 && Mathf.Abs(h) < 0.1)
            {
                Destroy(gameObject);
                return;
            }

            var dirVector = new Vector3(h, v, 0);
            // The four movement branches only handle Left, Right, Up and Down. With any other
            // DirectionType the projectile stays still until its lifetime ends.
            var dirEnum = ConverterHelper.Vector3ToDir(dirVector);

            // Shot must run before the coroutine starts, because movement adds to the spawn
            // position that Shot sets.
            Shot();
            _moveCoroutine = MoveCoroutine(Speed, dirEnum, accelSpeed);
            StartCoroutine(_moveCoroutine);
        }

        private IEnumerator MoveCoroutine(float speed, DirectionType dir, float accelSpeed)
        {
            while (LifeTime > 0)
            {
                LifeTime -= Timer.Instance.DeltaTime;
                // Speed grows linearly with time. With Speed 5, accelSpeed 2 and a frame of 0.02,
                // speed becomes 5.04 after the first frame and the projectile moves about 0.1
                // units that frame.
                speed += accelSpeed * Timer.Instance.DeltaTime;
                Speed = speed;
                if (dir == DirectionType.Left)
                {
                    transform.position += new Vector3(1, 0, 0) * speed * Timer.Instance.DeltaTime * -1;
                }
                else if (dir == DirectionType.Right)
                {
                    transform.position += new Vector3(1, 0, 0) * speed * Timer.Instance.DeltaTime;
                }
                else if (dir == DirectionType.Up)
                {
                    transform.position += new Vector3(0, 1, 0) * speed * Timer.Instance.DeltaTime;
                }
                else if (dir == DirectionType.Down)
                {
                    transform.position += new Vector3(0, 1, 0) * speed * Timer.Instance.DeltaTime * -1;
                }

                // Waits one frame between steps, so the movement follows the Timer's delta time.
                yield return 0;
            }

            StopCoroutine(_moveCoroutine);
            Destroy(gameObject);
        }

        /// <summary>
        /// 子弹本体射出后要做什么
        /// </summary>
        public void Shot()
        {
            // Starts from the player's position. The offsets below are added on top of it.
            transform.localPosition = _charBasicController.transform.position;

            var sortingLayerName = _partUpSortName;
            switch (_charBasicController.CurrentDir)
            {
                case DirectionType.Down:
                    sortingLayerName = _partUpSortName;
                    // Every facing also shifts z by -0.1, which moves the projectile slightly off
                    // the player's depth.
                    transform.localPosition += new Vector3(0.0f, 1f, -0.1f);
                    break;
                case DirectionType.Left:
                    sortingLayerName = _partUpSortName;
                    transform.localPosition += new Vector3(-0.6f, 0.84f, -0.1f);
                    break;
                case DirectionType.Right:
                    sortingLayerName = _partUpSortName;
                    transform.localPosition += new Vector3(0.6f, 0.84f, -0.1f);
                    break;
                case DirectionType.Up:
                    // Facing up is the only case that uses the Building layer instead of Effect.
                    // The default case keeps the player's position and the Effect layer.
                    sortingLayerName = _partDownSortName;
                    transform.localPosition += new Vector3(0.0f, 1.2f, -0.1f);
                    break;
                default:
                    break;
            }

            // GetComponentInChildren also searches this object itself, so the renderer may sit on
            // the root or on a child.
            var renderer = GetComponentInChildren<Renderer>();
            renderer.sortingLayerName = sortingLayerName;
        }

        private bool BulletCollision(Collider other)
        {
            var objTag = other.gameObject.tag;
            // Boss is treated as Enemy. Any other tag is never hit.
            if (objTag.Equals("Boss"))
            {
                objTag = "Enemy";
            }
            if (objTag.Equals("Enemy"))
            {
                return true;
            }
            return false;
        }

        private void OnTriggerEnter(Collider other)
        {
            // Colliders without an attached Rigidbody are ignored even if their tag matches.
            if (other.attachedRigidbody
                && BulletCollision(other))
            {
                // The damage is applied with a null second argument and a type that ignores
                // defence.
                DamageData.ApplyDamage(other.gameObject, null, Attack, new DamageTypeIgnoreDefense());

                // Damage has already been applied at this point. The chaos status is extra and
                // needs a CharBasicController on the hit object.
                var chaosController = other.gameObject.GetComponent<CharBasicController>();
                if (chaosController == null)
                {
                    return;
                }
                // If the hit character does not provide a range combat service, no status is
                // added.
                var charBasicController = chaosController.ServiceLocator.GetInstance<Interface.IRangeCombatService>();
                if (charBasicController != null)
                {
                    charBasicController.AddStatus(new NewStatus.ChaosStatus(3.0f));
                }
            }
        }
    }
}
