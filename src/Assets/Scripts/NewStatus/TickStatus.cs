/*
 * Runs a status for Duration seconds of Timer time on a BrivenexCoroutine, calling ExceStatus on
 * the first frame and then every _tick seconds, and finally Undo, which also removes it from the
 * owner's StatusManager. A Reset from StatusManager zeroes the elapsed time, so the running loop
 * lasts a full Duration again.
 */
using System;
using System.Collections;
using Brivenex.AC.Foundation;

namespace Brivenex.AC.NewStatus
{
    /// <summary>
    /// 持续时间内每隔_tick秒结算一次的状态
    /// </summary>
    [Serializable]
    public class TickStatus : StatusBase
    {
        /// <summary>
        /// 结算间隔（秒）
        /// </summary>
        protected float _tick = 1f;

        private float _elapsedTime;

        public override void Reset()
        {
            _elapsedTime = 0;
        }

        public override bool Do()
        {
            Reset();
            BrivenexCoroutine.StartIE(TickEnum());
            return base.Do();
        }

        /// <summary>
        /// 每次结算
        /// </summary>
        public virtual void ExceStatus()
        {
        }

        public override void Undo()
        {
            base.Undo();
            if (_charBasicCtrl != null)
            {
                StatusManager mgr = _charBasicCtrl.GetComponent<StatusManager>();
                if (mgr != null)
                {
                    mgr.RemoveStatus(this);
                }
            }
        }

        IEnumerator TickEnum()
        {
            // Starting at _tick makes the first settlement immediate: _tick 1 and Duration 3
            // settle at about 0, 1 and 2 seconds.
            float tickTime = _tick;
            while (_elapsedTime < Duration)
            {
                if (tickTime >= _tick)
                {
                    tickTime = 0;
                    ExceStatus();
                }
                float deltaTime = Timer.Instance.DeltaTime;
                _elapsedTime += deltaTime;
                tickTime += deltaTime;
                yield return null;
            }
            Undo();
        }
    }
}
