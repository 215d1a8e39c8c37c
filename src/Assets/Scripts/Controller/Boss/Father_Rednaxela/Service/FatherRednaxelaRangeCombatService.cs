/*
 * Runs a boss's ranged attack. Three shot services are built into weaponList, and the Change
 * methods switch which one RangeShotService points at, also telling the boss controller its
 * current weapon. ExecuteCoroutine loops for the life of the service. It raises enter and exit
 * combat events on state changes and a ready-to-fire event each cycle, then waits out a cooldown.
 * The bullet itself leaves only when OnEnemyRangeComFireedEvent is raised, through a handler that
 * the constructor attaches.
 */
using System;
using System.Collections;
using Brivenex.AC.Data;
using Brivenex.AC.Common;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Interface.Foundation;
using Brivenex.AC.Model;
using Brivenex.AC.Util;
using Brivenex.AC.Controller;
using Brivenex.AC.Core;
using Brivenex.AC.Service.RangeShot;
using UnityEngine;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;
using Brivenex.AC.Controller.Boss;

namespace Brivenex.AC.Service.RangeCombat
{
    public class FatherRednaxelaRangeCombatService : RangeCombatBasicService
    {
        #region 属性
        /// <summary>
        /// True from the enter-combat raise until the exit-combat raise, so each of those events
        /// fires once per change rather than every frame.
        /// </summary>
        private bool _isCombating;
        /// <summary>
        /// Last weapon picked through a Change method, which ChangeBackWeapon restores; it starts
        /// as slot 0.
        /// </summary>
        private IRangeShotService _oldShot;
        /// <summary>
        /// Read and counted down only by the obsolete ValidCharge.
        /// </summary>
        private float _currentChargeTime;

        public FatherRednaxelaRangeCombatService(ICharBasicController charBasic, RangeCombatModel rangeCombat) : base(charBasic, rangeCombat) {
            // The lambda reads RangeShotService when the event fires, so it shoots with whichever
            // weapon is active at that moment, at zero position and angle 0.
            OnEnemyRangeComFireed+=(s,t)=>RangeShotService.Shot(Vector3.zero,0);
			// Slot order matters because the Change methods index weaponList by position: 0 is the
			// model's own ShotType, 1 is LH_FIRE and 2 is the random spiral.
			weaponList.Add(charBasic.ServiceLocator.GetInstanceWithoutRegister(ShotBasicService.ShotTypeMap [rangeCombat.ShotType]) as IRangeShotService);
            weaponList.Add(charBasic.ServiceLocator.GetInstanceWithoutRegister(ShotBasicService.ShotTypeMap[RangeShotType.LH_FIRE]) as IRangeShotService);
            weaponList.Add(charBasic.ServiceLocator.GetInstanceWithoutRegister(ShotBasicService.ShotTypeMap[RangeShotType.FatherRednaxelaRandomSprial]) as IRangeShotService);
            _oldShot=weaponList[0];
        }

        public event EventHandler OnEnemyRangeComFireed;

		public override bool IsCombating
		{
			get { return _isCombating; }
		}

        #endregion

        #region attributes
        /// <summary>
        /// 使用模型渲染新数据
        /// </summary>
        /// <param name="model"></param>
        public void SetShotModelData(RangeCombatModel model)
        {
            // Every slot gets the model, and the active RangeShotService is set once per pass as
            // well, so it is covered even if it is not one of the slots.
            for (var i = 0; i < weaponList.Count; i++)
            {
                weaponList[i].SetShotModel(model);
                RangeShotService.SetShotModel(model);
            }
        }

        public void SetBulletPenetrate(bool penetrate)
        {
            Data.IsPenetrate = penetrate;
        }

        public void ChangeDoubleGunWeapon()
        {
            Data.DoubleAim = true;
        }

        public void UnChangeDoubleGunWeapon()
        {
            Data.DoubleAim = false;
        }

