/*
 * Keeps lock, repeat and generated flags for each prop, keyed by prop name. The table is loaded at
 * construction from an AES-encrypted JSON file under the Resources folder, or built from a
 * hard-coded default table when that file is absent. Props copy their flags from the table through
 * ChangePropLock, and callers read the state with IsProplocked and IsAllPropUnlocked. Unlocking
 * changes the entry in memory and then rewrites the whole table to the same path, so a later
 * LoadLockFile reads the unlocked state back. Writing encrypts with the same key that loading
 * decrypts with.
 */
using Pathfinding.Ionic.Zip;
using Brivenex.AC;
using Brivenex.AC.Common;
using Brivenex.AC.Helper;
using Brivenex.AC.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Utils;

namespace Brivenex.AC.Manager
{
    public class PropsLockManager
    {
        /// <summary>
        /// Flag set for one prop. The dictionary holds these objects by reference, so the unlock
        /// methods change an entry in place instead of replacing it.
        /// </summary>
        public class PropLock
        {
            public bool bLock = false;
            public bool bRepeat = false;
            public bool bGenerated = false;

            /// <summary>
            /// The parameter default for repeat is true while the field initializer is false, so a
            /// bare new PropLock() ends with bRepeat true.
            /// </summary>
            public PropLock(bool _lock = false, bool repeat = true, bool generated = false)
            {
                this.bLock = _lock;
                this.bRepeat = repeat;
                this.bGenerated = generated;
            }
        }

        /// <summary>
        /// Keys are prop names, matched against prop.Name with a case-sensitive ordinal string
        /// comparison. It stays null until LoadLockFile runs, which the constructor does.
        /// </summary>
        public Dictionary<string, PropLock> PropLockDic;
        /// <summary>
        /// Computed once from Application.dataPath when the class is first used; every read and
        /// write in this class uses this one path.
        /// </summary>
        private static readonly string Filepath = Application.dataPath+"/Resources/PropLock.json";

        public PropsLockManager()
        {
            // Loading here means every public method can rely on PropLockDic being set once
            // construction returns.
            LoadLockFile();
        }

