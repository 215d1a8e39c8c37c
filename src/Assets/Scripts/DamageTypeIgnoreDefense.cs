/*
 * Every instance is created with the inherited Type already set to DamageType.IgnoreDefense.
 */
using Brivenex.AC.Common;

namespace Brivenex.AC
{
    /// <summary>
    /// 无视防御的伤害
    /// </summary>
    public class DamageTypeIgnoreDefense : DamageTypeBase
    {
        public DamageTypeIgnoreDefense()
        {
            Type = DamageType.IgnoreDefense;
        }
    }
}
