/*
 * Runs a fixed scene shooter. While CanRun is true, each pass calls Fire, which raises
 * OnReadyFired and, when IsValid is set, shoots from BulletOriOffSet at BaseAngle; the loop then
 * waits Data.FiringCooling. Shots can also be triggered from outside through
 * OnEnemyRangeComFireedEvent, which the constructor wires to the same shot.
 */
using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using System;
using System.Collections;
using UnityEngine;

namespace Brivenex.AC.Service.RangeCombat
{
    public class SceneOrgansCombatService : RangeCombatBasicService
    {
        public SceneOrgansCombatService(ICharBasicController charBasic, RangeCombatModel rangeCombat)
            : base(charBasic, rangeCombat)
        {
            // This handler shoots regardless of IsValid and CanRun, unlike the timed loop.
            OnEnemyRangeComFireed += (s, t) =>
            {
                // Vector3.zero plus the offset is just the offset, so bullets spawn at
                // BulletOriOffSet.
                RangeShotService.Shot(Vector3.zero + _bulletOriOffSet, BaseAngle);    
            };
        }
     

        private bool _isCombating;
        private bool _canRun = true;
        private Vector3 _bulletOriOffSet = new Vector3(0,0,0);
        /// <summary>
        /// Defaults to false, so the timed loop shoots nothing until IsValid is set.
        /// </summary>
        private bool _isValid;
        public event EventHandler OnEnemyRangeComFireed;
        public override bool IsCombating
        {
            get { return _isCombating; }
        }
        public Vector3 BulletOriOffSet
        {
            get
            {
                return _bulletOriOffSet;
            }

            set
            {
                _bulletOriOffSet = value;
            }
        }

        public float BaseAngle { get; set; }

        public bool IsValid
        {
            get
            {
                return _isValid;
            }

            set
            {
                _isValid = value;
            }
        }

        public override IEnumerator ExecuteCoroutine()
        {
            while (true)
            {
                if (!CanRun)
                {
                    yield return null;
                    continue;
                }
                //允许发射子弹
                if (Fire())
                {
                    // Fire returns true on every call, so the cooldown is waited even on passes
                    // where IsValid was false and nothing was shot.
                    yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(Data.FiringCooling));
                }
              
                yield return null;
            }
        }

        public override bool Fire()
        {
            RaiseOnReadyFired();
            if (_isValid)
            {
                RangeShotService.Shot(Vector3.zero + _bulletOriOffSet, BaseAngle);
            }
            
            return true;
        }

        public void OnEnemyRangeComFireedEvent()
        {
            if (OnEnemyRangeComFireed != null)
            {
                OnEnemyRangeComFireed(this, System.EventArgs.Empty);
            }
        }
    }
}
