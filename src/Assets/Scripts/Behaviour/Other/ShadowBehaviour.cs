/*
 * Empty component with no members; it only marks the objects it is attached to.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviour.Other
{
    public class ShadowBehaviour : MonoBehaviour
    {
        
    }
}
