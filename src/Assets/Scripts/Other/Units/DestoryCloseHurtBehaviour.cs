/*
 * Removes this object 0.1 seconds after the DamageBehaviour on it or on an ancestor raises
 * OnDestroyed. If no such DamageBehaviour is found at Start, nothing ever schedules its removal.
 */
using UnityEngine;
using Brivenex.AC.EventArgs;
using Brivenex.AC;

namespace Assets.Scripts.Other.Units
{
    public class DestoryCloseHurtBehaviour : MonoBehaviour
    {
        DamageBehaviour _damageBehaviour;
        // Use this for initialization
        void Start()
        {
            _damageBehaviour = GetComponentInParent<DamageBehaviour>();
            if (_damageBehaviour != null)
            {
                _damageBehaviour.OnDestroyed += delegate(object s, DestroyCharEventArgs t)
                {
                    Destroy(this.gameObject, 0.1f);
                };
            }
        }
    }
}
