/*
 * Lets a PlayerController call SetPlayerTransparency directly, passing itself and alpha unchanged
 * to ChangeTransparencyHelper.
 */
using Brivenex.AC.Behaviour.Gate;
using Brivenex.AC.Controller;

namespace Brivenex.AC.Visitor.Extension
{
    public static class PlayerControllerExtension
    {
        public static void SetPlayerTransparency(this PlayerController player, float alpha)
        {
            ChangeTransparencyHelper.SetPlayerTransparency(player, alpha);
        }
    }
}
