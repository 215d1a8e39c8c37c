/*
 * Autosave singleton for a run. Save snapshots the scene groups from SceneManager and the player's
 * component data, caches the snapshot and writes it as JSON under Application.dataPath. Load reads
 * the file back and arms a one-shot restore, which InitData applies once the player exists. The
 * getters read whichever snapshot is cached: the last saved one, the loaded one, or an empty one
 * after Reset.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Model;
using Newtonsoft.Json;
using UnityEngine;

namespace Brivenex.AC.Manager
{
    /// <summary>
    /// 自动存档：进入关卡时保存关卡组、关卡数据和玩家数据，继续游戏时读取
    /// </summary>
    public class AutoSerializeManager
    {
        private static readonly AutoSerializeManager _instance = new AutoSerializeManager();

        /// <summary>
        /// Cached snapshot returned by the getters. It starts empty.
        /// </summary>
        private AllData _allData = new AllData();

        /// <summary>
        /// 读档后还没有还原玩家数据
        /// </summary>
        private bool _isPlayerDataLoading;

        private AutoSerializeManager()
        {
        }

        public static AutoSerializeManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Recomputed on each access from Application.dataPath.
        /// </summary>
        public static string Filepath
        {
            get { return Application.dataPath + "/AutoSerialize.json"; }
        }

        public void Save()
        {
            var sceneManager = SceneManager.Instance;
            // A new AllData is built each time rather than updating the cached one, so nothing
            // from an earlier snapshot carries over.
            var allData = new AllData();
            allData.SceneGroupData.PlayedGroup = sceneManager.PlayedGroup;
            allData.SceneGroupData._sceneDic = sceneManager.GetAllGroupDic();
            allData.SceneGroupData.CurrentGroupData.curGroup = sceneManager.CurrentGroup;
            allData.SceneGroupData.CurrentGroupData.curLevel = sceneManager.GetCurrentLevel();
            // Scene object data is copied field by field, and its component data goes through
            // CopyComponentDatas, so the saved snapshot keeps only names and values.
            allData.SceneGroupData.CurrentGroupData.CurGroupSceneData = sceneManager.GetAutoSerializeSceneData().Select(a => new SceneData
            {
                SceneName = a.SceneName,
                ObjList = a.ObjList.Select(b => new GameobjectData
                {
                    Name = b.Name,
                    PrefabPath = b.PrefabPath,
                    Transform = b.Transform,
                    ComponentDatas = CopyComponentDatas(b.ComponentDatas)
                }).ToList()
            }).ToList();

            var player = Object.FindObjectOfType<PlayerController>();
            // Without a PlayerController in the scene, the player section stays at its AllData
            // defaults.
            if (player != null)
            {
                allData.PlayerData.Name = player.name;
                allData.PlayerData.ComponentDatas = CopyComponentDatas(SceneSerializeManager.GetComponentDatas(player.gameObject));
            }
            // The cached copy is updated before the write, so the getters reflect this save even
            // if the write throws.
            _allData = allData;
            //属性值里的Vector3只写x、y、z
            File.WriteAllText(Filepath, JsonConvert.SerializeObject(new JsonDataModel { Data = allData }, new Vector3Converter()));
        }

        public void Load()
        {
            // File.ReadAllText throws when the file is missing, so callers need an existing save.
            _allData = JsonHelper.Deserialize<AllData>(File.ReadAllText(Filepath));
            _isPlayerDataLoading = true;
        }

        public void Reset()
        {
            if (File.Exists(Filepath))
            {
                File.Delete(Filepath);
            }
            _allData = new AllData();
            _isPlayerDataLoading = false;
        }

        /// <summary>
        /// 关卡加载后调用，读档时把保存的数据还原到玩家身上
        /// </summary>
        public void InitData()
        {
            // Returns early unless a Load is pending and player data was saved. A snapshot without
            // a player leaves the flag set.
            if (!_isPlayerDataLoading || _allData.PlayerData.ComponentDatas == null)
            {
                return;
            }
            var player = Object.FindObjectOfType<PlayerController>();
            // The flag stays set here, so a later call after the player spawns can still apply the
            // data.
            if (player == null)
            {
                return;
            }
            foreach (ComponentData cd in _allData.PlayerData.ComponentDatas)
            {
                // Components are looked up by their saved type name; ones that are missing or are
                // not PropertyReceivers are skipped.
                var pr = player.GetComponent(cd.ComponentName) as PropertyReceiver;
                if (pr != null)
                {
                    // The stored copies hold only Name and Value, so bSerialize is set on each
                    // before the list is handed over.
                    cd.PropertyDatas.ForEach(a => a.bSerialize = true);
                    pr.LoadComponentData(cd.PropertyDatas);
                }
            }
            // Cleared only after a successful pass, which makes the restore one-shot.
            _isPlayerDataLoading = false;
        }

        public List<int> GetPlayedGroup()
        {
            return _allData.SceneGroupData.PlayedGroup;
        }

        public Dictionary<int, List<SceneData>> GetAllGroupDic()
        {
            return _allData.SceneGroupData._sceneDic;
        }

        public List<SceneData> GetCurGroupSceneData()
        {
            return _allData.SceneGroupData.CurrentGroupData.CurGroupSceneData;
        }

        public int GetCurrentGroup()
        {
            return _allData.SceneGroupData.CurrentGroupData.curGroup;
        }

        public string GetCurrentLevel()
        {
            return _allData.SceneGroupData.CurrentGroupData.curLevel;
        }

        /// <summary>
        /// 只保留属性的名字和值，PropertyData里引用的组件不写入存档
        /// </summary>
        private static List<ComponentData> CopyComponentDatas(List<ComponentData> componentDatas)
        {
            // Builds new ComponentData and Property objects so the snapshot does not share lists
            // with the live data.
            return componentDatas.Select(a => new ComponentData
            {
                ComponentName = a.ComponentName,
                PropertyDatas = a.PropertyDatas.Select(b => new Property { Name = b.Name, Value = b.Value }).ToList()
            }).ToList();
        }
    }
}
