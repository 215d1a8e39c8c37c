/*
 * Drives a repeating slam from above at the player. After a random start delay and a yell, a loop
 * waits WaitPawAttackTime seconds and snaps the object above the target's x. It then spawns a
 * warning marker and, after 0.4 s, tweens down to the stored target position. When the fall
 * completes, AnimationEnd raises OnPawAttacked, which plays the attack sound, and spawns a ground
 * effect. Rising is started from outside through OnPawMoveBackedEvent; once the rise finishes,
 * OnReturnDownked is raised. _curPos is shared by the loop and these callbacks, so every step aims
 * at the position sampled at the start of the attack.
 */
using UnityEngine;
using System.Collections;
using ABrivenex.AC.Manager;

namespace Brivenex.AC.Behaviour.Enemy
{
/// <summary>
/// 敌人zike行为
/// </summary>
public class EnemyZekeBehaviour : MonoBehaviour
{
	/// <summary>
	/// 玩家目标
	/// </summary>
	public GameObject Target;
	
	/// <summary>
	/// 打中地面后的特效预制物
	/// </summary>
	public GameObject GroundEffect;
	
	/// <summary>
	/// 当前位置
	/// </summary>
	private Vector3 _curPos;
	private CameraFollowBehaviour _cameraFollowBehaviour;
	private Camera _camera;
	
	/// <summary>
	/// 前方发出警告
	/// </summary>
	public GameObject WarningAnimPrefab;
	
	/// <summary>
	/// 当前警告对象
	/// </summary>
	public GameObject _curWarnAnimPrefab;
	
	/// <summary>
	/// 声音管理
	/// </summary>
	private SoundManager _soundManager;
	public float DelayTime = 0.1f;
	public float MoveTime = 0.5f;
	public float MoveSpeed = 5f;
	public iTween.EaseType ItweenEaseType = iTween.EaseType.linear;
	public float WaitPawAttackTime = 5f;
	public float ShakeCameraTimeX = 0.1f;
	public float ShakeCameraTimeY = 0.1f;
	public float ShakeCameraTotalTime = 2f;
	private string soundAttackName = "Zeke_Attack";
	private string soundYellName = "Zeke_Yell";
	
	/// <summary>
	/// 注册攻击的Action
	/// </summary>
	public event System.EventHandler OnPawAttacked;
	public event System.EventHandler OnPawMoveBacked;
	public event System.EventHandler OnReturnDownked;
	void Start()
	{
		if (Target == null)
		{
			// Falls back to the scene's player when no target is set in the inspector.
			Target = FindObjectOfType<Brivenex.AC.Controller.PlayerController>().gameObject;
		}
		_cameraFollowBehaviour = FindObjectOfType(typeof(CameraFollowBehaviour)) as CameraFollowBehaviour;
		_camera = _cameraFollowBehaviour.GetComponent<Camera>();
		
		_soundManager = GetComponent<SoundManager>();
        
		StartCoroutine(InitalDataCortoutine());

		OnPawAttacked += delegate(object s, System.EventArgs t)
		{
			if (_soundManager != null)
			{
				_soundManager.PlaySound(soundAttackName, false);
			}
		};

		OnPawMoveBacked += delegate(object s, System.EventArgs t)
		{
			// Fades the current warning to alpha 1 over 1 s and shrinks it to nothing over 0.5 s.
			iTween.FadeTo(_curWarnAnimPrefab, iTween.Hash("alpha", 1, "time", 1, "looptype", iTween.LoopType.none));
			iTween.ScaleTo(_curWarnAnimPrefab, Vector3.zero, 0.5f);

			// Rises to y 25 above the attack's x with z 0, which is below the y 30 the loop starts
			// from.
			Vector3 curPosition = new Vector3(_curPos.x, 25, 0);
			
			MoveToTargetBack(curPosition);
		};
	}

	/// <summary>
	/// 振动一次摄象机
	/// </summary>
	void ShakeCamera()
	{
		if(_camera)
		{
			// Skipped when no camera was found. The vector gives the shake amount on each axis for
			// ShakeCameraTotalTime seconds.
			iTween.ShakePosition(_camera.gameObject,new Vector3(ShakeCameraTimeX, ShakeCameraTimeY, 0) , ShakeCameraTotalTime);
		}
	}

	/// <summary>
	/// 摸手升起过程
	/// </summary>
	/// <param name="curPosition">当前玩家目标的位置.</param>
	void MoveToTargetBack(Vector3 curPosition)
	{
		Hashtable data = new Hashtable();
		data.Add("position", curPosition);
		data.Add("easeType", ItweenEaseType);
		data.Add("speed", MoveSpeed);
		data.Add("time", MoveTime);
		// iTween calls the completion method by its name on the target object, so renaming
		// AnimationEndBack breaks this callback.
		data.Add("oncomplete", "AnimationEndBack");
		data.Add("oncompletetarget", this.gameObject);
		iTween.MoveTo(gameObject, data);
	}
	
