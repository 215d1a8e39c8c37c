/*
 * Runs a timed magic attack. MagicController holds the attack settings and hands its tag and scale
 * down to its MagicChildController children. Each frame it moves itself in the chosen pattern, and
 * it damages the trigger colliders it enters, while the children forward their particle hits to
 * it. Both hit paths skip any target that ConvertCollision judges to be on the same side. Settings
 * are exposed as properties and pass through nested PropertyData classes, whose LoadData writes a
 * value back either parsed from JSON or by a direct cast. In play mode the object destroys itself
 * after Duration seconds.
 */
using System;
using UnityEngine;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Foundation.Attribute;

namespace Brivenex.AC.Controller.Magic
{
	/// <summary>
	/// 魔法攻击控制器
	/// </summary>
	[ExecuteInEditMode]
	public class MagicChildController : MonoBehaviour
	{
		/// <summary>
		/// Found in Start among the parents. OnParticleCollision needs it to be present.
		/// </summary>
		private MagicController _magicController;

		private void Start ()
		{
			_magicController = GetComponentInParent<MagicController> ();
		}

		/// <summary>
		/// A particle hit on a same-side object is ignored. Any other hit deals the parent's Attack
		/// as DamageTypeProp damage, with zero vectors and no source.
		/// </summary>
		private void OnParticleCollision (GameObject other)
		{
			if (_magicController.ConvertCollision (other)) {
				return ;
			}
			
			DamageData.ApplyDamage (other, null, _magicController.Attack, new DamageTypeProp (), Vector3.zero, Vector3.zero, null, Vector3.zero);
		}
	}

	/// <summary>
	/// 魔法攻击控制器
	/// </summary>
	[ExecuteInEditMode]
	public class MagicController : Common.PropertyReceiver
	{
		/// <summary>
		/// Each nested property pairs a name with a value. LoadData writes that value back to the
		/// receiving MagicController, parsing JSON when bSerialize is set and casting the stored
		/// object otherwise. A receiver of another type is left untouched.
		/// </summary>
		public class AttackProperty : PropertyData
		{
			public AttackProperty (string name, float dirType)
			{
				this.Name = name;
				this.Value = dirType;
			}

			public override void LoadData ()
			{
				MagicController rece = this.rece as MagicController;
				if (rece) {
					if (this.bSerialize)
						rece.Attack = ConverterHelper.getFloatJson (this.Value);
					else
						rece.Attack = (float)this.Value;
				}
			}
		}

		public class DurationProperty : PropertyData
		{
			public DurationProperty (string name, float dirType)
			{
				this.Name = name;
				this.Value = dirType;
			}

			public override void LoadData ()
			{
				MagicController rece = this.rece as MagicController;
				if (rece) {
					if (this.bSerialize)
						rece.Duration = ConverterHelper.getFloatJson (this.Value);
					else
						rece.Duration = (float)this.Value;
				}
			}
		}

		public class ScaleProperty : PropertyData
		{
			public ScaleProperty (string name, float dirType)
			{
				this.Name = name;
				this.Value = dirType;
			}

			public override void LoadData ()
			{
				MagicController rece = this.rece as MagicController;
				if (rece) {
					if (this.bSerialize)
						rece.Scale = ConverterHelper.getFloatJson (this.Value);
					else
						rece.Scale = (float)this.Value;
				}
			}
		}

		public class DelayTimeProperty : PropertyData
		{
			public DelayTimeProperty (string name, float dirType)
			{
				this.Name = name;
				this.Value = dirType;
			}

			public override void LoadData ()
			{
				MagicController rece = this.rece as MagicController;
				if (rece) {
					if (this.bSerialize)
						rece.DelayTime = ConverterHelper.getFloatJson (this.Value);
					else
						rece.DelayTime = (float)this.Value;
				}
			}
		}

