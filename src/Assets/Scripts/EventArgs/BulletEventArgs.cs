/*
 * Event arguments wrapping bullet data. The setter lets a handler replace the data that the sender
 * sees.
 */
using System;
using Brivenex.AC.Data;

namespace Brivenex.AC.EventArgs
{
    public class BulletEventArgs : System.EventArgs
    {
        private BulletData _data;
        public BulletEventArgs(BulletData data)
        {
            _data = data;
        }
        public BulletData Data
        {
            get
            {
                return _data;
            }

            set
            {
                _data = value;
            }
        }
    }
}
