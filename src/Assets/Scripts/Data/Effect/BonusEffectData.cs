/*
 * Describes one bonus effect as integer codes for target behaviour, target property and apply way,
 * plus a float value and an integer probability.
 */
using System;

namespace Brivenex.AC.Data.Effect
{
    [Serializable]
    public class BonusEffectData
    {
        public BonusEffectData()
        {

        }

        public int Probability { get; set; }

        public int TargetBehaviour { get; set; }

        public int TargetProperty { get; set; }

        public int ApplyWay { get; set; }

        public float Value { get; set; }

        public override string ToString()
        {
            // Formats all five values into one line, with Probability moved to the end.
            return $"TargetBehaviour {TargetBehaviour}, TargetProperty {TargetProperty}, Applyway {ApplyWay}, Value {Value}, Probability {Probability}";
        }
    }
}
