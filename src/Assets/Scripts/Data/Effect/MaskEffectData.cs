/*
 * Stores a mask effect's cooldown time and the prefab path it uses.
 */
using System;

namespace Brivenex.AC.Data.Effect
{
    [Serializable]
    public class MaskEffectData
    {
        public MaskEffectData()
        {
        }
        public float CoolDownTime { get; set; }
        public string PrefabPath { get; set; }
    }
}
