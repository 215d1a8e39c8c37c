/*
 * Adds one soul on each Do to the DrainSoulBehaviour found by a scene-wide search, and does
 * nothing when none exists. Undo is inherited unchanged, so the added soul is never taken back.
 */
using System;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation;
using UnityEngine;

namespace Brivenex.AC.NewStatus
{
    /// <summary>
    /// 回复魂值状态
    /// </summary>
    [Serializable]
    public class AddSoulStatus : ForEverStatus
    {
        public AddSoulStatus()
        {
            StatusType = StatusType.AddSoul;
        }

        public override bool Do()
        {
            bool bBase = base.Do();
            if(bBase)
            {
                DrainSoulBehaviour behaviour = GameObject.FindObjectOfType<DrainSoulBehaviour>();
                if(behaviour!=null)
                {
                    behaviour.CurrentSoul++;
                }
            }
            return bBase;
        }
    }
}
