/*
 * Periodically lures enemies onto this object. For each enemy, a coroutine first restores any
 * target it took on the previous pass, then on a coin flip saves the enemy's current target and
 * swaps in this object's transform. Saved targets are keyed by enemy Id and are dropped when a
 * scene level loads.
 */
using System.Collections;
using System.Collections.Generic;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Service;
using Brivenex.AC.Service.AI;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Servant
{
	public class HateAttrack : MonoBehaviour
	{
		private TransformService _targetTransformService;

		private readonly Dictionary<string, TransformService> _targetEnemy = new Dictionary<string, TransformService>()
		{
			
		};

		private int _tickTrigger = 5;

		void Start ()
		{
		    StartCoroutine(ChangeCombatTarget());
			_targetTransformService = new TransformService(this.transform);
	        Brivenex.AC.Manager.SceneManager.Instance.OnSceneLevelLoaded +=(o, e) =>
	        {
	            _targetEnemy.Clear();
	        };
		}

		IEnumerator ChangeCombatTarget()
		{
			// Waits a frame, so that Start has assigned _targetTransformService before the loop
			// reads it.
			yield return 2;
			while (true)
			{
				foreach (CharBasicController enemyCtrl in Common.SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemyList)
				{
					CombatTargetFindingAi combatFinding = enemyCtrl.ServiceLocator.GetInstance<CombatTargetFindingAi>();
					if (combatFinding == null) continue;
					if (_targetEnemy.ContainsKey(enemyCtrl.Id))
					{
						combatFinding.TargetTransform = _targetEnemy[enemyCtrl.Id];
						_targetEnemy.Remove(enemyCtrl.Id);
					}

					// Random.Range with ints excludes the upper bound, so this yields 0 or 1, a
					// 50% chance per enemy per pass.
					if (Random.Range(0, 2) >= 1)
					{
						_targetEnemy.Add(enemyCtrl.Id, combatFinding.TargetTransform);
						combatFinding.TargetTransform = _targetTransformService;
					}
					yield return null;
				}
				yield return StartCoroutine(UtilHelper.WaitForSeconds(_tickTrigger));	
			}
		}
	}
}
