/*
 * Passive effect that adds 6 to the player's ranged attack and drives the shared WerewolfData set.
 * Do records the key "WanShengJie" in WerewolfData.Instance.propList, then adds the attack and
 * calls WerewolfData.Instance.Do. Undo subtracts the attack, calls WerewolfData.Instance.Undo, and
 * removes the key.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Manager;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    //万圣节之爪：增加{0}点远程攻击力
    [System.Serializable]
    public class WanShengJieData : GamePropPassive
    {
        public override bool Do()
        {
            bool isDo = base.Do();
            if (isDo)
            {
                //add to list
                if (!WerewolfData.Instance.propList.Contains("WanShengJie"))
                {
                    WerewolfData.Instance.propList.Add("WanShengJie");
                }
                else
                {
                    return false;
                }
                PlayerController _player = Object.FindObjectOfType<PlayerController>();
                // Returning here leaves the key that was just added in propList.
                if (_player == null)
                {
                    return false;
                }
                PlayerRangeCombatService _rangeattack = _player.ServiceLocator.GetInstance<Interface.IRangeCombatService>() as PlayerRangeCombatService;
                // Only a PlayerRangeCombatService is adjusted. Any other implementation makes the
                // cast null and leaves attack unchanged, although WerewolfData.Do still runs.
                if (_rangeattack != null)
                {
                    _rangeattack.Data.Attack += 6f;
                }
                WerewolfData.Instance.Do();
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
            PlayerRangeCombatService _rangeattack = _player.ServiceLocator.GetInstance<Interface.IRangeCombatService>() as PlayerRangeCombatService;
            if (_rangeattack != null)
            {
                // Subtracts the same 6 that Do added. For example, 20 becomes 26 after Do and
                // returns to 20 after Undo.
                _rangeattack.Data.Attack -= 6f;
            }
            WerewolfData.Instance.Undo();
            // Removing the key allows a later Do to pass the duplicate check and apply the bonus
            // again.
            WerewolfData.Instance.propList.Remove("WanShengJie");
        }
        public override void serDo()
        {
            base.serDo();
            Do();
        }
    }
}
