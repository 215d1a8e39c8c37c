/*
 * Runs a boss made of three child parts, one named Real_Body, that swap among three slots on a
 * line. One frame after Start it shuffles them, and then every 8 seconds a loop raises
 * OnFlashHideed, reshuffles, plays a sound and raises OnFlashShowed half a second later. Near
 * death, the loop stops, the outer parts glide to the centre, OnStateChangeed fires and every part
 * except Real_Body is deactivated. On destruction the boss schedules its own removal and unlocks a
 * prop and an achievement.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Brivenex.AC;
using Brivenex.AC.Common;
using Brivenex.AC.Helper;
using System.Linq;
using ABrivenex.AC.Manager;
using Assets.Scripts.Behaviour.Other;
using Brivenex.AC.Manager;
using Brivenex.AC.Controller.Boss;
using Assets.Scripts.Behaviour.Damage;

namespace Assets.Scripts.Controller.Boss
{
	public class DeathController : BossController
	{
		public event EventHandler OnStateChangeed;

		public event EventHandler OnFlashHideed;

		public event EventHandler OnFlashHideToSecondStateed;

		public event EventHandler OnFlashShowed;

		EnemyDamageBehaviour _damageBehaviour;
		/// <summary>
		/// Child parts in GetComponentsInChildren order. Getcombination addresses indices 0 to 2,
		/// so at least three parts are needed, and one of them must be named Real_Body.
		/// </summary>
		List<MarkBehaviour> _enemyOldList = new List<MarkBehaviour>();
		/// <summary>
		/// Three slot positions filled by AddEnemyPosition: left, centre and right, spaced
		/// EnemyoffsetDistance apart on x.
		/// </summary>
		readonly List<Vector3> _enemyPos = new List<Vector3>();
		/// <summary>
		/// Arrangement indices already drawn in the current cycle of six.
		/// </summary>
		readonly List<int> newRandNumber = new List<int>();
		public float EnemyoffsetDistance = 10f;
		IEnumerator _rearrangementCortoutine;
		string _realBodyName = "Real_Body";
		string _phantomName = "Phantom";
		string _soulName = "Soul";
		/// <summary>
		/// Starts at y 2, which matches no slot, so the first shuffle is never rejected for leaving
		/// Real_Body in place.
		/// </summary>
		Vector3 _lastRealBodyPos = new Vector3(0f,2f,0f);

		SoundManager _soundManager;
		public string soundGetInOnename = "Death_Pre_Rup";
		public string soundDeadname = "Death_Death";


		protected override void Start ()
		{
			base.Start ();

			MarkBehaviour[] temp = GetComponentsInChildren<MarkBehaviour>();
			_enemyOldList = temp.ToList ();
			AddEnemyPosition ();
			_rearrangementCortoutine = RearrangementCortoutine ();
			StartCoroutine (_rearrangementCortoutine);

			_damageBehaviour = GetComponentInChildren<EnemyDamageBehaviour>();

			// Near death replaces the periodic shuffle with the merge sequence and adds fracture
			// damage to the damage behaviour's object.
			_damageBehaviour.OnNearDeaded += delegate (object s, EventArgs t) {
				StopCoroutine(_rearrangementCortoutine);
				StartCoroutine (GetInOneCortoutine());
				_damageBehaviour.gameObject.AddComponent<FractureDamageBehaviour> ();
			};

			StartCoroutine (initalCortoutine());

			_damageBehaviour.OnPreviewDestroy += delegate (object s, Brivenex.AC.EventArgs.DestroyCharEventArgs t) {
				if(_soundManager)
				{
					_soundManager.PlaySound(soundDeadname,false);
				}
			};

			// Removal is delayed a tenth of a second past the damage behaviour's own destroy
			// delay.
			_damageBehaviour.OnDestroyed += delegate (object s, Brivenex.AC.EventArgs.DestroyCharEventArgs t) {
				Destroy (this.gameObject,_damageBehaviour.DestoryDelayTime + 0.1f);
				GamePropsManager.Instance.UnlockProp("1164");
                SteamStatsAndAchievements.Instance.UnlockAch (AchievementType.BC_ACH_D_118);
			};

			// Assigned after the handlers are attached; each use checks it for null at the moment
			// it runs.
			_soundManager = gameObject.GetComponent<SoundManager> ();
		}

		IEnumerator initalCortoutine()
		{
			// Yielding a plain number waits one frame before the first shuffle.
			yield return 100;
			Getcombination ();
		}

		IEnumerator RearrangementCortoutine()
		{
			while (enabled) {

				yield return StartCoroutine (UtilHelper.WaitForSeconds(8.0f));
				
				OnFlashHideedEvent ();
				Getcombination ();

				if(_soundManager)
				{
					_soundManager.PlaySound(soundGetInOnename,false);
				}

				yield return StartCoroutine (UtilHelper.WaitForSeconds(0.5f));
				OnFlashShowedEvent ();
				
			}
		}

		IEnumerator GetInOneCortoutine()
		{
			GetInOne ();
			yield return StartCoroutine (UtilHelper.WaitForSeconds (0.5f));
			OnStateChangeedEvent();

			if(_soundManager)
			{
				_soundManager.PlaySound(soundGetInOnename,false);
			}
			yield return StartCoroutine (UtilHelper.WaitForSeconds(0.5f));

			// After the merge, every part except Real_Body is deactivated.
			foreach (MarkBehaviour item in _enemyOldList) {
				if(item.name != this._realBodyName)
				{
					item.gameObject.SetActive(false);
				}
			}

		}

		/// <summary>
		/// Applies one of six arrangements of the three parts over the slots. An index already
		/// drawn in this cycle makes it recurse and draw again. Once six indices are recorded, the
		/// list is cleared and the current draw is applied without being recorded. If Real_Body
		/// would land where it last stood, it recurses again, so each call that returns has moved
		/// Real_Body. With offset 10, case 0 puts part 0 at (0,0,0), part 1 at (10,0,0) and part 2
		/// at (-10,0,0).
		/// </summary>
		void Getcombination()
		{

			int rand = UnityEngine.Random.Range (0, 6);

			if (newRandNumber.Count < 6) {
				if (!newRandNumber.Contains (rand)) {
					newRandNumber.Add (rand);
				} else {
					Getcombination ();
					return;
				}
			} else {
				newRandNumber.Clear();
			}

			switch (rand) {
				case 0:
					_enemyOldList [0].transform.position = _enemyPos [1];
					_enemyOldList [1].transform.position = _enemyPos [2];
					_enemyOldList [2].transform.position = _enemyPos [0];
				break;

				case 1:
					_enemyOldList [0].transform.position = _enemyPos [2];
					_enemyOldList [1].transform.position = _enemyPos [1];
					_enemyOldList [2].transform.position = _enemyPos [0];
				break;

				case 2:
					_enemyOldList [0].transform.position = _enemyPos [0];
					_enemyOldList [1].transform.position = _enemyPos [2];
					_enemyOldList [2].transform.position = _enemyPos [1];
				break;

				case 3:
					_enemyOldList [0].transform.position = _enemyPos [0];
					_enemyOldList [1].transform.position = _enemyPos [1];
					_enemyOldList [2].transform.position = _enemyPos [2];
				// Case 3 leaves each part in its matching slot.
				break;

				case 4:
					_enemyOldList [0].transform.position = _enemyPos [1];
					_enemyOldList [1].transform.position = _enemyPos [0];
					_enemyOldList [2].transform.position = _enemyPos [2];
				break;

				case 5:
					_enemyOldList [0].transform.position = _enemyPos [2];
					_enemyOldList [1].transform.position = _enemyPos [0];
					_enemyOldList [2].transform.position = _enemyPos [1];
				break;

				default:
				break;
			}
			
			Vector3 temppos = _enemyOldList.FirstOrDefault (delegate(MarkBehaviour item) {
				return item.name == this._realBodyName;
			}).gameObject.transform.position;

			// Compared with Real_Body's previous slot; a repeat triggers a fresh draw.
			if (temppos == _lastRealBodyPos) {
				Getcombination ();
			}else{
				_lastRealBodyPos  = temppos;
			}
		}

		void AddEnemyPosition()
		{
		
			_enemyPos.Add (new Vector3(-EnemyoffsetDistance,0,0));
			_enemyPos.Add (new Vector3(0,0,0));
			_enemyPos.Add (new Vector3(EnemyoffsetDistance,0,0));
		}

		/// <summary>
		/// Tweens the parts sitting at x equal to minus or plus EnemyoffsetDistance to the centre
		/// slot over 0.5 s, linearly; a part already at the centre is not moved. The exact
		/// comparison relies on x having been set straight from _enemyPos.
		/// </summary>
		void GetInOne()
		{
			Hashtable itween = new Hashtable ();
			itween.Add ("time",0.5f);
			itween.Add ("position",_enemyPos[1]);
			itween.Add ("easeType",iTween.EaseType.linear);

			foreach (MarkBehaviour item in _enemyOldList) {
				if(item.transform.position.x == -EnemyoffsetDistance)
				{
					iTween.MoveTo(item.gameObject,itween);
				}

				if(item.transform.position.x == EnemyoffsetDistance)
				{
					iTween.MoveTo(item.gameObject,itween);
				}
			}
		}

		void OnStateChangeedEvent()
		{
			if (OnStateChangeed != null) {
				OnStateChangeed (this.gameObject, EventArgs.Empty);
			}
		}

		void OnFlashHideedEvent()
		{
			if (OnFlashHideed != null) {
				OnFlashHideed(this.gameObject, EventArgs.Empty);
			}
		}

		void OnFlashHideToSecondStateedEvent()
		{
			if (OnFlashHideToSecondStateed != null)
			{
				OnFlashHideToSecondStateed(this.gameObject, EventArgs.Empty);
			}
		}

		void OnFlashShowedEvent()
		{
			if (OnFlashShowed != null) {
				OnFlashShowed(this.gameObject, EventArgs.Empty);
			}
		}
	}
}
