/*
 * Shared singleton state for a three-part set. Callers collect entries in propList, and the set's
 * follower effect applies only when exactly three are present. Do then loads the "ZhuaTaoFollow"
 * asset at the player's position and reports completion to GameInfo. Undo, under the same count
 * rule, destroys the first ZhuaTaoFollow it finds. Clear empties the list.
 */
using Brivenex.AC.Controller.NPC;
using System.Collections.Generic;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    [System.Serializable]
    public class WerewolfData
    {
        public List<string> propList = new List<string>();
        public WerewolfData() { }
        private static readonly WerewolfData _instance = new WerewolfData();
        public static WerewolfData Instance
        {
            get
            {
                return _instance;
            }
        }

        public void Do()
        {
            // Two or four entries both stop here; only a count of exactly 3 goes on.
            if (propList.Count != 3)
            {
                return;
            }
            Controller.PlayerController _player = Object.FindObjectOfType<Controller.PlayerController>();
            if (_player == null)
            {
                return;
            }
            Service.RangeCombat.PlayerRangeCombatService _rangeattack = _player.ServiceLocator.GetInstance<Interface.IRangeCombatService>() as Service.RangeCombat.PlayerRangeCombatService;
            // The follower needs the player's service to be a PlayerRangeCombatService, but
            // WerewolfCompeleted below runs whenever a player exists.
            if (_rangeattack != null)
            {
                _player.StartCoroutine(Foundation.BaseLoader.Instance.Load("ZhuaTaoFollow", _player.transform.position));
            }

            Manager.GameInfo.Instance.WerewolfCompeleted();
        }

        public void Undo()
        {
            if (propList.Count != 3)
            {
                return;
            }
            Controller.PlayerController _player = Object.FindObjectOfType<Controller.PlayerController>();
            if (_player == null)
            {
                return;
            }
            // FindObjectOfType returns a single instance, so each Undo destroys at most one
            // follower.
            ZhuaTaoFollow follow = Object.FindObjectOfType<ZhuaTaoFollow>();
            if (follow != null)
            {
                Object.Destroy(follow.gameObject);
            }
        }

        public void Clear()
        {
            propList.Clear();
        }
    }
}
