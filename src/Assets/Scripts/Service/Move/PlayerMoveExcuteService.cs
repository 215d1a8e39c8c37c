/*
 * Player input source: each frame it copies the Horizontal and Vertical input axes, each in the
 * range -1 to 1, into the move service's MoveDir as x and y with z left at zero.
 */
using System.Collections;
using Brivenex.AC.Interface;
using UnityEngine;

namespace Brivenex.AC.Service.Move
{
    public class PlayerMoveExcuteService : ICoroutineService, IMoveExcuteService
    {
        private IMoveService _moveService;

        /// <summary>
        /// 该实现的运行状态
        /// </summary>
        private bool _canRun = true;

        public PlayerMoveExcuteService(IMoveService moveService)
        {
            _moveService = moveService;
        }

        public bool CanRun
        {
            get { return _canRun; }
            set { _canRun = value; }
        }


        public IEnumerator ExecuteCoroutine()
        {

            while (true)
            {
                if (!CanRun)
                {
                    // While stopped MoveDir is not rewritten, so whatever direction was last
                    // written stays in effect.
                    yield return null;
                    continue;
                }
                var fAxisX = Input.GetAxis("Horizontal");
                var fAxisY = Input.GetAxis("Vertical");
                _moveService.MoveDir = new Vector3(fAxisX, fAxisY, 0);
                yield return null;
            }
        }
    }
}
