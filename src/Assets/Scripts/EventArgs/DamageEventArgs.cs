/*
 * Wraps one DamageData for an event; it is set only by the constructor and exposed read-only.
 */
using System;
using Brivenex.AC.Data;

namespace Brivenex.AC.EventArgs
{
    public class DamageEventArgs : System.EventArgs
    {
        private DamageData _data;

        public DamageEventArgs(DamageData data)
        {
            _data = data;
        }

        public DamageData Data
        {
            get { return _data; }
        }
    }
}
