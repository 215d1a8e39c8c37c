/*
 * Carries one KeyType value for an event; the setter is public, so handlers can replace it.
 */
using System;
using Brivenex.AC.Common;

namespace Brivenex.AC.EventArgs
{
    public class KeyEventArgs : System.EventArgs
    {
        public KeyEventArgs(KeyType type)
        {
            Type = type;
        }

        public KeyType Type { get; set; }
    }
}