		public class MagicMoveTypeProperty : PropertyData
		{
			public MagicMoveTypeProperty (string name, MagicMoveType dirType)
			{
				this.Name = name;
				this.Value = dirType;
			}

			/// <summary>
			/// The enum goes through int on both paths. The serialized path parses an int, and the
			/// direct path unboxes an int before the cast.
			/// </summary>
			public override void LoadData ()
			{
				MagicController rece = this.rece as MagicController;
				if (rece) {
					if (this.bSerialize)
						rece.MoveType = (MagicMoveType)ConverterHelper.getInt (this.Value);
					else
						rece.MoveType = (MagicMoveType)(int)this.Value;
				}
			}
		}

		public class RangeProperty : PropertyData
		{
			public RangeProperty (string name, float dirType)
			{
				this.Name = name;
				this.Value = dirType;
			}

			public override void LoadData ()
			{
				MagicController rece = this.rece as MagicController;
				if (rece) {
					if (this.bSerialize)
						rece.Range = ConverterHelper.getFloatJson (this.Value);
					else
						rece.Range = (float)this.Value;
				}
			}
		}

		public class SpeedProperty : PropertyData
		{
			public SpeedProperty (string name, float dirType)
			{
				this.Name = name;
				this.Value = dirType;
			}

			public override void LoadData ()
			{
				MagicController rece = this.rece as MagicController;
				if (rece) {
					if (this.bSerialize)
						rece.Speed = ConverterHelper.getFloatJson (this.Value);
					else
						rece.Speed = (float)this.Value;
				}
			}
		}


		#region 基础属性参数
		[ExposeProperty]
		public float Attack {
			get { return _attack; }
			set { 
				_attack = value;
			}
		}

		[ExposeProperty]
		public float Duration {
			get { return _duration; }
			set { 
				_duration = value;
			}
		}

		[ExposeProperty]
		public float Scale {
			get { return _scale; }
			set { 
				_scale = value;
				// Children are rescaled at once when the list exists. If it is null, only the
				// stored value changes until Start applies it. The scale covers x and y, while z
				// stays 1.
				if (_magicChildList != null) {
					foreach(var magicChild in _magicChildList) {
						magicChild.transform.localScale = new Vector3 (value, value, 1);
					}
				}
			}
		}

		[ExposeProperty]
		public float DelayTime {
			get { return _delayTime; }
			set { 
				_delayTime = value;
			}
		}

		[ExposeProperty]
		public MagicMoveType MoveType {
			get { return _moveType; }
			set { 
				_moveType = value;
			}
		}

		[ExposeProperty]
		public float Range {
			get { return _range; }
			set { 
				_range = value;
			}
		}

		[ExposeProperty]
		public float Speed {
			get { return _speed; }
			set { 
				_speed = value;
			}
		}
		#endregion

		#region 私有成员
		[SerializeField] [HideInInspector] private float _attack = 6;
		[SerializeField] [HideInInspector] private float _duration = 6;
		[SerializeField] [HideInInspector] private float _scale = 1;
		[SerializeField] [HideInInspector] private float _delayTime = 0.5f;
		/// <summary>
		/// Start fills this from the components in the children.
		/// </summary>
		[SerializeField] [HideInInspector] private MagicChildController[] _magicChildList;
		[SerializeField] [HideInInspector] private MagicMoveType _moveType;
		[SerializeField] [HideInInspector] private float _range = 5;//移动范围
		[SerializeField] [HideInInspector] private float _speed = 2;
		/// <summary>
		/// DelayTimeCoroutine sets this to false once DelayTime seconds have passed.
		/// </summary>
		private bool _isDelay = true;//是否延迟
		/// <summary>
		/// For LeftRight, false means x is decreasing. For UpDown, false means y is increasing.
		/// Reaching plus or minus Range flips the flag.
		/// </summary>
		private bool _toggleDirectionFlag;
		/// <summary>
		/// The centre for the counter-clockwise path. It is captured before Start applies the Range
		/// offset, so it holds the spawn point.
		/// </summary>
		private Vector3 _originalPosition;//原始位置
		#endregion

