/*
 * Describes one enemy-spawn entry. Two entries are equal when their combat type and group match,
 * so it can be used as a dictionary or set key.
 */
using System;
using Brivenex.AC.Common;

namespace Brivenex.AC.Data.Enemy
{
    [Serializable]
    public class EnemyGeneratorData
    {
        private int _group;

        private EnemyCombatType _combatType;

        private EnemyDepartmentType _departmentType;

        public EnemyGeneratorData()
        {
        }

        public int Group
        {
            get
            {
                return _group;
            }

            set
            {
                _group = value;
            }
        }

        public EnemyCombatType CombatType
        {
            get
            {
                return _combatType;
            }

            set
            {
                _combatType = value;
            }
        }

        public EnemyDepartmentType DepartmentType
        {
            get
            {
                return _departmentType;
            }

            set
            {
                _departmentType = value;
            }
        }

        /// <summary>
        /// Combat type weighted by 1000 plus group: combat type value 2 with group 5 gives 2005.
        /// Collisions such as (1, 1005) are still told apart by Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return (int) _combatType*1000 + Group;
        }

        /// <summary>
        /// DepartmentType plays no part in equality. Changing CombatType or Group after inserting
        /// an entry as a key stops it from being found.
        /// </summary>
        public override bool Equals(object obj)
        {
            var eg = obj as EnemyGeneratorData;

            if (eg == null)
                return false;

            if (eg.CombatType == CombatType && Group == eg.Group)
                return true;

            return false;
        }
    }
}
