/*
 * Keeps this object as a vertical mirror of the player: it sits at the player's x with y negated,
 * and it copies the player's move speed and ranged-attack settings onto its own configs. Start
 * finds the player, snaps to the mirrored spot and caches both objects' MoveConfig and
 * RangeConfig. It then starts a coroutine that repeats the position and config copy once per frame
 * while the component is enabled.
 */
using UnityEngine;
using System.Collections;
using Brivenex.AC.Controller;
using Brivenex.AC.Behaviour.Config;

namespace Assets.Scripts.Controller.Enemy
{
	public class PlayerMirrorController : CharBasicController
	{
		private PlayerController _playerController;
		private MoveConfig _moveConfig;
		private MoveConfig _selfMoveconfig;
		private RangeConfig _rangeConfig;
		private RangeConfig _seftRangeConfig;
		protected override void Start ()
		{
			base.Start ();
			_playerController = FindObjectOfType<PlayerController> ();
			transform.position = GetPlayerPosition ();
			_moveConfig = (_playerController).gameObject.GetComponent<MoveConfig> ();
			_rangeConfig =(_playerController).gameObject.GetComponent<RangeConfig> ();
			// The coroutine is started before the two configs below are cached. Its first read
			// comes only after its first yield, and by then those two assignments have already
			// run.
			StartCoroutine (GetPlayerPositionCortoutine ());
			_selfMoveconfig = gameObject.GetComponent<MoveConfig>();
			_seftRangeConfig= GetComponent<RangeConfig>();
		}
		private IEnumerator GetPlayerPositionCortoutine(){
			while (enabled) {
				// Yielding a plain number makes Unity wait one frame, so this loop repeats once
				// per frame.
				yield return 5;
				transform.position = GetPlayerPosition ();
				// The speed is copied only when it differs, so the log line appears only on a real
				// change.
				if(_selfMoveconfig != null && _moveConfig.Data.MoveSpeed != _selfMoveconfig.Data.MoveSpeed){
					_selfMoveconfig.Data.MoveSpeed = _moveConfig.Data.MoveSpeed;
					Debug.Log("speed"+ _selfMoveconfig.Data.MoveSpeed);
				}
				// If any of these five fields differs, the attack, bullet count, release time and
				// bullet speed are copied from the player.
				if(_rangeConfig.Data.Attack != _seftRangeConfig.Data.Attack||_rangeConfig.Data.BulletNum != _seftRangeConfig.Data.BulletNum ||
				   _rangeConfig.Data.BulletPrefab != _seftRangeConfig.Data.BulletPrefab||_rangeConfig.Data.BulletReleaseTime != _seftRangeConfig.Data.BulletReleaseTime ||
				   _rangeConfig.Data.BulletSpeed != _seftRangeConfig.Data.BulletSpeed ){
					_seftRangeConfig.Data.Attack = _rangeConfig.Data.Attack;
					_seftRangeConfig.Data.BulletNum = _rangeConfig.Data.BulletNum;
					_seftRangeConfig.Data.BulletReleaseTime = _rangeConfig.Data.BulletReleaseTime;
					_seftRangeConfig.Data.BulletSpeed = _rangeConfig.Data.BulletSpeed;
				}
			}
		}
		/// <summary>
		/// With no player the result is the origin. Example: a player at (3, 2, 5) gives (3, -2,
		/// 0).
		/// </summary>
		private Vector3 GetPlayerPosition(){
			Vector3 position = Vector3.zero;
			if (_playerController != null) {
				position = new Vector3(_playerController.gameObject.transform.position.x,-(_playerController.gameObject.transform.position.y),0);
			}
			return position;
		}
	}
}
