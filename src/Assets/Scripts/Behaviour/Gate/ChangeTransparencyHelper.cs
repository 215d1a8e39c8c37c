/*
 * Sets the skeleton alpha of every SkeletonAnimation on the player and its active children to one
 * value; 0 makes them fully transparent and 1 restores them.
 */
using Brivenex.AC.Controller;

namespace Brivenex.AC.Behaviour.Gate
{
    public static class ChangeTransparencyHelper
    {
        /// <summary>
        /// 设置玩家Spine的透明度，传送时隐藏玩家
        /// </summary>
        public static void SetPlayerTransparency(PlayerController player, float alpha)
        {
            foreach (var skeleton in player.GetComponentsInChildren<SkeletonAnimation>())
            {
                skeleton.skeleton.a = alpha;
            }
        }
    }
}
