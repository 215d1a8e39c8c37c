/*
 * Keeps an AI character's ranged-attack spawn offset in line with where its target is. Start
 * fetches the combat target finder, registering it in the character's service locator if needed,
 * and fetches the range combat service. It then casts that service to the concrete enemy or boss
 * type chosen by RangeCombatType. A coroutine writes a left or right offset into that service
 * every half second while the component is enabled.
 */
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.AI;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;

/// <summary>
/// 添加给AI Avatar骨骼，用来根据Avatar的朝向改变子弹生成的偏移值
/// 左右的值：enemyNormalCombatService.bulletOriOffset bossNormalCombatService.Offset
/// </summary>
namespace Brivenex.AC
{
	public class BulletOffsetBehaviour :MonoBehaviour
	{
		#region Variables

		private IRangeCombatService _rangeCombatService;
		private CharBasicController _charBasicController;
		private CombatTargetFindingAi _combatTargetFindingAi;
		private EnemyNormalCombatService _enemyNormalCombatService;
		private BossNormalCombatService _bossNormalCombatService;
		private Vector3 _offset;

		#endregion

		#region enum

		public RangeCombatType RangeCombatType = RangeCombatType.EnemyNormal;
		#endregion

		#region property
		public Vector3 UpBulletOffset;
		public Vector3 DownBulletOffset;
		public Vector3 LeftBulletOffset;
		public Vector3 RightBulletOffset;
		#endregion

		#region unity event

		private void Start()
		{
			_charBasicController = GetComponent<CharBasicController>( );
			// Registering only when absent lets several components on the same character share one
			// CombatTargetFindingAi.
			if( !_charBasicController.ServiceLocator.IsRegistered<CombatTargetFindingAi>( ) )
			{
				_charBasicController.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>( );
			}
			_combatTargetFindingAi = _charBasicController.ServiceLocator.GetInstance<CombatTargetFindingAi>( );
			//初始化远程攻击实现类
			_rangeCombatService = _charBasicController.ServiceLocator.GetInstance<IRangeCombatService>( );
			// The as-cast yields null if the registered service is not of the chosen type.
			// PlayerTwice leaves both fields null, and the loop below writes nothing for it.
			switch( RangeCombatType )
			{
				//玩家有专门的方法
				case RangeCombatType.PlayerTwice:
					break;
				//双向攻击类型的专门处理
				case RangeCombatType.EnemyNormal:
					_enemyNormalCombatService = _rangeCombatService as EnemyNormalCombatService;
					break;
				case RangeCombatType.BossNormal:
					_bossNormalCombatService = _rangeCombatService as BossNormalCombatService;
					break;
				default:
					break;
			}
			StartCoroutine(ChangeOffsetBulletCortoutine( ));

        }

		IEnumerator ChangeOffsetBulletCortoutine()
		{
			// Once enabled is false at a check, the loop ends and is not restarted, since Start
			// runs only once.
			while( enabled )
			{
				yield return StartCoroutine(UtilHelper.WaitForSeconds( 0.5f ) );
                switch ( RangeCombatType )
				{
					case RangeCombatType.EnemyNormal:
						_enemyNormalCombatService.BulletOriOffSet = GetHorizontalBulletOffset( );
						break;
					case RangeCombatType.BossNormal:
						_bossNormalCombatService.Offset = GetHorizontalBulletOffset( );
						break;
				}
			}
		}

		#endregion

		private Vector3 GetHorizontalBulletOffset()
		{
			// A negative x direction to the target picks RightBulletOffset. A zero or positive x
			// picks LeftBulletOffset.
			if( _combatTargetFindingAi.TargetDir.x < 0 )
			{
				_offset = RightBulletOffset;
			}
			else
			{
				_offset = LeftBulletOffset;
			}
			return _offset;
		}

		private Vector3 GetAllBulletOffset()
		{
			// Maps the character's facing to one of the four offsets. An unlisted direction
			// returns whatever offset is already cached in _offset.
			switch( _charBasicController.CurrentDir )
			{
				case DirectionType.Down:
					_offset = DownBulletOffset;
					break;
				case DirectionType.Left:
					_offset = LeftBulletOffset;
					break;
				case DirectionType.Right:
					_offset = RightBulletOffset;
					break;
				case DirectionType.Up:
					_offset = UpBulletOffset;
					break;
				default:
					break;
			}
			return _offset;
		}
	}
}
