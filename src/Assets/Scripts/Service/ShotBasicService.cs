/*
 * Abstract base for ranged shot patterns. A subclass implements Shot, typically as a coroutine
 * that gets bullets from GetBullet, launches each one with ShotBullet and ends with FinishedShot.
 * GetBullet takes a pooled bullet and copies the RangeCombatModel's combat settings, scale,
 * attached statuses and damage type onto it. ShotBullet raises OnPreviewShot, fires the bullet and
 * adjusts its overlay sorting order. The shared IsShooting flag lets subclasses refuse overlapping
 * volleys, and ShotTypeMap ties each RangeShotType to its service class.
 */
using System;
using System.Collections.Generic;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Extension;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Interface.Foundation;
using Brivenex.AC.Model;
using Brivenex.AC.Service.RangeShot;
using Brivenex.AC.NewStatus;
using UnityEngine;

namespace Brivenex.AC.Service
{
    public abstract class ShotBasicService : ICloneable, IRangeShotService
    {
        public abstract void Shot(Vector3 bulletPos, float baseAngle = 0);

        /// <summary>
        /// This Services's RangeCombatDataSet.
        /// </summary>
        private RangeCombatModel _data;
        /// <summary>
        /// Service attaching this Shot
        /// </summary>
        private readonly ICharBasicController _charBasic;

        /// <summary>
        /// Transform of the character owning this shot
        /// </summary>
        private readonly ITransformService _transformService;

        /// <summary>
        /// Starts as strike damage until SetDamageType replaces it. GetBullet hands this reference
        /// to each bullet, so bullets fired before a change keep the old type.
        /// </summary>
        private DamageTypeBase _DamageType = new DamageTypeStrike();

        /// <summary>
        /// Subclasses set this to true when a volley starts, and FinishedShot clears it. Shot
        /// methods check it to ignore calls made during a volley.
        /// </summary>
        public bool IsShooting;

        public ShotBasicService(ICharBasicController charBasic, ITransformService transformService, RangeCombatModel data)
        {
            this._data = data;
            this._charBasic = charBasic;
            this._transformService = transformService;
        }

        /// <summary>
        /// Static table from each RangeShotType to the class that implements it. A type with no
        /// entry here has no mapped service.
        /// </summary>
        public static readonly Dictionary<RangeShotType, Type> ShotTypeMap = new Dictionary<RangeShotType, Type>()
        {
            {RangeShotType.Circle, typeof (CircleShotService)},
            {RangeShotType.Linear, typeof (LinearShotService)},
            {RangeShotType.Nway, typeof (NwayShotService)},
            {RangeShotType.NwayLockOn, typeof (NwayLockOnShotService)},
            {RangeShotType.Random, typeof (RandomShotService)},
            {RangeShotType.RandomSprial, typeof (RandomSpiralShotService)},
            {RangeShotType.RandomSprialLockOn, typeof (RandomSprialLockOnShotService)},
            {RangeShotType.RandomSprialMulti, typeof (RandomSpiralMultiShotService)},
            {RangeShotType.SinWaveBulletNway, typeof (SinWaveBulletNwayShotService)},
            {RangeShotType.SinWaveBulletNwayLockOn, typeof (SinWaveBulletNwayLockOnShotService)},
            {RangeShotType.Homing, typeof (HomingLockOnShotService)},
            {RangeShotType.LH_FIRE, typeof (LHFIREShotService)},
            {RangeShotType.PlayerRandomSprial, typeof (PlayerRandomSpiralShotService)},
            {RangeShotType.SpiralMultiShot, typeof(SpiralMultiShotService)},
            {RangeShotType.SpiralShot, typeof(SpiralShotService)},
            {RangeShotType.FatherRednaxelaRandomSprial, typeof(FatherRednaxelaRandomSprialShotService)}
        };

        /// <summary>
        /// Raised by ShotBullet once per bullet, before the bullet is fired.
        /// </summary>
        public event EventHandler OnPreviewShot;

        /// <summary>
        /// Raised by FinishedShot once per volley, before IsShooting is cleared.
        /// </summary>
        public event EventHandler OnShoted;

        /// <summary>
        /// Reachable only through IRangeShotService. The new model affects later GetBullet and
        /// ShotBullet calls, but a subclass that cached ExtraData in its constructor keeps the old
        /// extra data.
        /// </summary>
        void IRangeShotService.SetShotModel(RangeCombatModel model)
        {
            this.Data = model;
        }

        public RangeCombatModel Data
        {
            get
            {
                return this._data;
            }
            set
            {
                this._data = value;
            }
        }

        public ICharBasicController CharBasic
        {
            get
            {
                return this._charBasic;
            }
        }

        public ITransformService TransformService
        {
            get
            {
                return this._transformService;
            }
        }

        /// <summary>
        /// Assigned to every bullet in GetBullet, and stays null until it is set.
        /// </summary>
        public List<StatusBase> AttachStatus { get; set; }

        public DamageTypeBase GetDamageType()
        {
            return _DamageType;
        }

        public void SetDamageType(DamageTypeBase type)
        {
            this._DamageType = type;
        }

