/*
 * Holds one enemy definition read from configuration: its id, name, department and combat types,
 * and the path of its prefab.
 */
using System;
using Brivenex.AC.Common;

namespace Brivenex.AC.Data.Enemy
{
    [Serializable]
    public class EnemyConfigData
    {
        public EnemyConfigData()
        {
        }

        public string Id { get; set; }

        public string Name { get; set; }

        public EnemyDepartmentType DepartmentType { get; set; }

        public EnemyCombatType CombatType { get; set; }

        public string PrefabPath { get; set; }
    }
}
