/*
 * Seven states, Respawn through Homing, numbered 0 to 6 in order.
 */
namespace Brivenex.AC.Behaviour.AI.PathFinding
{
    public enum ElexanderState
    {
        Respawn,
        Idle,
        Attack,
        RunAway,
        Wander,
        Dead,
        Homing,
    }
}
