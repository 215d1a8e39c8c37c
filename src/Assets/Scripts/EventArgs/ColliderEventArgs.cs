/*
 * Event arguments carrying the Collider involved, set once at construction.
 */
using UnityEngine;

namespace Brivenex.AC.EventArgs
{
    public class ColliderEventArgs : System.EventArgs
    {
        public ColliderEventArgs(Collider collider)
        {
            Collider = collider;
        }

        public Collider Collider { get; private set; }
    }
}
