/*
 * Holds a door shut until a set of scripted enemies have died. On load the door registers with
 * EventDoorManager to get an ID, then writes that ID into each listed enemy's EventDoorIDList and
 * counts the enemies. Remove is called once per death and opens the DoorController when the count
 * reaches zero. Saved state flows through the two nested PropertyData classes: they restore the
 * count and ID and clear bFirst, which delays registration by one frame.
 */
using System.Collections;
using System.Collections.Generic;
using Brivenex.AC.Common;
using Brivenex.AC.Controller; 
using Brivenex.AC.Controller.Props;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Door
{
	/// <summary>
	/// 针对剧情中用于开启门锁事件的行为脚本，使用此脚本必须带有 DoorController 脚本组件
	/// </summary>
	[RequireComponent( typeof( DoorController ) )]
	public class EventDoorBehaviour : PropertyReceiver
	{
		/// <summary>
		/// 在直接使用该脚本，需要赋于脚本下面的怪物列表，且怪物必须设置为不会被地图裁剪
		/// </summary>
		[SerializeField]
		private List<GameObject> _enemies = new List<GameObject>( );
        /// <summary>
        /// Enemies still alive for this door. Init adds one per valid enemy and Remove subtracts
        /// one per call.
        /// </summary>
        private int enemyCount;

		private DoorController _doorController;

		/// <summary>
		/// -1 means unassigned. EventDoorManager.AddEventDoor replaces any negative ID with its
		/// next counter value.
		/// </summary>
		public int ID = -1;

		private void Awake()
		{
			// Registration must come before Init so that each enemy receives the final ID rather
			// than -1.
			if( bFirst )
			{
				EventDoorManager.Instance.AddEventDoor( this );
				Init( );
			}
			else
			{
				StartCoroutine( AddAndGenerateID( ) );
			}
		}

		private bool bFirst = true;
		private IEnumerator AddAndGenerateID()
		{
			// Yielding a plain value waits one frame before the door registers.
			yield return 1;
			EventDoorManager.Instance.AddEventDoor( this );
			Init( );
		}




        private void Init()
		{
			List<GameObject> realEnemys = new List<GameObject>();
			foreach( GameObject go in _enemies )  // 过滤null和重复的对象
			{
				if( go != null )
				{
					AiCharController ctrl = go.GetComponent<AiCharController>( );
					if( ctrl != null && !realEnemys.Contains( go ) )
					{
						realEnemys.Add( go );
					}
				}
			}
			// Example: for [A, null, A, B] where A and B both carry AiCharController, enemyCount
			// becomes 2 and both enemies get this door's ID.
			foreach( GameObject go in realEnemys )
			{
				if( go != null )
				{
					AiCharController ctrl = go.GetComponent<AiCharController>( );
					if( ctrl != null )
					{
						enemyCount++;
						ctrl.EventDoorIDList.IDs.Add( ID );
					}
				}
			}
			_enemies.Clear( );
			realEnemys.Clear( );
			_doorController = gameObject.GetComponent<DoorController>( );
		}

		/// <summary>
		/// 当怪物死亡，则将该怪物从此列表中清除，若列表为空，则门开启，供外部调用
		/// </summary>
		public void Remove()
		{
            // A null controller means Init has not run yet, so a death reported before then is
            // ignored and not counted.
            if (_doorController == null)
            {
                return;
            }
			enemyCount--;

			if (enemyCount <= 0)
			{
				_doorController.IsOpen = true;
			}
		}


		


		private void OnDestroy()
		{
			EventDoorManager.Instance.RemoveEventDoor( ID );
		}


		#region Reciver reviser



		public class EnemyCountProperty : PropertyData
		{
			public EnemyCountProperty( string name, int enemycount )
			{
				Name = name;
				Value = enemycount;
			}

			public override void LoadData()
			{
				var obj = rece as EventDoorBehaviour;
			    // bSerialize chooses between parsing a JSON value and casting the in-memory
			    // object.
			    if ( bSerialize )
			    {
			        obj.enemyCount = ConverterHelper.getIntJson( Value );
			    }
			    else
			    {
			        obj.enemyCount = (int)Value;
			    }
                // A restored count of zero opens the door at once, but only if Init has already
                // fetched the controller.
                if (obj.enemyCount <= 0 && obj._doorController != null )
			    {
			        obj._doorController.IsOpen = true;
			    }

                obj.bFirst = false;
            }
        }

		public class DoorIDProperty : PropertyData
		{
			public DoorIDProperty( string name, int enemycount )
			{
				Name = name;
				Value = enemycount;
			}

			public override void LoadData()
			{
				var obj = rece as EventDoorBehaviour;
				if ( bSerialize )
				{
					obj.ID = ConverterHelper.getIntJson( Value );
				}
				else
				{
					obj.ID = (int)Value;
				}
                // Clearing bFirst makes Awake defer registration and Init by one frame.
                obj.bFirst = false;
            }
        }

		#endregion

		public override PropertySet GetPropertySet()
		{
			base.GetPropertySet( );

			propertySet.addProperty( new EnemyCountProperty( "EnemyCount", enemyCount ) );
			propertySet.addProperty( new DoorIDProperty( "ID", ID ) );

			return propertySet;
		}
		public override string GetFullName()
		{
			return "Brivenex.AC.Behaviour.Door.EventDoorBehaviour";
		}
	}
}