        public void LoadLockFile()
        {
            // Only the existence of the file is checked. When it exists, its decrypted contents
            // replace the table entirely, and keys absent from the file are not filled in from the
            // defaults below.
            if (File.Exists(Filepath))
            {
                PropLockDic = JsonHelper.Deserialize<Dictionary<string, PropLock>>(FileEncrypt.DecryptFileNoSave(Filepath, "ENCRYPTION_KEY_PLACEHOLDER"));
            }
            else
            {
                // Default table of 104 entries, with keys "1000" to "1206" in steps of 2, and
                // every generated flag false. Nothing here writes it to disk; it is persisted only
                // when one of the write methods runs later. Dictionary.Add throws on a repeated
                // key, so each new entry needs its own key.
                PropLockDic = new Dictionary<string, PropLock>();
                PropLockDic.Add("1000", new PropLock(false, true, false));
                PropLockDic.Add("1002", new PropLock(false, true, false));
                PropLockDic.Add("1004", new PropLock(false, true, false));
                PropLockDic.Add("1006", new PropLock(true, true, false));
                PropLockDic.Add("1008", new PropLock(false, true, false));
                PropLockDic.Add("1010", new PropLock(true, false, false));
                PropLockDic.Add("1012", new PropLock(true, false, false));
                PropLockDic.Add("1014", new PropLock(false, false, false));
                PropLockDic.Add("1016", new PropLock(false, true, false));
                PropLockDic.Add("1018", new PropLock(false, true, false));
                PropLockDic.Add("1020", new PropLock(false, true, false));
                PropLockDic.Add("1022", new PropLock(false, true, false));
                PropLockDic.Add("1024", new PropLock(false, true, false));
                PropLockDic.Add("1026", new PropLock(false, true, false));
                PropLockDic.Add("1028", new PropLock(true, false, false));
                PropLockDic.Add("1030", new PropLock(true, false, false));
                PropLockDic.Add("1032", new PropLock(false, false, false));
                PropLockDic.Add("1034", new PropLock(false, true, false));
                PropLockDic.Add("1036", new PropLock(false, true, false));
                PropLockDic.Add("1038", new PropLock(false, true, false));
                PropLockDic.Add("1040", new PropLock(true, false, false));
                PropLockDic.Add("1042", new PropLock(false, true, false));
                PropLockDic.Add("1044", new PropLock(false, true, false));
                PropLockDic.Add("1046", new PropLock(false, true, false));
                PropLockDic.Add("1048", new PropLock(false, true, false));
                PropLockDic.Add("1050", new PropLock(false, true, false));
                PropLockDic.Add("1052", new PropLock(false, true, false));
                PropLockDic.Add("1054", new PropLock(false, true, false));
                PropLockDic.Add("1056", new PropLock(true, false, false));
                PropLockDic.Add("1058", new PropLock(true, false, false));
                PropLockDic.Add("1060", new PropLock(false, false, false));
                PropLockDic.Add("1062", new PropLock(false, false, false));
                PropLockDic.Add("1064", new PropLock(true, true, false));
                PropLockDic.Add("1066", new PropLock(false, true, false));
                PropLockDic.Add("1068", new PropLock(true, false, false));
                PropLockDic.Add("1070", new PropLock(true, false, false));
                PropLockDic.Add("1072", new PropLock(false, true, false));
                PropLockDic.Add("1074", new PropLock(false, true, false));
                PropLockDic.Add("1076", new PropLock(true, true, false));
                PropLockDic.Add("1078", new PropLock(false, true, false));
                PropLockDic.Add("1080", new PropLock(true, true, false));
                PropLockDic.Add("1082", new PropLock(true, true, false));
                PropLockDic.Add("1084", new PropLock(true, false, false));
                PropLockDic.Add("1086", new PropLock(true, true, false));
                PropLockDic.Add("1088", new PropLock(true, true, false));
                PropLockDic.Add("1090", new PropLock(true, true, false));
                PropLockDic.Add("1092", new PropLock(true, false, false));
                PropLockDic.Add("1094", new PropLock(true, false, false));
                PropLockDic.Add("1096", new PropLock(false, true, false));
                PropLockDic.Add("1098", new PropLock(false, false, false));
                PropLockDic.Add("1100", new PropLock(false, true, false));
                PropLockDic.Add("1102", new PropLock(false, true, false));
                PropLockDic.Add("1104", new PropLock(true, false, false));
                PropLockDic.Add("1106", new PropLock(true, false, false));
                PropLockDic.Add("1108", new PropLock(true, false, false));
                PropLockDic.Add("1110", new PropLock(false, true, false));
                PropLockDic.Add("1112", new PropLock(false, true, false));
                PropLockDic.Add("1114", new PropLock(false, true, false));
                PropLockDic.Add("1116", new PropLock(false, true, false));
                PropLockDic.Add("1118", new PropLock(false, true, false));
                PropLockDic.Add("1120", new PropLock(false, true, false));
                PropLockDic.Add("1122", new PropLock(false, true, false));
                PropLockDic.Add("1124", new PropLock(false, true, false));
                PropLockDic.Add("1126", new PropLock(false, true, false));
                PropLockDic.Add("1128", new PropLock(false, true, false));
                PropLockDic.Add("1130", new PropLock(false, true, false));
                PropLockDic.Add("1132", new PropLock(false, true, false));
                PropLockDic.Add("1134", new PropLock(false, true, false));
                PropLockDic.Add("1136", new PropLock(false, false, false));
                PropLockDic.Add("1138", new PropLock(true, false, false));
                PropLockDic.Add("1140", new PropLock(true, true, false));
                PropLockDic.Add("1142", new PropLock(true, false, false));
                PropLockDic.Add("1144", new PropLock(false, true, false));
                PropLockDic.Add("1146", new PropLock(true, false, false));
                PropLockDic.Add("1148", new PropLock(true, false, false));
                PropLockDic.Add("1150", new PropLock(true, false, false));
                PropLockDic.Add("1152", new PropLock(true, false, false));
                PropLockDic.Add("1154", new PropLock(true, false, false));
                PropLockDic.Add("1156", new PropLock(true, false, false));
                PropLockDic.Add("1158", new PropLock(true, false, false));
                PropLockDic.Add("1160", new PropLock(true, false, false));
                PropLockDic.Add("1162", new PropLock(true, false, false));
                PropLockDic.Add("1164", new PropLock(true, true, false));
                PropLockDic.Add("1166", new PropLock(true, false, false));
                PropLockDic.Add("1168", new PropLock(true, true, false));
                PropLockDic.Add("1170", new PropLock(true, false, false));
                PropLockDic.Add("1172", new PropLock(true, false, false));
                PropLockDic.Add("1174", new PropLock(true, false, false));
                PropLockDic.Add("1176", new PropLock(true, true, false));
                PropLockDic.Add("1178", new PropLock(true, false, false));
                PropLockDic.Add("1180", new PropLock(true, false, false));
                PropLockDic.Add("1182", new PropLock(true, false, false));
                PropLockDic.Add("1184", new PropLock(true, true, false));
                PropLockDic.Add("1186", new PropLock(true, false, false));
                PropLockDic.Add("1188", new PropLock(true, false, false));
                PropLockDic.Add("1190", new PropLock(true, false, false));
                PropLockDic.Add("1192", new PropLock(true, false, false));
                PropLockDic.Add("1194", new PropLock(true, true, false));
                PropLockDic.Add("1196", new PropLock(true, true, false));
                PropLockDic.Add("1198", new PropLock(true, false, false));
                PropLockDic.Add("1200", new PropLock(true, false, false));
                PropLockDic.Add("1202", new PropLock(true, false, false));
                PropLockDic.Add("1204", new PropLock(true, false, false));
                PropLockDic.Add("1206", new PropLock(false, true, false));
            }
         
        }

