/*
 * A passive prop that gives the player an AddHealthStatus through the ranged combat service and
 * then forwards to the shared Bloodsucker instance. Do records the name "Tooth" in
 * Bloodsucker.Instance.propList and refuses while that name is already present. Undo removes the
 * AddHealth status and calls Bloodsucker.Instance.Undo. serDo replays Do after base.serDo.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Manager;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;
using Brivenex.AC.NewStatus;
namespace Brivenex.AC.Prop
{
    //精灵之牙：增加{0}点最大血量
    [System.Serializable]
    public class ToothData : GamePropPassive
    {
        public override bool Do()
        {
            bool isDo = base.Do();
            if (isDo)
            {
                //add to list
                if (!Bloodsucker.Instance.propList.Contains("Tooth"))
                {
                    Bloodsucker.Instance.propList.Add("Tooth");
                }
                else
                {
                    return false;
                }
                PlayerController _player = Object.FindObjectOfType<PlayerController>();
                if (_player == null)
                {
                    return false;
                }
                //--> 采用 状态 攻击得到 Service 赋予状态属性。
                PlayerRangeCombatService rangeCombatService = _player.ServiceLocator.GetInstance<Interface.IRangeCombatService>() as PlayerRangeCombatService;
                if (rangeCombatService == null)
                    return false;
       
                rangeCombatService.AddStatus(new AddHealthStatus());

                // This runs after the status is added and after "Tooth" is listed, so
                // Bloodsucker.Instance.Do sees both.
                Bloodsucker.Instance.Do();
            }

            return isDo;
        }

        public override void Undo()
        {
            PlayerController _player = Object.FindObjectOfType<PlayerController>();
            if (_player == null)
            {
                return;
            }
            //--> 采用 状态 攻击得到 Service 赋予状态属性。
            PlayerRangeCombatService rangeCombatService = _player.ServiceLocator.GetInstance<Interface.IRangeCombatService>() as PlayerRangeCombatService;
            if (rangeCombatService == null)
                return ;

            // Removes the status by type rather than by instance, which matches the
            // AddHealthStatus added in Do.
            rangeCombatService.RemoveStatus(StatusType.AddHealth);
            //状态中将 状态去掉  
            Bloodsucker.Instance.Undo();
        }
        public override void serDo()
        {
            base.serDo();
            Do();
        }
    }
}