        public void ChangeWeapon(RangeShotType type)
        {
			// Types other than the four listed fall through with no change. NwayLockOn selects
			// slot 0, which holds the service for the model's ShotType and not necessarily an
			// N-way one.
			switch (type) 
			{
			case RangeShotType.LH_FIRE:
				ChangeLHFIREWeapon ();
				break;
			case RangeShotType.NwayLockOn:
				ChangeNormalWeapon ();
				break;
            case RangeShotType.RandomSprialLockOn:
            case RangeShotType.FatherRednaxelaRandomSprial:
                ChangeRandomSpiralWeapon();
                break;
			}
        }

        public void ChangeRandomSpiralWeapon() {
            // Updating _oldShot here makes ChangeBackWeapon return to this weapon. The controller
            // update is skipped when the owner is another controller type.
            RangeShotService = weaponList[2];
            _oldShot = RangeShotService;
            Father_RednaxelaController fr = _charBasic as Father_RednaxelaController;
            if (fr != null) {
                fr.CurWeapon = RangeShotType.FatherRednaxelaRandomSprial;
                Debug.Log(fr.CurWeapon);
            }
        }

        public void ChangeLHFIREWeapon()
        {
            RangeShotService = weaponList[1];
            _oldShot = RangeShotService;
            Father_RednaxelaController fr = _charBasic as Father_RednaxelaController;
            if (fr != null)
            {
                fr.CurWeapon = RangeShotType.LH_FIRE;
            }
        }

        public void ChangeNormalWeapon()
        {
            RangeShotService = weaponList[0];
            _oldShot = RangeShotService;
            Father_RednaxelaController fr = _charBasic as Father_RednaxelaController;
            if (fr != null)
            {
                // CurWeapon is reported as NwayLockOn whatever ShotType slot 0 was built from.
                fr.CurWeapon = RangeShotType.NwayLockOn;
            }
        }

        public void ChangeBackWeapon() {
            // Undoes any RangeShotService change made outside the Change methods, since each of
            // those keeps _oldShot in step.
            RangeShotService = _oldShot;
        }

        public void ChangeWeaponPrefab(string prefabBullet)
        {
            Data.BulletPrefabPath = prefabBullet;
        }
        #endregion
        /// <summary>
        /// 开始开火协程支持
        /// </summary>
        public override IEnumerator ExecuteCoroutine()
        {
            // Loops forever. CanRun pauses the work without leaving the loop, and the final yield
            // keeps each pass to at least one frame.
            while (true)
            {
                if (CanRun)
                {
                    if (ValidFire())
                    {
						// Enter-combat is raised only on the first valid pass after being out of
						// combat.
						if (!_isCombating)
						{
							_isCombating = true;
							RaiseOnEnterCombated();
						}

                        if (Fire())
                        {
                            // The LH_FIRE service uses a fixed 2.5 s gap instead of the model's
                            // FiringCooling.
                            LHFIREShotService shotType = RangeShotService as LHFIREShotService;
                            if (shotType == null)
                            {
                                yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(Data.FiringCooling));
                            }
                            else
                            {
                                yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(2.5f));
                            }
                        }
                        else
                        {
                            yield return null;
                        }
                    }
                    else if (_isCombating) 
                    {
                        // Reached when ValidFire fails, that is while IsShotting is true. Exit is
                        // raised once, and re-entry waits until IsShotting clears.
                        _isCombating = false;
                        RaiseOnExitCombated();
                    }
                }

