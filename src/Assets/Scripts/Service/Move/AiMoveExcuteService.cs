/*
 * Feeds AI movement by copying the path-finding direction into the move service's MoveDir every
 * frame; the move service itself applies it.
 */
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation;
using Brivenex.AC.Interface;
using UnityEngine;

namespace Brivenex.AC.Service.Move
{
    public class AiMoveExcuteService : ICoroutineService, IMoveExcuteService
    {
        private readonly IPathFindingService _pathFindingServiceAi;
        private readonly IMoveService _moveService;

        private bool _canRun = true;
        public AiMoveExcuteService(IPathFindingService pathFindingService, IMoveService moveService)
        {
            _pathFindingServiceAi = pathFindingService;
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
                // While stopped or while the game timer is paused, MoveDir is not updated and
                // keeps the last direction written.
                if (!CanRun || Timer.Instance.IsPausing)
                {
                    yield return null;
                    continue;
                }
                // Path finding is queried fresh each frame, so a changed target takes effect on
                // the next frame.
                _moveService.MoveDir = _pathFindingServiceAi.GetDirToTarget();
                yield return null;
            }
        }
    }
}
