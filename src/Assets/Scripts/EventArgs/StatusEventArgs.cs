/*
 * Carries the status type an event refers to, which is fixed at construction.
 */
using Brivenex.AC.Common;

namespace Brivenex.AC.EventArgs
{
    public class StatusEventArgs:System.EventArgs
    {
        public StatusEventArgs(StatusType type)
        {
            StatusType = type;
        }
        public StatusType StatusType { get; private set; }
    }
}
