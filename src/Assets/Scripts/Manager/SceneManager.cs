/*
 * Drives the level flow of a run as a single shared instance. Initial reads the scene config JSON
 * and keeps group 0 first, followed by up to four shuffled groups. For each group it builds a
 * level sequence: the group's first scene, a random subset of its scenes with a store slotted
 * among them, and two boss-warning scenes. GetSmSceneManager turns one group's sequence, plus its
 * boss scene and a closing "Hall", into an SMSceneManager that the Load* methods step through
 * inside the Busy guard. Before a non-boss level is left, its object state goes to
 * SceneSerializeManager, and handlers attached to the scene's SMTransition raise the loaded events
 * once it reports completion. Reset rebuilds everything and drops all event subscribers, while
 * ResetNoInit plus InitialFromAutoSerialize restore groups and saved states from
 * AutoSerializeManager instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Behaviour.AI.Enemy;
using Brivenex.AC.Common;
using Newtonsoft.Json.Linq;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Data;
using Brivenex.AC.Behaviour.Enemy;
using Brivenex.AC.Behaviour.GameProps;
using Brivenex.AC.Behaviour.Gate;
using Brivenex.AC.Controller.Props;
using Brivenex.AC.Extension;
using Brivenex.AC.Manager;
using Brivenex.AC.Prop;
using UnityEngine;

namespace Brivenex.AC.Manager
{
    public class SceneManager
    {
        /// <summary>
        /// Group first scenes are found as "{group}_First", so group 2 looks for a scene named
        /// "2_First".
        /// </summary>
        private const string FirstLevelName = "First";

        /// <summary>
        /// This and the next two names become SceneData entries that hold nothing but a name;
        /// Initial adds them to every group's sequence, and they are used as scene names in the
        /// level list.
        /// </summary>
        private const string BossWarningName = "BossWarning";

        private const string BossWarningUILoadingName = "BossUIWarningLoading";

        private const string StoreName = "Store";

        /// <summary>
        /// Guards only the replacement of _random in the reset methods; no other state here is
        /// locked.
        /// </summary>
        private readonly object _syncObj = new object();

        /// <summary>
        /// Created on first use; the private constructor builds no groups, so _sceneDic stays empty
        /// until Reset or InitialFromAutoSerialize fills it, and a group lookup before then throws
        /// KeyNotFoundException.
        /// </summary>
        private static readonly SceneManager _instance = new SceneManager();

        /// <summary>
        /// Root objects whose lower-cased, trimmed name appears here survive ClearLevelData;
        /// because names are lower-cased before the lookup, an entry matches only when it is
        /// written in lower case.
        /// </summary>
        public static readonly List<string> FilterGameobject = new List<string>
	{ 
		"player", 
		"player(clone)", 
		"astar", 
		"light", 
		"plane" ,
        "maincamera",
        "maincamera(clone)",
        "playercamera",
        "playercamera(clone)",
        "ui",
        "edge",
        "staticresource",
        "portalgate",
        "sceneinitial",
		"bulletmanager",
		"bossManager",
		"masteraudio",
		"playlistcontroller",
		"ui root",
		"ui root(clone)",
		"ubhtimer",
		"ubhcoroutine",
		"ubhobjectpool",
		"objectpool",
		"timer",
		"timerobject",
		"effectcamera",
		"behavior manager",
		"gameover",
		"sogoalcoroutine",
		"halfairy",
		"halfairy(clone)",
        "friendlycockroach",
        "friendlycockroach(clone)",
        "leviathanseye(clone)",
        "leviathanseye",
        "friendlyspider",
        "friendlyspider(clone)",
        "walnutclip",
        "walnutclip(clone)"
	};

        /// <summary>
        ///     每个Group的关卡数据
        /// </summary>
        private Dictionary<int, List<SceneData>> _sceneDic = new Dictionary<int, List<SceneData>>(new ValueTypeEquipComparer<int>());

        /// <summary>
        ///     当前Group的关卡数据
        /// </summary>
        private List<SceneData> _currentSceneData;

        /// <summary>
        /// Set only while Busy runs an action; Load* calls made during that time are dropped, not
        /// queued.
        /// </summary>
        private bool _isBusy;

        /// <summary>
        /// Copied onto every transition that LoadScreen instantiates.
        /// </summary>
        public bool loadAsync;
        /// <summary>
        /// Built by GetSmSceneManager for the current group; its LevelProgress.CurrentLevelId is
        /// what GetCurrentLevel and SetCurrentLevel read and write.
        /// </summary>
        private SMSceneManager _currentSceneManager;

        /// <summary>
        /// Handed to SceneSerializeManager at construction; LoadGroup and both reset methods clear
        /// this list directly.
        /// </summary>
        private readonly List<SceneData> _saveData = new List<SceneData>(11);

        /// <summary>
        /// Drives the shuffles in RandomSort; the store slot in Initial uses UnityEngine.Random
        /// instead.
        /// </summary>
        private System.Random _random;

        /// <summary>
        /// Group ids from the config after Initial's shuffle, with group 0 forced to index 0.
        /// </summary>
        private List<int> _sceneGroup;

        /// <summary>
        /// Set by GetSmSceneManager to the group it built last.
        /// </summary>
        private int _currentGroup;

        private readonly SceneSerializeManager _sceneSerializeManager;

        /// <summary>
        /// Groups in the order they were first built, each listed once.
        /// </summary>
        private List<int> _playedGroup;

        /// <summary>
        /// Scene name of the current group's boss level, set each time GetSmSceneManager builds a
        /// group.
        /// </summary>
        public string CurrentGroupBossLevel = null;

        /// <summary>
        /// Set back to false by both reset methods; not read anywhere else in this class.
        /// </summary>
        public bool bCustomBossWarning = false;

        private SceneManager()
        {
            _random = GetRandom();

            _sceneSerializeManager = new SceneSerializeManager(_saveData);

            // Reading the property runs BossLockManager's Instance getter while this instance is
            // built; the value is not kept.
            var lockManager = BossLockManager.Instance;
        }

        public static SceneManager Instance
        {
            get { return _instance; }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
        }

        public Dictionary<int, List<SceneData>> GetAllGroupDic()
        {
            return _sceneDic;
        }

        public int CurrentGroup
        {
            get { return _currentGroup; }
        }

        public List<int> PlayedGroup
        {
            get { return _playedGroup; }
        }

        public int SceneGroupCount
        {
            get { return _sceneDic.Count; }
        }

        public event EventHandler OnSceneLevelFirstLoaded;
        public event EventHandler OnSceneLevelLoaded;
        public event EventHandler OnPreviewSceneLoad;
        public event EventHandler OnSceneGroupLoaded;
        public event EventHandler OnSceneReseted;

        /// <summary>
        /// Restores a run without Initial's random rebuild: ResetNoInit empties everything, groups,
        /// played groups and the current group's saved scene states come from AutoSerializeManager,
        /// and LoadGroup reopens the saved level.
        /// </summary>
        public void InitialFromAutoSerialize()
        {
            this.ResetNoInit();
            AutoSerializeManager.Instance.Load();

            _playedGroup = AutoSerializeManager.Instance.GetPlayedGroup();
            _sceneDic = AutoSerializeManager.Instance.GetAllGroupDic();
            // From here the serialize manager works on the restored list, which IsSceneFirstLoaded
            // and GetAutoSerializeSceneData read.
            _sceneSerializeManager._saveData = AutoSerializeManager.Instance.GetCurGroupSceneData();

            // Sets bSerialize on every property of every component of every object in each
            // restored scene; empty lists at any depth are simply passed over.
            for (var i = 0; i < _sceneSerializeManager._saveData.Count; i++)
            {
                for (var j = 0; j < _sceneSerializeManager._saveData[i].ObjList.Count; j++)
                {
                    for (var m = 0; m < _sceneSerializeManager._saveData[i].ObjList[j].ComponentDatas.Count; m++)
                    {
                        for (var n = 0; n < _sceneSerializeManager._saveData[i].ObjList[j].ComponentDatas[m].PropertyDatas.Count; n++)
                        {
                            _sceneSerializeManager._saveData[i].ObjList[j].ComponentDatas[m].PropertyDatas[n].bSerialize = true;
                        }
                    }
                }
            }
            // LoadGroup builds this group without appending the boss again and writes the saved
            // level id before loading it.
            this.LoadGroup(AutoSerializeManager.Instance.GetCurrentGroup(), AutoSerializeManager.Instance.GetCurrentLevel());
        }

        private void Initial()
        {
            // Expects the JSON's "d" array to hold one object per group, each with Group,
            // SceneData and GroupSize fields.
            var textAsset = Resources.Load<TextAsset>("Config/SceneData");
            var jobject = JObject.Parse(textAsset.text);
            JToken json = jobject["d"];
            var jobject2 = json.Children();
            // Collects the Group value of every entry in "d".
            _sceneGroup = new List<int>(jobject2["Group"].Values<int>());
            // Removing 0 before the shuffle and reinserting it at index 0 keeps group 0 as the
            // opening group, e.g. [0,1,2,3] may become [0,3,1,2].
            _sceneGroup.Remove(0);
            _sceneGroup = RandomSort(_sceneGroup);
            _sceneGroup.Insert(0, 0);
            // Builds at most five groups: all of them when fewer than five exist, otherwise the
            // first five after the shuffle.
            for (var i = 0; _sceneGroup.Count < 5 ? i < _sceneGroup.Count : i < 5; i++)
            {
                // The group id indexes the "d" array directly, so group n must sit at position n.
                var childSceneData = json[_sceneGroup[i]];
                var listScene = new List<SceneData>(childSceneData.SelectToken("SceneData").ToObject<List<SceneData>>());
                // A group with no scenes gets no dictionary entry, so a later lookup of that group
                // throws.
                if (listScene.Count <= 0)
                {
                    continue;
                }

                //取出首关卡
                SceneData firstLevel = listScene.Find(a => a.SceneName.Equals(string.Format("{0}_{1}", _sceneGroup[i], FirstLevelName)));
                // The first level is taken out so the shuffle below cannot pick it; it is put back
                // at index 0 further down.
                listScene.Remove(firstLevel);

                //获取游戏该组开启关卡数
                int level = childSceneData.SelectToken("GroupSize").ToObject<int>();
                // A GroupSize of 0 falls back to one random scene; the warning logs the loop
                // index, not the group id.
                if (level == 0)
                {
                    level = 1;
                    LoggerEx.LogWarningFormat(this, "This group {0} didn't indicate groupsize", i);
                }
                // Picks GroupSize distinct scenes in random order; for example, GroupSize 3 over
                // five scenes yields three of them.
                var curGroupSceneList = RandomSort(listScene, level);
                var store = new SceneData();
                store.SceneName = StoreName;
                // Integer Range(1, n) returns 1 to n-1, so with three picked scenes the store
                // lands at index 1 or 2, after the first picked scene and before the last; with
                // one picked scene it returns 1 and the store goes to the end.
                int storeIndex = UnityEngine.Random.Range(1, curGroupSceneList.Count);
                curGroupSceneList.Insert(storeIndex, store);

                // With the first level in front, a sequence reads, for example, 2_First, A, Store,
                // B, C, followed by the two warning entries below.
                curGroupSceneList.Insert(0, firstLevel);
                //添加警告和boss场景
                var curGroupBossWarning = new SceneData();
                curGroupBossWarning.SceneName = BossWarningName;
                curGroupSceneList.Add(curGroupBossWarning);

                var curGroupBossWarningLoading = new SceneData();
                curGroupBossWarningLoading.SceneName = BossWarningUILoadingName;
                curGroupSceneList.Add(curGroupBossWarningLoading);

                // Add throws if the same group id appears twice in the config.
                _sceneDic.Add(_sceneGroup[i], curGroupSceneList);
            }

            _playedGroup = new List<int>();
            // Group 0 is built with its boss appended, marked as played, and becomes the manager
            // that LoadFirstLevel uses.
            _currentSceneManager = GetSmSceneManager(0);
        }

        public void LoadGroup(int group, string level)
        {
            if (IsBusy)
            {
                return;
            }
            this.Busy(() =>
            {
                // Passing false skips appending the boss, so CurrentGroupBossLevel comes from the
                // list's last entry.
                _currentSceneManager = this.GetSmSceneManager(group, false);
                // The level id is written before the group event and the load, so handlers already
                // see the target level.
                SetCurrentLevel(level);
                if (OnSceneGroupLoaded != null)
                {
                    this.OnSceneGroupLoaded(this, System.EventArgs.Empty);
                }
                RaiseOnPreviewSceneLoad();
                _currentSceneManager.LoadLevel(level);
                // Clears this class's _saveData list directly, whereas LoadNextGroup clears the
                // serialize manager's list.
                _saveData.Clear();

                this.RaiseOnSceneLoaded();
            });
            // Runs even when Busy ignored the action.
            MemoryClear();
        }

        public void LoadNextGroup(int group)
        {
            if (IsBusy)
            {
                return;
            }
            this.Busy(() =>
            {
                _currentSceneManager = this.GetSmSceneManager(group);
                if (OnSceneGroupLoaded != null)
                {
                    this.OnSceneGroupLoaded(this, System.EventArgs.Empty);
                }
                RaiseOnPreviewSceneLoad();
                // Dropping the previous group's saved states makes IsSceneFirstLoaded true for
                // every level of the new group until one is saved.
                _sceneSerializeManager._saveData.Clear();
                _currentSceneManager.LoadFirstLevel();

                this.RaiseOnSceneLoaded();
            });
            MemoryClear();
        }

        public void LoadNextLevel()
        {
            this.Busy(() =>
            {
                RaiseOnPreviewSceneLoad();
                // The current level's objects are saved before the move, so a return to it
                // restores them and does not count as a first load.
                SaveData();
                _currentSceneManager.LoadNextLevel();

                this.RaiseOnSceneLoaded();
            });
            MemoryClear();
        }

        public void LoadFirstLevel()
        {
            // Reset reshuffles and rebuilds all groups, clears saved states and removes every
            // event subscriber, so listeners must subscribe again after this call.
            this.Reset();
            this.Busy(() =>
            {
                RaiseOnPreviewSceneLoad();
                _currentSceneManager.LoadFirstLevel();

                this.RaiseOnSceneLoaded();
                // Written after the loaded handler is attached; the handler reads the level id
                // only when the transition reports the scene loaded.
                SetCurrentLevel("0_First");
                // Unlike the other loaders, memory is cleared inside the busy section.
                MemoryClear();
            });
        }

        public void LoadPreviousLevel()
        {
            this.Busy(() =>
            {
                RaiseOnPreviewSceneLoad();
                SaveData();
                _currentSceneManager.LoadPreviousLevel();

                RaiseOnSceneLoaded();
            });
            MemoryClear();
        }

        /// <summary>
        /// Jumps to a level by id within the current group, saving the level being left first.
        /// </summary>
        public void LoadLevel(string levelId)
        {
            this.Busy(() =>
            {
                RaiseOnPreviewSceneLoad();
                SaveData();
                _currentSceneManager.LoadLevel(levelId);

                this.RaiseOnSceneLoaded();
            });

            MemoryClear();
        }

        /// <summary>
        /// Same teardown as Reset but without calling Initial, leaving _sceneDic empty for
        /// InitialFromAutoSerialize to replace.
        /// </summary>
        public void ResetNoInit()
        {
            if (_sceneDic != null)
            {
                _sceneDic.Clear();
            }

            if (_sceneGroup != null)
            {
                _sceneGroup.Clear();
            }

            if (_currentSceneData != null)
            {
                _currentSceneData.Clear();
            }

            if (_saveData != null)
            {
                _saveData.Clear();
            }

            // Subscribers are told of the reset before every event is set to null below, so each
            // reset drops all listeners.
            if (OnSceneReseted != null)
            {
                OnSceneReseted(this, System.EventArgs.Empty);
            }

            OnSceneReseted = null;
            OnPreviewSceneLoad = null;
            OnSceneGroupLoaded = null;
            OnSceneLevelLoaded = null;
            OnSceneLevelFirstLoaded = null;

            _sceneSerializeManager.Reset();

            lock (_syncObj)
            {
                _random = GetRandom();
            }

            // Clears the other singletons' state that belongs to the run being discarded.
            DontDestroyManager.Instance.Clear();
            Bloodsucker.Instance.Clear();
            WerewolfData.Instance.Clear();
            XiaoQiangRespawnMng.Instance.Clear();
            BossLockManager.Instance.Clear();
            GamePropsManager.Instance.UpdatelockProps();
            bCustomBossWarning = false;
        }

        public void Reset()
        {
            if (_sceneDic != null)
            {
                _sceneDic.Clear();
            }

            if (_sceneGroup != null)
            {
                _sceneGroup.Clear();
            }

            if (_currentSceneData != null)
            {
                _currentSceneData.Clear();
            }

            if (_saveData != null)
            {
                _saveData.Clear();
            }

            if (OnSceneReseted != null)
            {
                OnSceneReseted(this, System.EventArgs.Empty);
            }

            OnSceneReseted = null;
            OnPreviewSceneLoad = null;
            OnSceneGroupLoaded = null;
            OnSceneLevelLoaded = null;
            OnSceneLevelFirstLoaded = null;

            _sceneSerializeManager.Reset();

            lock (_syncObj)
            {
                _random = GetRandom();
            }

            DontDestroyManager.Instance.Clear();
            WerewolfData.Instance.Clear();
            Bloodsucker.Instance.Clear();
            XiaoQiangRespawnMng.Instance.Clear();
            BossLockManager.Instance.Clear();
            GamePropsManager.Instance.UpdatelockProps();
            bCustomBossWarning = false;

            // Rebuilds the random groups and sets _currentSceneManager to group 0.
            this.Initial();
        }

        private System.Random GetRandom()
        {
            var random = new System.Random();
            return random;
        }

        /// <summary>
        /// Clears XiaoQiangRespawnMng and SpiderRespawnMng before telling listeners that a scene is
        /// about to load.
        /// </summary>
        private void RaiseOnPreviewSceneLoad()
        {
            XiaoQiangRespawnMng.Instance.Clear();
            SpiderRespawnMng.Instance.Clear();
            if (OnPreviewSceneLoad != null)
            {
                OnPreviewSceneLoad(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises nothing itself: it attaches a handler to the SMTransition found at call time, and
        /// that handler raises OnSceneLevelLoaded, writes the prop json, then raises
        /// OnSceneLevelFirstLoaded if the level has no saved state. If no transition exists,
        /// FindObjectOfType returns null and the subscription throws.
        /// </summary>
        private void RaiseOnSceneLoaded()
        {
            UnityEngine.Object.FindObjectOfType<SMTransition>().OnSceneLoaded +=
                (o, e) =>
                {
                    if (OnSceneLevelLoaded != null)
                    {
                        OnSceneLevelLoaded(this, System.EventArgs.Empty);
                    }
                    GamePropsManager.Instance.propLock.WritePropGeneratedJson();

                    var lvl = GetCurrentLevel();
                    if (IsSceneFirstLoaded(lvl) && OnSceneLevelFirstLoaded != null)
                    {
                        OnSceneLevelFirstLoaded(this, System.EventArgs.Empty);
                    }
                };
        }

        /// <summary>
        /// Attaches only the first-load part of the handler above.
        /// </summary>
        private void RaiseOnSceneFirstLoaded()
        {
            UnityEngine.Object.FindObjectOfType<SMTransition>().OnSceneLoaded +=
                (o, e) =>
                {
                    var lvl = GetCurrentLevel();
                    if (IsSceneFirstLoaded(lvl) && OnSceneLevelFirstLoaded != null)
                    {
                        OnSceneLevelFirstLoaded(this, System.EventArgs.Empty);
                    }
                };
        }

        /// <summary>
        /// A level counts as first loaded when the serialize manager's list holds no entry with its
        /// name; entries come from SceneSerializeManager.SaveData when a level is left.
        /// </summary>
        private bool IsSceneFirstLoaded(string lvl)
        {
            var scenerData = _sceneSerializeManager._saveData.Find(a => a.SceneName == lvl);
            if (scenerData == null)
            {
                return true;
            }
            return false;
        }

        public List<SceneData> GetAutoSerializeSceneData()
        {
            return _sceneSerializeManager._saveData;
        }

        public string GetCurrentLevel()
        {
            return _currentSceneManager.LevelProgress.CurrentLevelId;
        }

        public void SetCurrentLevel(string lv)
        {
            _currentSceneManager.LevelProgress.CurrentLevelId = lv;
        }

        /// <summary>
        /// Builds a configuration for one group with StartMenu and Logo as screens and levels taken
        /// from the group's scene names in order, optionally the boss scene, and "Hall" last. It
        /// also records the group as current and as played.
        /// </summary>
        private SMSceneManager GetSmSceneManager(int group, bool bAddBossLevel = true)
        {
            LoggerEx.DebugFormat(this, "Get Scene Group {0} :", group);
            // This is the same list object as the dictionary entry, so appending the boss below
            // also changes _sceneDic[group].
            _currentSceneData = _sceneDic[group];

            var smSceneConfiguration = (SMSceneConfiguration)ScriptableObject.CreateInstance(typeof(SMSceneConfiguration));
            smSceneConfiguration.screens = new[]
			{
				"StartMenu",
				"Logo"
			};

            var sceneNames = GetSceneName(_currentSceneData);

            if (bAddBossLevel)
            {
                // The boss scene comes from BossLockManager; the Contains check keeps it from
                // being appended to the group's list twice when the group is built again.
                var curGroupBoss = BossLockManager.Instance.GetBossLevel(group);
                sceneNames.Add(curGroupBoss.SceneName);
                CurrentGroupBossLevel = curGroupBoss.SceneName;
                if (curGroupBoss != null && !_currentSceneData.Contains(curGroupBoss))
                {
                    _currentSceneData.Add(curGroupBoss);
                }
            }
            else
            {
                // Without appending, the last name is taken as the boss level; once an earlier
                // build has appended the boss to this shared list, that name is the boss scene.
                CurrentGroupBossLevel = sceneNames[sceneNames.Count - 1];
            }
            //添加入group
            smSceneConfiguration._guid = Guid.NewGuid().ToString("D");
            smSceneConfiguration.activeConfiguration = true;
            // One extra slot holds Hall, e.g. seven group names plus a boss give nine levels with
            // Hall at index 8.
            var levelList = new string[sceneNames.Count + 1];
            for (var i = 0; i < sceneNames.Count; i++)
            {
                levelList[i] = sceneNames[i];
                LoggerEx.Debug(this, sceneNames[i]);
            }
            levelList[levelList.Length - 1] = "Hall";

            smSceneConfiguration.levels = levelList;
            var smSceneManager = new SMSceneManager(new SMSceneConfigurationAdapter(smSceneConfiguration));
            // Progress is tracked under the configuration's name; its CurrentLevelId is what
            // GetCurrentLevel returns.
            smSceneManager.LevelProgress = new SMLevelProgress(smSceneManager.ConfigurationName);
            LoggerEx.DebugFormat(this, "Scene Group {0} End...", group);
            _currentGroup = group;
            if (_playedGroup == null)
            {
                _playedGroup = new List<int>();
            }
            if (!_playedGroup.Contains(group))
            {
                _playedGroup.Add(group);
            }

            return smSceneManager;
        }

        /// <summary>
        /// Same build as GetSmSceneManager with the boss always appended, except that BossUILoading
        /// is added to the names just before the boss scene, on top of whatever the group's list
        /// already holds.
        /// </summary>
        private SMSceneManager GetSmSceneManagerForSerialize(int group)
        {
            LoggerEx.DebugFormat(this, "Get Scene Group {0} :", group);
            _currentSceneData = _sceneDic[group];

            var smSceneConfiguration = (SMSceneConfiguration)ScriptableObject.CreateInstance(typeof(SMSceneConfiguration));
            smSceneConfiguration.screens = new[]
			{ 
				"StartMenu",
				"Logo"
			};

            var sceneNames = GetSceneName(_currentSceneData);
            var curGroupBoss = BossLockManager.Instance.GetBossLevel(group);
            sceneNames.Add(BossWarningUILoadingName);
            sceneNames.Add(curGroupBoss.SceneName);

            if (curGroupBoss != null && !_currentSceneData.Contains(curGroupBoss))
            {
                _currentSceneData.Add(curGroupBoss);
            }

            //添加入group
            smSceneConfiguration._guid = Guid.NewGuid().ToString("D");
            smSceneConfiguration.activeConfiguration = true;
            var levelList = new string[sceneNames.Count + 1];
            for (var i = 0; i < sceneNames.Count; i++)
            {
                levelList[i] = sceneNames[i];
                LoggerEx.Debug(this, sceneNames[i]);
            }
            levelList[levelList.Length - 1] = "Hall";

            smSceneConfiguration.levels = levelList;
            var smSceneManager = new SMSceneManager(new SMSceneConfigurationAdapter(smSceneConfiguration));
            smSceneManager.LevelProgress = new SMLevelProgress(smSceneManager.ConfigurationName);
            LoggerEx.DebugFormat(this, "Scene Group {0} End...", group);
            _currentGroup = group;
            if (_playedGroup == null)
            {
                _playedGroup = new List<int>();
            }
            if (!_playedGroup.Contains(group))
            {
                _playedGroup.Add(group);
            }

            return smSceneManager;
        }

        private IList<string> GetSceneName(IEnumerable<SceneData> scene)
        {
            var sceneName = new List<string>();
            foreach (SceneData s in scene)
            {
                sceneName.Add(s.SceneName);
            }
            return sceneName;
        }

        /// <summary>
        /// Draws random indexes and keeps each one the first time it appears until count items are
        /// collected, or the whole list when count is 0; e.g. count 2 over [a,b,c] with draws 2,2,0
        /// yields [c,a]. The input list is not modified.
        /// </summary>
        private List<T> RandomSort<T>(IList<T> list, int count = 0)
        {
            var ran = new List<int>();
            var result = new List<T>();
            while (count == 0 ? result.Count < list.Count : result.Count < count)
            {
                int c = _random.Next(0, list.Count);
                if (!ran.Contains(c))
                {
                    ran.Add(c);
                    result.Add(list[c]);
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the action with _isBusy set, or logs and ignores it if one is already running; the
        /// finally block clears the flag even when the action throws, so a failed load does not
        /// block later ones.
        /// </summary>
        private void Busy(Action action)
        {
            if (IsBusy)
            {
                LoggerEx.DebugFormat(this, "SceneManager is busy, some action is ignore. {0}", action.Method.Name);
                return;
            }

            try
            {
                _isBusy = true;
                action();
            }
            finally
            {
                _isBusy = false;
            }
        }

        /// <summary>
        /// Unloads assets that are no longer referenced and forces a full garbage collection after
        /// each level change.
        /// </summary>
        private void MemoryClear()
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        public void SaveData()
        {
            // Whenever a boss or boss portal is present, nothing is saved, so boss scenes never
            // get saved state.
            if (IsBossScene(Application.loadedLevelName))
            {
                return;
            }
            _sceneSerializeManager.SaveData(_currentSceneData);
        }

        /// <summary>
        /// Decides from the loaded scene's contents: true if any BossController or
        /// BossPortalBehaviour exists, whatever name is passed.
        /// </summary>
        public bool IsBossScene(string name)
        {
            bool result = false;

            var boss = UnityEngine.Object.FindObjectOfType<BossController>();
            if (boss != (UnityEngine.Object)null)
            {
                result = true;
            }
            var bossPortal = UnityEngine.Object.FindObjectOfType<BossPortalBehaviour>();
            if (bossPortal != (UnityEngine.Object)null)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Restores the loaded scene's saved objects, then initialises AutoSerializeManager and
        /// sets the level id to the loaded scene's name.
        /// </summary>
        public void LoadData()
        {
            LoadData(Application.loadedLevelName);
            AutoSerializeManager.Instance.InitData();
            this.SetCurrentLevel(Application.loadedLevelName);
        }

        /// <summary>
        /// Instantiates a transition prefab from Resources and points it at a screen; throws
        /// ArgumentException if the prefab or its SMTransition component is missing.
        /// </summary>
        public void LoadScreen(string screenId, string transitionPrefab = "Transitions/SMFadeTransition")
        {
            var sMFadeTransitionPrefab = (GameObject)Resources.Load(transitionPrefab);
            if (sMFadeTransitionPrefab == null)
            {
                throw new ArgumentException("no transition prefab found at path " + transitionPrefab);
            }
            GameObject gameObject = UnityEngine.Object.Instantiate(sMFadeTransitionPrefab);
            SMTransition component = gameObject.GetComponent<SMTransition>();
            if (component == null)
            {
                throw new ArgumentException("no transition found at prefab " + transitionPrefab);
            }
            component.screenId = screenId;
            component.loadAsync = Instance.loadAsync;
        }

        public void LoadData(string levelName)
        {
            _sceneSerializeManager.LoadData(levelName, _currentSceneData);
        }

        /// <summary>
        /// Picks the group list whose index, as text, prefixes the level name, e.g. "2_First"
        /// selects _sceneDic[2] when more than two groups exist; the first match wins, and no match
        /// leaves the current list unchanged.
        /// </summary>
        public void SetCurrentSceneData(string levelName)
        {
            for (var i = 0; i < _sceneDic.Count; i++)
            {
                var key = i.ToString();
                if (levelName.StartsWith(key))
                {
                    _currentSceneData = _sceneDic[i];
                    break;
                }
            }
        }

        /// <summary>
        /// Destroys level content between loads: every root GameObject not named in
        /// FilterGameobject is removed if it or a child carries one of the listed enemy, door, key,
        /// prop, treasure, soul or store components.
        /// </summary>
        public void ClearLevelData(string level)
        {
            // FindObjectsOfType returns only active objects, so inactive ones are left in place.
            var objList = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];
            foreach (GameObject item in objList)
            {
                if (FilterGameobject.Contains(item.name.ToLower().Trim()))
                {
                    continue;
                }
                // Children are skipped here; destroying their root removes them along with it.
                if (item.transform.parent != (Transform)null)
                {
                    continue;
                }
                var charBasic = item.GetComponentInChildren<Brivenex.AC.Controller.CharBasicController>();
                if (charBasic != (Brivenex.AC.Controller.CharBasicController)null)
                {
                    // Destroy takes effect at the end of the frame, so until then the object is
                    // hidden from the hierarchy and excluded from saving.
                    item.hideFlags = (HideFlags.NotEditable | HideFlags.HideInHierarchy | HideFlags.DontSave);
                    UnityEngine.Object.Destroy(item);
                    continue;
                }
                var enemyBehBasic = item.GetComponentInChildren<EnemyRotationSelfAI>();
                if (enemyBehBasic != (Assets.Scripts.Behaviour.AI.Enemy.EnemyRotationSelfAI)null)
                {
                    item.hideFlags = (HideFlags.NotEditable | HideFlags.HideInHierarchy | HideFlags.DontSave);
                    UnityEngine.Object.Destroy(item);
                    continue;
                }
                var TheSheWorm = item.GetComponentInChildren<EnemyTheSheWormBehaviour>();
                if (TheSheWorm != (Brivenex.AC.Behaviour.Enemy.EnemyTheSheWormBehaviour)null)
                {
                    item.hideFlags = (HideFlags.NotEditable | HideFlags.HideInHierarchy | HideFlags.DontSave);
                    UnityEngine.Object.Destroy(item);
                    continue;
                }
                var doorController = item.GetComponentInChildren<DoorController>();
                if (doorController != (Brivenex.AC.Controller.Props.DoorController)null)
                {
                    item.hideFlags = (HideFlags.NotEditable | HideFlags.HideInHierarchy | HideFlags.DontSave);
                    UnityEngine.Object.Destroy(item);
                    continue;
                }
                var keyProps = item.GetComponentInChildren<KeyPropsBehaviour>();
                if (keyProps != (Brivenex.AC.Behaviour.GameProps.KeyPropsBehaviour)null)
                {
                    item.hideFlags = (HideFlags.NotEditable | HideFlags.HideInHierarchy | HideFlags.DontSave);
                    UnityEngine.Object.Destroy(item);
                    continue;
                }
                var game = item.GetComponentInChildren<GamePropsController>();
                if (game != (Brivenex.AC.Controller.Props.GamePropsController)null)
                {
                    item.hideFlags = (HideFlags.NotEditable | HideFlags.HideInHierarchy | HideFlags.DontSave);
                    UnityEngine.Object.Destroy(item);
                    continue;
                }
                var treasure = item.GetComponentInChildren<TreasureBehaviour>();
                if (treasure != (Brivenex.AC.Behaviour.GameProps.TreasureBehaviour)null)
                {
                    item.hideFlags = (HideFlags.NotEditable | HideFlags.HideInHierarchy | HideFlags.DontSave);
                    UnityEngine.Object.Destroy(item);
                    continue;
                }
                var supportBomb = item.GetComponentInChildren<SupportBombDestroyBehaviour>();
                if (supportBomb != (Brivenex.AC.Behaviour.GameProps.SupportBombDestroyBehaviour)null)
                {
                    item.hideFlags = (HideFlags.NotEditable | HideFlags.HideInHierarchy | HideFlags.DontSave);
                    UnityEngine.Object.Destroy(item);
                    continue;
                }
                var soul = item.GetComponentInChildren<SoulController>();
                if (soul != (Brivenex.AC.Controller.Props.SoulController)null)
                {
                    item.hideFlags = (HideFlags.NotEditable | HideFlags.HideInHierarchy | HideFlags.DontSave);
                    UnityEngine.Object.Destroy(item);
                    continue;
                }
                var store = item.GetComponentInChildren<StoreController>();
                if (store != (Brivenex.AC.Controller.Props.StoreController)null)
                {
                    item.hideFlags = (HideFlags.NotEditable | HideFlags.HideInHierarchy | HideFlags.DontSave);
                    UnityEngine.Object.Destroy(item);
                    continue;
                }
                var treasureRoomn = item.GetComponentInChildren<TreasureRoomPropsBehaviour>();
                if (treasureRoomn != (Brivenex.AC.Behaviour.GameProps.TreasureRoomPropsBehaviour)null)
                {
                    item.hideFlags = (HideFlags.NotEditable | HideFlags.HideInHierarchy | HideFlags.DontSave);
                    UnityEngine.Object.Destroy(item);
                    continue;
                }
                var armourBehaviour = item.GetComponentInChildren<GameProp>();
                if (armourBehaviour != (GameProp)null)
                {
                    item.hideFlags = (HideFlags.NotEditable | HideFlags.HideInHierarchy | HideFlags.DontSave);
                    UnityEngine.Object.Destroy(item);
                    continue;
                }
            }
        }

        /// <summary>
        /// Queues prop and bullet prefab paths with AsyLoad; the loading itself happens there.
        /// </summary>
        public void PreLoadAssets()
        {
            AsyLoad.Instance.AddObj("Prefabs/Props/Foundation/DropProps", false, false);
            AsyLoad.Instance.AddObj("Prefabs/Props/Soul", false, false);
            AsyLoad.Instance.AddObj("Prefabs/Props/Key", false, false);
            AsyLoad.Instance.AddObj("Prefabs/Props/Foundation/GameProps", false, false);
            AsyLoad.Instance.AddObj("Prefabs/Props/Foundation/DropProps", false, false);
            AsyLoad.Instance.AddObj("Prefabs/Bullet/ShuQian", false, false);
            AsyLoad.Instance.AddObj("Prefabs/Bullet/LianDao", false, false);
            AsyLoad.Instance.AddObj("Prefabs/Bullet/LH_Fire_Player", false, false);
            AsyLoad.Instance.AddObj("Prefabs/Bullet/PlayerBullet", false, false);
        }
    }
}
