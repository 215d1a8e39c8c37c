/*
 * On death, runs the base enemy removal and decrements the player's XiaoQiangCurrentNum. It
 * returns false only when no PlayerController exists, and by then base.Destroy has already
 * scheduled the removal.
 */
using Brivenex.AC.Controller;

namespace Brivenex.AC
{
    /// <summary>
    /// 宝秀丽 - 小强，降低召唤小强数量
    /// </summary>
    public class FriendlyXiaoQiangDamageBehaviour : EnemyDamageBehaviour
    {
        protected override bool Destroy()
        {
            base.Destroy();
            PlayerController pc = FindObjectOfType<PlayerController>();
            if (pc == null)
            {
                return false;
            }
            pc.XiaoQiangCurrentNum--;
            return true;
        }
    }
}
