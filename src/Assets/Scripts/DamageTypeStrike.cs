/*
 * Each new instance starts with its inherited Type set to DamageType.Strike.
 */
using Brivenex.AC.Common;

namespace Brivenex.AC
{
    /// <summary>
    /// 打击伤害
    /// </summary>
    public class DamageTypeStrike : DamageTypeBase
    {
        public DamageTypeStrike()
        {
            Type = DamageType.Strike;
        }
    }
}
