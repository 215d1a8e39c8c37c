/*
 * Hands equality to T's IEquatable<T>.Equals and hashing to T's GetHashCode, with T constrained to
 * a struct.
 */
using System;
using System.Collections.Generic;

namespace Brivenex.AC.Common
{
    /// <summary>
    /// 值类型作为字典键时的比较器，避免装箱
    /// </summary>
    public class ValueTypeEquipComparer<T> : IEqualityComparer<T> where T : struct, IEquatable<T>
    {
        public bool Equals(T x, T y)
        {
            return x.Equals(y);
        }

        public int GetHashCode(T obj)
        {
            return obj.GetHashCode();
        }
    }
}
