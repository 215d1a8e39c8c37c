/*
 * Same seven members in the same order as ElexanderState, so the values match.
 */
namespace Brivenex.AC.Behaviour.AI.PathFinding
{
    public enum FatherRednaxela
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
