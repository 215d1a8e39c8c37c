/*
 * Carries one Color for an event; it can only be set at construction.
 */
using System;
using UnityEngine;

namespace Brivenex.AC.EventArgs
{
    public class ColorEventArgs : System.EventArgs
    {
        public ColorEventArgs(Color color)
        {
            Color = color;
        }

        public Color Color { get; private set; }
    }
}
