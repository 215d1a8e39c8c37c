/*
 * Keeps a pathfinding graph-update area matched to a box trigger, and reports when the player
 * crosses it. Start builds the GraphUpdateScene polygon from the BoxCollider's footprint, pulled
 * in by EdgeOffset on every side. The trigger callbacks raise OnPlayerEntered or OnPlayerExited
 * only for colliders tagged "Player", with this game object as sender.
 */
using UnityEngine;
using Pathfinding;
using System;
using Brivenex.AC.EventArgs;

namespace Brivenex.AC
{
	/// <summary>
	/// 警告区域Behaviour
	/// </summary>
	[ExecuteInEditMode]
	[RequireComponent(typeof(GraphUpdateScene))]
	[RequireComponent(typeof(BoxCollider))]
	public class WarningAreaBehaviour : MonoBehaviour
	{
		private BoxCollider _boxCollider;
		private GraphUpdateScene _graphUpdateScene;
		public float EdgeOffset;

		public int GuoTag
		{
			get
			{
				// _graphUpdateScene is only assigned in Start, so this tag can be read only after
				// Start has run.
				return _graphUpdateScene.setTag;
			}
		}

		public EventHandler<ColliderEventArgs> OnPlayerEntered;
		public EventHandler<ColliderEventArgs> OnPlayerExited;

		void Start()
		{
			_boxCollider = GetComponent<BoxCollider>();
			_graphUpdateScene = GetComponent<GraphUpdateScene>();

			// Half extents of the box. For size (4,1,6), center zero and EdgeOffset 0.5, the
			// corners become (±1.5, 0, ±2.5).
			Vector3 boxSize = _boxCollider.size * 0.5f;
			Vector3 boxCenter = _boxCollider.center;
			// The corners go (+x,+z), (-x,+z), (-x,-z), (+x,-z), so they walk round the rectangle
			// without crossing. Y stays at the collider center's height.
			_graphUpdateScene.points = new Vector3[4];
			_graphUpdateScene.points[0] = boxCenter + new Vector3(boxSize.x - EdgeOffset, 0, boxSize.z - EdgeOffset);
			_graphUpdateScene.points[1] = boxCenter + new Vector3(-boxSize.x + EdgeOffset, 0, boxSize.z - EdgeOffset);
			_graphUpdateScene.points[2] = boxCenter + new Vector3(-boxSize.x + EdgeOffset, 0, -boxSize.z + EdgeOffset);
			_graphUpdateScene.points[3] = boxCenter + new Vector3(boxSize.x - EdgeOffset, 0, -boxSize.z + EdgeOffset);
		}

		void OnTriggerEnter(Collider other)
		{
			if (!other.tag.Equals("Player"))
				return;
			if (OnPlayerEntered != null)
			{
				OnPlayerEntered(gameObject, new ColliderEventArgs(other));
			}
		}

		void OnTriggerExit(Collider other)
		{
			if (!other.tag.Equals("Player"))
				return;
			if (OnPlayerExited != null)
			{
				OnPlayerExited(gameObject, new ColliderEventArgs(other));
			}
		}

		
	}
}
