/*
 * Implements a passive prop that rewards play time. Each time the saved online time reaches
 * _onlineTime seconds, ranged attack goes up by addAttack, up to _totalTime times. SaveData holds
 * the remaining count and the seconds played toward the next reward. It is kept in an
 * AES-encrypted JSON file, so progress carries across scenes and sessions. Do reads that file and
 * runs two player coroutines: OnlineTimeUpdate adds frame time, and AddAttack waits out the rest
 * of the interval. The file is written after each reward and when the player is destroyed or a
 * scene level loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using System.Collections;
using System.IO;
using Brivenex.AC.Controller;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Utils;

namespace Brivenex.AC.Prop
{

    /// <summary>
    /// Persisted progress: totalTime is how many rewards remain, and onlineTime is the seconds
    /// counted toward the next one.
    /// </summary>
    [Serializable]
    public class SaveData
    {
        public int totalTime;
        public float onlineTime;
    }

    public class BigSlowTime : GameProp
    {
        [SerializeField]
        private BigSlowTimeData _data;

        public BigSlowTimeData Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                Initial(value);
            }
        }

        #region GetData & SetData

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            _data = data as BigSlowTimeData;
        }

        #endregion

        public override void Initial(GamePropBase data)
        {
            _data = data as BigSlowTimeData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();

            propertySet.addProperty(new DataProperty("DataProperty", this.Data));

            return propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.BigSlowTime";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, BigSlowTimeData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                BigSlowTime ac = rece as BigSlowTime;
                if (ac)
                {

                    if (!bSerialize)
                    {
                        ac.Data = this.Value as BigSlowTimeData;
                    }
                    else
                    {
                        ac.Data = JsonHelper.DeserializeWithoutD<BigSlowTimeData>(Value.ToString());
                    }
                }
            }
        }
    }
    [System.Serializable]
    public class BigSlowTimeData : GamePropPassive
    {
        /// <summary>
        /// 记录角色总在线时间
        /// </summary>
        private SaveData _saveTime;
        //记录当前已经叠加的最大攻击力
        private float currentAddAttackSum = 0;

        [NonSerialized]
        private Coroutine _addAttackCoroutine;
        [NonSerialized]
        private Coroutine _onlineTimeCoroutine;

        /// <summary>
        /// _totalTime is the starting reward count for a fresh save, and _onlineTime is the
        /// interval in seconds. totalAddAttack evaluates to 12.
        /// </summary>
        public int _totalTime = 10000;
        public int _onlineTime = 3600;
        public float addAttack = 0.1f;
        public float totalAddAttack = 3 * 4;

        public BigSlowTimeData() { }

        /// <summary>
        /// Save location under the project's data folder, shared by every instance.
        /// </summary>
        static readonly string Filepath = UnityEngine.Application.dataPath + "/Resources/BigSlowTime.json";

        /// <summary>
        /// Loads the BigSlowFollow asset at the player's position through BaseLoader, run as a
        /// player coroutine.
        /// </summary>
        public override void PreDo()
        {
            base.PreDo();
            PlayerController player = GameObject.FindObjectOfType<PlayerController>();
            if (player == null) return;
            player.StartCoroutine(Foundation.BaseLoader.Instance.Load("BigSlowFollow", player.transform.position));
        }

        public override bool Do()
        {
            bool b = base.Do();
            if (b)
            {
                ReadSerializeTime();
                // An exhausted save returns false and starts no coroutines.
                if (_saveTime.totalTime <= 0) {
                    return false;
                }
                PlayerController player = GameObject.FindObjectOfType<PlayerController>();
                if (player == null) return false;
                _addAttackCoroutine = player.StartCoroutine(AddAttack());
                _onlineTimeCoroutine = player.StartCoroutine(OnlineTimeUpdate());
                // Both events save progress, so time counted so far survives the player being
                // destroyed or a level change.
                player.OnDestroyed += SerializeTime;
                SceneManager.Instance.OnSceneLevelLoaded += SerializeTime;
            }
            return b;
        }

        private void ReadSerializeTime()
        {
            // With no file, a fresh save starts at _totalTime rewards and zero seconds.
            if (File.Exists(Filepath))
            {
                _saveTime = JsonHelper.Deserialize<SaveData>(FileEncrypt.DecryptFileNoSave(Filepath, "SAVE_FILE_KEY_PLACEHOLDER"));
            }
            else
            {
                _saveTime = new SaveData();
                _saveTime.totalTime = _totalTime;
                _saveTime.onlineTime = 0.0f;
            }
        }

        void SerializeSaveData() {
            string json = JsonHelper.Serialize(_saveTime);
            byte[] encrypt = AES.AESEncrypt(Encoding.UTF8.GetBytes(json), "SAVE_FILE_KEY_PLACEHOLDER");
            if (File.Exists(Filepath))
            {
                // FileMode.CreateNew throws if the file exists, so the old file is deleted first.
                File.Delete(Filepath);
            }

            FileStream fs = new FileStream(Filepath, FileMode.CreateNew, FileAccess.Write);
            fs.Write(encrypt, 0, encrypt.Length);
            fs.Flush();
            fs.Close();
        }

        private void SerializeTime(object sender, System.EventArgs e)
        {
            SerializeSaveData();
        }

        IEnumerator OnlineTimeUpdate()
        {
            while (true)
            {
                // Waits one frame, then adds that frame's duration, so onlineTime tracks elapsed
                // scaled game time in seconds.
                yield return null;
                _saveTime.onlineTime += Time.deltaTime;
            }
        }

        IEnumerator AddAttack()
        {
            // Waits only the remainder of the interval. With 3600 and 1200 seconds saved, the
            // first wait is 2400 seconds.
            yield return new WaitForSeconds(_onlineTime - _saveTime.onlineTime);
            PlayerController player = GameObject.FindObjectOfType<PlayerController>();
            if (player != null)
            {
                IRangeCombatService combat = player.ServiceLocator.GetInstance<IRangeCombatService>();
                PlayerRangeCombatService range = combat as PlayerRangeCombatService;

                range.Data.Attack += addAttack;
                SteamStatsAndAchievements.Instance.UnlockAch(AchievementType.BC_ACH_C_149);
                // Running total of granted attack, held at totalAddAttack once it reaches that
                // value.
                if (currentAddAttackSum < totalAddAttack)
                {
                    currentAddAttackSum += addAttack;
                }
                else
                {
                    currentAddAttackSum = totalAddAttack;
                }
                // Consumes one reward and restarts the interval count.
                _saveTime.totalTime--;
                _saveTime.onlineTime = 0.0f;

                // While rewards remain, the coroutine restarts itself and stores the new handle so
                // Undo can stop it. Otherwise the save is zeroed and written, and Undo stops both
                // loops.
                if (_saveTime.totalTime > 0)
                {
                    _addAttackCoroutine = player.StartCoroutine(AddAttack());
                }
                else
                {
                    
                    _saveTime.totalTime = _totalTime;
                    _saveTime.totalTime = 0;
                    _saveTime.onlineTime = 0.0f;
                    SerializeSaveData();
                    Undo();
                }

                // Written after each reward so the decremented count is kept.
                SerializeSaveData();
            }
        }

        /// <summary>
        /// Stops both loops through the stored handles, and attack already granted stays.
        /// </summary>
        public override void Undo()
        {
            PlayerController player = GameObject.FindObjectOfType<PlayerController>();
            if (player != null)
            {
                if (_addAttackCoroutine != null)
                {
                    player.StopCoroutine(_addAttackCoroutine);
                    _addAttackCoroutine = null;
                }
                if (_onlineTimeCoroutine != null)
                {
                    player.StopCoroutine(_onlineTimeCoroutine);
                    _onlineTimeCoroutine = null;
                }
            }
        }

        /// <summary>
        /// Runs base serDo, then Do, which rereads the save file and restarts the loops.
        /// </summary>
        public override void serDo()
        {
            base.serDo();
            this.Do();
        }
    }
}
