/*
 * Slows a character for a set time by multiplying its move speed and bullet speed by 0.6 in Do and
 * dividing them by the same factor in Undo. It also attaches an effect loaded by name. The
 * DurationStatus countdown started in base.Do calls Undo when Duration elapses, and base.Undo then
 * removes the status from the owner's StatusManager.
 */
using System;
using Brivenex.AC.Controller;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation;
using UnityEngine;
using Brivenex.AC.Interface;

namespace Brivenex.AC.NewStatus
{
    #region 减速状态


    /// <summary>
    /// 减速状态
    /// </summary>
    [Serializable]
    public class SlowStatus : DurationStatus
    {
        private UnityEngine.Object slowEffect; 
        /// <summary>
        /// The multiply and the divide must pair up. A move speed of 5 becomes 3 after Do and 5
        /// again after Undo, but two Do calls leave 1.8, and a single Undo then gives 3.
        /// </summary>
        float _scale = 0.6f;
        public SlowStatus(float time)
        {
            Duration = time;
            StatusType = StatusType.Slow;
        }

        public override bool Do()
        {

            bool _bRes = base.Do();
            if (_bRes)
            {
                if (_charBasicCtrl == null)
                {
                    return false;
                }
                IMoveService moveService = _charBasicCtrl.ServiceLocator.GetInstance<IMoveService>();
                // Without a move service, Do returns false before bullet speed is touched, so
                // neither speed is scaled.
                if (moveService == null)
                {
                    return false;
                }
                moveService.Data.MoveSpeed *= _scale;
                IRangeCombatService rangeCombatService = _charBasicCtrl.ServiceLocator.GetInstance<IRangeCombatService>();
                if (rangeCombatService != null)
                {
                    rangeCombatService.Data.BulletSpeed *= _scale;
                }
                
                if(slowEffect == null)
                {
                    _charBasicCtrl.StartCoroutine(BaseLoader.Instance.Load("Slow down", OnLoaded));
                }
            }            

            return _bRes;
        }

        private void OnLoaded(GameObject go)
        {
            // SetParent with worldPositionStays set to false keeps this spawn position as a local
            // offset, putting the effect at (0, 0.3, 0) relative to the owner.
            slowEffect = GameObject.Instantiate(go, new Vector3(0, 0.3f, 0), Quaternion.identity) as UnityEngine.Object;
            (slowEffect as GameObject).transform.SetParent((_charBasicCtrl as MonoBehaviour).transform, false);
        }

        public override void Undo()
        {
            if(slowEffect!= null)
            {
                UnityEngine.Object.Destroy(slowEffect);
            }
            if (_charBasicCtrl == null)
            {
                return;
            }
            IMoveService moveService = _charBasicCtrl.ServiceLocator.GetInstance<IMoveService>();
            if (moveService == null)
            {
                return;
            }
            moveService.Data.MoveSpeed /= _scale;
            IRangeCombatService rangeCombatService = _charBasicCtrl.ServiceLocator.GetInstance<IRangeCombatService>();
            if (rangeCombatService != null)
            {
                rangeCombatService.Data.BulletSpeed /= _scale;
            }
            base.Undo();
        }
    }
    #endregion
}
