/*
 * Declares an empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Brivenex.AC.Behaviour.Other
{
    public class EffectCameraBehaviour : MonoBehaviour
    {
    }
}
