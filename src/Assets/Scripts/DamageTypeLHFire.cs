/*
 * The constructor assigns DamageType.LHFire to the inherited Type of each new instance.
 */
using Brivenex.AC.Common;

namespace Brivenex.AC
{
    /// <summary>
    /// 粗火伤害
    /// </summary>
    public class DamageTypeLHFire : DamageTypeBase
    {
        public DamageTypeLHFire()
        {
            Type = DamageType.LHFire;
        }
    }
}
