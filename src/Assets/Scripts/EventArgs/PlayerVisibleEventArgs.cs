/*
 * Carries one bool flag for an event, fixed at construction and readable only through Data.
 */
using System;
using UnityEngine;

namespace Brivenex.AC.EventArgs
{
    public class PlayerVisibleEventArgs : System.EventArgs
    {
        private bool _data;
        public PlayerVisibleEventArgs(bool data)
        {
            _data = data;
        }

        public bool Data
        {
            get { return _data; }
        }
    }
}
