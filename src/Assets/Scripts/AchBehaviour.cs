/*
 * At scene start, unlocks at most one achievement, chosen by checking two GameInfo flags in order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class AchBehaviour : MonoBehaviour
{
    void Start ()
    {
        SteamStatsAndAchievements temp = SteamStatsAndAchievements.Instance;

        // With no achievements instance there is nothing to unlock, so the method returns before
        // reading any flags.
        if (temp == null)
        {
            return;
        }

        if (!Brivenex.AC.Manager.GameInfo.Instance.bDefeatProphet)
        {
            temp.UnlockAch(Brivenex.AC.Common.AchievementType.BC_ACH_X_128);
        }
        else if (!Brivenex.AC.Manager.GameInfo.Instance.bDefeatRednaxela)
        {
            temp.UnlockAch(Brivenex.AC.Common.AchievementType.BC_ACH_B_129);
        }
    }
}
