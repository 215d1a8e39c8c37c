/*
 * Drives a boss that, after a 4-second delay, keeps summoning small enemies and, once near death,
 * randomly launches a stone-fire attack. The summoning loop waits WaitForGenerateTime, raises
 * OnCallUped, which spawns a short-lived effect, and places prefabs at random points inside the
 * Min/Max bounds. It tracks them in _callUpEnemy until each one is destroyed. Every 3 seconds
 * while not busy, the attack loop either halts the range combat service and raises
 * OnBirmStoneFireAttacked, or lets the service run. OnGenerateBirmFireedEvent creates or reuses
 * the fire particle child, plays it for 2 seconds and clears the busy flag.
 */
using UnityEngine;
using System.Collections;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Common;
using Brivenex.AC.Interface;
using System;
using System.Collections.Generic;
using Brivenex.AC.Helper;
using Brivenex.AC.Behaviour;
using Brivenex.AC.EventArgs;

namespace Brivenex.AC.Controller.Boss
{
	public class Father_BabelController : BossController
	{

		public event EventHandler OnBirmStoneFireAttacked;

		public event EventHandler OnGenerateBirmFireed;

		public event EventHandler OnCallUped;

		public float WaitForGenerateTime = 90f;

		public GameObject CallUpEffect;

		public float MaxLimitEnemyCount = 5f;

		private readonly List<ICharBasicController> _callUpEnemy = new List<ICharBasicController>();

		public float MinLengthX = -14f;

		public float MaxLengthX = 14f;

		public float MinLengthY = -8f;

		public float MaxLengthY = 8f;

		EnemyDamageBehaviour _enemyDamageBehaviour;

		IRangeCombatService _iRangeCombatService;

		public GameObject BirmStoneFire;
		public DirectionType BirmCurDir;
		GameObject _curBirmStoneFire;

		public float offsetX = 1.2f;
		public float offsetY = 1.1f;
		
		public float WaitPawAttackTime = 5f;

		public float ShakeCameraTimeX = 0.1f;
		public float ShakeCameraTimeY = 0.1f;
		public float ShakeCameraTotalTime = 2f;

		bool _isBusy;
		IEnumerator _waitForPalyCortoutine;
		ParticleSystem _curPartSystem;
		ParticleSystem [] _particleSystemSet;
		CameraFollowBehaviour _cameraFollowBehaviour;
		Camera _camera;

		protected override void Start ()
		{
			base.Start ();

			_iRangeCombatService = ServiceLocator.GetInstance<IRangeCombatService>();

			_enemyDamageBehaviour = GetComponent<EnemyDamageBehaviour> ();

			if (_enemyDamageBehaviour) {
				_enemyDamageBehaviour.OnNearDeaded += delegate (object s, System.EventArgs t) {
					StartCoroutine(RandomAttackContoutine());
				};

				_enemyDamageBehaviour.OnDestroyed += delegate (object s, DestroyCharEventArgs t) {
					//Ach
					SteamStatsAndAchievements.Instance.UnlockAch (AchievementType.BC_ACH_B_127);
				};
			}

			StartCoroutine (InitalDataCortoutine());

			OnGenerateBirmFireed += delegate {
				CreteBirmFire();

				_waitForPalyCortoutine = WaitForPalyCortoutine();
				StartCoroutine(_waitForPalyCortoutine);
			};

			OnCallUped += delegate {
				if(CallUpEffect)
				{
					// The effect sits slightly in front of the boss on z and is destroyed after 10
					// seconds.
					var effectInstatce = Instantiate(CallUpEffect,transform.position + new Vector3(0f,0f,-0.1f),Quaternion.identity) as GameObject;

					Destroy(effectInstatce,10f);

				}
			};
			
			
		}

		IEnumerator InitalDataCortoutine()
		{
			yield return StartCoroutine (UtilHelper.WaitForSeconds(4));
			StartCoroutine (GenerateEnemyCortoutine());
		}