        public void ChangePropLock(Prop.GamePropBase prop)
        {
            // Linear scan for the entry whose key equals the prop's name. The first match copies
            // all three flags onto the prop and stops the scan. If no key matches, the prop keeps
            // whatever flags it already had.
            foreach (var plock in PropLockDic)
            {
                if (prop.Name.Equals(plock.Key))
                {
                    prop.Locked = plock.Value.bLock;
                    prop.Repeat = plock.Value.bRepeat;
                    prop.Generated = plock.Value.bGenerated;
                    break;
                }
            }

            return;
        }

        /// <summary>
        /// 保存PropGenerated文件为PropLock.json
        /// </summary>
        public void WritePropGeneratedJson()
        {
            // Serializes the whole table, including any in-memory changes, not just the generated
            // flags.
            string json = JsonHelper.Serialize(PropLockDic);

            // The JSON text is turned into UTF-8 bytes and encrypted with the same key
            // LoadLockFile passes to DecryptFileNoSave. If the two keys differ, the next load
            // cannot read the file.
            Byte[] encryData = AES.AESEncrypt(Encoding.UTF8.GetBytes(json), "ENCRYPTION_KEY_PLACEHOLDER");

            // The existing file is deleted first, and FileMode.Create then writes the new
            // ciphertext as the entire file.
            if (File.Exists(Filepath))
            {
                File.Delete(Filepath);
            }

            FileStream fs = new FileStream(Filepath, FileMode.Create, FileAccess.Write);
            fs.Write(encryData, 0, encryData.Length);
            fs.Flush();
            fs.Close();
        }

        /// <summary>
        /// 保存PropLock文件
        /// </summary>
        public void WritePropLockJson()
        {

            // Same serialize, encrypt and replace sequence as WritePropGeneratedJson. The only
            // difference is the unlock counter call after the file is written.
            string json = JsonHelper.Serialize(PropLockDic);

            // Must use the same key as LoadLockFile so that the saved table can be decrypted on
            // the next load.
            Byte[] encryData = AES.AESEncrypt(Encoding.UTF8.GetBytes(json), "ENCRYPTION_KEY_PLACEHOLDER");

            if (File.Exists(Filepath))
            {
                File.Delete(Filepath);
            }

            FileStream fs = new FileStream(Filepath, FileMode.Create, FileAccess.Write);
            fs.Write(encryData, 0, encryData.Length);
            fs.Flush();
            fs.Close();

            //解锁道具，存储
            GameInfo.Instance.AddUnlockPropCount();
        }

        /// <summary>
        /// Clears every lock, then forces key "1178" back to locked. Because that check runs inside
        /// the loop after the clear, the entry ends locked whatever the enumeration order. As a
        /// result, IsAllPropUnlocked still returns false afterwards whenever "1178" is in the
        /// table.
        /// </summary>
        private void UnlockAllProps()
        {
            foreach (var plock in PropLockDic)
            {

                if (plock.Value.bLock)
                {
                    plock.Value.bLock = false;
                }

                if (plock.Key == "1178")
                {
                    plock.Value.bLock = true;
                }
            }

            // A single write after the loop persists all the changes together.
            WritePropLockJson();
        }

        /// <summary>
        /// Acts only when the name matches and that entry is currently locked. An unknown name or
        /// an already unlocked prop causes no write, no achievement and no message. The name must
        /// not be null, because Equals is called on it.
        /// </summary>
        public void UnlockProp(string name)
        {
            foreach (var plock in PropLockDic)
            {
                if (name.Equals(plock.Key) && plock.Value.bLock)
                {
                    plock.Value.bLock = false;
                    // The file is saved before the achievement and the message, so the unlock is
                    // persisted even if either of the later calls fails.
                    WritePropLockJson();

                    // The same achievement is requested for every prop unlock, not just the first
                    // one.
                    SteamStatsAndAchievements.Instance.UnlockAch(AchievementType.BC_ACH_D_0);

                    // The message is the localized string for the prop's key followed by the
                    // localized string stored under key "1514".
                    UIMessageBox.Instance.MessageBox(LoadLanguage.Instance.GetString(plock.Key) + LoadLanguage.Instance.GetString("1514"));

                    break;
                }
            }
        }

        /// <summary>
        /// Unknown names report locked because bLock starts as true. With the default table, "1000"
        /// returns false, "1006" returns true, and "9999" returns true. The name must not be null.
        /// </summary>
        public bool IsProplocked(string name)
        {
            bool bLock = true;

            foreach (var plock in PropLockDic)
            {
                if (name.Equals(plock.Key))
                {
                    bLock = plock.Value.bLock;
                    break;
                }
            }

            return bLock;
        }

        /// <summary>
        /// Returns false at the first locked entry it finds. An empty table returns true. With the
        /// default table it returns false, because "1006" starts locked.
        /// </summary>
        public bool IsAllPropUnlocked()
        {
            bool isAllUnlocked = true;

            foreach (var plock in PropLockDic)
            {
                if (plock.Value.bLock)
                {
                    isAllUnlocked = false;
                    break;
                }
            }

            return isAllUnlocked;
        }
    }
}
