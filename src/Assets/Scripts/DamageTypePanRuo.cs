/*
 * The constructor sets the inherited Type to DamageType.PanRuoMask for each new instance.
 */
using Brivenex.AC.Common;

namespace Brivenex.AC
{
    /// <summary>
    /// 般若面具伤害
    /// </summary>
    public class DamageTypePanRuo : DamageTypeBase
    {
        public DamageTypePanRuo()
        {
            Type = DamageType.PanRuoMask;
        }
    }
}
