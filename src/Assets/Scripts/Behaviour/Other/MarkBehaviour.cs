/*
 * Empty marker component; FeatherMoveBehaviour looks for it to find its shadow child.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviour.Other
{
    public class MarkBehaviour : MonoBehaviour {

    }
}
