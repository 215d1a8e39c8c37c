/*
 * Adds only a Probability value to DurationStatus, 20 by default or the given value; timing and
 * removal are inherited unchanged.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Foundation;

namespace Brivenex.AC.NewStatus
{
    /// <summary>
    /// 带触发概率的状态
    /// </summary>
    public class ProbabilityStatus : DurationStatus
    {
        public ProbabilityStatus()
        {
            Probability = 20;        
        }

        public ProbabilityStatus(int value)
        {
            Probability = value;
        }

    }
}
