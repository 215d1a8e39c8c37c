/*
 * Keeps, per group number, a list of bosses, each with an unlocked flag and a weight. The list is
 * loaded from an encrypted JSON file under the Resources folder, or built from defaults when that
 * file is absent. GetBossLevel draws one boss by weighted random choice among the unlocked entries
 * of a group, and it avoids bosses already handed out until Clear empties IsAddedBossList. Unlock
 * and UnlockAllBoss set the flags and then save the whole table through WriteBossJson, and Init
 * reads that file back on the next start.
 */
using Brivenex.AC.Helper;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Brivenex.AC.Manager
{
    /// <summary>
    /// A singleton: the constructor is private, so every caller shares the one table through
    /// Instance.
    /// </summary>
    public class BossLockManager
    {
        /// <summary>
        /// Maps a group number to that group's bosses. GetBossLevel indexes it directly, so a group
        /// with no key throws KeyNotFoundException.
        /// </summary>
        public Dictionary<int, List<BossLockData>> GroupBossList;

        /// <summary>
        /// Names already returned by GetBossLevel. Once every unlocked boss has been drawn, a name
        /// can appear here more than once, and only Clear resets the list.
        /// </summary>
        public List<string> IsAddedBossList=new List<string>();

        /// <summary>
        /// 构造函数
        /// </summary>
        private BossLockManager()
        {
            // Runs while the static _instance field is initialised, so the table is loaded before
            // Instance can return.
            Init();
        }

        /// <summary>
        /// Must stay declared above _instance, because static initializers run in text order and
        /// the constructor's Init reads this path.
        /// </summary>
        private static readonly string Filepath = UnityEngine.Application.dataPath + "/Resources/Boss.json";

        private static readonly BossLockManager _instance = new BossLockManager();

        /// <summary>
        /// BossLockManager的实例
        /// </summary>
        public static BossLockManager Instance { get { return _instance; } }

        /// <summary>
        /// Nothing here writes the defaults to disk. The file only appears once Unlock or
        /// UnlockAllBoss calls WriteBossJson.
        /// </summary>
        private void Init()
        {
            if (File.Exists(Filepath))
            {
                // Decrypts with the same key string that WriteBossJson encrypts with, then
                // deserializes the JSON text into the group dictionary.
                GroupBossList = JsonHelper.Deserialize<Dictionary<int, List<BossLockData>>>(Utils.FileEncrypt.DecryptFileNoSave(Filepath, "YOUR_FILE_ENCRYPTION_KEY"));
            }
            else
            {
                GroupBossList = new Dictionary<int, List<BossLockData>>();

                // Each of the five default groups, 0 to 4, has eleven entries: the same ten locked
                // bosses plus one group-specific boss that starts unlocked with weight 50. At
                // first, GetBossLevel can therefore only return that group's own boss.
                List<BossLockData> SindochyaBossList = new List<BossLockData>();

                SindochyaBossList.Add(new BossLockData("Samael",false,5));
                SindochyaBossList.Add(new BossLockData("Beelzebub",false,5));
                SindochyaBossList.Add(new BossLockData("Mammon",false,5));
                SindochyaBossList.Add(new BossLockData("Berial",false,5));
                SindochyaBossList.Add(new BossLockData("Asmodeus",false,5));
                SindochyaBossList.Add(new BossLockData("Gardener", true, 50));
                // Weights are relative: when both are unlocked, a boss of weight 5 is twice as
                // likely to be drawn as one of weight 2.5.
                SindochyaBossList.Add(new BossLockData("Black",false,2.5f));
                SindochyaBossList.Add(new BossLockData("Red",false,2.5f));
                SindochyaBossList.Add(new BossLockData("Sea",false,2.5f));
                SindochyaBossList.Add(new BossLockData("Age",false,2.5f));
                SindochyaBossList.Add(new BossLockData("Elexandex",false,5));


                GroupBossList.Add(0, SindochyaBossList);

                // The variable gets a new list rather than being cleared, because the dictionary
                // still holds the previous one.
                SindochyaBossList = new List<BossLockData>();

                SindochyaBossList.Add(new BossLockData("Samael", false, 5));
                SindochyaBossList.Add(new BossLockData("Beelzebub", false, 5));
                SindochyaBossList.Add(new BossLockData("Mammon", false, 5));
                SindochyaBossList.Add(new BossLockData("Berial", false, 5));
                SindochyaBossList.Add(new BossLockData("Asmodeus", false, 5));
                SindochyaBossList.Add(new BossLockData("Curator", true, 50));
                SindochyaBossList.Add(new BossLockData("Black", false, 2.5f));
                SindochyaBossList.Add(new BossLockData("Red", false, 2.5f));
                SindochyaBossList.Add(new BossLockData("Sea", false, 2.5f));
                SindochyaBossList.Add(new BossLockData("Age", false, 2.5f));
                SindochyaBossList.Add(new BossLockData("Elexandex", false, 5));


                GroupBossList.Add(1, SindochyaBossList);

                SindochyaBossList = new List<BossLockData>();

                SindochyaBossList.Add(new BossLockData("Samael", false, 5));
                SindochyaBossList.Add(new BossLockData("Beelzebub", false, 5));
                SindochyaBossList.Add(new BossLockData("Mammon", false, 5));
                SindochyaBossList.Add(new BossLockData("Berial", false, 5));
                SindochyaBossList.Add(new BossLockData("Asmodeus", false, 5));
                SindochyaBossList.Add(new BossLockData("Death", true, 50));
                SindochyaBossList.Add(new BossLockData("Black", false, 2.5f));
                SindochyaBossList.Add(new BossLockData("Red", false, 2.5f));
                SindochyaBossList.Add(new BossLockData("Sea", false, 2.5f));
                SindochyaBossList.Add(new BossLockData("Age", false, 2.5f));
                SindochyaBossList.Add(new BossLockData("Elexandex", false, 5));

                GroupBossList.Add(2, SindochyaBossList);

                SindochyaBossList = new List<BossLockData>();

                SindochyaBossList.Add(new BossLockData("Samael", false, 5));
                SindochyaBossList.Add(new BossLockData("Beelzebub", false, 5));
                SindochyaBossList.Add(new BossLockData("Mammon", false, 5));
                SindochyaBossList.Add(new BossLockData("Berial", false, 5));
                SindochyaBossList.Add(new BossLockData("Asmodeus", false, 5));
                SindochyaBossList.Add(new BossLockData("Werewolf", true, 50));
                SindochyaBossList.Add(new BossLockData("Black", false, 2.5f));
                SindochyaBossList.Add(new BossLockData("Red", false, 2.5f));
                SindochyaBossList.Add(new BossLockData("Sea", false, 2.5f));
                SindochyaBossList.Add(new BossLockData("Age", false, 2.5f));
                SindochyaBossList.Add(new BossLockData("Elexandex", false, 5));

                GroupBossList.Add(3, SindochyaBossList);

                SindochyaBossList = new List<BossLockData>();

                SindochyaBossList.Add(new BossLockData("Samael",false,5));
                SindochyaBossList.Add(new BossLockData("Beelzebub",false,5));
                SindochyaBossList.Add(new BossLockData("Mammon",false,5));
                SindochyaBossList.Add(new BossLockData("Berial",false,5));
                SindochyaBossList.Add(new BossLockData("Asmodeus",false,5));
                SindochyaBossList.Add(new BossLockData("Bishop", true, 50));
                SindochyaBossList.Add(new BossLockData("Black",false,2.5f));
                SindochyaBossList.Add(new BossLockData("Red",false,2.5f));
                SindochyaBossList.Add(new BossLockData("Sea",false,2.5f));
                SindochyaBossList.Add(new BossLockData("Age",false,2.5f));
                SindochyaBossList.Add(new BossLockData("Elexandex",false,5));

                GroupBossList.Add(4, SindochyaBossList);
            }
        }

        /// <summary>
        /// 获取需要挑战的Boss
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public Data.SceneData GetBossLevel(int group)
        {
            Data.SceneData sceneData=new Data.SceneData();
            List<BossLockData> allBossList = GroupBossList[group];
            List<BossLockData> unLockBossList=new List<BossLockData>();
            // Sums only the unlocked weights. For example, Gardener 50 plus an unlocked Black 2.5
            // gives 52.5.
            float allRondomValue = 0;
            foreach (var data in allBossList.Where(data => data.IsUnLock))
            {

                unLockBossList.Add(data);
                allRondomValue += data.randomValue;
            }

            string bossName = string.Empty;
            // The cast truncates the total, so 52.5 becomes 52, and the exclusive upper bound
            // gives rolls from 0 to 51.
            var random = UnityEngine.Random.Range(0, (int)allRondomValue);
            float num = 0;
            // Walks the cumulative weights in list order. With Gardener then Black, the sums are
            // 50 and 52.5, so rolls 0 to 49 pick Gardener and rolls 50 to 51 pick Black.
            for (int i = 0; i < unLockBossList.Count; i++)
            {
                BossLockData bossLockData = unLockBossList[i];
                num += bossLockData.randomValue;
                if (random < num)
                {
                    bossName = bossLockData.Name;
                    break;
                }
            }
            sceneData.SceneName = bossName;
            // Draws again, recursively, while the pick was already handed out and at least one
            // unlocked boss has not been. Once all have been handed out, a repeat is accepted and
            // recorded again.
            if (IsAddedBossList.Contains(bossName) && unLockBossList.Any(data => !IsAddedBossList.Contains(data.Name)))
            {
                return GetBossLevel(group);
            }
            else
            {
                IsAddedBossList.Add(bossName);
                return sceneData;
            }
        }

        /// <summary>
        /// 解锁所有的Boss
        /// </summary>
        private void UnlockAllBoss()
        {
            // Sets every entry in every group to unlocked, then saves the whole table.
            foreach (var kv in GroupBossList)
            {
                int key = kv.Key;
                List<BossLockData> bossLockDatas = kv.Value;
                for (var i = 0; i < bossLockDatas.Count; i++)
                {
                    BossLockData bossLockData = bossLockDatas[i];
                    bossLockData.IsUnLock = true;
                }
            }

            WriteBossJson();
        }

        /// <summary>
        /// 解锁某个Boss
        /// </summary>
        /// <param name="bossName"></param>
        public void Unlock(string bossName)
        {
            // Checks every entry of every group, so a shared name such as Samael is unlocked in
            // all five default groups at once. The string comparison is exact and case-sensitive.
            foreach (var kv in GroupBossList)
            {
                int key = kv.Key;
                List<BossLockData> bossLockDatas = kv.Value;
                for (var i = 0; i < bossLockDatas.Count; i++)
                {
                    BossLockData bossLockData = bossLockDatas[i];
                    if (bossName.Equals(bossLockData.Name))
                    {
                        bossLockData.IsUnLock = true;
                    }
                }
            }
            // The message is shown and the file rewritten even when no entry matched.
            UI.UIMessageBox.Instance.MessageBox(bossName + LoadLanguage.Instance.GetString("1514"));
            WriteBossJson();
        }


        public void WriteBossJson()
        {
            // Serializes the whole table, unlocked flags included, and AES-encrypts the UTF-8
            // bytes with the key string that Init decrypts with.
            string content = JsonHelper.Serialize(GroupBossList);
            var bytes  = Utils.AES.AESEncrypt(System.Text.Encoding.UTF8.GetBytes(content), "YOUR_FILE_ENCRYPTION_KEY");

            // Any existing file is deleted and created again, so the file holds only the newly
            // written bytes.
            if (File.Exists(Filepath))
            {
                File.Delete(Filepath);
            }
            var fs = new FileStream(Filepath, FileMode.Create, FileAccess.Write);
            fs.Write(bytes, 0, bytes.Length);
            fs.Flush();
            fs.Close();
        }

        public void Clear()
        {
            // Forgets which bosses were handed out, so GetBossLevel again prefers bosses not yet
            // drawn from a fresh start.
            IsAddedBossList.Clear();
        }
    }
}
