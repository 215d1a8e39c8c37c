/*
 * Defines the root save-data model: scene-group progress and player data. Every constructor
 * creates its nested objects and lists, so a new AllData has no null members below it.
 */
using System;
using System.Collections.Generic;

namespace Brivenex.AC.Data
{
    [Serializable]
    public class AllData
    {
        public AllData()
        {
            // Both members are created here so that code reading a new save does not have to check
            // for null.
            SceneGroupData = new SceneGroupData();
            PlayerData = new GameobjectData();
        }

        public SceneGroupData SceneGroupData
        {
            get; set;
        }

        public GameobjectData PlayerData
        {
            get;set;
        }
    }

    [Serializable]
    public class SceneGroupData
    {
        public SceneGroupData()
        {
            PlayedGroup = new List<int>();
            CurrentGroupData = new Group();
            // The int keys are compared with the project's ValueTypeEquipComparer rather than the
            // default comparer.
            _sceneDic = new Dictionary<int, List<SceneData>>(new Common.ValueTypeEquipComparer<int>());
        }

        public List<int> PlayedGroup
        {
            get;set;
        }

        public Group CurrentGroupData
        {
            get;set;
        }

        public Dictionary<int, List<SceneData>> _sceneDic
        {
            get;set;
        }
    }

    [Serializable]
    public class Group
    {
        public Group()
        {
            // A new group starts with an empty scene list, not null.
            CurGroupSceneData = new List<SceneData>();
        }

        public string curLevel
        {
            get;set;
        }

        public int curGroup
        {
            get; set;
        }

        public List<SceneData> CurGroupSceneData
        {
            get; set;
        }
    }
}
