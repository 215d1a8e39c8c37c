/*
 * Turns the enemy toward the player along whichever axis of the separation vector is larger, with
 * turns throttled by a timer. A coroutine keeps TargetDir up to date as the normalized vector from
 * the player to this enemy, and looks the player up again if the player is lost. Each Update
 * counts the timer down. When it expires, the code picks Left/Right or Down/Up, applies it through
 * CharBasicController.SetDir and mirrors it in EnemyCurrentDir. Start also makes sure a
 * CombatTargetFindingAi is registered in the controller's service locator.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;
using Brivenex.AC.Service.AI;
using System.Collections;
using UnityEngine;

namespace Brivenex.AC
{
    /// <summary>
    /// 切换敌方的方向
    /// </summary>
    public class EnemyChangeDirectionBehaviour : MonoBehaviour
    {
        private GameObject _target;

        private CharBasicController _charBasic;

        private CombatTargetFindingAi _combatTargetFindingAi;

        /// <summary>
        /// 计时器变量
        /// </summary>
        public float TimerBlockDirSet=1;

        /// <summary>
        /// Seconds left until the next direction decision. It starts at 1, so the first turn comes
        /// about a second after startup.
        /// </summary>
        private float _leftTimeBlock=1;

        //目标方向
        public Vector3 TargetDir { get; private set; }

        //敌人当前方向
        public DirectionType EnemyCurrentDir { get; set; }

        private void Start()
        {
            _charBasic = GetComponent<CharBasicController>();
            // Needs a PlayerController in the scene when Start runs, because .gameObject is read
            // straight off the search result.
            _target = FindObjectOfType<PlayerController>().gameObject;
            StartCoroutine(CheckTargetDirCoroutine());
            // Registered only when missing, so an existing registration is reused.
            if (!_charBasic.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                _charBasic.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }
            _combatTargetFindingAi = _charBasic.ServiceLocator.GetInstance<CombatTargetFindingAi>();

            EnemyCurrentDir=DirectionType.Down;
        }

        private void Update()
        {
            UpdateDir(TargetDir);

        }

        private void UpdateDir(Vector3 targetDir)
        {
            // The axes are compared by absolute value. When x equals y, including the zero vector
            // used when there is no player, neither branch runs and the current direction is kept.
            var x = Mathf.Abs(targetDir.x);
            var y = Mathf.Abs(targetDir.y);

            _leftTimeBlock -= Time.deltaTime;
            
            if(_leftTimeBlock<=0)
            {
                // TargetDir points from the player to the enemy. For example, (0.8, -0.6) gives x
                // > y and x > 0, so the player is to the left and Left is chosen.
                if(x>y) //判断横纵轴
                {
                    //水平
                    if (TargetDir.x>0)
                    {
                        _charBasic.SetDir(DirectionType.Left);
                        EnemyCurrentDir = DirectionType.Left;
                    }
                    else if (TargetDir.x < 0)
                    {
                        _charBasic.SetDir(DirectionType.Right);
                        EnemyCurrentDir = DirectionType.Right;
                    }
                }
                else if(x<y)
                {
                    //垂直
                    if (TargetDir.y > 0)
                    {
                        _charBasic.SetDir(DirectionType.Down);
                        EnemyCurrentDir = DirectionType.Down;
                    }else if (TargetDir.y < 0)
                    {
                        _charBasic.SetDir(DirectionType.Up);
                        EnemyCurrentDir = DirectionType.Up;
                    }
                }
                // The timer is reset after every expiry, even when no direction was set.
                _leftTimeBlock = TimerBlockDirSet;
            }
        }

        private IEnumerator CheckTargetDirectionCoroutine()
        {
            yield return new WaitForSeconds(1);
        }


        private IEnumerator CheckTargetDirCoroutine()
        {
            while (true)
            {
                if (!enabled)
                {
                    yield return null;
                }
                if (_target == null)
                {
                    var player = FindObjectOfType<PlayerController>();
                    if (player != null)
                    {
                        _target = player.gameObject;
                    }
                }

                if (_target == null)
                {
                    TargetDir = Vector3.zero;
                    yield return null;
                    continue;
                }

                // The vector runs from the player to this enemy and is flattened to the XY plane
                // before normalizing.
                var dir = transform.position - _target.transform.position;
                dir.z = 0;
                TargetDir = dir.normalized;
                // Yielding an int waits one frame, so TargetDir is refreshed every frame.
                yield return 2;
            }
        }
        
    }
}
