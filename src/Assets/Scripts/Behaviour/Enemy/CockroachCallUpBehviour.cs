/*
 * Spawns copies of a character prefab near this object on demand and keeps track of the live ones.
 * An outside call to OnCanCallUpedEvent raises the event that Start wired to CallUpCoroutine,
 * which spawns one instance if fewer than MaxLimit are alive. Each spawned character drops out of
 * the list when destroyed, and destroying this object destroys any characters still listed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Extension;
using Brivenex.AC.Interface;
using UnityEngine;

namespace Assets.Scripts.Behaviour.Enemy
{
	public class CockroachCallUpBehviour : MonoBehaviour
	{
		#region events

		//当召唤完成
		public event EventHandler OnCallUped;

		//当可以发动召唤
		public event EventHandler OnCanCallUped;

		#endregion

		#region Varaibles

		readonly List<ICharBasicController> _callUpChar = new List<ICharBasicController>( );

		#endregion

		#region Property

		public GameObject CallUpTarget;//被召唤的对象
		public Vector3 Offset;//召唤对象一出现时的偏移量
		public float DelayTime = 3; //间隔时间
		public int MaxLimit = 8; //最大召唤数量限制
		public int OnceGenerateCount = 2;//每次发动召唤的数量

		#endregion

		#region unity evnet

		void Start()
		{
			OnCanCallUped += ( s, t ) =>
			{
				// Because the subscription happens in Start, calls to OnCanCallUpedEvent before
				// Start spawn nothing.
				StartCoroutine( CallUpCoroutine( ) );
			};
		}

		#endregion

		IEnumerator CallUpCoroutine()
		{
			if( CallUpTarget == null )
			{
				this.LogWarning( "CallUpTarget can not be null" );
				yield break;
			}
			// GetInterface must find an ICharBasicController on the prefab, because each spawn is
			// tracked and its removal on death is hooked through that interface.
			if( CallUpTarget.GetInterface() == null )
			{
				this.LogWarning( "CallupTarget didn't have ICharBasicCtrl" );
				yield break;				
			}
			// The coroutine has no yield before spawning, so the instance appears within the
			// triggering call. Example: with MaxLimit 8 and 8 alive, nothing spawns until one of
			// them is destroyed.
			if( _callUpChar.Count < MaxLimit )
			{
				var instance = Instantiate( CallUpTarget, transform.position + Offset, Quaternion.identity ) as GameObject;
				var charBasicController = instance.GetInterface( );
				_callUpChar.Add( charBasicController );
				charBasicController.OnDestroyed += ( o, e ) =>
				{
					_callUpChar.Remove( charBasicController );
				};
			}
		}

		void OnDestroy()
		{
			foreach( ICharBasicController item in _callUpChar )
			{
				if (item != null)
				{
					item.Destroy( );
				}
			}
		}
		#region events

		void OnCallUpedEvent()
		{
			if( OnCallUped != null ) { OnCallUped( gameObject, System.EventArgs.Empty ); }
		}

		public void OnCanCallUpedEvent()
		{
			if( OnCanCallUped != null ) { OnCanCallUped( gameObject, System.EventArgs.Empty ); }
		}

		#endregion
	}
}
