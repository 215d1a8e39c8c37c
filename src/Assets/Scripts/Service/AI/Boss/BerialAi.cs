/*
 * Boss attack loop that repeatedly picks one of its hand AIs at random and sends it toward the
 * position tracked by CombatTargetFindingAi. A dispatched hand is followed by a random 1.5 to 4
 * second pause; when the chosen hand is busy or missing, the loop tries again next frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brivenex.AC.Behaviour.Ai.Boss;
using Brivenex.AC.Common;
using Brivenex.AC.Extension;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Brivenex.AC.Service.AI.Boss
{
    /// <summary>
    /// 伯利尔AI
    /// </summary>
    public class BerialAi : ICoroutineService
    {
        private readonly List<BerialHandAi> _aiList;

        private readonly CombatTargetFindingAi _combatTargetFindingAi;

        private readonly ICharBasicController _charBasic;

        private bool _canRun = true;

        public BerialAi(ICharBasicController charBasic, List<BerialHandAi> aiList, CombatTargetFindingAi combatTargetFindingAi)
        {
            _combatTargetFindingAi = combatTargetFindingAi;
            _aiList = aiList;
            _charBasic = charBasic;
        }

        public bool CanRun
        {
            get { return _canRun; }
            set { _canRun = value; }
        }

        private bool Attack()
        {
            // The int overload excludes the upper bound, so every index from 0 to Count-1 can be
            // picked.
            int number = Random.Range(0, _aiList.Count);
            BerialHandAi selectedBerialHandAi = _aiList[number];
            if (selectedBerialHandAi == null)
            {
                // Null entries are dropped from the list when they come up, so the pool shrinks as
                // hands disappear.
                _aiList.RemoveAt(number);
                return false;
            }

            if (!selectedBerialHandAi.IsBusy)
            {
                // Random.Range(0, 2) yields 0 or 1, so only the first two OrientationType values
                // are ever chosen.
                var ortType = (OrientationType)(Random.Range(0, 2));
                selectedBerialHandAi.OrientationType = ortType;
                selectedBerialHandAi.GoToPosition(_combatTargetFindingAi.TargetPosition);
                return true;
            }
            return false;
        }


        /// <summary>
        /// AI
        /// </summary>
        public IEnumerator ExecuteCoroutine()
        {
            while (true)
            {
                if (!CanRun)
                {
                    // An integer yield waits a single frame here, not two.
                    yield return 2;
                    continue;
                }
                if (Attack())
                {
                    yield return _charBasic.StartCoroutine(UtilHelper.WaitForSeconds(Random.Range(1.5f, 4f)));
                }
                yield return null;
            }
        }
    }
}
