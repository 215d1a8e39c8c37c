/*
 * The constructor gives every new instance DamageType.Special as its inherited Type.
 */
using Brivenex.AC.Common;

namespace Brivenex.AC
{
    /// <summary>
    /// 特殊伤害
    /// </summary>
    public class DamageTypeSpecial : DamageTypeBase
    {
        public DamageTypeSpecial()
        {
            Type = DamageType.Special;
        }
    }
}
