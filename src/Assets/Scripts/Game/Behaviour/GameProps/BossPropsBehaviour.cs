/*
 * Drops one random unlocked game prop at this object's position when it starts. It builds a fixed
 * exclusion list, then removes from that list any names in _propNameList so those props can spawn
 * again. Next it keeps only the manager's unlocked props whose names are not excluded, picks one
 * at random and creates it. It marks the chosen prop as Generated. A chosen prop that is not
 * Repeat and has positive Worth is removed from the list the manager returned.
 */
using System.Collections.Generic;
using Brivenex.AC.Manager;
using Brivenex.AC.Prop;
using UnityEngine;

namespace Brivenex.AC.Behaviour.GameProps
{
	public class BossPropsBehaviour : MonoBehaviour
	{
		private List<string> _excludePropList = new List<string>();

		/// <summary>
		/// Names listed here are taken out of the exclusion list, which lets this boss drop them.
		/// </summary>
		public List<string> _propNameList;

		void Start()
        {
            //NOTE:道具生成的时候需要剔除的道具
            _excludePropList.Add("1082");
            // The exclusion names are compared to GamePropBase.Name as exact strings.
            _excludePropList.Add("1084");
            _excludePropList.Add("1086");
            _excludePropList.Add("1088");
            _excludePropList.Add("1090");
            _excludePropList.Add("1092");
            _excludePropList.Add("1138");
            _excludePropList.Add("1174");
			_excludePropList.Add("1170");
			_excludePropList.Add("1168");
			_excludePropList.Add("1166");
			_excludePropList.Add("1164");
			_excludePropList.Add("1162");
			_excludePropList.Add("1152");
			_excludePropList.Add("1150");
			_excludePropList.Add("1186");
			_excludePropList.Add("1188");
			_excludePropList.Add("1190");
			_excludePropList.Add("1192");
			_excludePropList.Add("1094");

            if (_propNameList != null)
            {
                foreach (string s in _propNameList)
                {
                    if(_excludePropList.Contains(s))
                    {
                        // Contains is checked first, so names that are not in the exclusion list
                        // are simply ignored.
                        _excludePropList.Remove(s);
                    }
                }
            }
            List<GamePropBase> list = GamePropsManager.Instance.GetAllUnlockedGamePropsDatas();
            List<GamePropBase> resultList = new List<GamePropBase>() ;
            for (int i = 0; i < list.Count; i++)
            {
                var item = list[i];
                bool isAdded2GenerateProps = IsAdd2GenerateProps(item.Name);
                if (isAdded2GenerateProps)
                {
                    resultList.Add(item);
                }
            }
            // If every unlocked prop is excluded, or none are unlocked, nothing is spawned.
            if (resultList.Count <= 0)
                return;
            // The integer upper bound is exclusive. With three candidates the index is 0, 1 or 2,
            // each equally likely.
            int propItem = Random.Range(0, resultList.Count);
            GameFactory.CreateGameProps(gameObject.transform.position, resultList[propItem]);
            resultList[propItem].Generated = true;
            if(!resultList[propItem].Repeat && resultList[propItem].Worth > 0)
			{
				list.Remove(resultList[propItem]);
			}
        }

        /// <summary>
        /// 是否添加到道具随机生成的集合中
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private bool IsAdd2GenerateProps(string name)
        {
            bool result = true;
            // A linear scan: any exact match makes the name ineligible.
            foreach (string s in _excludePropList)
            {
                if (s == name)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }
	}
}
