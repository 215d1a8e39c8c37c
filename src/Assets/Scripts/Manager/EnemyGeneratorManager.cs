/*
 * Picks and spawns enemies from a config loaded once when the singleton is first created. The
 * config maps each group number to its enemy entries. GenerateEnemy filters one group's entries by
 * combat type and department, spawns a uniformly random match, and returns null with a warning
 * when nothing fits.
 */
using System.Collections.Generic;
using Brivenex.AC.Common;
using Brivenex.AC.Data.Enemy;
using Brivenex.AC.Extension;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Brivenex.AC.Manager
{
    /// <summary>
    /// 按关卡组、战斗类型和系别随机生成敌人，数据来自Resources/Config/EnemyConfig（组号 -> 敌人列表）
    /// </summary>
    public class EnemyGeneratorManager
    {
        /// <summary>
        /// Created when the type is first touched, so the config file must exist by then, or the
        /// constructor fails on a null text asset.
        /// </summary>
        private static readonly EnemyGeneratorManager _instance = new EnemyGeneratorManager();

        private readonly Dictionary<int, List<EnemyConfigData>> _enemyDic;

        private EnemyGeneratorManager()
        {
            var textAsset = Resources.Load<TextAsset>("Config/EnemyConfig");
            _enemyDic = JsonHelper.Deserialize<Dictionary<int, List<EnemyConfigData>>>(textAsset.text);
            // The text is only needed for parsing, so the asset is unloaded straight after.
            Resources.UnloadAsset(textAsset);
        }

        public static EnemyGeneratorManager Instance
        {
            get { return _instance; }
        }

        public GameObject GenerateEnemy(EnemyGeneratorData data, Vector3 position)
        {
            List<EnemyConfigData> groupEnemys;
            if (!_enemyDic.TryGetValue(data.Group, out groupEnemys))
            {
                LoggerEx.LogWarningFormat(this, "No enemy config for group {0}", data.Group);
                return null;
            }
            // EnemyCombatType.Any accepts every combat type, but the department must always match
            // exactly.
            var enemys = groupEnemys.FindAll(a => (data.CombatType == EnemyCombatType.Any || a.CombatType == data.CombatType) && a.DepartmentType == data.DepartmentType);
            if (enemys.Count == 0)
            {
                LoggerEx.LogWarningFormat(this, "No enemy matches group {0}, {1}, {2}", data.Group, data.CombatType, data.DepartmentType);
                return null;
            }
            // Random.Range with ints excludes the upper bound; with 3 matches the index is 0, 1 or
            // 2.
            var prefab = Resources.Load<GameObject>(enemys[Random.Range(0, enemys.Count)].PrefabPath);
            return Object.Instantiate(prefab, position, prefab.transform.rotation) as GameObject;
        }
    }
}
