/*
 * Starts CanDestroy as true; any handler may set it to false through the public setter.
 */
using System;

namespace Brivenex.AC.EventArgs
{
    public class MuiltLifeupEventArgs : System.EventArgs
    {
        public MuiltLifeupEventArgs()
        {
            CanDestroy = true;
        }

        public          bool        CanDestroy      { get; set; }
    }
}
