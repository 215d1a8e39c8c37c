/*
 * Unlock state of one boss, with a float weight for random selection.
 */
namespace Brivenex.AC.Manager
{
    /// <summary>
    /// Boss解锁数据
    /// </summary>
    public class BossLockData
    {
        public BossLockData(string name, bool isUnLock, float randomValue)
        {
            Name = name;
            IsUnLock = isUnLock;
            // The parameter name matches the property name, so this refers to the property.
            this.randomValue = randomValue;
        }

        public string Name { get; set; }

        public bool IsUnLock { get; set; }

        /// <summary>
        /// 随机权重
        /// </summary>
        public float randomValue { get; set; }
    }
}
