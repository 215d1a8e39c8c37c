/*
 * Stores an attack effect's numbers (attack, times, cooling, range and speed), its prefab path and
 * a RangeType, all as plain auto-properties with no validation.
 */
using System;
using Brivenex.AC.Common;

namespace Brivenex.AC.Data.Effect
{
    [Serializable]
    public class AttackEffectData
    {
        public AttackEffectData()
        {
        }

        public float Attack { get; set; }

        public int Times { get; set; }

        public float Cooling { get; set; }

        public float Range { get; set; }

        public float Speed { get; set; }
        public string PrefabPath { get; set; }
        public RangeType RangeType { get; set; }
    }
}
