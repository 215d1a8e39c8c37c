/*
 * Pairs a DamageData named Firer with DeadTime. DeadTime is taken from local DateTime.Now at
 * construction, not when a handler runs.
 */
using Brivenex.AC.Data;

namespace Brivenex.AC.EventArgs
{
    public class DestroyCharEventArgs : System.EventArgs
    {
        public DestroyCharEventArgs(DamageData firer)
        {
            DeadTime = System.DateTime.Now;
            Firer = firer;
        }

        public DamageData Firer { get; private set; }

        public System.DateTime DeadTime { get; private set; }
    }
}
