/*
 * Moves a pooled bullet, applies damage on trigger contact and returns the bullet to
 * BulletObjectPool after a fixed lifetime. Shot starts a per-frame movement coroutine with
 * optional homing, wave or steady turning. OnTriggerEnter filters targets by tag and calls
 * DamageData.ApplyDamage, after which the bullet either keeps flying or stops and deactivates
 * after DelayDestroyTime. OnEnable starts the lifetime timer, and OnDisable stops every coroutine
 * and clears the movement and damage flags so a reused bullet starts fresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Interface;
using Brivenex.AC.Helper;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Foundation;
using Brivenex.AC.Manager;
using Brivenex.AC.NewStatus;

namespace Brivenex.AC.Controller.Bullet
{
    //子弹控制器
    public class BulletController : MonoBehaviour
    {
        //释放者
        public ICharBasicController Caller;
        /// <summary>
        /// Spawned at the bullet's position only when the object is destroyed, not when it is
        /// deactivated or released to the pool.
        /// </summary>
        public GameObject OnDestroyFx;
        public float BulletScale = 1f;

        //攻击力
        public float Attack = 1f;

        //是否碰撞销毁
        public bool IsDestroyOnCollision = true;

        //是否可以销毁
        public bool IsCanBeDestroy { get; set; }
        //销毁时间
        public float ReleaseTime = 2f;

        //对目标可以伤害
        private bool _canDamage = true;

        //穿透
        public bool IsPenetrate { get; set; }

        //子弹销毁事件
        public event System.EventHandler OnBulletCollisionDestroy;
        //发射子弹事件
        public event System.EventHandler<BulletEventArgs> OnBulletLanuched;
        //延迟销毁时间
        public float DelayDestroyTime = 0.3f;
        //子弹携带状态
        public List<Brivenex.AC.NewStatus.StatusBase> AddtionStatusDatas;
        //伤害类型
        public DamageTypeBase _DamageType;
        //移动速度
        protected float _speed;
        //子弹是否移动中
        protected bool _shooting = false;
        //记录子弹的位置方向
        private Vector3 _lastPosition;
        
        //移动协程
        private IEnumerator _moveCoroutine;

        //子弹自己tag
        string _selfTag = string.Empty;

        /// <summary>
        /// Played through MainSoundManager on each activation when not empty.
        /// </summary>
        public string SoundName = string.Empty;

        /// <summary>
        /// Cleared after a destroying hit so later contacts deal no damage, and reset to true in
        /// OnDisable.
        /// </summary>
        public bool CanDamage
        {
            get
            {
                return _canDamage;
            }
            set
            {
                _canDamage = value;
            }
        }

        protected virtual void Start()
        {
            // Read only once, because Start runs once per object even across pool reuse.
            // BulletCollision may later rewrite it to Enemy, and that value then stays.
            _selfTag = gameObject.tag;
        }

        void OnDestroy()
        {
            if (OnDestroyFx != null)
            {
                Instantiate(OnDestroyFx, this.transform.position, this.transform.rotation);
            }
        }

        /// <summary>
        /// A hit needs a Rigidbody on the other collider, a pass through BulletCollision and
        /// CanDamage. The filter runs before CanDamage is checked, so its side effect of destroying
        /// another bullet happens even when damage is off.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            //检测碰撞
            if (other.attachedRigidbody && BulletCollision(other) && CanDamage)
            {
                // Direction of travel since the previous frame: a last position of (0,0,0) and a
                // current one of (0,-1,0) give (0,-1,0), which is then scaled by the current speed
                // for ApplyDamage.
                Vector3 dir = -(_lastPosition - this.transform.position).normalized;

                DamageData.ApplyDamage(other.gameObject,
                    Caller,
                    Attack,
                    this._DamageType,
                    dir * this._speed,
                    this.transform.position,
                    this.AddtionStatusDatas,
                    this.transform.localScale);

                // A penetrating bullet keeps flying and can damage each further target. Without
                // penetration or destroy-on-collision it also keeps going.
                if (IsPenetrate)
                {
                    return;
                }
                if (IsDestroyOnCollision)
                {
                    // Damage is switched off first so contacts during the delay do nothing.
                    // Movement then stops, and the object is deactivated after DelayDestroyTime,
                    // which triggers the OnDisable reset.
                    CanDamage = false;
                    if (OnBulletCollisionDestroy != null)
                    {
                        OnBulletCollisionDestroy(this, System.EventArgs.Empty);
                    }

                    if (this._moveCoroutine != null)
                    {
                        StopCoroutine(this._moveCoroutine);
                    }


                    StartCoroutine(OnTriggerTarget(DelayDestroyTime));
                }
            }

        }

        private void OnEnable()
        {
            // The lifetime timer restarts on every activation, so each pooled reuse gets a full
            // ReleaseTime.
            StartCoroutine(AutoReleaseBulletGameObjectCoroutine(this.gameObject));

            if (!string.IsNullOrEmpty(SoundName))
                MainSoundManager.Instance.PlaySound(SoundName, transform);
        }

        private void OnDisable()
        {
            // Stopping all coroutines ends movement, the lifetime timer and any pending
            // deactivation, so nothing from the previous use acts on the reused bullet.
            StopAllCoroutines();

            transform.ResetPosition(false);

            transform.ResetRotation(false);

            this._shooting = false;
            this._canDamage = true;
        }

        //碰撞过滤逻辑
        private bool BulletCollision(Collider other)
        {
            // Checks run in order and the first match decides. With IsCanBeDestroy set, players
            // are ignored and any object holding a BulletController is destroyed and counts as a
            // hit. After that, tags containing Bullet never hit and Untagged always does. Boss is
            // treated as Enemy on both sides, and a hit is refused when the bullet's own tag
            // contains the other's: PlayerBullet against Player is refused, but against Enemy it
            // is accepted.
            string otherTag = other.gameObject.tag;

            if (IsCanBeDestroy)
            {
                //碰撞目标是玩家
                if (otherTag == "Player")
                {
                    return false;
                }
                BulletController _bc = other.gameObject.GetComponentInChildren<BulletController>();
                if (_bc != null)
                {
                    Destroy(other.gameObject);
                    return true;
                }

            }

            //碰撞物是子弹
            if (otherTag.Contains("Bullet"))
            {
                return false;
            }

            //碰撞物标签unTagged
            if (otherTag.Equals("Untagged"))
            {
                return true;
            }

            //Boss和Enemy相同
            if (otherTag.Equals("Boss"))
            {
                otherTag = "Enemy";
            }

            if (_selfTag.Contains("Boss"))
            {
                _selfTag = "Enemy";
            }

            //自己伤害自己
            if (_selfTag.Contains(otherTag))
            {
                return false;
            }
            return true;
        }

        public virtual void Shot(
            float speed,
            float angle,
            float accelSpeed,
            float accelTurn,
            bool homing,
            Transform homingTarget,
            float homingAngleRange,
            bool wave,
            float waveSpeed,
            float waveRangeSize,
            BulletOverlayType type)
        {
            // A second call while the bullet is moving is ignored; only OnDisable clears this
            // flag.
            if (_shooting)
            {
                return;
            }

            _shooting = true;

            this._speed = speed;

            // Kept in a field so collision handling and the lifetime timer can stop this exact
            // coroutine.
            this._moveCoroutine = MoveCoroutine(
                speed,
                angle,
                accelSpeed,
                accelTurn,
                homing,
                homingTarget,
                homingAngleRange,
                wave,
                waveSpeed,
                waveRangeSize);

            StartCoroutine(_moveCoroutine);

            // Listeners receive the launch parameters with the angle normalized, plus the overlay
            // type.
            if (OnBulletLanuched != null)
            {
                // 子弹角度转换成 0 度 ~ 360 度角度
                var changedAngle = UtilHelper.ConvertBulletAngleToZeroTo360Angle(angle);

                // 通知生成子弹
                var bulletData = new BulletData(
                    Caller,
                    speed,
                    changedAngle,
                    accelSpeed,
                    accelTurn,
                    homing,
                    homingTarget,
                    homingAngleRange,
                    wave,
                    waveSpeed,
                    waveRangeSize,
                    type);

                OnBulletLanuched(this, new BulletEventArgs(bulletData));
            }
        }

        //协程移动
        private IEnumerator MoveCoroutine(
            float speed,
            float angle,
            float accelSpeed,
            float accelTurn,
            bool homing,
            Transform homingTarget,
            float homingAngleRange,
            bool wave,
            float waveSpeed,
            float waveRangeSize)
        {

            // The starting heading is the given angle, and every later turn changes it relative to
            // this.
            this.transform.SetEulerAnglesZ(angle);

            float selfFrameCnt = 0.0f;

            while (true)
            {
                if (homing)
                {
                    // Homing needs a target and a positive range, otherwise the heading stays
                    // fixed; accelTurn is ignored in this mode.
                    if (homingTarget != null && 0 < homingAngleRange)
                    {
                        float zAngle = UbhUtil.GetZangleFromTransformPosition(transform, homingTarget);
                        float myAngle = UbhUtil.GetZeroTo360Angle(transform.eulerAngles.z);

                        if (myAngle < zAngle)
                        {
                            float turnAngle = zAngle - myAngle;
                            // The angle gap is cut down in steps of one until it is at most
                            // homingAngleRange: a gap of 50 with a range of 30 ends at 30, and a
                            // gap of 30.5 ends at 29.5.
                            while (homingAngleRange < turnAngle)
                            {
                                turnAngle--;
                            }

                            // Turns by a fraction of the capped gap each frame: a gap of 30
                            // degrees with a delta time of 0.02 gives 3 degrees.
                            transform.AddEulerAnglesZ(turnAngle *
                              SingletonMonoBehaviour<Timer>.Instance.DeltaTime *
                                5.0f);
                        }
                        else
                        {
                            float turnAngle = myAngle - zAngle;
                            while (homingAngleRange < turnAngle)
                            {
                                turnAngle--;
                            }
                            transform.AddEulerAnglesZ(-turnAngle *
                               SingletonMonoBehaviour<Timer>.Instance.DeltaTime *
                                5.0f);
                        }
                    }
                }
                else if (wave)
                {
                    // The base angle drifts by accelTurn per second even when the wave is skipped
                    // because waveSpeed or waveRangeSize is not positive.
                    angle += accelTurn * SingletonMonoBehaviour<Timer>.Instance.DeltaTime;
                    if (0 < waveSpeed && 0 < waveRangeSize)
                    {
                        // Oscillates around the base angle by up to half the range and is driven
                        // by a frame count rather than time: a range of 40 and waveSpeed of 100
                        // give 20 × sin(2) ≈ 18.2 degrees of offset on the third frame.
                        float waveAngle = angle + (waveRangeSize / 2.0f) *
                            Mathf.Sin(selfFrameCnt * waveSpeed / 100.0f);

                        transform.SetEulerAnglesZ(waveAngle);
                    }

                    selfFrameCnt++;
                }
                else
                {
                    transform.AddEulerAnglesZ(accelTurn * SingletonMonoBehaviour<Timer>.Instance.DeltaTime);
                }

                // Speed changes by accelSpeed per second, and _speed keeps the current value for
                // scaling the hit direction.
                speed += accelSpeed * SingletonMonoBehaviour<Timer>.Instance.DeltaTime;

                this._speed = speed;

                // Moves along the negative local up axis by speed times the game Timer's delta
                // time.
                transform.position += transform.up.normalized * speed *
                    SingletonMonoBehaviour<Timer>.Instance.DeltaTime * (-1);

                yield return 0;

                // Recorded after the yield, so at collision time it holds the position from before
                // the latest step.
                _lastPosition = transform.position;
            }

        }

        //释放所有的Gameoject资源
        private IEnumerator AutoReleaseBulletGameObjectCoroutine(GameObject goBullet)
        {
            float countUpTime = 0f;

            while (true)
            {
                // Stops without further action when the bullet is gone or inactive.
                if (goBullet == null || !goBullet.activeInHierarchy)
                {
                    yield break;
                }

                countUpTime += SingletonMonoBehaviour<Timer>.Instance.DeltaTime;

                // Lifetime counts the game Timer's delta time: with ReleaseTime 2 and
                // DelayDestroyTime 0.3, the bullet returns to the pool about 2.3 seconds after
                // activation.
                if (ReleaseTime <= countUpTime)
                {
                    break;
                }

                yield return 0;
            }

            // Expiry raises the same event, with the same empty arguments, as a destroying hit.
            if (OnBulletCollisionDestroy != null)
            {
                OnBulletCollisionDestroy(this, System.EventArgs.Empty);
            }

            if (this._moveCoroutine != null)
            {
                StopCoroutine(this._moveCoroutine);
            }

            //等待销毁的时间
            yield return StartCoroutine(UtilHelper.WaitForSeconds(DelayDestroyTime));

            (SingletonMonoBehaviour<BulletObjectPool>.Instance).ReleaseGameObject(goBullet);
        }

        //碰撞目标，播放特效。
        private IEnumerator OnTriggerTarget(float animTime)
        {
            // Deactivates rather than destroys, so OnDisable resets the bullet and OnDestroyFx is
            // not spawned.
            yield return StartCoroutine(UtilHelper.WaitForSeconds(animTime));

            this.gameObject.SetActive(false);
        }
    }
}
