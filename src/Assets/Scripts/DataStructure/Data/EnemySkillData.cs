/*
 * Holds enemy-skill settings: type, trigger, timing and prefab path, with an optional reference to
 * a called enemy. Unlike the other data classes here, it has no Serializable attribute.
 */
using Brivenex.AC.Common;

namespace Brivenex.AC.Data.Enemy
{
    public class EnemySkillData
    {
        private string _id;

        public EnemySkillData()
        {
        }

        public int SkillType { get; set; }

        public int Condition { get; set; }

        public int Constraint { get; set; }

        public string PrefabPath { get; set; }

        public float Duration { get; set; }

        public float Tick { get; set; }

        public EnemySkillTriggerType EnemySkillTriggerEnumType { get; set; }
        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Null unless set; code reading it must handle the case where no enemy is attached.
        /// </summary>
        public CalledEnemyProperty EnemyProperty = null;
    }

    public class CalledEnemyProperty
    {
        public CalledEnemyProperty()
        {
        }

        public string Id { get; set; }

        public int Level { get; set; }

        public string Name { get; set; }
    }
}
