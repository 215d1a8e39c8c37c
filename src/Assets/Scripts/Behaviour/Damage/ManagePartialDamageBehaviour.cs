/*
 * Damage behaviour for a part-damage manager. It exposes the current-to-max health ratio for the
 * HUD.
 */
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.EventArgs;
using UnityEngine;

namespace Brivenex.AC.PartialDamage
{
    public class ManagePartialDamageBehaviour : DamageBehaviour
    {
        public float HealthPercent //血量比 供Hud血条绘制
        {
            get { return CurrentHealth / MaxHealth; }
        }

        protected override void PlayHitEffect(DamageData damageData)
        {
            // The hit effect plays only when the damage data's IsHandler flag is false.
            if (!damageData.IsHandler)
            {
                base.PlayHitEffect(damageData);
            }
        }
    }
}
