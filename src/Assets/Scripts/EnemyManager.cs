/*
 * Tracks live enemies and raises OnEnemyCleared when the last one is destroyed. Add skips enemies
 * already listed and subscribes to each new enemy's OnDestroyed, so the enemy is removed
 * automatically.
 */
using System;
using System.Collections.Generic;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Enemy;

namespace Brivenex.AC
{
    /// <summary>
    /// 记录场景中存活的敌人，全部死亡时通知
    /// </summary>
    public class EnemyManager : SingletonMonoBehaviour<EnemyManager>
    {
        private readonly List<CharBasicController> _enemyList = new List<CharBasicController>();

        public event EventHandler OnEnemyCleared;

        /// <summary>
        /// Returns the live list itself, not a copy.
        /// </summary>
        public List<CharBasicController> GetEnemyList
        {
            get { return _enemyList; }
        }

        public int Count
        {
            get { return _enemyList.Count; }
        }

        public void Add(EnemyController enemy)
        {
            if (_enemyList.Contains(enemy))
            {
                return;
            }
            _enemyList.Add(enemy);
            enemy.OnDestroyed += (s, e) => Remove(enemy);
        }

        private void Remove(CharBasicController enemy)
        {
            // Unknown enemies, and removals that leave others alive, return here, so the event
            // fires once each time the list becomes empty.
            if (!_enemyList.Remove(enemy) || _enemyList.Count > 0)
            {
                return;
            }
            if (OnEnemyCleared != null)
            {
                OnEnemyCleared(this, System.EventArgs.Empty);
            }
        }
    }
}
