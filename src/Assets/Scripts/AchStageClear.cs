/*
 * At scene start, unlocks achievements from the GameInfo stage-clear and money-spending flags.
 */
using UnityEngine;

public class AchStageClear : MonoBehaviour
{
    void Start()
    {
        //ロボ子がステージクリアするとき出す
        if (Brivenex.AC.Manager.GameInfo.Instance.bStageClear)
        {
            SteamStatsAndAchievements.Instance.UnlockAch(Brivenex.AC.Common.AchievementType.BC_ACH_TLOB_102);

            //お金使わないで倒すの
            if (!Brivenex.AC.Manager.GameInfo.Instance.bConsumeMoney)
            {
                {
                    // Reached only when bStageClear is true and bConsumeMoney is false.
                    SteamStatsAndAchievements.Instance.UnlockAch(Brivenex.AC.Common.AchievementType.BC_ACH_Y_132);
                }
            }
        }
    }

    void Update()
    {
    }
}
