/*
 * Carries the GamePropBase that an event concerns; subclasses may reassign Data through its
 * protected setter.
 */
using Brivenex.AC.Prop;

namespace Brivenex.AC.EventArgs
{
    public class GamePropsEventArgs : System.EventArgs
    {
        public GamePropsEventArgs(GamePropBase data)
        {
            Data = data;
        }

        public GamePropBase Data { get; protected set; }
    }
}
