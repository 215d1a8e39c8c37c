/*
 * Tracks a character's soul (MP) pool and lets the character pick up soul objects. Touching any
 * SoulController adds its value to the global tally and then either to CurrentSoul or to the
 * sibling DamageBehaviour's health, after which the pickup is destroyed. CurrentSoul's setter
 * clamps to MaxSoul and raises OnSoulUseUp or OnSoulFull, so every change goes through those
 * events, including UsedSoul spending and loads. MaxSoul and CurrentSoul are saved and restored
 * through the nested property classes.
 */
using System;
using Brivenex.AC.Base;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Props;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using Brivenex.AC.UI;
using UnityEngine;
using Attribute = Brivenex.AC.Foundation.Attribute.ExposeProperty;

namespace Brivenex.AC.Behaviour
{
	/// <summary>
	/// 角色吸取灵魂能力
	/// </summary>
	[RequireComponent( typeof( Collider ) )]
    [RequireComponent(typeof(DamageBehaviour))]
	public sealed class DrainSoulBehaviour : CharBasicBehaviour
	{
		[SerializeField]
		[UnityEngine.HideInInspector]
		private float _currentSoul;

		private DamageBehaviour _damageBehaviour;
		private float _soulPercent;

        #region override

		public override BasicBehaviourType BehaviourType
		{
			get { return BasicBehaviourType.DrainSoul; }
		}
		#endregion

		#region Interface

		public event EventHandler OnSoulUseUp;

		public event EventHandler OnSoulFull;


		public event EventHandler OnPickUpSoulSounded;
		#endregion

        #region SoulProperty

		[Attribute]
		public float CurrentSoul
		{
			get { return _currentSoul; }
			set
			{
				// Only the upper bound is clamped, so negative values are kept. Example: with
				// MaxSoul 20 and current 18, adding 5 stores 20 and raises OnSoulFull.
				_currentSoul = value >= MaxSoul ? MaxSoul : value;

				// Each assignment raises the matching event again, even when the value did not
				// change.
				if( _currentSoul <= 0 )
				{
					if( OnSoulUseUp != null ) { OnSoulUseUp( this, System.EventArgs.Empty ); }
				}
				else if( _currentSoul == MaxSoul )
				{
					if( OnSoulFull != null ) { OnSoulFull( this, System.EventArgs.Empty ); }
				}
			}
		}

		public float SoulPercent
		{
			get
			{
				// The getter always recomputes from CurrentSoul, so a value given to the setter is
				// replaced on the next read.
				_soulPercent = CurrentSoul / MaxSoul;
				return _soulPercent;
			}
			set { _soulPercent = value; }
		}

		[Attribute]
		public float MaxSoul
		{
			get { return _maxSoul; }
			set
			{
				// A non-positive value is rejected with a log and the old maximum is kept. Values
				// above 999 become 999. Lowering the maximum does not reclamp CurrentSoul until
				// CurrentSoul is next assigned.
				if( value <= 0 )
				{
					Debug.LogError( "最大MP不能低于0" );
				}
				else
				{
					_maxSoul = value;

					if( _maxSoul > 999 )
					{
						_maxSoul = 999;
					}
				}
			}
		}

		[HideInInspector]
		[SerializeField]
		private float _maxSoul = 20;

        #endregion

		// 如果碰撞到灵魂类（HP或MP）
		private void OnTriggerStay(Collider other)
		{
			SoulController soul = other.gameObject.GetComponent<SoulController>( );
			if( soul != null )
			{
				// The global tally is raised for every soul type, including any type the switch
				// below does not handle.
				GameInfo.Instance.AddSoul( soul.SoulValue );

				switch( soul.Type )
				{
					case SoulType.MP:
						CurrentSoul += soul.SoulValue;
						break;
					case SoulType.HP:
						_damageBehaviour.CurrentHealth += soul.SoulValue;
						break;
					// The DOUBLE types add the same SoulValue as the plain types here.
					case SoulType.DOUBLE_MP:
						CurrentSoul += soul.SoulValue;
						break;
					case SoulType.DOUBLE_HP:
						_damageBehaviour.CurrentHealth += soul.SoulValue;
						break;
				}

				OnPickUpSoulSoundedEvent( );

				// Disabling the collider first keeps it out of further trigger checks while the
				// deferred Destroy is pending.
				other.enabled = false;
				Destroy( other.gameObject );
			}
		}

		private void Start()
		{
			_damageBehaviour = gameObject.GetComponent<DamageBehaviour>( );
		}

		/// <summary>
		/// 使用魔力
		/// </summary>
		/// <param name="needSoul">需要使用的MP</param>
		/// <returns></returns>
		public bool UsedSoul(int needSoul)
		{
			var canUsed = false;
			// Example: with 3 soul, UsedSoul(5) returns false, leaves the soul at 3, and shows the
			// low-MP message and sound.
			if( needSoul <= CurrentSoul )
			{
				CurrentSoul -= needSoul;
				canUsed = true;
			}
			else
			{
				UIMessageBox.Instance.MessageBox( LoadLanguage.Instance.GetString( "1515" ) );
				MainSoundManager.Instance.PlaySound( "Prop/MpLow", transform, false );
			}
			return canUsed;
		}
        #region Reciver

		public class MaxSoulProperty : PropertyData
		{
			public MaxSoulProperty(string name, float dirType)
			{
				Name = name;
				Value = dirType;
			}

			public override void LoadData()
			{
				var obj = rece as DrainSoulBehaviour;
				if( obj )
				{
					if ( bSerialize )
					{
						obj.MaxSoul = ConverterHelper.getFloatJson( Value );
					}
					else
					{
						obj.MaxSoul = (float)Value;
					}
				}
			}
		}

		public class CurrentSoulProperty : PropertyData
		{
			public CurrentSoulProperty(string name, float dirType)
			{
				Name = name;
				Value = dirType;
			}

			public override void LoadData()
			{
				var obj = rece as DrainSoulBehaviour;
				if( obj )
				{
					if ( bSerialize )
					{
                        obj.CurrentSoul = ConverterHelper.getFloatJson( Value );
					}
					else
					{
						obj.CurrentSoul = (float)Value;
					}
				}
			}
		}
        #endregion

		public override PropertySet GetPropertySet()
		{
			base.GetPropertySet( );

			// MaxSoul is added before CurrentSoul. If the properties load in that order, the
			// restored soul is clamped against the restored maximum.
			propertySet.addProperty( new MaxSoulProperty( "MaxSoul", MaxSoul ) );
			propertySet.addProperty( new CurrentSoulProperty( "CurrentSoul", CurrentSoul ) );
			return propertySet;
		}

		public override string GetFullName()
		{
			return "Brivenex.AC.Behaviour.DrainSoulBehaviour";
		}
		#region Raise Event

		private void OnPickUpSoulSoundedEvent()
		{
			// Unlike the soul events, this event passes the GameObject, not the component, as
			// sender.
			if (OnPickUpSoulSounded != null) { OnPickUpSoulSounded( gameObject, System.EventArgs.Empty ); }
		}

		#endregion
	}
}
