/*
 * Pairs an integer effect Type code with a float Value; neither is validated.
 */
using System;

namespace Brivenex.AC.Data.Effect
{
    [Serializable]
    public class SpecialEffectData
    {
        public SpecialEffectData()
        {
        }

        public int Type { get; set; }

        public float Value { get; set; }
    }
}
