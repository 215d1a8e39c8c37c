// Stand-in for the Steamworks.NET sample script SteamStatsAndAchievements (global): an achievement unlock is a log
// line; nothing reaches a server. The one instance is made on first use and kept across levels.
using System;
using UnityEngine;

public class SteamStatsAndAchievements : MonoBehaviour
{
    private static SteamStatsAndAchievements _instance;

    public static SteamStatsAndAchievements Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("SteamStatsAndAchievements");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<SteamStatsAndAchievements>();
            }
            return _instance;
        }
    }

    public void UnlockAch(Enum achievement)
    {
        UnlockAch(achievement.ToString());
    }

    public void UnlockAch(string achievementName)
    {
        Debug.Log(string.Format("Steam: unlock achievement {0}", achievementName));
    }
}
