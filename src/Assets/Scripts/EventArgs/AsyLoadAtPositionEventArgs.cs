/*
 * Extends AsyLoadEventArgs with a Vector3 position, passing the name to the base and exposing the
 * position read-only.
 */
using UnityEngine;

namespace Brivenex.AC.EventArgs
{
    public class AsyLoadAtPositionEventArgs : AsyLoadEventArgs
    {
        private Vector3 _pos;

        public AsyLoadAtPositionEventArgs(Vector3 pos, string name)
                : base(name)
        {
            _pos = pos;
        }
        
        public Vector3 Position
        {
            get { return _pos; }
        }
    }
}