		private void Start ()
		{
			// Destruction is limited to play mode, since the component also runs in the editor.
			if (Application.isPlaying) {
				Destroy (gameObject, Duration);
			}
			// This is recorded before the downward shift at the end of Start.
			_originalPosition = transform.position;

			_magicChildList = GetComponentsInChildren<MagicChildController> ();

			StartCoroutine (DelayTimeCoroutine ());

			if (_magicChildList != null) {
				foreach (var magic in _magicChildList) {
					// Children carry the parent's tag and current Scale.
					magic.tag = tag;
					magic.transform.localScale = new Vector3 (Scale, Scale, 1);
				}
			}

			if (MoveType != MagicMoveType.None) {
				// Every moving type starts Range units lower. Example: Range 5 at y = 3 starts at
				// y = -2.
				transform.position = transform.position + new Vector3 (0, -Range, 0);
			}
		}

		/// <summary>
		/// 延迟
		/// </summary>
		/// <returns>The time coroutine.</returns>
		private IEnumerator DelayTimeCoroutine ()
		{
			// Waits DelayTime seconds through the helper, then clears the delay flag.
			yield return StartCoroutine (UtilHelper.WaitForSeconds (DelayTime));

			_isDelay = false;
		}

		/// <summary>
		/// 碰撞事件(直接处罚事件)
		/// </summary>
		private void OnTriggerEnter (Collider other)
		{
			// Objects on the same side are skipped before any damage.
			if (ConvertCollision (other.gameObject)) {
				return ;
			}
			// Only trigger colliders take damage, and it is dealt as DamageTypeIgnoreDefense.
			if (other.isTrigger) {
				//伤害施加
				DamageData.ApplyDamage (other.gameObject, null, Attack, new DamageTypeIgnoreDefense (), Vector3.zero, Vector3.zero, null, Vector3.zero);
			}
		}

		/// <summary>
		/// 转换碰撞标签
		/// </summary>
		/// <returns>是否属于同阵营</returns>
		/// <param name="other">Other.</param>
		public bool ConvertCollision (GameObject other)
		{
			// Returns true when this tag contains the other object's tag, with Boss counted as
			// Enemy on both sides. Example: this is "Enemy" and the other is "Boss", so the check
			// is "Enemy" against "Enemy" and gives true. This is "Player" and the other is
			// "Enemy", which gives false, so damage is applied.
			string otherTag = other.gameObject.tag;
			if (otherTag.Equals ("Boss")) {
				otherTag = "Enemy";
			}

			// This rewrites this object's own tag, so a Boss-tagged magic keeps the tag Enemy from
			// then on.
			if (tag.Contains ("Boss")) {
				tag = "Enemy";
			}

			return tag.Contains (otherTag);
		}
		
		// Update is called once per frame
		private void Update ()
		{
			// None, or any other value, leaves the position unchanged.
			switch (MoveType) {
			case MagicMoveType.LeftRight:
				UpdateLeftRight ();
				break;
				//向上向下移动
			case MagicMoveType.UpDown:
				UpdateUpDown ();
				break;
				//圆周顺时针移动
			case MagicMoveType.CircularClockwise:
				UpdateCircularXY_Clockwise ();
				break;
				//圆周逆时针移动
			case MagicMoveType.CircularCounterClockwise:
				UpdateCircularXY_CounterClockwise ();
				break;
			}
		}

