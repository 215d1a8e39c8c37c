/*
 * Event arguments carrying one string payload that cannot change after construction.
 */
using System;
using UnityEngine;

namespace Brivenex.AC.EventArgs
{
    public class AsyLoadEventArgs : System.EventArgs
    {
        private string _data;

        public AsyLoadEventArgs(string data)
        {
            _data = data;
        }

        public string Data
        {
            get { return _data; }
        }
    }
}
