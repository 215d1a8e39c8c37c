/*
 * Ties this object's removal to its owner's death: when the DamageBehaviour on this object or on
 * an ancestor raises OnDestroyed, the object is destroyed DestoryShadowTime seconds later.
 */
using UnityEngine;
using Brivenex.AC.EventArgs;
using Brivenex.AC;

namespace Assets.Scripts.Other.Units
{
    public class DestoryShadowBehaviour : MonoBehaviour
    {
        DamageBehaviour _damageBehaviour;
        public float DestoryShadowTime = 0.5f;

        // Use this for initialization
        void Start()
        {
            _damageBehaviour = GetComponentInParent<DamageBehaviour>();
            if (_damageBehaviour != null)
            {
                _damageBehaviour.OnDestroyed += delegate(object s, DestroyCharEventArgs t)
                {
                    // If the component is disabled at that moment, it skips the destroy and the
                    // object stays in place.
                    if (enabled)
                    {
                        Destroy(this.gameObject, DestoryShadowTime);
                    }
                };
            }
        }
    }
}
