/*
 * Each instance gets DamageType.Prop in its inherited Type from the constructor.
 */
using Brivenex.AC.Common;

namespace Brivenex.AC
{
    /// <summary>
    /// 道具伤害
    /// </summary>
    public class DamageTypeProp : DamageTypeBase
    {
        public DamageTypeProp()
        {
            Type = DamageType.Prop;
        }
    }
}