	/// <summary>
	/// 摸手下落过程
	/// </summary>
	/// <param name="curPosition">Current position.</param>
	void MoveToTarget(Vector3 curPosition)
	{
		Hashtable data = new Hashtable();
		data.Add("position", curPosition);
		data.Add("easeType", ItweenEaseType);
		data.Add("speed", MoveSpeed);
		data.Add("time", MoveTime);
		// Calls AnimationEnd by name when the fall finishes.
		data.Add("oncomplete", "AnimationEnd");
		data.Add("oncompletetarget", this.gameObject);
		iTween.MoveTo(gameObject, data);
	}

	/// <summary>
	/// 动画结束后逻辑
	/// </summary>
	void AnimationEnd()
	{
		OnPawAttackedEvent();
		//NOTE:创建打中地面特效对象
		if (GroundEffect)
		{
			// Places the effect 1.4 below the position sampled when the attack began and destroys
			// it after 1.3 s.
			GameObject prefab = Instantiate(GroundEffect, _curPos + (new Vector3(0f,-1.4f,0f)), Quaternion.identity) as GameObject;
			Destroy(prefab, 1.3f);
		}
		
	}

	/// <summary>
	/// 动画结束事件处理
	/// </summary>
	void AnimationEndBack()
	{
		OnReturnDownkedEvnet();
	}

	/// <summary>
	/// 创建警告动画
	/// </summary>
	void CreateWarningAnim()
	{
		if (WarningAnimPrefab)
		{
			// Places the warning 1 unit below the target. With the default 5 s wait plus 0.4 s,
			// warnings are created 5.4 s apart, so each is destroyed after 4.5 s, before the next
			// is made.
			_curWarnAnimPrefab = Instantiate(WarningAnimPrefab, Target.transform.position + new Vector3(0f, -1.0f, 0f), Quaternion.identity) as GameObject;
			iTween.FadeTo(_curWarnAnimPrefab, iTween.Hash("alpha",180, "time", 1, "looptype", iTween.LoopType.none));
			Destroy(_curWarnAnimPrefab, 4.5f);
		}
	}

    private IEnumerator InitalDataCortoutine()
    {
		// The float Random.Range gives a delay between DelayTime and DelayTime + 2. With the
		// default 0.1 this is 0.1 to 2.1 s.
		yield return new WaitForSeconds(Random.Range(DelayTime, DelayTime + 2));

		if (_soundManager != null)
		{
			_soundManager.PlaySound(soundYellName, false);
		}
		
		StartCoroutine(TurnAttackCortoutine());
	}

	/// <summary>
	/// 循环攻击
	/// </summary>
	/// <returns>.</returns>
	IEnumerator TurnAttackCortoutine()
	{
		while (enabled)
		{
			yield return new WaitForSeconds(WaitPawAttackTime);
			if (Target != null)
			{
				// The target position is sampled once per attack; the fall goes there even if the
				// player moves during the 0.4 s warning.
				_curPos = Target.transform.position;

				// Snaps instantly to y 30 above the target with z 0, while the fall goes to the
				// target's full position.
				transform.position = new Vector3(_curPos.x, 30, 0);

				CreateWarningAnim();
				
				yield return new WaitForSeconds(0.4f);
				MoveToTarget(_curPos);
			}
		}
	}

	/// <summary>
	/// 触发OnPawAttacked事件
	/// </summary>
	private void OnPawAttackedEvent()
	{
		if (OnPawAttacked != null)
		{
			OnPawAttacked(gameObject, System.EventArgs.Empty);
		}
	}

	/// <summary>
	/// 触发OnPawMoveBacked事件
	/// </summary>
	public void OnPawMoveBackedEvent()
	{
		if (OnPawMoveBacked != null)
		{
			OnPawMoveBacked(gameObject, System.EventArgs.Empty);
		}
	}

	/// <summary>
	/// 摸手自动返回事件
	/// </summary>
	private void OnReturnDownkedEvnet()
	{
		if (OnReturnDownked != null)
		{
			OnReturnDownked(gameObject, System.EventArgs.Empty);
		}
	}

	/// <summary>
	/// 摧毁对象逻辑
	/// </summary>
	void OnDestroy()
    {
		// Stops the start-delay and attack-loop coroutines along with the object.
		StopAllCoroutines();
    }
}
}
