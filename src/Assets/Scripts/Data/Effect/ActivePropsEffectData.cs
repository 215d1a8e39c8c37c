/*
 * Holds an active prop's special prefab path and its NeedSoul count, both unset until assigned.
 */
using System;

namespace Brivenex.AC.Data.Effect
{
    [Serializable]
    public class ActivePropsEffectData
    {
        public ActivePropsEffectData()
        {
        }
        public string ActiveSpecialPrefabPath { get; set; }
        public int NeedSoul { get; set; }
    }
}
