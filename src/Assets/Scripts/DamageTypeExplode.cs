/*
 * Each new instance carries DamageType.Explode, set once in the constructor on the inherited Type.
 */
using Brivenex.AC.Common;

namespace Brivenex.AC
{
    /// <summary>
    /// 爆炸伤害
    /// </summary>
    public class DamageTypeExplode : DamageTypeBase
    {
        public DamageTypeExplode()
        {
            Type = DamageType.Explode;
        }
    }
}
