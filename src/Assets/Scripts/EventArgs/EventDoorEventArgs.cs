/*
 * Carries a single string payload for an event, set once in the constructor and exposed read-only.
 */
using UnityEngine;

namespace Brivenex.AC.EventArgs
{
    public class EventDoorEventArgs : System.EventArgs
    {
        private string _data;

        public EventDoorEventArgs(string data)
        {
            _data = data;
        }

        public string Data
        {
            get { return _data; }
        }
    }
}
