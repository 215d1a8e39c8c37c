/*
 * Opens a locked door when the player stands in its trigger, faces along the door's axis and
 * spends a key of the required type. On each trigger-stay callback the code checks the tag, the
 * controller, the facing and the open state before asking PlayerKeyEquipBehaviour to use a key.
 * Once the door is open, no further key is spent. The required key type is saved and restored
 * through NeedKeyTypeProperty.
 */
using System;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Props;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using UnityEngine;

using Brivenex.AC.Behaviour.Player;
namespace Brivenex.AC.Behaviour.Door
{
	[SupportSceneSerialize]
	[RequireComponent( typeof( DoorController ) )]
	public class KeyDoorBehaviour : PropertyReceiver
	{
		[UnityEngine.HideInInspector]
		[SerializeField]
		private KeyType _needKeyType;

		private DoorController _doorController;

		[ExposeProperty]
		public KeyType NeedKeyType
		{
			get { return _needKeyType; }
			set
			{
				_needKeyType = value;
			}
		}

		private void Start()
		{
			_doorController = gameObject.GetComponent<DoorController>( );
		}


		private void OnTriggerStay(Collider other)
		{
			if( !other.gameObject.CompareTag( "Player" ) )
			{
				return;
			}

			CharBasicController ch = other.GetComponent<CharBasicController>( );
			if( ch == null )
			{
				return;
			}

			// Up/Down doors accept only a player facing Up or Down, and Left/Right doors only one
			// facing Left or Right. Any other door direction throws.
			switch( _doorController.DirEnumType )
			{
				case DirectionType.Down:
				case DirectionType.Up:
					if( ch.CurrentDir == DirectionType.Left
						|| ch.CurrentDir == DirectionType.Right )
					{
						return;
					}
					break;
				case DirectionType.Left:
				case DirectionType.Right:
					if( ch.CurrentDir == DirectionType.Up
						|| ch.CurrentDir == DirectionType.Down )
					{
						return;
					}
					break;
				default:
					throw new ArgumentOutOfRangeException( );
			}

			if( _doorController.IsOpen )
			{
				return;
			}

			PlayerKeyEquipBehaviour player = other.gameObject.GetComponent<PlayerKeyEquipBehaviour>( );
			// The door opens only when UsedKey reports success, so a player without the matching
			// key leaves it shut.
			if( player != null && player.UsedKey( NeedKeyType ) )
			{
				_doorController.IsOpen = true;
			}
		}


		public class NeedKeyTypeProperty : PropertyData
		{
			public NeedKeyTypeProperty(string name, KeyType dirType)
			{
				Name = name;
				Value = dirType;
			}

			public override void LoadData()
			{
				var obj = rece as KeyDoorBehaviour;
				// Unity's bool conversion skips the load when the receiver is not a live
				// KeyDoorBehaviour.
				if( obj )
				{
					if ( bSerialize )
					{
						// The key type is stored as an int and cast back to the enum.
						obj.NeedKeyType = (KeyType)ConverterHelper.getInt( Value );
					}
					else
					{
                        obj.NeedKeyType = (KeyType)(int)Value;
                    }
				}
			}
		}

		public override PropertySet GetPropertySet()
		{
			base.GetPropertySet( );

			propertySet.addProperty( new NeedKeyTypeProperty( "NeedKeyType", NeedKeyType ) );

			return propertySet;
		}
		public override string GetFullName()
		{
			return "Brivenex.AC.Behaviour.Door.KeyDoorBehaviour";
		}
    }
}
