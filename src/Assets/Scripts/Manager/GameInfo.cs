/*
 * Persistent player statistics and unlock progress, loaded lazily from a JSON file under
 * Application.dataPath. Named counters live in one dictionary and are incremented through
 * AddCount. Only some methods call Save, so the others change memory only until the next method
 * that does save. Boss defeats and no-kill groups are kept as lists of distinct integers.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brivenex.AC.Common;
using Brivenex.AC.Helper;
using Newtonsoft.Json;
using UnityEngine;

namespace Brivenex.AC.Manager
{
    /// <summary>
    /// 玩家的统计数据和解锁进度，保存在数据目录下
    /// </summary>
    public class GameInfo
    {
        /// <summary>
        /// Number of distinct sin boss indices needed before IsProphetUnlocked returns true.
        /// </summary>
        private const int SinBossCount = 7;

        private static GameInfo _instance;

        public static GameInfo Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The file is read only on first access; later changes to it are not picked up
                    // during the session.
                    _instance = File.Exists(Filepath) ? JsonHelper.Deserialize<GameInfo>(File.ReadAllText(Filepath)) : new GameInfo();
                }
                return _instance;
            }
        }

        private static string Filepath
        {
            get { return Application.dataPath + "/GameInfo.json"; }
        }

        /// <summary>
        /// JsonProperty lets Newtonsoft JSON read and write these private fields.
        /// </summary>
        [JsonProperty]
        private Dictionary<string, int> _counts = new Dictionary<string, int>();

        [JsonProperty]
        private List<int> _defeatedSinBoss = new List<int>();

        [JsonProperty]
        private List<int> _noKillDefeatGroup = new List<int>();

        /// <summary>
        /// Accumulated by AddGuajiTime and zeroed by ResetGuajiTime; neither method saves.
        /// </summary>
        [JsonProperty]
        private float _guajiTime;

        public bool bDamaged;

        public bool bGetBrain;

        public bool bGetHeart;

        public bool bGetLionZhua;

        public bool bStageClear;

        public bool bConsumeMoney;

        public bool bDefeatProphet;

        public bool bDefeatRednaxela;

        public bool bUnlockLieNaShi;

        public float fOneGameTime;

        public float fSecondCompeletedGarden;

        private void AddCount(string name, int value = 1)
        {
            // TryGetValue leaves count at 0 for a missing key, so the first AddCount creates the
            // entry. For example, AddCount("Key", 3) stores 3, and a later AddCount("Key", 2)
            // makes it 5.
            int count;
            _counts.TryGetValue(name, out count);
            _counts[name] = count + value;
        }

        private void Save()
        {
            File.WriteAllText(Filepath, JsonHelper.Serialize(this));
        }

        private void UnlockBoss(string bossName)
        {
            // Unlocks only when some group lists a boss of this name that is still locked, so
            // repeat calls do nothing.
            if (BossLockManager.Instance.GroupBossList.Values.Any(list => list.Exists(a => a.Name == bossName && !a.IsUnLock)))
            {
                BossLockManager.Instance.Unlock(bossName);
            }
        }

        public void AddKey(int value)
        {
            AddCount("Key", value);
        }

        public void AddSoul(int value)
        {
            AddCount("Soul", value);
        }

        public void AddMoney(int value)
        {
            AddCount("Money", value);
        }

        public void AddBomb(int value)
        {
            AddCount("Bomb", value);
        }

        public void AddConsumeMoney(int value)
        {
            // The flag is set even when value is zero.
            bConsumeMoney = true;
            AddCount("ConsumeMoney", value);
        }

        public void AddOpenTreasureCount()
        {
            AddCount("OpenTreasure");
        }

        public void AddUnlockPropCount()
        {
            // One of the few counters that is written to disk immediately.
            AddCount("UnlockProp");
            Save();
        }

        public void AddBaGuaCount()
        {
            AddCount("BaGua");
        }

        public void UseMask()
        {
            AddCount("UseMask");
        }

        public void AddAttackCrocodileCount()
        {
            AddCount("AttackCrocodile");
        }

        public void AddPlayerDeadCount()
        {
            AddCount("PlayerDead");
            // Saved at once so the death count survives even if the session ends right after.
            Save();
        }

        public void AddPlayerExposeDeadCount()
        {
            AddCount("PlayerExposeDead");
        }

        public void AddPlayerPosionDeadCount()
        {
            AddCount("PlayerPosionDead");
        }

        public void ComeBackTolife()
        {
            AddCount("ComeBackTolife");
        }

        public void AddKillPosionFlyCount()
        {
            AddCount("KillPosionFly");
        }

        public void AddKillLionCount()
        {
            AddCount("KillLion");
        }

        public void AddKillTiepiRenCount()
        {
            AddCount("KillTiepiRen");
        }

        public void AddKillDaoCaoRenCount()
        {
            AddCount("KillDaoCaoRen");
        }

        public void AddKillMummyCount()
        {
            AddCount("KillMummy");
        }

        public void AddKillSpellCount()
        {
            AddCount("KillSpell");
        }

        public void PickZhuaTao()
        {
            AddCount("PickZhuaTao");
        }

        public void PickShuQian()
        {
            AddCount("PickShuQian");
        }

        public void PickPenghu()
        {
            AddCount("PickPenghu");
        }

        public void PickLianDao()
        {
            AddCount("PickLianDao");
        }

        public void PickChongCao()
        {
            AddCount("PickChongCao");
        }

        /// <summary>
        /// 绿野仙踪：大脑、心和狮子的勇气都拿到了
        /// </summary>
        public void UnlockAchLvYeXianZong()
        {
            // All three flags must be set; otherwise nothing happens.
            if (!bGetBrain || !bGetHeart || !bGetLionZhua)
            {
                return;
            }
            SteamStatsAndAchievements steamStatsAndAchievements = SteamStatsAndAchievements.Instance;
            // Skipped when the achievement singleton is not available.
            if (steamStatsAndAchievements != null)
            {
                steamStatsAndAchievements.UnlockAch(AchievementType.BC_ACH_COZ_100);
            }
        }

        /// <summary>
        /// 七宗罪Boss，0 是 Samael
        /// </summary>
        public void Defeat7Boss(int index = 0)
        {
            // Each index counts once. Defeating index 2 twice still adds one entry, and Save runs
            // only for a new index.
            if (!_defeatedSinBoss.Contains(index))
            {
                _defeatedSinBoss.Add(index);
                Save();
            }
        }

        public bool IsProphetUnlocked()
        {
            // Counts distinct defeated indices, since Defeat7Boss never adds duplicates.
            return _defeatedSinBoss.Count >= SinBossCount;
        }

        public void DefeatProphet()
        {
            bDefeatProphet = true;
            Save();
        }

        public void DefeatRednaxela()
        {
            bDefeatRednaxela = true;
            Save();
        }

        public void DefeatBishop()
        {
            // Defeating the bishop also marks the stage as cleared.
            bStageClear = true;
            AddCount("DefeatBishop");
            Save();
        }

        public void KillGardener()
        {
            AddCount("KillGardener");
        }

        public void WerewolfCompeleted()
        {
            AddCount("WerewolfCompeleted");
        }

        public void UnlockRed()
        {
            bUnlockLieNaShi = true;
            // Sets the flag even when the boss was already unlocked, and always saves.
            UnlockBoss("Red");
            Save();
        }

        public void UnlockAge()
        {
            // Unlike UnlockRed, this neither sets a flag nor saves.
            UnlockBoss("Age");
        }

        public void NoKillDefeat(int group)
        {
            // Groups are recorded once, and a save happens only for a new group.
            if (!_noKillDefeatGroup.Contains(group))
            {
                _noKillDefeatGroup.Add(group);
                Save();
            }
        }

        public void AddOnlineTime(int second)
        {
            // Stored under the shared counter dictionary as whole seconds, with a save on every
            // call.
            AddCount("OnlineTime", second);
            Save();
        }

        /// <summary>
        /// 挂机时间
        /// </summary>
        public void AddGuajiTime(float time)
        {
            _guajiTime += time;
        }

        public void ResetGuajiTime()
        {
            _guajiTime = 0;
        }
    }
}
