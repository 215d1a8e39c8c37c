using UnityEngine;

namespace Brivenex.AC.Behaviour.Player
{
	/// <summary>
	/// Hanaroku equip behaviour.
	/// </summary>
	[RequireComponent(typeof(Collider))]
	public class PlayerHanarokuEquipBehaviour : MonoBehaviour {
	}
}
