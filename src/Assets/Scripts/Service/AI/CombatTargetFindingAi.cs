/*
 * Target tracker run as a coroutine for a character. Each pass it keeps a TransformService target,
 * searching for one whenever none is held, and publishes the target's position and a normalized 2D
 * direction for other services to read. A character tagged Player targets enemies found near it
 * or, failing that, a random enemy, and starts a background coroutine that re-picks that enemy
 * every few seconds; any other character targets the player while the player is visible. Changing
 * the character's tag clears the target so the next pass searches again.
 */
using System.Collections;
using System.Collections.Generic;
using Brivenex.AC.Behaviour.Combat.RangeCombat;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Enemy;
using Brivenex.AC.Extension;
using Brivenex.AC.Interface;
using UnityEngine;

namespace Brivenex.AC.Service.AI
{
    /// <summary>
    /// 战斗的目标获取
    /// </summary>
    public class CombatTargetFindingAi : ICoroutineService
    {
        private readonly ITransformService _transformService;
        private TransformService _targetTransform;
        private readonly ICharBasicController _ctrl;

        private bool _isUpdateEnemyTarget;

        private bool _canRun = true;

        public bool CanRun
        {
            get { return _canRun; }
            set { _canRun = value; }
        }

        public Vector3 TargetDir { get; private set; }

        public Vector3 TargetPosition { get; private set; }

        public CombatTargetFindingAi(ICharBasicController ctrl, ITransformService transformService)
        {
            _ctrl = ctrl;
            _transformService = transformService;
            // Clearing here forces TargetFinding on the next pass, since which side is targeted
            // depends on the tag.
            ctrl.OnTagChanged += (o, e) => _targetTransform = null;
        }

        public TransformService TargetTransform
        {
            get { return _targetTransform; }
            set { _targetTransform = value; }
        }

        public bool HasTarget
        {
            get { return _targetTransform != null; }
        }

        public IEnumerator ExecuteCoroutine()
        {
            yield return 3;
            while (true)
            {
                if (!CanRun)
                {
                    // While paused TargetDir is zeroed but TargetPosition keeps its last value.
                    TargetDir = Vector3.zero;
                    yield return 6;
                    continue;
                }
                if (TargetTransform == null)
                {
                    //如果没有目标，则对目标重新设值
                    _targetTransform = TargetFinding();
                    if (TargetTransform == null) //如果目标还为空，则继续下一次检测目标
                    {
                        TargetDir = Vector3.zero;
                        TargetPosition = Vector3.zero;
                        // Integer yields wait a single frame, so the search repeats every frame
                        // while nothing is found.
                        yield return 20;
                        continue;
                    }
                }
                TargetPosition = TargetTransform.Position;
                // The direction points from the target toward this character: self at (2,0,5) and
                // target at (0,0,1) give (2,0,4), then (2,0,0) after dropping z, normalized to
                // (1,0,0).
                Vector3 dir = _transformService.Position - TargetTransform.Position;
                dir.z = 0f;//限制在2D平面上
                TargetDir = dir.normalized;
                yield return 8;
            }
        }

        /// <summary>
        /// 找到目标
        /// </summary>
        private TransformService TargetFinding()
        {
            if (_ctrl.Tag.Equals("Player"))
            {
                // The flag ensures only one UpdateEnemyTarget coroutine is started per instance.
                if (!_isUpdateEnemyTarget)
                {
                    _ctrl.StartCoroutine(UpdateEnemyTarget());
                    _isUpdateEnemyTarget = true;
                }
                return GetEnemyTransformService();
            }


            var player = GameObject.FindObjectOfType<PlayerController>();
            if (player != null && player.IsVisible)
            {
                return player.TransformService as TransformService;
            }
            return null;
        }
        /// <summary>
        /// 更新敌人目标
        /// </summary>
        private IEnumerator UpdateEnemyTarget()
        {
            while (true)
            {
                // Integer Random.Range excludes 8, so the wait is 4 to 7 seconds; the new pick may
                // be null when no enemies exist.
                yield return new WaitForSeconds(Random.Range(4, 8));
                _targetTransform = GetEnemyTransformService();
            }
        }

        private TransformService GetEnemyTransformService(int radius = 6)
        {
            // The mask 1 << 14 limits the sphere query to layer 14, and the first matching
            // collider in the returned array wins, not the closest one.
            Collider[] cols = Physics.OverlapSphere(_transformService.Position, radius, 1 << 14);
            if (cols != null && cols.Length > 0)
            {
                foreach (Collider col in cols)
                {
                    if (col.CompareTag("Enemy") || col.CompareTag("Boss"))
                    {
                        EnemyController enemyChar = col.gameObject.GetComponent<EnemyController>();
                        if (enemyChar == null)
                        {
                            col.LogWarningFormat("May some layer is Enemy and Tag is Enemy gameobject didn't have EnemyController or its inheriting classes");
                            continue;
                        }
                        return enemyChar.TransformService as TransformService;
                    }
                }
            }
            if (EnemyManager.Instance.Count > 0) //都木有，则随机选择
                return EnemyManager.Instance.GetEnemyList[Random.Range(0, EnemyManager.Instance.Count)].TransformService as TransformService;
            return null;
        }
    }
}
