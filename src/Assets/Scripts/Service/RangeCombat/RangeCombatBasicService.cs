/*
 * Base class for ranged combat services. It holds the combat model, the active shot service, a
 * shared status list and the weapon list. It turns the shot service's preview and shot callbacks
 * into its own OnPreviewFire and OnFireCompleted events, and tracks IsShotting between them.
 * Subclasses supply the run loop and Fire, which CanRun gates. Construction resolves the shot
 * service from the model's ShotType through ShotTypeMap and queues the bullet prefab for
 * preloading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Extension;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Model.Configuration.BulletSystem;
using Brivenex.AC.AssetManagement;
using Brivenex.AC.Service.RangeShot;

namespace Brivenex.AC.Service.RangeCombat
{
    public abstract class RangeCombatBasicService : ICoroutineService, IRangeCombatService
    {
        public event EventHandler OnPreviewFire;
        public event EventHandler OnFireCompleted;
        public event EventHandler OnCanFireChanged;

        /// <summary>
        /// 进入战斗状态
        /// </summary>
        public event EventHandler OnEnterCombated;
        /// <summary>
        /// 退出战斗状态
        /// </summary>
        public event EventHandler OnExitCombated;

        /// <summary>
        /// 射击前事件
        /// </summary>
        public event EventHandler OnReadyFired;


        private IRangeShotService _rangeShotService;
        /// <summary>
        /// Set true by the shot service's OnPreviewShot and false by its OnShoted. Only the service
        /// resolved in the constructor is subscribed; services assigned later through
        /// RangeShotService do not update this flag or raise these events.
        /// </summary>
        private bool _isShoting;

        private RangeCombatModel _data;
        protected readonly List<StatusBase> _statusDatas;
        protected readonly ICharBasicController _charBasic;

        protected RangeCombatBasicService(ICharBasicController charBasic, RangeCombatModel rangeCombat)
        {
            _charBasic = charBasic;
            _data = rangeCombat;
            // The service is cast with "as", so a mapped type that is not an IRangeShotService
            // becomes null and is rejected just below with an ArgumentException.
            _rangeShotService = charBasic.ServiceLocator.GetInstanceWithoutRegister(ShotBasicService.ShotTypeMap[rangeCombat.ShotType]) as IRangeShotService;
            if (_rangeShotService == null)
                throw new ArgumentException(string.Format("RangeCombatModel's ShotType invalid, The type is {0}", rangeCombat.ShotType));

            _statusDatas = new List<StatusBase>();
            // The list is created once and is readonly. Any weapon given this same instance sees
            // every later AddStatus and RemoveStatus.
            _rangeShotService.AttachStatus = _statusDatas;
            _rangeShotService.OnPreviewShot += (o, e) =>
            {
                _isShoting = true;
                RaiseOnPreviewFire();
            };
            _rangeShotService.OnShoted += (o, e) =>
            {
                _isShoting = false;
                RaiseOnFiredCompleted();
            };

            //资源预加载
            AsyLoad.Instance.AddObj($"Prefabs/Bullet/{rangeCombat.BulletPrefabPath}", false, false);
        }

        /// <summary>
        /// Empty in the base class; PlayerRangeCombatService fills it with its weapons.
        /// </summary>
        public List<IRangeShotService> weaponList = new List<IRangeShotService>();
        //是否允许发射子弹    
        private bool _canRun = true;

        protected ICharBasicController CharBasic { get { return _charBasic; } }
        public IRangeShotService RangeShotService
        {
            get { return _rangeShotService; }
            set { _rangeShotService = value; }
        }
        public List<IRangeShotService> WeaponList
        {
            get { return weaponList; }
        }
        public List<StatusBase> StatusDatas { get { return _statusDatas; } }

        public bool CanRun
        {
            get { return _canRun; }
            set
            {
                // Assigning the current value does nothing, so OnCanFireChanged is raised only on
                // a real change.
                bool bChange = !(value == _canRun);
                if (bChange)
                {
                    _canRun = value;
                    if (OnCanFireChanged != null)
                    {
                        OnCanFireChanged(this, System.EventArgs.Empty);
                    }
                }
            }
        }

        public RangeCombatModel Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public bool IsShotting
        {
            get { return _isShoting; }
        }

        /// <summary>
        /// Written by the aiming side and read by the subclass loops. PlayerRangeCombatService
        /// resets it to zero after each shot.
        /// </summary>
        public Vector3 AimDir { get; set; }

        public void SetDamageType(DamageTypeBase type)
        {
            // Applies only to the shot service that is active at the time of the call, not to the
            // other entries in the weapon list.
            _rangeShotService.SetDamageType(type);
        }

        public DamageTypeBase GetDamageType()
        {
            return _rangeShotService.GetDamageType();
        }

        public void AddStatus(StatusBase data)
        {
            // A status already in the list, as judged by Contains, is ignored, so adding one twice
            // keeps a single entry.
            if (!StatusDatas.Contains(data))
            {
                StatusDatas.Add(data);
            }
        }

        public void RemoveStatus(StatusBase data)
        {
            if (!StatusDatas.Contains(data))
            {
                // Removing a status that is not in the list logs an error and leaves the list
                // unchanged.
                this.LogError("移除一个不存在的Status");
                return;
            }

            StatusDatas.Remove(data);
        }

        public void RemoveStatus(StatusType type)
        {
            // Iterates over a copy so that removing from StatusDatas does not break the
            // enumeration. Every status of the given type is removed.
            foreach (var item in new List<StatusBase>(StatusDatas))
            {
                if (item.StatusType == type)
                {
                    StatusDatas.Remove(item);
                }
            }
        }

        private void RaiseOnFiredCompleted()
        {
            if (OnFireCompleted != null)
            {
                OnFireCompleted(this, System.EventArgs.Empty);
            }
        }

        private void RaiseOnPreviewFire()
        {
            if (OnPreviewFire != null)
            {
                OnPreviewFire(this, System.EventArgs.Empty);
            }
        }

        public abstract bool IsCombating { get; }
        protected void RaiseOnEnterCombated()
        {
            if (OnEnterCombated != null)
            {
                OnEnterCombated(this, System.EventArgs.Empty);
            }
        }
        protected void RaiseOnExitCombated()
        {
            if (OnExitCombated != null)
            {
                OnExitCombated(this, System.EventArgs.Empty);
            }
        }
        /// <summary>
        /// Public, unlike the other raisers, so code outside the hierarchy can also signal an
        /// upcoming shot.
        /// </summary>
        public void RaiseOnReadyFired()
        {
            if (OnReadyFired != null)
            {
                OnReadyFired(this, System.EventArgs.Empty);
            }
        }

        public abstract IEnumerator ExecuteCoroutine();
        public abstract bool Fire();
    }
}
