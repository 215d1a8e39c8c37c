/*
 * Counts dolls and spends them on the damage service's zero-health event: each event with
 * CanDestroy set uses up one doll and clears CanDestroy. Clear drops the instance, so the next one
 * starts with a zero count.
 */
using Brivenex.AC.EventArgs;
using Brivenex.AC.Interface;

namespace Brivenex.AC.Manager.Other
{
    /// <summary>
    /// 替身娃娃：每个娃娃替角色挡一次致命伤害，重新开始游戏时清除
    /// </summary>
    public class ScapeDollManager : OtherManagerBase
    {
        private static ScapeDollManager _instance;

        private int _scapeDollCount;

        public static ScapeDollManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ScapeDollManager();
                }
                return _instance;
            }
        }

        public void AddScapeDoll(ICharBasicController ctrl)
        {
            var muiltLifeup = ctrl.ServiceLocator.GetInstance<IDamage>() as ISupportMuiltLiftup;
            if (muiltLifeup == null)
            {
                return;
            }
            _scapeDollCount++;
            // Subscribes only on the first doll, so one handler serves the whole count: three
            // pickups give one subscription and a count of 3. A damage service without
            // ISupportMuiltLiftup adds nothing.
            if (_scapeDollCount == 1)
            {
                muiltLifeup.OnZeroHealthPreviewLifeupReduce += MuiltLifeup_OnZeroHealthPreviewLifeupReduce;
            }
        }

        private void MuiltLifeup_OnZeroHealthPreviewLifeupReduce(object sender, MuiltLifeupEventArgs e)
        {
            if (_scapeDollCount <= 0 || !e.CanDestroy)
            {
                return;
            }
            _scapeDollCount--;
            e.CanDestroy = false;
        }

        protected override void Clear()
        {
            _instance = null;
        }
    }
}
