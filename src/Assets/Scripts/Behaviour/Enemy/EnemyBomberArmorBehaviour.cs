/*
 * Spawns bomb prefabs around this object and raises timed attack events. Start begins a coroutine
 * that raises OnAttackByBombed every WaitForGenerateTime seconds. It also hooks
 * GenerateBombPrefabs to OnGenerateBombed, which fires only when something calls
 * OnGenerateBombedEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Enemy
{
	public class EnemyBomberArmorBehaviour :MonoBehaviour
	{
		#region event

		public event EventHandler OnAttackByBombed;

		public event EventHandler OnGenerateBombed;
		#endregion

		#region Property
		public GameObject BombPrefab;
		public float WaitForGenerateTime = 10;
		/// <summary>
		/// Offsets added to this object's position, one bomb per entry, by GenerateBombPrefab.
		/// </summary>
		public List<Vector3> BombOriPointSet = new List<Vector3>( );
		/// <summary>
		/// With MaxRadius, bounds the random distance from this object for bombs in
		/// GenerateBombPrefabs.
		/// </summary>
		public float MinRadius = 2f;
		public float MaxRadius = 3f;
		#endregion

		#region unity evnet

		// Use this for initialization
		void Start()
		{
			StartCoroutine( GenerateBombCortoutine( ) );
			// Bombs spawn on OnGenerateBombedEvent only once Start has run and added this handler.
			OnGenerateBombed += ( s, t ) => { GenerateBombPrefabs( ); };
		}
        #endregion

		//产生炸弹实例
		private void GenerateBombPrefab()
		{
			if( BombOriPointSet.Count > 0 )
			{
				for( int i = 0; i < BombOriPointSet.Count; i++ )
				{
					var ins = Instantiate( BombPrefab, transform.position + BombOriPointSet[i], BombPrefab.transform.rotation );
				}
			}
		}

		private void GenerateBombPrefabs()
		{
			// The integer Range excludes 7 and is redrawn each pass, so the loop stops after four
			// to six bombs.
			for( int i = 0; i < UnityEngine.Random.Range(4,7); i++ )
			{
				int angle = UnityEngine.Random.Range(0, 360);
				float radius = UnityEngine.Random.Range(MinRadius,MaxRadius);
				// Offsets lie in the XY plane, so z is unchanged.
				var ins = Instantiate( BombPrefab, transform.position + new Vector3( Mathf.Cos( angle )*radius, Mathf.Sin( angle )*radius,0), BombPrefab.transform.rotation ) as GameObject;
			}
		}


		IEnumerator GenerateBombCortoutine()
		{
			// Enabled is checked only after each wait ends.
			while( enabled )
			{
				yield return new WaitForSeconds( WaitForGenerateTime );
				OnAttackByBombedEvent( );
			}
		}

		#region RaiseEvent

		private void OnAttackByBombedEvent()
		{
			if( OnAttackByBombed != null ) { OnAttackByBombed( gameObject, System.EventArgs.Empty ); }
		}

		public void OnGenerateBombedEvent()
		{
			if( OnGenerateBombed != null ) { OnGenerateBombed( gameObject, System.EventArgs.Empty ); }
		}
		#endregion
	}
}
