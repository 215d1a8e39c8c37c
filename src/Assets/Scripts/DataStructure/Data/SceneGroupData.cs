/*
 * Describes groups of scenes and the object data in each scene. None of the lists is created by a
 * constructor, so each stays null until set.
 */
using System;
using System.Collections.Generic;
using Brivenex.AC.Common;

namespace Brivenex.AC.Data
{
    [Serializable]
    public class GroupData
    {
        public GroupData()
        {
        }

        public int GroupSize { get; set; }

        public int Group { get; set; }


        public List<SceneData> SceneData { get; set; }
    }

    [Serializable]
    public class SceneData
    {
        public SceneData()
        {
        }

        public string SceneName { get; set; }

        public List<GameobjectData> ObjList { get; set; }
    }
}
