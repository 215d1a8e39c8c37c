using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Brivenex.AC.Controller;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.RangeCombat;

namespace Brivenex.AC.Behaviour.Enemy
{
public class EnemyXOrCrossBulletBehaviour : MonoBehaviour {
	private CharBasicController _charBasicController;
	private IRangeCombatService _iRangeCombatService;
	private EnemyNormalCombatService _enemyNormalCombatService;
	[SerializeField]
	private bool _isXBullet;
	
	/// <summary>
	/// 子弹是否是X的方式
	/// </summary>
	/// <value><c>true</c> if this instance is X bullet; otherwise, <c>false</c>.</value>
	public bool IsXBullet
	{
		get { return _isXBullet; }
		set
		{
			_isXBullet = value;
		}
	}

	// Use this for initialization
	void Start ()
	{
		_charBasicController = GetComponent<CharBasicController>();
		_iRangeCombatService = _charBasicController.ServiceLocator.GetInstance<IRangeCombatService>();
		// The cast yields null if the service is another type, and RandomChangeBullet would then
		// throw.
		_enemyNormalCombatService = _iRangeCombatService as EnemyNormalCombatService;
		_rangeConfig = GetComponent<Brivenex.AC.Behaviour.Config.RangeConfig>();
		
		// The first call flips the serialized flag, so false gives a base angle of 0 and then
		// stores true.
		RandomChangeBullet();
		StartCoroutine(GetBulletAngleCortoutine());
	}

	List<int> newRandNumber = new List<int>();
	/// <summary>
	/// Gets the bullet angle corrotine.
	/// </summary>
	/// <returns>The bullet angle corrotine.</returns>
	IEnumerator GetBulletAngleCortoutine()
	{
		while (enabled)
		{
			// The pattern alternates every 2.8 s between 0 and 45 degrees.
			yield return new WaitForSeconds(2.8f);
			RandomChangeBullet();
		}
	}
	//远程攻击配置
	private Brivenex.AC.Behaviour.Config.RangeConfig _rangeConfig;
	/// <summary>
	/// Randoms the change bullet.
	/// </summary>
	private void RandomChangeBullet()
	{
		// After this call, true means the angle is 0 and false means the angle is 45.
		if (!_isXBullet)
		{
			_enemyNormalCombatService.BaseAngle = 0;
			_isXBullet = true;
		}
		else
		{
			_enemyNormalCombatService.BaseAngle = 45;
			_isXBullet = false;
		}
		
	}

	
}
}