		/// <summary>
		/// 左右（左右移动）
		/// </summary>
		private void UpdateLeftRight ()
		{
			// Each frame x moves by Speed times deltaTime, and y and z are forced to 0. Example:
			// Speed 2 at 0.5 s per frame moves 1 unit, turning back at x = -Range and again at x =
			// +Range.
			if (_toggleDirectionFlag == false) {
				transform.localPosition = new Vector3 (transform.localPosition.x - _speed * Time.deltaTime, 0, 0);
				if (transform.localPosition.x <= -_range) {
					_toggleDirectionFlag = true;
				}
			} else {
				transform.localPosition = new Vector3 (transform.localPosition.x + _speed * Time.deltaTime, 0, 0);
				if (transform.localPosition.x >= _range) {
					_toggleDirectionFlag = false;
				}
			}
		}

		/// <summary>
		/// 上下（上下移动）
		/// </summary>
		private void UpdateUpDown ()
		{
			// This mirrors UpdateLeftRight on the y axis, starting upward. x and z are forced to
			// 0.
			if (_toggleDirectionFlag == false) {
				transform.localPosition = new Vector3 (0, transform.localPosition.y + _speed * Time.deltaTime, 0);
				if (transform.localPosition.y >= _range) {
					_toggleDirectionFlag = true;
				}
			} else {
				transform.localPosition = new Vector3 (0, transform.localPosition.y - _speed * Time.deltaTime, 0);
				if (transform.localPosition.y <= -_range) {
					_toggleDirectionFlag = false;
				}
			}
		}

		/// <summary>
		/// 顺时针移动
		/// </summary>
		private void UpdateCircularXY_Clockwise ()
		{
			// The local position is rotated about the local origin by Speed/360 radians per frame,
			// with no deltaTime. Example: Speed 2 turns about 0.0056 rad each frame.
			float centerX = 0;//圆点坐标，看你是绕图片本身的坐标轴做圆周还是绕某店做圆周
			float centerY = 0;
			float myX = transform.localPosition.x;
			float myY = transform.localPosition.y;
			float x = centerX + ((myX - centerX) * Mathf.Cos (_speed / 360) - (myY - centerY) * Mathf.Sin (_speed / 360));
			float y = centerY + ((myX - centerX) * Mathf.Sin (_speed / 360) + (myY - centerY) * Mathf.Cos (_speed / 360));

			transform.localPosition = new Vector3 (x, y, 0);
		}

		/// <summary>
		/// 逆时针移动
		/// </summary>
		private void UpdateCircularXY_CounterClockwise ()
		{
			// This uses the same rotation with the angle negated, about the recorded spawn point.
			float centerX = _originalPosition.x;//定义出圆心
			float centerY = _originalPosition.y;
			float myX = transform.localPosition.x;
			float myY = transform.localPosition.y;
			float x = centerX + ((myX - centerX) * Mathf.Cos (-_speed / 360) - (myY - centerY) * Mathf.Sin (-_speed / 360));
			float y = centerY + ((myX - centerX) * Mathf.Sin (-_speed / 360) + (myY - centerY) * Mathf.Cos (-_speed / 360));
			transform.localPosition = new Vector3 (x, y, 0);
		}


		#region PropertyReceiver 成员

		/// <summary>
		/// After the base call, seven entries are added to the inherited propertySet. MoveType is
		/// stored under the key "MagicMoveType".
		/// </summary>
		public override Common.PropertySet GetPropertySet ()
		{
			base.GetPropertySet ();

			propertySet.addProperty (new AttackProperty ("Attack", Attack));
			propertySet.addProperty (new DurationProperty ("Duration", Duration));
			propertySet.addProperty (new ScaleProperty ("Scale", Scale));
			propertySet.addProperty (new MagicMoveTypeProperty ("MagicMoveType", MoveType));
			propertySet.addProperty (new DelayTimeProperty ("DelayTime", DelayTime));
			propertySet.addProperty (new RangeProperty ("Range", Range));
			propertySet.addProperty (new SpeedProperty ("Speed", Speed));
			return propertySet;
		}

		/// <summary>
		/// Returns the fixed type name.
		/// </summary>
		public override string GetFullName ()
		{
			return "Brivenex.AC.Controller.Magic.MagicController";
		}

		#endregion
	}
}
