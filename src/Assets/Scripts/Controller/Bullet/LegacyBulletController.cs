/*
 * Moves a bullet in a straight line each frame, destroys it after TimeToLive and spawns
 * OnDestroyFx when it is destroyed. On trigger contact with a rigidbody that passes
 * BulletCollision and is not tagged "Player", it applies ignore-defense damage carrying the
 * AddtionStatusDatas statuses. When IsDestroyOnCollision is set it then raises
 * OnBulletCollisionDestroy, leaving the removal itself to listeners.
 */
using Brivenex.AC.Data;
using Brivenex.AC.Interface;
using Brivenex.AC.NewStatus;
using System.Collections.Generic;
using UnityEngine;

namespace Brivenex.AC.Controller.Bullet
{
    public class LegacyBulletController : MonoBehaviour
    {
        public GameObject OnDestroyFx;

        /// <summary>
        /// 攻击力
        /// </summary>
        public float Attack = 1.0f;

        /// <summary>
        /// Attacker passed to DamageData.ApplyDamage as the damage source.
        /// </summary>
        public ICharBasicController Caller;

        /// <summary>
        /// 碰撞消失
        /// </summary>
        public bool IsDestroyOnCollision = true;

        /// <summary>
        /// 附加状态收集
        /// </summary>
        public List<StatusBase> AddtionStatusDatas;

        public float Speed;

        /// <summary>
        /// 子弹消失的事件
        /// </summary>
        public event System.EventHandler OnBulletCollisionDestroy;

        private Transform _tr;
        /// <summary>
        /// Travel direction, scaled by Speed both for movement and for the force vector passed with
        /// the damage.
        /// </summary>
        public Vector3 Dir;
        public float TimeToLive;

        private void Awake()
        {
            _tr = transform;
        }

        private void Start()
        {
            // 一定时间后销毁子弹
            Destroy(gameObject, TimeToLive);
        }

        private void OnDestroy()
        {
            // 爆炸特效
            if (OnDestroyFx != null)
            {
                Instantiate(OnDestroyFx, transform.position, transform.rotation);
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.attachedRigidbody && BulletCollision(other))
            {
                if (other.tag != "Player")
                {
                    var buffList = AddtionStatusDatas;
                    // 应用伤害
                    DamageData.ApplyDamage(other.gameObject, Caller, Attack, new DamageTypeIgnoreDefense(),
                        Dir * Speed, default(Vector3), buffList);

                    // 销毁子弹
                    if (IsDestroyOnCollision)
                    {
                        if (OnBulletCollisionDestroy != null)
                            OnBulletCollisionDestroy(this, System.EventArgs.Empty);
                    }
                }
            }
        }

        private void OnDisable()
        {
            transform.ResetPosition();
            transform.ResetRotation();
        }

        private void Update()
        {
            // Translate defaults to local space, so Dir is relative to the bullet's own rotation.
            _tr.Translate(Dir * Speed * Time.deltaTime);
        }

        /// <summary>
        /// Untagged colliders always count as hits; any other collider counts only when its tag
        /// differs from the bullet's own. A bullet tagged "Enemy" therefore passes through "Enemy"
        /// colliders, and an untagged bullet still hits untagged targets through the first check.
        /// </summary>
        private bool BulletCollision(Collider other)
        {
            if (other.CompareTag("Untagged"))
            {
                return true;
            }

            if (!other.CompareTag(tag))
            {
                return true;
            }

            return false;
        }
    }
}
