/*
 * The constructor sets the inherited Type to DamageType.Hurt for every instance.
 */
using Brivenex.AC.Common;

namespace Brivenex.AC
{
    /// <summary>
    /// 接触伤害
    /// </summary>
    public class DamageTypeHurt : DamageTypeBase
    {
        public DamageTypeHurt()
        {
            Type = DamageType.Hurt;
        }
    }
}
