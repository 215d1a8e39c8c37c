/*
 * On trigger entry, hurts a Player-tagged collider by Attack through DamageData.ApplyDamage with
 * no source and zero vectors, unless NeverDamage is set or the collider shares this object's tag.
 */
using Brivenex.AC.Data;
using UnityEngine;

namespace Brivenex.AC.Other.Scene
{
    /// <summary>
    /// 地刺伤害，NeverDamage 时（滑板）不再伤害玩家
    /// </summary>
    public class NeedleDamageBehaviour : MonoBehaviour
    {
        public float Attack = 5f;
        public bool NeverDamage;

        private void OnTriggerEnter(Collider other)
        {
            if (NeverDamage || other.tag.Equals(tag))
                return;

            if (other.gameObject.CompareTag("Player"))
            {
                DamageData.ApplyDamage(other.gameObject, null, Attack, new DamageTypeHurt(), new Vector3(),
                    new Vector3());
            }
        }
    }
}
