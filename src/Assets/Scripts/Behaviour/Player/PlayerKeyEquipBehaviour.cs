/*
 * Tracks the player's silver and gold key counts and a pick-lock flag. Touching a key prop adds
 * keys and destroys the prop, while UsedKey spends a key or lets a pick-lock opening through
 * without spending one. Each pickup and each spend raises an event. The nested property classes
 * built in GetPropertySet carry the values out for saving and write them back through the same
 * setters on load.
 */
using System;
using Brivenex.AC.Behaviour.GameProps;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Player
{
	/// <summary>
	/// 玩家钥匙装备行为脚本
	/// </summary>
	[RequireComponent(typeof(Collider))]
	public sealed class PlayerKeyEquipBehaviour : Base.CharBasicBehaviour
	{
		[SerializeField, HideInInspector]
		int _blueKey;

		[HideInInspector, SerializeField]
		int _yellowKey;

		[SerializeField, HideInInspector]
		bool _supportPickLock;

		/// <summary>
		/// Raised after a key prop has been counted and before the prop is destroyed; the args
		/// carry the picked KeyType.
		/// </summary>
		public EventHandler<KeyEventArgs> OnPickupKeyed;

		public EventHandler<KeyEventArgs> OnKeyUsed;

		[ExposeProperty]
		public int SilverKey
		{
			get
			{
				return _blueKey;
			}
			set
			{
				// Only the top is capped: with 98 keys, adding 2 stores 99, while negative values
				// are stored unchanged.
				if (value > 99)
					_blueKey = 99;
				else _blueKey = value;
			}
		}

		[ExposeProperty]
		public int GoldKey
		{
			get
			{
				return _yellowKey;
			}
			set
			{
				if (value > 99)
					_yellowKey = 99;
				else _yellowKey = value;
			}
		}

		[ExposeProperty]
		public bool SupportPickLock
		{
			get
			{
				return _supportPickLock;
			}
			set
			{
				_supportPickLock = value;
			}
		}

		public override BasicBehaviourType BehaviourType
		{
			get
			{
				return BasicBehaviourType.KeyProps;
			}
		}

		/// <summary>
		/// GameInfo.AddKey gets the raw amount, so with GoldKey at 98 a GoldDouble pickup still
		/// adds 2 there while GoldKey stops at 99.
		/// </summary>
		void OnTriggerEnter(Collider other)
		{
			// Only objects on layer 16 that carry a KeyPropsBehaviour are counted.
			if (other.gameObject.layer != 16)
				return;

			KeyPropsBehaviour keyPropsObj = other.gameObject.GetComponent<KeyPropsBehaviour>();
			if (keyPropsObj == null) return;

			switch (keyPropsObj.KeyType)
			{
				case KeyType.Gold:
					GoldKey++;
					GameInfo.Instance.AddKey(1);
					break;
				case KeyType.GoldDouble:
					GoldKey += 2;
					GameInfo.Instance.AddKey(2);
					break;
				case KeyType.Silver:
					SilverKey++;
					GameInfo.Instance.AddKey(1);
					break;
				case KeyType.SilverDouble:
					SilverKey += 2;
					GameInfo.Instance.AddKey(2);
					break;
				default:
					// Any other KeyType throws here, so no event fires and the prop is left in the
					// scene.
					throw new ArgumentOutOfRangeException();
			}

			if (OnPickupKeyed != null)
				OnPickupKeyed(this, new KeyEventArgs(keyPropsObj.KeyType));

			// Disabling the collider first keeps it from triggering again before Destroy takes
			// effect at the end of the frame.
			other.enabled = false;
			Destroy(keyPropsObj.gameObject);
		}

		/// <summary>
		/// Returns whether the lock may open. With SupportPickLock on and a caller that allows
		/// picking, it succeeds without spending a key or raising OnKeyUsed. Otherwise it spends
		/// one key of the given type and returns false at zero; only Gold and Silver are accepted.
		/// </summary>
		public bool UsedKey(KeyType key, bool isSupportPickLock = false)
		{
			if (SupportPickLock && isSupportPickLock)
				return true;

			switch (key)
			{
				case KeyType.Gold:
					if (GoldKey <= 0)
						return false;
					GoldKey--;
					// Spending a gold key also counts a treasure opening in GameInfo; silver
					// spends do not.
					GameInfo.Instance.AddOpenTreasureCount();
					break;
				case KeyType.Silver:
					if (SilverKey <= 0)
						return false;
					SilverKey--;
					break;
				default:
					throw new ArgumentOutOfRangeException("key");
			}

			if (OnKeyUsed != null)
				OnKeyUsed(this, new KeyEventArgs(key));


			return true;
		}

		/// <summary>
		/// LoadData writes the saved count back through SilverKey. It converts through
		/// ConverterHelper.getIntJson when bSerialize is set and unboxes an int otherwise.
		/// </summary>
		public class SilverKeyProperty : Data.PropertyData
		{
			public SilverKeyProperty(string name, int dirType)
			{
				Name = name;
				Value = (object)dirType;
			}
			public override void LoadData()
			{
				PlayerKeyEquipBehaviour castClass = rece as PlayerKeyEquipBehaviour;
				if (castClass)
				{
					if (bSerialize)
					{
						castClass.SilverKey = Brivenex.AC.Helper.ConverterHelper.getIntJson(Value);
					}
					else
					{
						castClass.SilverKey = (int)Value;
					}
				}
			}
		}

		public class GoldKeyProperty : Data.PropertyData
		{
			public GoldKeyProperty(string name, int dirType)
			{
				Name = name;
				Value = (object)dirType;
			}
			public override void LoadData()
			{
				PlayerKeyEquipBehaviour castClass = rece as PlayerKeyEquipBehaviour;
				if (castClass)
				{
					if (bSerialize)
					{
						castClass.GoldKey = Brivenex.AC.Helper.ConverterHelper.getIntJson(Value);
					}
					else
					{
						castClass.GoldKey = (int)Value;
					}
				}
			}
		}

		public class SupportPickLockProperty : Data.PropertyData
		{
			public SupportPickLockProperty(string name, bool dirType)
			{
				Name = name;
				Value = (object)dirType;
			}
			public override void LoadData()
			{
				PlayerKeyEquipBehaviour castClass = rece as PlayerKeyEquipBehaviour;
				if (castClass)
				{
					if (bSerialize)
					{
						castClass.SupportPickLock = Brivenex.AC.Helper.ConverterHelper.getBoolJson(Value);
					}
					else
					{
						castClass.SupportPickLock = (bool)Value;
					}
				}
			}
		}

		/// <summary>
		/// Adds both counts and the flag, named SilverKey, GoldKey and SupportPickLock, to the set
		/// the base call prepares.
		/// </summary>
		public override PropertySet GetPropertySet()
		{
			base.GetPropertySet();
			propertySet.addProperty(new SilverKeyProperty("SilverKey", SilverKey));
			propertySet.addProperty(new GoldKeyProperty("GoldKey", GoldKey));
			propertySet.addProperty(new SupportPickLockProperty("SupportPickLock", SupportPickLock));
			return propertySet;
		}

		public override string GetFullName()
		{
			return "Brivenex.AC.Behaviour.Player.PlayerKeyEquipBehaviour";
		}
	}
}
