/*
 * Restores one point of health on each Do by incrementing CurrentHealth on the
 * PlayerDamageBehaviour found in the scene. There is no Undo override, so the gain stays after the
 * status is undone.
 */
using System;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation;
using UnityEngine;

namespace Brivenex.AC.NewStatus
{
    /// <summary>
    /// 回复生命值状态
    /// </summary>
    [Serializable]
    public class AddHealthStatus : ForEverStatus
    {
        public AddHealthStatus()
        {
            StatusType = StatusType.AddHealth;
        }

        public override bool Do()
        {
            bool bBase = base.Do();
            if (bBase)
            {
                PlayerDamageBehaviour behaviour = GameObject.FindObjectOfType<PlayerDamageBehaviour>();
                if (behaviour != null)
                {
                    behaviour.CurrentHealth++;
                }
            }
            return bBase;
        }
    }
}
