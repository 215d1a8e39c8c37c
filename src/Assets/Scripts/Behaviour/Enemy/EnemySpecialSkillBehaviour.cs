/*
 * Gives an enemy two sets of statuses set in the inspector. On Start it applies only the Fly,
 * ComeBackToLife and Regenerate entries of EnemySkillStatusSet to its own StatusBehaviour.
 * Whenever a collider tagged "Player" enters its trigger, it adds every entry of
 * EnemyToOtherStatusSet to that object's StatusBehaviour. Each StatusType is turned into data
 * through StatusHelper.GetStatusData.
 */
using System.Collections.Generic;
using Brivenex.AC.Common;
using Brivenex.AC.Extension;
using Brivenex.AC.Helper;
using UnityEngine;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Data;

namespace Brivenex.AC
{
    /// <summary>
    /// 提供敌人特殊技能特性，即减速，击退能力
    /// </summary>
    public class EnemySpecialSkillBehaviour : MonoBehaviour
    {
        public List<StatusType> EnemySkillStatusSet;
        public List<StatusType> EnemyToOtherStatusSet;

        private void Start()
        {
            // An unassigned list becomes empty, so the loop below does nothing instead of
            // throwing.
            if (EnemySkillStatusSet == null)
            {
                EnemySkillStatusSet = new List<StatusType>();
            }
            StatusBehaviour statusBehaviour = gameObject.GetComponent<StatusBehaviour>();
            if (statusBehaviour == null)
            {
                // Without a StatusBehaviour on this object, none of the self statuses are applied.
                this.LogWarning("Target Gameobject didn't has StatusBehaviour component");
                return;
            }
            if (EnemySkillStatusSet != null)
            {
                foreach(StatusType statusType in EnemySkillStatusSet)
                {
                    if(statusType.Equals(StatusType.Fly) || statusType.Equals(StatusType.ComeBackToLife) || statusType.Equals(StatusType.Regenerate))
                    {
                        statusBehaviour.AddStatus(StatusHelper.GetStatusData(statusType) as StatusData);
                    }
                }
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (!other.gameObject.CompareTag("Player"))
            {
                return;
            }
            if(EnemyToOtherStatusSet == null)
            {
                return;
            }
            StatusBehaviour statusBehaviour = other.gameObject.GetComponent<StatusBehaviour>();
            if (statusBehaviour == null)
            {
                return;
            }
            // This runs on every trigger entry, so a Player that enters again receives the whole
            // set again.
            foreach(StatusType s in EnemyToOtherStatusSet)
            {
                statusBehaviour.AddStatus(StatusHelper.GetStatusData(s) as StatusData);
            }
        }
    }
}
