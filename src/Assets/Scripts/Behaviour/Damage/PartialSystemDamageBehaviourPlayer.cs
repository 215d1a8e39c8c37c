/*
 * A player skill's particle system that damages enemies. Start finds the player's
 * IRangeCombatService. Each particle collision reads the current Attack from that service and
 * applies DamageTypeLHFire damage to objects tagged Enemy or Boss.
 */
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Foundation;
using Brivenex.AC.Common;
using UnityEngine;
using Brivenex.AC.Interface;
using Brivenex.AC.Controller;

namespace Brivenex.AC
{
    /// <summary>
    /// 玩家技能对象
    /// </summary>
    public class PartialSystemDamageBehaviourPlayer : PropertyReceiver
    {
        IRangeCombatService _combat;
        float _attack = 5f;

        string _selfTag = string.Empty;

        private void Start()
        {
            _selfTag = "Player";
            PlayerController pc = FindObjectOfType<PlayerController>();
            if (pc != null)
            {
                _combat = pc.ServiceLocator.GetInstance<IRangeCombatService>();
            }
        }

        /// <summary>
        /// A tag filter. Bullets give false and Untagged gives true. Boss counts as Enemy on both
        /// sides, and the result is true when the self tag does not contain the other tag. With
        /// self "Player", "Enemy" gives true and "Player" gives false.
        /// </summary>
        private bool BulletCollision(GameObject other)
        {
            string otherTag = other.gameObject.tag;
            if (otherTag.Contains("Bullet"))
            {
                return false;
            }
            if (otherTag.Equals("Untagged"))
            {
                return true;
            }

            //Boss按Enemy处理
            if (otherTag.Equals("Boss"))
            {
                otherTag = "Enemy";
            }
            if (_selfTag.Contains("Boss"))
            {
                _selfTag = "Enemy";
            }



            return !_selfTag.Contains(otherTag);
        }

        private void OnParticleCollision(GameObject other)
        {
            // Attack is re-read on every collision, so changes to the player's combat data apply
            // at once.
            _attack = _combat.Data.Attack;
            if (other.gameObject.CompareTag("Enemy") || other.gameObject.CompareTag("Boss"))
            {
                DamageData.ApplyDamage(other, null, _attack, new DamageTypeLHFire(), Vector3.zero, Vector3.zero);
            }
        }
    }
}
