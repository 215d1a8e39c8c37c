/*
 * Event arguments for loading a prop at a position. The base constructor takes position first and
 * name second, the reverse of this constructor.
 */
using Brivenex.AC.Prop;
using UnityEngine;

namespace Brivenex.AC.EventArgs
{
    public class AsyLoadPropEventArgs : AsyLoadAtPositionEventArgs
    {
        private GamePropBase _prop;

        public AsyLoadPropEventArgs(string name, Vector3 pos, GamePropBase prop) : base(pos, name)
        {
            _prop = prop;
        }

        public GamePropBase Prop
        {
            get { return _prop; }
        }
    }
}