		IEnumerator GenerateEnemyCortoutine()
		{
			while (base.enabled) {

				// The limit is checked only before a batch, so one batch can carry the count past
				// it. While over the limit, yielding a number waits one frame before checking
				// again.
				if(_callUpEnemy.Count > MaxLimitEnemyCount)
				{
					yield return 4;
				}
				else
				{
					yield return StartCoroutine (UtilHelper.WaitForSeconds (WaitForGenerateTime));
					OnCallUpedEvent();
					
					// The bound is redrawn on every check, so at least one and at most five
					// enemies spawn, not with equal odds.
					for (int i = 0; i < UnityEngine.Random.Range (1, 6); i++) {
						
						// An integer range of 0 to 5 yields prefab indices 0 to 4.
						int rand = UnityEngine.Random.Range (0, 5);
						yield return StartCoroutine(UtilHelper.WaitForSeconds(0.1f));
						
						var enemy =  Resources.Load (string.Format("Prefabs/Boss/Father_Babel/REnemy/Enemy_{0}",rand)) as GameObject;
						
						if(enemy)
						{
							var enemyInstance = Instantiate(enemy,new Vector3(UnityEngine.Random.Range(MinLengthX,MaxLengthX),UnityEngine.Random.Range(MinLengthY,MaxLengthY),0f),Quaternion.identity) as GameObject;

							CharBasicController charBasicController = enemyInstance.GetInterface();
							
							_callUpEnemy.Add(charBasicController);
							
							// Each spawned enemy removes itself from the list when destroyed,
							// which lets summoning resume.
							charBasicController.OnDestroyed += delegate(object o, System.EventArgs e) {
								
								_callUpEnemy.Remove(charBasicController);
								
							};
						}
					}
				}
				
			}
		}

		IEnumerator RandomAttackContoutine()
		{
			while (Enabled) {
				if(_isBusy)
				{
					yield return 2;
				}
				else
				{
					yield return StartCoroutine(UtilHelper.WaitForSeconds(3f));

					// The integer overload gives 0 to 100, so 51 of the 101 values start an
					// attack.
					float rand  = UnityEngine.Random.Range(0,101);

					if(rand <= 50f)
					{
						// _isBusy is cleared only by WaitForPalyCortoutine; until then this loop
						// waits frame by frame.
						_isBusy = true;
						_iRangeCombatService.CanRun = false;
						OnBirmStoneFireAttackedEvent();
					}else
					{
						_iRangeCombatService.CanRun = true;
					}
				}

			}
		}

		IEnumerator WaitForPalyCortoutine()
		{
			yield return null;
			_curPartSystem.Play ();

			yield return StartCoroutine (UtilHelper.WaitForSeconds (2));
			_curPartSystem.Stop ();
			_isBusy = false;

			StopCoroutine(_waitForPalyCortoutine);
		}

		/// <summary>
		/// Instantiates the fire prefab as a child only on first use and reuses it after that. The
		/// rotation comes from BirmCurDir: its vector times 90 gives Euler angles (-y, x, 0), so a
		/// direction vector of (0,1,0) gives (-90,0,0).
		/// </summary>
		void CreteBirmFire()
		{
			if(BirmStoneFire && !_curBirmStoneFire)
			{
				_curBirmStoneFire =	Instantiate(BirmStoneFire,transform.position,Quaternion.identity) as GameObject;

				_curBirmStoneFire.transform.SetParent(transform);
			}

			_curPartSystem = _curBirmStoneFire.GetComponent<ParticleSystem> ();

			if (_curPartSystem) {

				var tempDir = ConverterHelper.DirToVector3(BirmCurDir) * 90;
				_curPartSystem.transform.rotation = Quaternion.Euler(new Vector3(-tempDir.y,tempDir.x,0f));

				_curPartSystem.transform.localPosition = new Vector3(0f,0f,0f);
				_curPartSystem.transform.localPosition = new Vector3(offsetX,offsetY,-0.5f);
			}
		}

		void ShakeCamera()
		{
			if (_camera) {

				iTween.ShakePosition(_camera.gameObject,new Vector3(ShakeCameraTimeX,ShakeCameraTimeY,0f),ShakeCameraTotalTime);
			}
		}

		void  OnBirmStoneFireAttackedEvent()
		{
			if (OnBirmStoneFireAttacked != null)
				OnBirmStoneFireAttacked(this.gameObject, System.EventArgs.Empty);
		}
		public void  OnGenerateBirmFireedEvent()
		{
			if (OnGenerateBirmFireed != null)
				OnGenerateBirmFireed(this.gameObject, System.EventArgs.Empty);
		}

		void  OnCallUpedEvent()
		{
			if (OnCallUped != null)
				OnCallUped(this.gameObject, System.EventArgs.Empty);
		}


	}
}
