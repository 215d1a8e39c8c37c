/*
 * Drives a lunging enemy: every 6.8 s it lunges to a point just past the player and then walks
 * back to where it was created. ExecuteCoroutine runs the cycle. It raises OnPreviewAttack, waits
 * until outside code sets CanAttack, sends the path-finding service to the lunge point and turns
 * damage off. The path-finding arrival handler shares _isArriveTarget and _count with the
 * coroutine. The first arrival sends the enemy home, and the second arrival re-enables damage.
 * _count lets the coroutine force the trip home when a cycle passes without any arrival.
 */
using System.Collections;
using Brivenex.AC.Controller;
using Brivenex.AC.Extension;
using Brivenex.AC.Foundation;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using UnityEngine;

namespace Brivenex.AC.AI
{
    /// <summary>
    /// 会追踪玩家的阿冗众
    /// </summary>
    public class EnemySwingAI:ICoroutineService,IServiceBase
    {
        ///是否到达了目标点
        private bool _isArriveTarget=false;

        ///初始位置
        private readonly Vector3 _oriPosition;

        ///玩家
        private readonly GameObject _player;

        /// <summary>
        /// Set to true by outside code to release a lunge the coroutine is holding back; the
        /// coroutine clears it again right after issuing the lunge.
        /// </summary>
        public bool CanAttack { get; set; }

        public Vector3 TargetPosition;

        ///寻路
        private readonly IPathFindingService _pathFinding;

        private readonly ITransformService _transformService;

        /// <summary>
        /// 前后摇的次数
        /// </summary>
        int _count = 0;
        
        ///攻击组件
        private IDamage _damageBehaviour;

        bool _canRun = true;

        public event System.EventHandler OnPreviewAttack;

        /// <summary>
        /// Records the current position as the home point and looks up the player only once, so a
        /// PlayerController must already exist when this is constructed.
        /// </summary>
        public EnemySwingAI(IPathFindingService pathFinding, IDamage damabgeBehaviour, ITransformService transformService)
        {
            _pathFinding = pathFinding;
            _transformService = transformService;
            _oriPosition = _transformService.Position;
			_pathFinding.OnTargetArrived += EnemySwingAI_OnTargetArrived;
			_player = Object.FindObjectOfType<PlayerController>().gameObject;
            _damageBehaviour = damabgeBehaviour;

        }

        /// <summary>
        /// Arrivals alternate. The arrival at the lunge point sends the enemy home, and the next
        /// arrival, at home, ends the cycle and turns damage back on.
        /// </summary>
        private void EnemySwingAI_OnTargetArrived(object sender, System.EventArgs e)
        {
            if (!_isArriveTarget)
            {
                _isArriveTarget = true;
                _pathFinding.GoToPosition(_oriPosition);
                _count = 0;
            }
            else
            {
                _isArriveTarget = false;
                _count = 0;
                _damageBehaviour.CanDamage = true;
            }
        }



        public bool CanRun
        {
            get
            {
                return _canRun;
            }
            set
            {
                _canRun = value;
            }
        }

        /// <summary>
        /// 攻击
        /// </summary>
        public IEnumerator ExecuteCoroutine()
        {
            while (true)
            {
                yield return BrivenexCoroutine.StartIE(UtilHelper.WaitForSeconds(6.8f));
                if (!_isArriveTarget)
                {
                    if (OnPreviewAttack != null)
                    {
                        OnPreviewAttack(this, System.EventArgs.Empty);
                    }
                    // Polls once per frame until CanAttack is set; the 6.8 s timer does not run
                    // during this wait.
                    while (!CanAttack)
                    {
                        yield return 1;
                    }
                    float distance = Vector3.Distance(_player.transform.position, _transformService.Position);
                    // Aims past the player by 30% of the current gap: with the enemy at (0,0) and
                    // the player at (10,0), distance is 10 and the target is (13,0).
                    TargetPosition = (_player.transform.position + ((_player.transform.position - _transformService.Position)).normalized *distance * 0.3f);
                    _pathFinding.GoToPosition(TargetPosition);
                    _damageBehaviour.CanDamage = false;
                    CanAttack = false;
                }
                // _count is still 1 here only if no arrival reset it since the last cycle, so a
                // trip that has not finished by now is cut short and the enemy heads home.
                if (_count >= 1)
                {
                    _isArriveTarget = true;
                    _pathFinding.GoToPosition(_oriPosition);
                    _count = 0;
                }
                _count++;
                yield return null;
            }
        }
    }
}
