/*
 * Makes a chest that the player opens by walking into its trigger. After a short wait it spawns
 * loot chosen by its TreasureType. OnTriggerEnter checks the player, the open flag and, for gold
 * chests, a gold key, then sets IsOpened and starts the enumerator that Start prepared, so Start
 * must run before any trigger. The coroutine picks the drop, destroys silver and iron chests and
 * raises OnDestoryed. Type is saved and restored through GetPropertySet and TypeProperty.
 */
using System;
using System.Collections;
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Props;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Brivenex.AC.Behaviour.GameProps
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(BoxCollider))]
	[RequireComponent(typeof(GamePropsController))]
	[SupportSceneSerialize]
	public class TreasureBehaviour : PropertyReceiver {
		public event EventHandler OnOpened;

		private GamePropsController _gamePropsController;

		[SerializeField][HideInInspector] private bool _isOpened;
		public event EventHandler OnDestoryed;

		public bool IsOpened
		{
			get { return _isOpened; }
			set
			{
				// The change event fires only when the value really differs, so setting true twice
				// raises it once.
				var change = _isOpened != value;
				_isOpened = value;
				if (change && OnTreasureOpenChanged != null)
				{
					OnTreasureOpenChanged(this, System.EventArgs.Empty);
				}
			}
		}
		public event EventHandler OnTreasureOpenChanged;
		public event EventHandler OnTreasureTypeChanged;

		private IEnumerator _generatorGameprops;

		/// <summary>
		/// Restores Type: serialized values go through ConverterHelper.getInt and are cast to the
		/// enum, while live values are cast directly.
		/// </summary>
		public class TypeProperty : PropertyData
		{
			public TypeProperty(string name, TreasureType dirType)
			{
				Name = name;
				Value = dirType;
			}

			public override void LoadData()
			{
				TreasureBehaviour comp = rece as TreasureBehaviour;
				if (comp)
				{
					if (bSerialize)
					{
						comp.Type = (TreasureType)ConverterHelper.getInt(Value);
					}                
					else
					{
						comp.Type = (TreasureType)Value;
					}
				}
			}
		}
		[SerializeField] [HideInInspector] private TreasureType _type;

		[ExposeProperty]
		public TreasureType Type
		{
			get { return _type; }
			set
			{
				// Unlike IsOpened, this raises OnTreasureTypeChanged on every set, even when the
				// value is unchanged.
				_type = value;
				if (OnTreasureTypeChanged != null)
				{
					OnTreasureTypeChanged(this, System.EventArgs.Empty);
				}
			}
		}

		private void Start()
		{
			_gamePropsController = gameObject.GetComponent<GamePropsController>();
			// The enumerator is created once here and reused by OnTriggerEnter, where the IsOpened
			// check keeps it from being started twice.
			_generatorGameprops = GeneratorGameProps();
		}

		private void OnTriggerEnter(Collider other)
		{
			// Only objects tagged Player on layer 17 can open the chest.
			if (other.gameObject.tag != "Player" || other.gameObject.layer != 17)
			{
				return;
			}

			if (IsOpened) return;

			PlayerKeyEquipBehaviour player = other.gameObject.GetComponent<PlayerKeyEquipBehaviour>();
			if (player == null)
            {
				return;
            }
			// Gold chests need a gold key accepted by UsedKey; silver and iron chests open without
			// one.
			if (Type == TreasureType.Gold && !player.UsedKey(KeyType.Gold, true))
			{
				return;
			}

			IsOpened = true;

			if (OnOpened != null)
			{
				OnOpened(gameObject, System.EventArgs.Empty);
			}

			StartCoroutine(_generatorGameprops);
		}

		/// <summary>
		/// Waits 0.6 seconds, then spawns the drop for the current Type; a Type other than Gold,
		/// Silver or Iron throws.
		/// </summary>
		private IEnumerator GeneratorGameProps()
		{
			yield return StartCoroutine(UtilHelper.WaitForSeconds(0.6f));
			switch (Type)
			{
				case TreasureType.Gold:
					_gamePropsController.GenerateUnlockedPropByPlace(PropsMakePlaceType.GoldTreasure, true);
					break;
				case TreasureType.Silver:
					// Random.Range with ints excludes the top, so ran is 0 to 99: 0–50 (51 values)
					// gives a zero-rank prop, 51–90 (40) gives gold and 91–99 (9) gives a bomb.
					int ran = UnityEngine.Random.Range(0, 100);
					if (ran <= 50)
					{
						var prop = Manager.GamePropsManager.Instance.GetZeroRankGamePropsData(0);
						GameFactory.CreateGameProps(gameObject.transform.position, prop);
					}
					else if (ran <= 90)
					{
						// Between 0 and 4 gold pieces, each offset by whole units from -2 to 1 on
						// x and y; a roll of 0 spawns none.
						var ranGold = UnityEngine.Random.Range(0, 5);
						for (var i = 0; i < ranGold; i++)
						{
							Vector3 ranPos = new Vector3(UnityEngine.Random.Range(-2, 2), UnityEngine.Random.Range(-2, 2), 0);
							var prop = Manager.GamePropsManager.Instance.GetSpecialPropsData(SpecialGamePropsType.Gold, 0);
							GameFactory.CreateGameProps(gameObject.transform.position + ranPos, prop);
						}
					}
					else
					{
						var prop = Manager.GamePropsManager.Instance.GetSpecialPropsData(SpecialGamePropsType.Bomb, 0);
						GameFactory.CreateGameProps(gameObject.transform.position, prop);
					}
					// Unity destroys the object at the end of the frame, so the code after the
					// switch still runs.
					Destroy(gameObject);
					break;
				case TreasureType.Iron:
					// Iron odds from the same 0–99 roll: 0–40 (41 values) gives a zero-rank prop,
					// 41–50 (10) gives gold and 51–99 (49) gives an exploding bomb.
					ran = UnityEngine.Random.Range(0, 100);
					if (ran <= 40)
					{
						var prop = Manager.GamePropsManager.Instance.GetZeroRankGamePropsData(0);
						GameFactory.CreateGameProps(gameObject.transform.position, prop);
					}
					else if (ran <= 50)
					{
						var ranGold = UnityEngine.Random.Range(0, 5);
						for (var i = 0; i < ranGold; i++)
						{
							Vector3 ranPos = new Vector3(UnityEngine.Random.Range(-2, 2), UnityEngine.Random.Range(-2, 2), 0);
							var prop =Manager.GamePropsManager.Instance.GetSpecialPropsData(SpecialGamePropsType.Gold, 0);
							GameFactory.CreateGameProps(gameObject.transform.position + ranPos, prop);
						}
					}
					else
					{
						var prop = Manager.GamePropsManager.Instance.GetSpecialPropsData(SpecialGamePropsType.BombExplosion, 0);
						GameFactory.CreateGameProps(gameObject.transform.position, prop);
					}
					Destroy(gameObject);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			// Raised for every type, including Gold chests, which are not destroyed here.
			if (OnDestoryed != null)
			{
				OnDestoryed(gameObject, System.EventArgs.Empty);
			}

			StopCoroutine(_generatorGameprops);
		}
		public override PropertySet GetPropertySet()
		{
			base.GetPropertySet();
			propertySet.addProperty(new TypeProperty("Type", Type));
			return propertySet;
		}
		public override string GetFullName()
		{
			return "Brivenex.AC.Behaviour.GameProps.TreasureBehaviour";
		}
	}
}
