/*
 * Builds a catalogue of game props from a JSON config and from a fixed set of prefabs, then splits
 * it into locked and unlocked lists according to the lock manager. Props are handed out by place
 * type: each place pairs numbers with factories that pick an unlocked prop of a given worth or
 * create a special pickup. Special pickups such as gold and bombs are new objects built on each
 * call rather than taken from the catalogue. Props drawn through GamePropsRank or
 * GetSpecificTypeProps are marked Generated, and non-repeatable ones with positive worth leave the
 * unlocked list. The lists are shared by all callers through one static instance.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Data.Effect;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager.Other;
using Brivenex.AC.Prop;
using UnityEngine;

namespace Brivenex.AC.Manager
{
    /// <summary>
    /// Holds the catalogue, the locked and unlocked views of it and the per-place generation tables
    /// in a single instance.
    /// </summary>
    public class GamePropsManager
    {
        /// <summary>
        /// Full catalogue: config entries come first, followed by data read from prefabs; lookups
        /// by name search all of it, locked or not.
        /// </summary>
        private List<GamePropBase> _gamePropsDatas;
        /// <summary>
        /// Rebuilt by UpdatelockProps; UnlockProp changes flags on its entries but does not move
        /// them out.
        /// </summary>
        private readonly List<GamePropBase> _propLockedList = new List<GamePropBase>();
        /// <summary>
        /// Pool that random generation draws from; entries are removed as non-repeatable props are
        /// handed out.
        /// </summary>
        private readonly List<GamePropBase> _propUnlockedList = new List<GamePropBase>();
        /// <summary>
        /// Per place type, the list of number and factory pairs given to RandomHelper.Choose.
        /// </summary>
        private Dictionary<PropsMakePlaceType, List<KeyValuePair<float, Func<GamePropBase>>>> _propsRankCache;
        public PropsLockManager propLock = new PropsLockManager();

        private GamePropsManager()
        {
            // The config is read from a Resources TextAsset, parsed, and unloaded again at the end
            // of the constructor.
            var textAsset = Resources.Load<TextAsset>("Config/GamePropsConfiguration");
            var mJsonData = JObject.Parse(textAsset.text);
            // Prop entries sit under the "d" key of the root object.
            var mDataAll = mJsonData["d"];
            var datas = mDataAll.ToObject<List<GamePropsData>>();
            if (_gamePropsDatas == null)
            {
                _gamePropsDatas = new List<GamePropBase>();
            }
            foreach (var data in datas)
            {
                _gamePropsDatas.Add(data);
            }
            var path = "Prefabs/Props/NewProp/";
            var props = new List<string>()
            {
                "PanRuoGameProps",
                "GamePropTornado",
                "GamePropFalao",
                "GamePropMitochondria",
                "LittleBlueUmbrella",
                "ShengGuang",
                "ZhanTieJian",
                "BaGua",
                "LianDao",
                "PengHu",
                "DoubleGun",
                "ShuQian",
                "ZhuaTao",
                "Tail",
                "WangShengJie",
                "Tooth",
                "GaiYinZhiXue",
                "Cloak",
                "StrongShield",
                "DaoDeJing",
                "Babel_Tour_Keychain",
                "FireBabyProp",
                "Sands_of_Time",
                "Chaos_Arrow",
                "Babel_Special_Turkey",
                "Moster_Corner",
                "ChongCao",
                "Boxer",
                "Blademaster",
                "Cupid_Arrow",
                "BabelMask",
                "NengLeMask",
                "WhiteSheep",
                "Lion",
                "Virgin",
                "Mask_of_Lich_King",
                "TigerMachine",
                "BigSlowTime",
                "ChrismasTree",
                "Skateboard",
                "Brain",
                "Portrait_lina",
                "FinalKey",
                "HunyuanUmbrella",
                "LionZhua",
                "Mink",
                "YuPipa",
                "Sword",
                "Heart",
                "BaZhuaFish",
                "GodMode",
                "JianNang",
                "Avalong",
                "Fire",
                "Shanhaijing",
                "Shihua",
                "Kylin",
                "BlackArmor",
                "Fish",
                "Mask_of_Nougaku"
            };
            // Names with no prefab in the folder, or whose prefab lacks a GameProp component, are
            // skipped without any message.
            foreach (var propName in props)
            {
                var request = Resources.Load(path + propName);
                var gameObject = request as GameObject;
                if (gameObject != null)
                {
                    var prop = gameObject.GetComponent<GameProp>();
                    if (prop != null)
                    {
                        _gamePropsDatas.Add(prop.GetData());
                    }
                }
            }
            // Runs after both sources are loaded so that prefab props are sorted into the locked
            // and unlocked lists too.
            UpdatelockProps();
            _propsRankCache = new Dictionary<PropsMakePlaceType, List<KeyValuePair<float, Func<GamePropBase>>>>();
			// The parsed data is already held as objects, so the text asset is no longer needed.
			Resources.UnloadAsset(textAsset);
        }

        #region 单例

        /// <summary>
        /// Created by the static initializer, so the config and prefabs load the first time the
        /// type is used.
        /// </summary>
        private static GamePropsManager _instance = new GamePropsManager();

        /// <summary>
        /// Returns the live list itself, so a caller that changes it changes the generation pool.
        /// </summary>
        public List<GamePropBase> GetAllUnlockedGamePropsDatas()
        {
            return _propUnlockedList;
        }

        public static GamePropsManager Instance
        {
            get { return _instance; }
        }

        #endregion

        /// <summary>
        /// Can be called again at any time; both views are cleared first so entries are not
        /// duplicated.
        /// </summary>
        public void UpdatelockProps()
        {
            _propLockedList.Clear();
            _propUnlockedList.Clear();
            for (var i = 0; i < _gamePropsDatas.Count; i++)
            {
                var gameProp = _gamePropsDatas[i];
                propLock.ChangePropLock(gameProp);
            }

            // Sorting happens in a second pass, after the lock manager has set every Locked flag.
            // A prop that is unlocked but already Generated goes into neither list, so handed-out
            // props stay out of the pool after a rebuild.
            for (var i = 0; i < _gamePropsDatas.Count; i++)
            {
                var gameProp = _gamePropsDatas[i];
                if (gameProp.Locked)
                {
                    _propLockedList.Add(gameProp);
                }
                else if (!gameProp.Generated)
                {
                    _propUnlockedList.Add(gameProp);
                }
            }
        }

        /// <summary>
        /// 根据level获取相应的物品
        /// </summary>
        private GamePropBase GetPropsData(int level)
        {
            // Level 0 or below ends the search: an error is logged and null is returned.
            if (level <= 0)
            {
                Debug.LogError(" GetPropsData,  level <=0 ");
                return null;
            }
            List<GamePropBase> list = new List<GamePropBase>();
            for (var i = 0; i < _propUnlockedList.Count; i++)
            {
                var gameProp = _propUnlockedList[i];
                if (gameProp.Worth == level)
                {
                    list.Add(gameProp);
                }
            }
            // Falls back to the next lower worth when nothing of this worth is left. For example,
            // if no worth 3 prop remains it tries 2, then 1, and at 0 it logs an error and returns
            // null.
            if (list.Count == 0)
            {
                return GetPropsData(level - 1);
            }
            // UnityEngine.Random.Range with int arguments excludes the upper bound, so any index
            // in the list can be drawn.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        /// <summary>
        /// Picks a prop for the given place by handing the place's factory list to
        /// RandomHelper.Choose, then records the pick so it is not handed out again.
        /// </summary>
        public GamePropBase GamePropsRank(PropsMakePlaceType propsMakePlaceEum)
        {
            List<KeyValuePair<float, Func<GamePropBase>>> func;
            // A list already cached for this place is fetched, and the switch below then adds
            // entries to it.
            if (_propsRankCache.ContainsKey(propsMakePlaceEum))
            {
                func = _propsRankCache[propsMakePlaceEum];
            }
            else
            {
                func = new List<KeyValuePair<float, Func<GamePropBase>>>(5);
            }
            // Each case pairs a number with a factory. GoldTreasure's numbers sum to 20 and those
            // of the other places sum to 100.
            switch (propsMakePlaceEum)
            {
                case PropsMakePlaceType.GoldTreasure:
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(10, () =>
                    {
                        return GetPropsData(1);
                    }));
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(5, () =>
                    {
                        return GetPropsData(2);
                    }));
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(2.5f, () =>
                    {
                        return GetPropsData(3);
                    }));
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(1.25f, () =>
                    {
                        return GetPropsData(4);
                    }));
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(1.25f, () =>
                    {
                        return GetPropsData(5);
                    }));
                    break;
                case PropsMakePlaceType.SilverTreasure:
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(50, () =>
                    {
                        return GetZeroRankGamePropsData();
                    }));
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(40, () =>
                    {
                        return GetSpecialPropsData(SpecialGamePropsType.Gold);
                    }));
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(10, () =>
                    {
                        return GetSpecialPropsData(SpecialGamePropsType.Bomb);
                    }));
                    break;
                case PropsMakePlaceType.CuTreasure:
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(40, () =>
                    {
                        return GetZeroRankGamePropsData();
                    }));
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(50, () =>
                    {
                        return GetSpecialPropsData(SpecialGamePropsType.BombExplosion);
                    }));
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(10, () =>
                    {
                        return GetSpecialPropsData(SpecialGamePropsType.Gold);
                    }));
                    break;
                case PropsMakePlaceType.Shop:
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(32.5f, () =>
                    {
                        return GetSpecialPropsData(SpecialGamePropsType.Bomb);
                    }));
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(30, () =>
                    {
                        return GetPropsData(1);
                    }));
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(25, () =>
                    {
                        return GetPropsData(2);
                    }));
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(12.5f, () =>
                    {
                        return GetPropsData(3);
                    }));
                    break;
                case PropsMakePlaceType.PropsRoom:
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(40, () =>
                    {
                        return GetPropsData(1);
                    }));
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(30, () =>
                    {
                        return GetPropsData(2);
                    }));
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(30, () =>
                    {
                        return GetPropsData(3);
                    }));
                    break;
                case PropsMakePlaceType.DebugRoom:
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(20, () =>
                    {
                        return GetPropsData(1);
                    }));
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(20, () =>
                    {
                        return GetPropsData(2);
                    }));
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(20, () =>
                    {
                        return GetPropsData(3);
                    }));
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(20, () =>
                    {
                        return GetPropsData(4);
                    }));
                    func.Add(new KeyValuePair<float, Func<GamePropBase>>(20, () =>
                    {
                        return GetPropsData(5);
                    }));
                    break;
                default:
                    // A place type not listed above throws before anything is cached or chosen.
                    throw new ArgumentOutOfRangeException("propsMakePlaceEum");
            }
            // The first call for a place stores its list in the cache.
            if (!_propsRankCache.ContainsKey(propsMakePlaceEum))
            {
                _propsRankCache.Add(propsMakePlaceEum, func);
            }
            GamePropBase gameProp = RandomHelper.Choose(func);
            // A factory can return null when GetPropsData runs out of unlocked props at every
            // level it tries.
            if (gameProp != null)
            {
                gameProp.Generated = true;
                // Special pickups have Worth 0, so they are never removed here. Repeatable props
                // also stay, and can be drawn again.
                if (!gameProp.Repeat && gameProp.Worth > 0)
                {
                    _propUnlockedList.Remove(gameProp);
                }
            }
            return gameProp;
        }

        public GamePropBase GetSpecificTypeProps(GamePropsType type)
        {
            // Type is stored as an int, so the enum is cast before comparing.
            var props = _propUnlockedList.FindAll(a => a.Type == (int)type);
            if (props.Count == 0)
            {
                return null;
            }
            var prop = props[RandomHelper.Next(0, props.Count)];
            prop.Generated = true;
            // Uses the same removal rule as GamePropsRank, so a prop picked here is not offered
            // again unless it repeats.
            if (!prop.Repeat && prop.Worth > 0)
            {
                _propUnlockedList.Remove(prop);
            }
            return prop;
        }

        public GamePropBase GetPropsByName(string name)
        {
            // Returns null when no prop has that name.
            return _gamePropsDatas.Find(a => a.Name.Equals(name));
        }

        public GamePropBase GetZeroRankGamePropsData(int value = 0)
        {
            // An even current second gives enum value 1 and an odd second gives 2, so the result
            // depends on the wall clock rather than on a random number.
            var typeIndex = (SpecialGamePropsType)(DateTime.Now.Second % 2 == 0 ? 1 : 2);
            return GetSpecialPropsData(typeIndex, value);
        }

        public GamePropBase GetZeroGoldCoinData(int value = 0)
        {
            var typeIndex = SpecialGamePropsType.Gold;
            return GetSpecialPropsData(typeIndex, value);
        }

        public GamePropBase GetZeroBombData(int value = 0)
        {
            var typeIndex = SpecialGamePropsType.Bomb;
            return GetSpecialPropsData(typeIndex, value);
        }

        /// <summary>
        /// Builds a new prop each call with Type 4 and Worth 0, which GamePropsRank never removes
        /// from any list.
        /// </summary>
        public GamePropBase GetSpecialPropsData(SpecialGamePropsType type, int value = 0)
        {
            var gamePropsData = new GamePropsData()
            {
                Type = 4, Worth = 0, SpecialEffectData = new SpecialEffectData()
                {
                    Type = (int)type
                }
            };
            switch (type)
            {
                case SpecialGamePropsType.Gold:
                    gamePropsData.Name = "金币";
                    gamePropsData.TextureId = "Gold";
                    // A value of 0 means 1 gold. With double gold on, a value of 3 becomes 6 and
                    // the texture becomes "Gold_Double".
                    gamePropsData.SpecialEffectData.Value = value == 0 ? 1 : value;
                    if (!DoublePropsManager.Instance.IsDoubleGold) break;
                    gamePropsData.TextureId += "_Double";
                    gamePropsData.SpecialEffectData.Value *= 2;
                    break;
                case SpecialGamePropsType.Bomb:
                    gamePropsData.Name = "炸弹";
                    gamePropsData.TextureId = "Bomb";
                    // The value argument is ignored for bombs: the amount is 1, or 2 when double
                    // bombs are on.
                    gamePropsData.SpecialEffectData.Value = 1;
                    if (!DoublePropsManager.Instance.IsDoubleBomb) break;
                    gamePropsData.TextureId += "_Double";
                    gamePropsData.SpecialEffectData.Value *= 2;
                    break;
                case SpecialGamePropsType.BombExplosion:
                    // Only the name is set here; the texture and effect value stay at their
                    // defaults.
                    gamePropsData.Name = "危险炸弹";
                    break;
                default:
                    // Any other special type throws.
                    throw new ArgumentOutOfRangeException();
            }

            return gamePropsData;
        }


        /// <summary>
        /// Returns iTotal distinct unlocked props, or null if the pool is smaller than iTotal.
        /// These props are not marked Generated and stay in the pool.
        /// </summary>
        public List<GamePropBase> GetRandomProp(int iTotal)
        {
            if (iTotal > _propUnlockedList.Count)
            {
                return null;
            }
            var ret = new List<GamePropBase>();
            for (var i = 0; i < iTotal; i++)
            {
                GamePropBase gameProp = _propUnlockedList[RandomHelper.Next(0, _propUnlockedList.Count)];
                if (!ret.Contains(gameProp))
                {
                    ret.Add(gameProp);
                }
                else
                {
                    // A duplicate draw does not count. With iTotal equal to the pool size, drawing
                    // goes on until every prop has been picked.
                    i--;
                }
            }
            return ret;
        }

        /// <summary>
        /// Draws one unlocked prop without marking it Generated or removing it from the pool.
        /// </summary>
        public GamePropBase GetRandomProp()
        {
            return _propUnlockedList[RandomHelper.Next(0, _propUnlockedList.Count)];
        }

        /// <summary>
        /// Saving lock state is left entirely to the lock manager.
        /// </summary>
        public void WritePropLockJson()
        {
            propLock.WritePropLockJson();
        }

        public void UnlockProp(string name)
        {
            // Only the first matching entry that is still locked is changed. The locked and
            // unlocked lists are not rebuilt, so the prop joins the pool only after
            // UpdatelockProps runs.
            for (var i = 0; i < _propLockedList.Count; i++)
            {
                if (_propLockedList[i].Name.Equals(name) && _propLockedList[i].Locked)
                {
                    _propLockedList[i].Locked = false;
                    break;
                }
            }
            // The lock manager is told about the name even when no locked entry matched.
            propLock.UnlockProp(name);
        }
    }
}
