/*
 * Deals contact damage to whatever stays inside its trigger, ignoring defense and attaching the
 * statuses listed in AttachStatus. It hits each collider at most once per TickTime. Its own tag
 * decides which side it hurts, and Attack is saved and restored through AttackProperty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Base;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Brivenex.AC.Behaviour.GameProps
{
	[RequireComponent(typeof(BoxCollider))]
	public class YuPipaCloseHurtBehaviour : CharBasicBehaviour {
		private float _lastDamageTime;
		/// <summary>
		/// Keeps the last hit time per collider, so several targets each keep their own tick.
		/// </summary>
		private readonly Dictionary<Collider, float> _lastDamageTimes = new Dictionary<Collider, float>();

		[HideInInspector][SerializeField]private float _attack=2;

		public List<StatusType> AttachStatus = new List<StatusType>();
		private List<StatusBase> _statusDatas;

		public float TickTime = 0.5f;
		public bool CanCloseDamage = true;

		public class AttackProperty : PropertyData
		{
			public AttackProperty(string name, float dirType)
			{
				Name = name;
				Value = dirType;
			}

			public override void LoadData()
			{
				YuPipaCloseHurtBehaviour comp = rece as YuPipaCloseHurtBehaviour;
				if (comp)
				{
					if (bSerialize)
					{
						comp.Attack = ConverterHelper.getFloatJson(Value);
					}                
					else
					{
						comp.Attack = (float)Value;
					}
				}
			}
		}

		public override BasicBehaviourType BehaviourType {
			get {
				return BasicBehaviourType.CloseCombat;
			}
		}
		[ExposeProperty]
		public float Attack {
			get {
				return _attack;
			}
			set {
				_attack = value;
			}
		}

		protected virtual void OnTriggerStay(Collider other)
		{
			if (!CanCloseDamage) return;

			float lastTime;
			// Example with TickTime 0.5: a collider hit at 3.0 is skipped until Time.time reaches
			// 3.5.
			if (_lastDamageTimes.TryGetValue(other, out lastTime) && Time.time - lastTime < TickTime) return;
			// When this object is tagged Player it hurts only Enemy and Boss; otherwise it hurts
			// only Player.
			if (CompareTag("Player"))
			{
				if (!other.tag.Equals("Enemy") && !other.tag.Equals("Boss"))
					return;
			}
			else
			{
				if (!other.tag.Equals("Player"))
					return;
			}


			_lastDamageTime = Time.time;
			_lastDamageTimes[other] = Time.time;

			// The status cache is rebuilt only when its size differs from the number of distinct
			// entries in AttachStatus; [A, A, B] gives two, and swapping one type for another
			// without changing that count reuses the old list.
			if (_statusDatas == null 
				|| _statusDatas.Count !=
				AttachStatus.Distinct().Count())
			{
				_statusDatas = AttachStatus.Distinct()
					.Select(statusEnumType =>StatusHelper.GetStatusData(statusEnumType)).ToList();
			}
			// The tick time is recorded before this check, so with Attack at zero or less no
			// damage is dealt but the tick is still spent.
			if (Attack > 0)
				DamageData.ApplyDamage(other.gameObject, null, Attack, new DamageTypeIgnoreDefense(), Vector3.zero, Vector3.zero, _statusDatas, Vector3.zero);
		}

		private void Awake() {
			
		}
		public override PropertySet GetPropertySet() {
			base.GetPropertySet();
			propertySet.addProperty(new AttackProperty("Attack",Attack));
			return propertySet;
		}
		public override string GetFullName() {
			return "Brivenex.AC.Behaviour.GameProps.YuPipaCloseHurtBehaviour";
		}
	}
}
