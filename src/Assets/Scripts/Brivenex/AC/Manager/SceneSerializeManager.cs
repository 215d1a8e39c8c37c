/*
 * Snapshots scene objects as prefab paths, transforms and per-component property lists, and
 * rebuilds them later. SaveData gathers the live GameObjects and drops them by activity and name.
 * It maps each remaining name to a Resources prefab path through a static table loaded once from a
 * config asset, then stores the result per scene in _saveData. LoadData reads a scene's entry
 * back, or in edit mode the caller's scene list, and instantiates each prefab at its saved
 * transform. It then passes the stored properties to matching PropertyReceiver components.
 * GetComponentDatas is the shared step that turns a GameObject's receivers into ComponentData
 * entries.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Extension;
using UnityEngine;
namespace Brivenex.AC.Manager
{
    public class SceneSerializeManager
    {
        private static readonly log4net.ILog Log = LoggerManager.Instance.GetLog(typeof(SceneSerializeManager));
        /// <summary>
        /// Names of objects that are never saved; each object's name is lowercased and trimmed
        /// before the lookup, so an object named " Player(Clone) " matches "player(clone)".
        /// </summary>
        public static readonly List<string> FilterGameobject = new List<string>(){"firebaby", "firebaby(clone)", "player", "player(clone)", "astar", "light", "plane", "maincamera", "playercamera", "maincamera(clone)", "playercamera(clone)", "ui", "ui(clone)", "edge", "staticresource", "portalgate", "sceneinitial", "bulletmanager", "enemymanager", "bossManager", "masteraudio", "playlistcontroller", "ui root", "ui root(clone)", "ubhtimer", "ubhcoroutine", "ubhobjectpool", "objectpool", "bulletobjectpool", "timer", "enemymanager", "effectcamera", "effectcamera(clone)"};

        /// <summary>
        /// Static map from object name (without "(Clone)") to the Resources path of its prefab,
        /// shared by every instance and filled by the first constructor.
        /// </summary>
        private static Dictionary<string, string> _prefabPathDic;

        /// <summary>
        /// Guards the add-or-replace of a scene entry in _saveData at the end of
        /// SaveSceneObjectData.
        /// </summary>
        private readonly object _syncObj = new object();

        /// <summary>
        /// Per-scene snapshots written by SaveData and read by LoadData; the constructor keeps the
        /// caller's list by reference, so Reset and saves change that list too.
        /// </summary>
        public List<SceneData> _saveData
        {
            get; set;
        }

        public SceneSerializeManager(List<SceneData> saveData)
        {
            _saveData = saveData;
            // Only the first construction reads the config; the asset must hold a JSON object
            // whose "d" member maps names to string paths, the same "d" wrapper JsonDataModel
            // uses.
            if (_prefabPathDic == null)
            {
                var textAsset = Resources.Load<TextAsset>("Config/PrefabPath");
                var data = JObject.Parse(textAsset.text);
                var jToken = data["d"];
                _prefabPathDic = jToken.ToObject<Dictionary<string, string>>();
                Resources.UnloadAsset(textAsset);
            }
        }

        //重置该数据
        public void Reset()
        {
            // Drops every scene snapshot, so a later LoadData in play mode finds nothing and
            // instantiates no objects.
            _saveData.Clear();
        }

        ///<summary>
        ///保存data数据
        ///</summary>
        public void SaveData(List<SceneData> currentSceneData)
        {
            //保存该scene上所有的gameobject相关数据
            var gameObjects = UnityEngine.Object.FindObjectsOfType<GameObject>();
            // FindObjectsOfType returns only active objects, and the snapshot is stored under the
            // name of the level loaded when this is called.
            SaveSceneObjectData(Application.loadedLevelName, gameObjects, currentSceneData);
        }

        private void SaveSceneObjectData(string sceneName, GameObject[] gameobjects, List<SceneData> currentSceneData)
        {
            var goList = new List<GameobjectData>();
            //根据scene的名字循环每个物体，调用属性序列化将每个GameObject上面的属性值序列化成json格式
            foreach (var obj in gameobjects)
            {
                try
                {
                    if (obj == null || !obj.activeInHierarchy || FilterGameobject.Contains(obj.name.ToLower().Trim()))
                    {
                        continue;
                    }
                    // The scene must be listed in currentSceneData; if it is not, every object is
                    // skipped, and the scene still gets an empty object list below, wiping any
                    // earlier snapshot for it.
                    var levelData = currentSceneData.Find((a) =>
                    {
                        return a.SceneName.Equals(sceneName);
                    });
                    if (levelData == null)
                    {
                        continue;
                    }

                    // Only the exact-case "(Clone)" suffix is stripped for the prefab lookup, so
                    // "Crate(Clone)" looks up "Crate"; the stored Name keeps the suffix.
                    var objName = obj.name.Replace("(Clone)", string.Empty);
                    //获取该gameobject上的数据

                    List<ComponentData> componentDatas = GetComponentDatas(obj);
                    // Objects with no PropertyReceiver that reports properties are not saved, nor
                    // are objects whose name has no prefab path entry.
                    if (componentDatas.Count > 0)
                    {
                        var goData = new GameobjectData();
                        var gData = GetGameObjectData(objName);
                        if (gData == null)
                        {
                            continue;
                        }
                        goData.Name = obj.name;
                        goData.PrefabPath = gData.PrefabPath;
                        goData.Transform = new TransformData(obj.transform);
                        goData.ComponentDatas = componentDatas;
                        goList.Add(goData);
                    }
                }
                catch (Exception er)
                {
                    // A failure on one object is logged with its whole inner-exception chain and
                    // only that object is dropped; the loop goes on.
                    Exception expection = er;
                    while (expection != null)
                    {
                        LoggerEx.LogError(this, expection.Message);
                        LoggerEx.LogError(this, expection.StackTrace);
                        expection = expection.InnerException;
                    }
                }
            }
            var data = _saveData.Find((a) =>
            {
                return a.SceneName == sceneName;
            });
            // The whole object list is swapped in, so a save replaces a scene's snapshot rather
            // than merging into it.
            lock (_syncObj)
            {
                if (data == null)
                {
                    _saveData.Add(new SceneData()
                    {
                        SceneName = sceneName,
                        ObjList = goList,
                    });
                }
                else
                {
                    data.ObjList = goList;
                }
            }
        }

        public void LoadData(string levelName, List<SceneData> currentSceneData)
        {
            List<GameobjectData> objectDatas;
            SceneData sceneData = _saveData.Find((a) =>
            {
                return a.SceneName == levelName;
            });
            // Source order: a saved snapshot first, after calling SceneManager.ClearLevelData for
            // the level; then, only outside play mode, the caller's scene list. In play mode with
            // no snapshot nothing is loaded.
            if (sceneData != null && sceneData.ObjList != null)
            {
                objectDatas = sceneData.ObjList;
                SceneManager.Instance.ClearLevelData(levelName);
            }
            else if (!Application.isPlaying)
            {
                SceneData curSceneData = currentSceneData.Find((a) =>
                {
                    return a.SceneName == levelName;
                });
                if (curSceneData != null)
                {
                    objectDatas = curSceneData.ObjList;
                }
                else
                {
                    LoggerEx.LogWarningFormat(this, "Didn't had  this level {0}, Please check level name is correct and add it to build setting", levelName);
                    return;
                }
            }
            else
            {
                objectDatas = null;
            }
            //Load物体
            if (objectDatas != null && objectDatas.Count > 0)
            {
                foreach (GameobjectData data in objectDatas)
                {
                    //加载物体的prefab，主要是根据这个prefabAdress
                    GameObject prefab = Resources.Load<GameObject>(data.PrefabPath);

                    if (prefab == null)
                    {
                        continue;
                    }

                    //把prefab实例化，这样那些去除的子物体都恢复了
                    var go = UnityEngine.Object.Instantiate(prefab, data.Transform.Position, Quaternion.Euler(data.Transform.Rotation)) as GameObject;
                    if (go != null)
                    {
                        // Scale is set after Instantiate because that overload takes only position
                        // and rotation; rotation is rebuilt from the saved Euler angles.
                        go.transform.localScale = data.Transform.Scale;
                        if (data.ComponentDatas == null)
                        {
                            continue;
                        }
                        foreach (ComponentData cd in data.ComponentDatas)
                        {
                            // Components are looked up by the name saved from GetFullName; a name
                            // that resolves to no PropertyReceiver is ignored, leaving that
                            // component at its prefab values.
                            var pr = go.GetComponent(cd.ComponentName) as PropertyReceiver;
                            if (pr != null)
                            {
                                pr.LoadComponentData(cd.PropertyDatas);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a holder filled with only the prefab path, or null when the name has no entry,
        /// which makes SaveSceneObjectData skip the object.
        /// </summary>
        private GameobjectData GetGameObjectData(string name)
        {

            if (_prefabPathDic.ContainsKey(name))
            {
                return new GameobjectData() { PrefabPath = _prefabPathDic[name] };
            }
            return null;
        }

        /// <summary>
        /// Needs no instance; returns null for a null object, otherwise a list that may be empty.
        /// </summary>
        public static List<ComponentData> GetComponentDatas(GameObject gameobject)
        {
            if (gameobject == null)
            {
                LoggerEx.LogWarning((Log), "Someone gameobject is null, but serialize using this object");
                return null;
            }
            List<ComponentData> cdList = new List<ComponentData>();
            var propertyReceiver = gameobject.GetComponents<PropertyReceiver>();
            
            //遍历属性
            for (int j = 0; j < propertyReceiver.Length; j++)
            {
                try
                {
                    if (propertyReceiver[j] == null)
                    {
                        continue;
                    }
                    PropertySet propertyDataList = GetPropertyDataList(propertyReceiver[j]);
                    List<global::Brivenex.AC.Data.Property> list = propertyDataList.GetPropertyList();
                    // Receivers whose property set is empty add nothing, so an object with only
                    // such receivers yields an empty list and is not saved.
                    if (propertyDataList.GetCount() > 0)
                    {
                        cdList.Add(new ComponentData()
                        {
                            PropertyDatas = list,
                            ComponentName = propertyReceiver[j].GetFullName()
                        });
                    }
                }
                catch (NullReferenceException nullEr)
                {
                    // A null reference here is reported as a removed component; each failure is
                    // logged and the loop moves on to the next receiver.
                    LoggerEx.LogErrorFormat(Log, "ObjectName is {0} has null component, Maybe this component is delete", gameobject.name);
                    Exception expection = nullEr;
                    while (expection != null)
                    {
                        LoggerEx.LogError(Log, expection.Message);
                        LoggerEx.LogError(Log, expection.StackTrace);
                        expection = expection.InnerException;
                    }

                }
                catch (Exception er)
                {
                    if (propertyReceiver[j] == null)
                    {
                        LoggerEx.LogErrorFormat(Log, "ObjectName is {0} has null component, Maybe this component is delete", gameobject.name);
                    }
                    else
                    {
                        LoggerEx.LogErrorFormat(Log, "Get Component Data error ObjectName is {0}, ComponentName is {1}", gameobject.name, propertyReceiver[j].GetType().FullName);
                    }
                    Exception expection = er;
                    while (expection != null)
                    {
                        LoggerEx.LogError(Log, expection.Message);
                        LoggerEx.LogError(Log, expection.StackTrace);
                        expection = expection.InnerException;
                    }
                }
            }
            return cdList;
        }

        private static PropertySet GetPropertyDataList(PropertyReceiver com)
        {
            if (com == null)
            {
                return null;
            }
            return com.GetPropertySet();
        }
    }

}
