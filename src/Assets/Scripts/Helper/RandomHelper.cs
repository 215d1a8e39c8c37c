/*
 * Supplies random numbers and picks from one shared System.Random, and SetSeed replaces that
 * instance so later picks repeat for the same seed. The weighted Choose overloads all walk the
 * list the same way: they sum the weights into _total, scale a draw in [0, 1) by that sum, then
 * subtract each weight in order until the remainder falls below one.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Brivenex.AC.Helper
{
    public static class RandomHelper
    {
        private static float _total;
        private static Random _random = new Random();
        /// <summary>
        /// 设置种子数
        /// </summary>
        /// <param name="seed"></param>
        public static void SetSeed(int seed)
        {
            _random = new System.Random(seed);
        }
        /// <summary>
        /// 返回min到max之间的数
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static int Next(int min = 0, int max = 100)
        {
            // The upper bound is exclusive, so the defaults give 0 through 99.
            return _random.Next(min, max);
        }

        public static double NextDouble()
        {
            return _random.NextDouble();
        }

        public static float Choose(IList<float> probility)
        {
            _total = 0;
            foreach (var item in probility)
            {
                _total += item;
            }
            var p = (float)_random.NextDouble() * _total;

            // Example: weights [1, 3] sum to 4. A draw of 0.5 gives p = 2, which is not below 1,
            // so p becomes 1; that is below 3, so index 1 is returned. A zero weight is never
            // picked inside the loop.
            for (var i = 0; i < probility.Count; i++)
            {
                if (p < probility[i])
                {
                    return i;
                }
                p -= probility[i];
            }
            // Reached when rounding leaves p at or above the last weight, or when every weight is
            // zero; in both cases the last index is returned as a float.
            return probility.Count - 1;
        }
        /// <summary>
        /// 根据所给概率列表选择概率
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="probility"></param>
        /// <returns></returns>
        public static T Choose<T>(IList<KeyValuePair<float, Func<T>>> probility)
        {
            _total = 0;
            foreach (KeyValuePair<float, Func<T>> item in probility)
            {
                _total += item.Key;
            }
            var temp = _random.NextDouble();
            var p = temp * _total;

            for (var i = 0; i < probility.Count; i++)
            {
                if (p < probility[i].Key)
                {
                    // Only the chosen entry's factory is invoked.
                    return probility[i].Value.Invoke();
                }
                p -= probility[i].Key;
            }
            return probility[probility.Count - 1].Value.Invoke();
        }
        /// <summary>
        /// 根据所给概率列表选择概率
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="probility"></param>
        /// <returns></returns>
        public static T Choose<T>(IList<KeyValuePair<float, T>> probility)
        {
            _total = 0;
            foreach (KeyValuePair<float, T> item in probility)
            {
                _total += item.Key;
            }
            var temp = _random.NextDouble();
            var p = temp * _total;

            for (var i = 0; i < probility.Count; i++)
            {
                if (p < probility[i].Key)
                {
                    return probility[i].Value;
                }
                p -= probility[i].Key;
            }
            return probility[probility.Count - 1].Value;
        }

        /// <summary>
        /// 随机选中一个数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="listData"></param>
        /// <returns></returns>
        public static T Choose<T>(IEnumerable<T> listData)
        {
            // Arrays are used directly and other sequences are copied once. The sequence must hold
            // at least one item, because Next(0, 0) returns 0 and indexing an empty array throws.
            var arr = listData as T[] ?? listData.ToArray();
            var randNum = _random.Next(0, arr.Count());
            return arr[randNum];
        }
    }
}
