/*
 * Drives the player's ranged attacks. A coroutine loop checks the aim each frame and raises the
 * enter and exit combat events when aiming starts or stops. While aiming, it calls Fire, which
 * snaps the aim to one of four axes, works out a muzzle offset from the Spine skeleton's scale,
 * and passes a position and an angle to the active shot service. The constructor builds a weapon
 * list of three shot services that share one status list, in this order: the model's own service,
 * LH_FIRE, then PlayerRandomSprial. The Change methods swap the active weapon by fixed index, and
 * _oldShot remembers the last weapon chosen by ChangeNormalWeapon or ChangeRandomSpiralWeapon so
 * that ChangeBackWeapon can restore it.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Extension;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Interface.Foundation;
using Brivenex.AC.Model;
using Brivenex.AC.Model.Configuration.BulletSystem;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Service.RangeShot;
using Spine.Unity;
using System;
using System.Collections;
using UnityEngine;
using Brivenex.AC.AssetManagement;

namespace Brivenex.AC.Service.RangeCombat
{
    public class PlayerRangeCombatService : RangeCombatBasicService
    {        
        /// <summary>
        /// Read and written only by the obsolete ValidCharge. It starts at zero and is only ever
        /// counted down there.
        /// </summary>
        private float _currentChargeTime;
        /// <summary>
        /// True from the first valid aim until the first frame without one. It makes
        /// OnEnterCombated and OnExitCombated fire once per transition instead of every frame.
        /// </summary>
        private bool _isCombating;
        /// <summary>
        /// The weapon that ChangeBackWeapon returns to. The LH_FIRE switch deliberately leaves it
        /// untouched.
        /// </summary>
        private IRangeShotService _oldShot;
        
        public PlayerRangeCombatService(ICharBasicController charBasic, RangeCombatModel rangeCombat)
            : base(charBasic, rangeCombat)
        {
            //生成其他武器
            weaponList.Add(RangeShotService);
            // Insertion order is part of the contract, because the Change methods pick weapons by
            // index: 0 is the model's service, 1 is LH_FIRE and 2 is PlayerRandomSprial. These two
            // lookups are cast with "as" and are not null-checked, so a type that is not an
            // IRangeShotService would make the loop below throw.
            weaponList.Add(charBasic.ServiceLocator.GetInstanceWithoutRegister(ShotBasicService.ShotTypeMap[RangeShotType.LH_FIRE]) as IRangeShotService);
            weaponList.Add(charBasic.ServiceLocator.GetInstanceWithoutRegister(ShotBasicService.ShotTypeMap[RangeShotType.PlayerRandomSprial]) as IRangeShotService);
            _oldShot = weaponList[0];
            for (int i = 0; i < weaponList.Count; i++)
            {
                // Every weapon gets the same list instance. AddStatus and RemoveStatus in the base
                // class therefore apply to whichever weapon is active, including after a switch.
                weaponList[i].AttachStatus = _statusDatas;
            }
        }

        public override bool IsCombating
        {
            get { return _isCombating; }
        }

        /// <summary>
        /// Pushes the combat model into the weapons so that a newly active weapon shoots with the
        /// current settings, such as penetration, double aim and prefab path.
        /// </summary>
        public void SetShotModelData(RangeCombatModel model)
        {
            for (int i = 0; i < weaponList.Count; i++)
            {
                weaponList[i].SetShotModel(model);
                RangeShotService.SetShotModel(model);
            }
        }
        /// <summary>
        /// 设置子弹穿透
        /// </summary>
        /// <param name="penetrate"></param>
        public void SetBulletPenetrate(bool penetrate)
        {
            // Only Data changes here. The weapons receive the model through SetShotModelData,
            // which ChangeWeapon and the Change methods call.
            Data.IsPenetrate = penetrate;
        }
        /// <summary>
        /// 双枪重叠
        /// </summary>
        public void ChangeDoubleGunWeapon()
        {
            Data.DoubleAim = true;//双枪
        }
        /// <summary>
        /// 取消双枪
        /// </summary>
        public void UnChangeDoubleGunWeapon()
        {
            Data.DoubleAim = false;
        }
        /// <summary>
        /// 切换武器
        /// </summary>
        /// <param name="type"></param>
        public void ChangeWeapon(RangeShotType type)
        {
            // Any other RangeShotType leaves the active weapon as it is, but the model is still
            // pushed to all weapons below.
            switch (type)
            {
                case RangeShotType.LH_FIRE:
                    // This path updates neither _oldShot nor controller.CurWeapon, so
                    // ChangeBackWeapon later returns to the weapon that was active before.
                    ChangeLHFIREWeapon();
                    break;
                case RangeShotType.Nway:
                    ChangeNormalWeapon();
                    break;
                case RangeShotType.PlayerRandomSprial:
                    ChangeRandomSpiralWeapon();
                    break;
                default:
                    break;
            }
            // ChangeNormalWeapon and ChangeRandomSpiralWeapon already push the model themselves.
            // The LH_FIRE path depends on this call alone.
            SetShotModelData(this.Data);
        }
        /// <summary>
        /// 子弹随机射击武器
        /// </summary>
        public void ChangeRandomSpiralWeapon()
        {
            RangeShotService = weaponList[2];
            _oldShot = RangeShotService;
            // CurWeapon is only recorded when the owner is a PlayerController; other owners switch
            // weapons silently.
            var  controller = _charBasic as PlayerController;
            if(controller != null)
            {
                controller.CurWeapon = RangeShotType.PlayerRandomSprial;
            }
            SetShotModelData(Data);            
        }
        /// <summary>
        /// 螺旋火武器
        /// </summary>
        public void ChangeLHFIREWeapon()
        {
            // Unlike the other switches, this one does not push Data to the weapons. Calling it
            // directly instead of through ChangeWeapon leaves the weapons with whatever model they
            // last received.
            RangeShotService = weaponList[1];         
        }
        /// <summary>
        /// 普通武器
        /// </summary>
        public void ChangeNormalWeapon()
        {
            RangeShotService = weaponList[0];            
            _oldShot = RangeShotService;
            var controller = _charBasic as PlayerController;
            if (controller != null)
            {
                controller.CurWeapon = RangeShotType.Nway;
            }
            SetShotModelData(Data);
        }
        /// <summary>
        /// 恢复原始武器
        /// </summary>
        public void ChangeBackWeapon()
        {
            // Restores the weapon last chosen by ChangeNormalWeapon or ChangeRandomSpiralWeapon,
            // or index 0 if neither has been called.
            RangeShotService = _oldShot;
            SetShotModelData(Data);
        }
        /// <summary>
        /// 换子弹预制件
        /// </summary>
        /// <param name="prefabBullet"></param>
        public void ChangeWeaponPrefab(string prefabBullet)
        {
            // Only the model's path changes. The base constructor preloaded the prefab for the
            // path that was given at construction time.
            Data.BulletPrefabPath = prefabBullet;
        }

        public override IEnumerator ExecuteCoroutine()
        {
            while (true)
            {
                // While CanRun is false, the combat flag stays as it is and no exit event is
                // raised; the loop just waits a frame.
                if (CanRun)
                {
                    if (ValidFire())
                    {
                        if (!_isCombating)
                        {
                            _isCombating = true;
                            RaiseOnEnterCombated();
                        }

                        if (Fire())
                        {
                            // The LH_FIRE weapon uses a fixed 2.5 second cooldown. Every other
                            // weapon waits Data.FiringCooling.
                            var temp = RangeShotService as LHFIREShotService;
                            if(temp == null)
                            yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(Data.FiringCooling));
                            else
                                yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(2.5f));
                        }
                        else
                        {
                            yield return null;
                        }
                    }
                    else //退出战斗
                    {
                        if (_isCombating)
                        {
                            _isCombating = false;
                            RaiseOnExitCombated();
                        }
                    }
                }
              

                // Runs after every branch, including after a cooldown, so the loop can fire at
                // most once per frame.
                yield return null;
            }
        }

        public override bool Fire()
        {
            RaiseOnReadyFired();
            Vector3 vBulletPos = Vector3.zero;
            Vector3 vBulletDir;

            // Turns the character toward the aim before the shot, so CurrentDir, which is used
            // below for a zero aim, reflects this shot.
            var curDirType = ConverterHelper.Vector3ToDir(AimDir);
            CharBasic.SetDir(curDirType);
            // The skeleton's y scale is normalised against 0.3. For example, a y scale of 0.3
            // gives 1, 0.6 gives 2 and 0.15 gives 0.5, which are the three values GetBulletPos
            // tunes for.
            var skeletonAnimation = (CharBasic as CharBasicController).GetComponentInChildren<SkeletonAnimation>();
            var nowS = skeletonAnimation.gameObject.transform.localScale;
            var scale = nowS.y / 0.3f;

            // The dominant axis wins, and a tie goes to the vertical branch. For example, an aim
            // of (0.7, -0.3) gives right and (-0.2, 0.9) gives up. A zero aim, which is possible
            // while IsShotting is true, ends in the vertical branch and falls back to the
            // character's current direction.
            if (Mathf.Abs(AimDir.x) > Mathf.Abs(AimDir.y))
            {
                if (AimDir.x < 0)
                {
                    vBulletDir = Vector3.left;
                }
                else if (AimDir.x > 0)
                {
                    vBulletDir = Vector3.right;
                }
                else
                {
                    vBulletDir = ConverterHelper.DirToVector3(CharBasic.CurrentDir);
                }
            }
            else
            {
                // Data.IsPlayerMirror does not change the direction chosen here. The mirror is
                // applied only to the muzzle offset inside GetBulletPos.
                if (!Data.IsPlayerMirror)
                {
                    if (AimDir.y < 0)
                    {
                        vBulletDir = Vector3.down;
                    }
                    else if (AimDir.y > 0)
                    {
                        vBulletDir = Vector3.up;
                    }
                    else
                    {
                        vBulletDir = ConverterHelper.DirToVector3(CharBasic.CurrentDir);
                    }
                }
                else
                {
                    if (AimDir.y < 0)
                    {
                        vBulletDir = Vector3.down;
                    }
                    else if (AimDir.y > 0)
                    {
                        vBulletDir = Vector3.up;
                    }
                    else
                    {
                        vBulletDir = ConverterHelper.DirToVector3(CharBasic.CurrentDir);
                    }
                }
            }
            vBulletPos = GetBulletPos(vBulletDir, scale, Data.IsPlayerMirror);

            bool nRet = false;
                MakeFire(vBulletPos, vBulletDir);
                nRet = true;

            // The aim is consumed by every shot. Input must set AimDir again, or ValidFire fails
            // on the next frame unless a shot is still in progress.
            AimDir = Vector3.zero;

            return nRet;
        }
        /// <summary>
        /// 子弹产出坐标
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="scale"></param>
        /// <param name="bMirror"></param>
        /// <returns></returns>
        private Vector3 GetBulletPos(Vector3 dir, float scale, bool bMirror )
        {
            // Returns the bullet spawn offset for one of the four axis directions. With the mirror
            // on, the direction is inverted only for choosing the offset; the bullet still travels
            // in the direction Fire picked.
            Vector3 vBulletPos;
            //反射镜翻转方向
            if(bMirror)
            {
                if (dir == Vector3.up)
                {
                    dir = Vector3.down;
                }
                else if (dir == Vector3.down)
                {
                    dir = Vector3.up;
                }
                else if(dir == Vector3.left)
                {
                    dir = Vector3.right;
                }
                else if (dir == Vector3.right)
                {
                    dir = Vector3.left;
                }
                else
                {
                    vBulletPos = Vector3.zero;
                }
            }

            // Up and down offsets scale on both axes. For example, up at scale 2 gives (0.92,
            // 2.756, 0).
            if (dir == Vector3.up)
            {
                vBulletPos = new Vector3(0.46f * scale,1.378f* scale, 0);
            }
            else if (dir == Vector3.down)
            {
                vBulletPos = new Vector3(-0.46f * scale, 1f * scale, 0);
            }
            else if (dir == Vector3.left)
            {
                // Exact float comparison selects hand-tuned heights for scales 1, 2 and 0.5. Any
                // other scale uses 1 × scale. For example, scale 1 gives (-0.5, 0.7, 0) and scale
                // 1.5 gives (-0.75, 1.5, 0).
                if (scale == 1)
                {
                    vBulletPos = new Vector3(-0.5f * scale, 0.7f, 0);
                }
                else if (scale == 2)
                {
                    vBulletPos = new Vector3(-0.5f * scale, 1.9f, 0);
                }
                else if(scale == 0.5f)
                {
                    vBulletPos = new Vector3(-0.5f * scale, 0.1f, 0);
                }
                else
                {
                    vBulletPos = new Vector3(-0.5f * scale, 1f * scale, 0);
                }
            }
            else if (dir == Vector3.right)
            {
                if (scale == 1)
                {
                    vBulletPos = new Vector3(0.5f * scale, 0.7f, 0);
                }
                else if (scale == 2)
                {
                    vBulletPos = new Vector3(0.5f * scale, 1.9f, 0);
                }
                else if (scale == 0.5f)
                {
                    vBulletPos = new Vector3(0.5f * scale, 0.1f, 0);
                }
                else
                {
                    vBulletPos = new Vector3(0.5f * scale, 1f * scale, 0);
                }
            }
            else
            {
                // Any direction that is not exactly one of the four unit axes gets a zero offset.
                vBulletPos = Vector3.zero;
            }
            return vBulletPos;
        }
        /// <summary>
        /// 允许蓄集攻击的判断
        /// </summary>
        /// <param name="fAxisX"></param>
        /// <param name="fAxisY"></param>
        /// <returns></returns>
        [Obsolete("Canceled charge attack support")]
        private bool ValidCharge(float fAxisX, float fAxisY)
        {
            fAxisX = Math.Abs(fAxisX);
            fAxisY = Math.Abs(fAxisY);

            bool bIsAxisZero = fAxisX < 0.1 && fAxisY < 0.1;

            // Succeeds only when both axes are back under 0.1 and the charge time has run out.
            // While either axis is held, the time is reduced by the frame delta.
            if (_currentChargeTime <= 0f && bIsAxisZero)
            {
                return true;
            }
            else
            {
                if (!bIsAxisZero)
                {
                    _currentChargeTime -= Time.deltaTime;
                }
                return false;
            }
        }
        /// <summary>
        /// 射击必要条件 判断
        /// </summary>
        /// <returns></returns>
        private bool ValidFire()
        {
            // Fails only when both aim components are under 0.01 and no shot is in progress. For
            // example, an aim of (0.005, 0.5) passes, and a shot in progress lets even a zero aim
            // pass.
            if (Math.Abs(AimDir.x) < 0.01)
            {
                if (Math.Abs(AimDir.y) < 0.01 && !IsShotting)
                    return false;
            }
            return true;
        }

        private void MakeFire(Vector3 vBulletPos, Vector3 vBulletDir)
        {
            // The angle is measured from down and signed by x. Right gives +90, left gives -90 and
            // down gives 0. Up gives -180, because x = 0 is not positive.
            var angle = vBulletDir.x > 0
                ? Vector3.Angle(Vector3.down, vBulletDir)
                : -Vector3.Angle(Vector3.down, vBulletDir);
            RangeShotService.Shot(vBulletPos, angle);
        }
    }
}