                yield return null;
            }
        }

		//此处执行敌人攻击部分
        public override bool Fire()
        {
            // Nothing is shot here. It only tells listeners a shot is ready, and returning true
            // sends the coroutine down the cooldown path.
            RaiseOnReadyFired();
            return true;
        }

        #region Update func , Fire func and so on
		/// <summary>
		/// Returns the muzzle offset for a facing and a scale; bMirror first swaps a cardinal
		/// direction for its opposite. dir is compared with the four axis unit vectors, so a
		/// diagonal or longer vector gives a zero offset. Example: left at scale 2 gives (-1, 1.9,
		/// 0), and left at 1.5 takes the general case, giving (-0.75, 1.5, 0).
		/// </summary>
		private Vector3 GetBulletPos(Vector3 dir,float scale,bool bMirror)
        {
            Vector3 vBulletPosOffset;
            if (bMirror)
            {
                if (dir == Vector3.up)
                    dir = Vector3.down;
                else if (dir == Vector3.down)
                    dir = Vector3.up;
                else if (dir == Vector3.left)
                    dir = Vector3.right;
                else if (dir == Vector3.right)
                    dir = Vector3.left;
                else
                    vBulletPosOffset = Vector3.zero;
            }
            if (dir == Vector3.up)
                vBulletPosOffset = new Vector3(0.46f * scale, 1.378f * scale, 0);
            else if (dir == Vector3.down)
                vBulletPosOffset = new Vector3( - 0.46f*scale,1*scale, 0);
            else if (dir == Vector3.left)
            {
				// Scales 1, 2 and 0.5 use fixed heights. Because the test is exact float equality,
				// any other scale, even a near miss, takes the proportional height in the last
				// branch.
				if (scale == 1.0f) 
				{
					vBulletPosOffset = new Vector3 (-0.5f * scale, 0.7f , 0);
				} 
				else if (scale == 2.0f) 
				{
					vBulletPosOffset = new Vector3 (-0.5f * scale,1.9f, 0);
				}
				else if (scale == 0.5f) 
				{
					vBulletPosOffset = new Vector3 (-0.5f * scale, 0.1f , 0);
				} 
				else 
				{
					vBulletPosOffset = new Vector3 (-0.5f * scale, 1 * scale , 0);
				}
            }
            else if (dir == Vector3.right)
            {
				if (scale == 1.0f) 
				{
					vBulletPosOffset = new Vector3 (0.5f * scale, 0.7f , 0);
				} 
				else if (scale == 2.0f) 
				{
					vBulletPosOffset = new Vector3 (0.5f * scale,1.9f, 0);
				}
				else if (scale == 0.5f) 
				{
					vBulletPosOffset = new Vector3 (0.5f * scale, 0.1f , 0);
				} 
				else 
				{
					vBulletPosOffset = new Vector3 (0.5f * scale, 1f * scale , 0);
				}
            }
            else
            {
                vBulletPosOffset = Vector3.zero;
            }
            return vBulletPosOffset;
        }

        [Obsolete("Canceled charge attack support")]
        bool ValidCharge(float fAxisX,float fAxisY)
        {
            // Only stick magnitude matters, and both axes under 0.1 counts as released.
            fAxisX = Math.Abs(fAxisX);
            fAxisY = Math.Abs(fAxisY);
            bool validInputAxis = fAxisX < 0.1 && fAxisY < 0.1;
            if (_currentChargeTime <= 0 && validInputAxis)
            {
                return true;
            }
            else
            {
                // Charge time drains only while the stick is pushed away from center, so a release
                // returns true only once the time has reached zero.
                if(!validInputAxis)_currentChargeTime -= Time.deltaTime;
                return false;
            }
        }

        bool ValidFire()
        {
            // Firing is allowed only while no shot is already in progress.
            return !IsShotting;
        }

        void MakeFire(Vector3 vBulletPos, Vector3 vBulletDir)
        {
            // Signed angle from straight down, positive when the bullet heads right. Example:
            // (1,0,0) gives 90, (-1,0,0) gives -90, and straight up gives -180 because x is not
            // above zero.
            float fAngle = vBulletDir.x> 0 ? Vector3.Angle(Vector3.down, vBulletDir) : -Vector3.Angle(Vector3.down, vBulletDir);
            RangeShotService.Shot(vBulletPos,fAngle);
        }
        #endregion

        public void OnEnemyRangeComFireedEvent()
        {
            // The constructor's handler stays attached, so raising this reaches
            // RangeShotService.Shot unless that handler is removed.
            if (OnEnemyRangeComFireed != null)
            {
                OnEnemyRangeComFireed(this,System.EventArgs.Empty);
            }
        }



    }
}
