/*
 * Effects of special props applied to a character controller. RandomMakeBasicProps spawns one
 * random pickup through GameFactory. CircleShot and LichKingEffect hook into the character's range
 * combat service. PlayerFly adds a status through StatusBehaviour.
 */
using Brivenex.AC.Behaviour;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.Model;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Service;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;

namespace Brivenex.AC.Helper
{
    /// <summary>
    /// 特殊道具的效果
    /// </summary>
    public static class SpecificPropsHelper
    {
        /// <summary>
        /// 巫妖王：子弹附带的减速时间
        /// </summary>
        private const float LichKingSlowTime = 3f;

        /// <summary>
        /// 在角色身边随机生成一个基础道具
        /// </summary>
        public static void RandomMakeBasicProps(ICharBasicController ctrl)
        {
            Vector3 position = ctrl.TransformService.Position;
            // Random.Range with int arguments excludes the upper bound, so the draw is 0 to 99 and
            // each branch below covers 20 values (20% each). For example, 37 falls in the 20 to 39
            // band and spawns a silver key.
            int random = Random.Range(0, 100);
            if (random < 20)
            {
                GameFactory.CreateKey(position, KeyType.Gold);
            }
            else if (random < 40)
            {
                GameFactory.CreateKey(position, KeyType.Silver);
            }
            else if (random < 60)
            {
                GameFactory.CreateSoul(position, SoulType.HP, 10);
            }
            else if (random < 80)
            {
                GameFactory.CreateSoul(position, SoulType.MP, 5);
            }
            else
            {
                GameFactory.CreateGameProps(position, GamePropsManager.Instance.GetZeroBombData(0));
            }
        }

        /// <summary>
        /// 环形炮：角色每次开火时向四周发射一圈子弹
        /// </summary>
        public static void CircleShot(ICharBasicController ctrl, int bulletNum)
        {
            var rangeCombatService = ctrl.ServiceLocator.GetInstance<IRangeCombatService>();
            // The model is cloned so that changing BulletNum affects only the circle shot, not the
            // character's normal fire.
            var data = (RangeCombatModel)rangeCombatService.Data.Clone();
            data.BulletNum = bulletNum;
            // The circle shot service is obtained from the shot type map without registering it in
            // the locator, and it keeps the cloned model.
            var circleShotService = ctrl.ServiceLocator.GetInstanceWithoutRegister(ShotBasicService.ShotTypeMap[RangeShotType.Circle]) as IRangeShotService;
            circleShotService.SetShotModel(data);
            // Each call adds one more handler, so the circle fires on every preview fire from then
            // on. Nothing in this method removes it.
            rangeCombatService.OnPreviewFire += (s, e) => circleShotService.Shot(ctrl.TransformService.Position);
        }

        /// <summary>
        /// 飞行树：角色获得飞行状态
        /// </summary>
        public static void PlayerFly(ICharBasicController ctrl)
        {
            // The cast requires the controller to be a CharBasicController component, because the
            // status component is looked up on its game object.
            var statusBehaviour = (ctrl as CharBasicController).GetComponent<StatusBehaviour>();
            // With the default arguments the fly status uses the default duration and always
            // triggers.
            statusBehaviour.AddStatus(StatusHelper.GetStatusData(StatusType.Fly) as StatusData);
        }

        /// <summary>
        /// 巫妖王：子弹附带减速，卸下时移除
        /// </summary>
        public static void LichKingEffect(ICharBasicController ctrl, bool isReverse)
        {
            var rangeCombatService = ctrl.ServiceLocator.GetInstance<IRangeCombatService>() as RangeCombatBasicService;
            if (!isReverse)
            {
                // Every bullet of the range combat service then carries a 3 second slow.
                rangeCombatService.AddStatus(new SlowStatus(LichKingSlowTime));
            }
            else
            {
                // Removal is by status type, so any slow on the service is taken off, not just the
                // one added here.
                rangeCombatService.RemoveStatus(StatusType.Slow);
            }
        }
    }
}