		/// <summary>
		/// A null bullet is ignored, and OnPreviewShot is not raised for it.
		/// </summary>
		protected void ShotBullet(BulletController bullet, float speed, float angle, float accelSpeed, float accelTurn, bool homing = false, Transform homingTarget = null, float homingAngleRange = 0, bool wave = false, float waveSpeed = 0f, float waveRangeSize = 0f)
        {
            if (bullet == null)
            {
                return;
            }

            if (this.OnPreviewShot != null)
            {
                this.OnPreviewShot(this, System.EventArgs.Empty);
            }

			// InvertAim turns the shot around: an angle of 30 becomes -150.
			bullet.Shot(speed, this.Data.InvertAim ? angle - 180f : angle, accelSpeed, accelTurn, homing, homingTarget, homingAngleRange, wave, waveSpeed, waveRangeSize, this.Data.BulletOverlayType);

            // Uses the angle before any InvertAim adjustment. If
            // ConvertBulletAngleToZeroTo360Angle returns 180 or more, the shot counts as left: 200
            // is left and 90 is not.
            var isBossLeft = UtilHelper.ConvertBulletAngleToZeroTo360Angle(angle) >= 180.0f;
            var spinRenderers = bullet.GetComponentsInChildren<Renderer>();
            // The overlay is found through the character's service locator. Without an
            // OverLayBehaviour the sorting step is skipped.
            var overlay = CharBasic.ServiceLocator.GetInstance<OverLayBehaviour>();
            if (spinRenderers != null && overlay != null)
            {
                foreach (var spinRenderer in spinRenderers)
                {
                    // Only renderers on the OverLay sorting layer are reordered. With
                    // OrderInOverLay 10, a left shot gets order 11 and any other shot gets 9.
                    if (spinRenderer.sortingLayerName == "OverLay")
                    {
                        var overlayOrder = overlay.OrderInOverLay;
                        if (isBossLeft)
                        {
                            spinRenderer.sortingOrder = overlayOrder + 1;
                        }
                        else
                        {
                            spinRenderer.sortingOrder = overlayOrder - 1;
                        }
                    }
                }
            }
        }

		protected BulletController GetBullet(Vector3 position, Quaternion rotation, bool forceInstantiate = false)
        {
            // Without a prefab no bullet can be made. The shot coroutines treat a null result as
            // the end of the volley.
            if (this.Data.BulletPrefab == null)
            {
                LoggerEx.LogWarning(this, "Cannot generate a bullet because BulletPrefab is not set.");
                return null;
            }

            bool isNew = false;
            // The position argument is an offset that is added to the shooter's TransformService
            // position. The pool may return null, which is passed on to the caller.
            var bulletObj = SingletonMonoBehaviour<BulletObjectPool>.Instance.GetGameObject(
                this.Data.BulletPrefab,
                this.TransformService.Position + position,
                rotation,
                ref isNew,
                forceInstantiate);
            if (bulletObj == null)
            {
                return null;
            }

            // Adds a BulletController when the pooled object lacks one, so the setup below has a
            // controller to configure.
            var bullet = bulletObj.GetComponent<BulletController>();
            if (bullet == null)
            {
                bullet = bulletObj.AddComponent<BulletController>();
            }

            bullet.IsPenetrate = this.Data.IsPenetrate;
            bullet.IsCanBeDestroy = this.Data.IsCanBeDestroy;
            bullet.Attack = this.Data.Attack;
            bullet.Caller = this.CharBasic;
            // The tag is the shooter's tag with Bullet appended, so a shooter tagged Enemy yields
            // EnemyBullet.
            bullet.tag = CharBasic.Tag + "Bullet";
            bullet.ReleaseTime = this.Data.BulletReleaseTime;

            // Scales all three axes by the model's BulletScale.
            bulletObj.gameObject.transform.localScale = new Vector3(this.Data.BulletScale, this.Data.BulletScale, this.Data.BulletScale);
            // Particle start sizes are multiplied by the ratio of the model scale to the bullet's
            // recorded scale; recorded 1 and model 2 doubles every startSize. The recorded scale
            // is updated only when particles exist, so a bullet without particles repeats this
            // check each time it is reused.
            if (bullet.BulletScale != this.Data.BulletScale)
            {
                    float shotScaleMultiple = this.Data.BulletScale / bullet.BulletScale;
                    var ps = bullet.gameObject.GetComponentsInChildren<ParticleSystem>();
                    if (ps.Length > 0)
                    {
                        foreach (var p in ps)
                        {
                            p.startSize *= shotScaleMultiple;
                        }
                        bullet.BulletScale = this.Data.BulletScale;
                    }
            }

            bullet.AddtionStatusDatas = this.AttachStatus;
            bullet._DamageType = this._DamageType;

            return bullet;
        }

        /// <summary>
        /// OnShoted is raised before IsShooting is cleared, so a handler still sees the volley as
        /// running.
        /// </summary>
        protected void FinishedShot()
        {
            if (this.OnShoted != null)
            {
                this.OnShoted(this, System.EventArgs.Empty);
            }

            this.IsShooting = false;
        }

        /// <summary>
        /// Shallow copy: the clone shares the model, character, transform service, damage type and
        /// status list. It also gets a copy of the event subscribers and the current IsShooting
        /// value.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
