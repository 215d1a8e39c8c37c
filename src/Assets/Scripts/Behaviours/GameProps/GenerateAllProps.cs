/*
 * Fills a debug room with props on start. It walks a grid of row by list cells, numbering them
 * row-major, and spawns one prop per cell until the number of unlocked props is used up. Each
 * spawned prop is the result of GamePropsManager.GamePropsRank for the debug room, so the unlocked
 * list sets only how many props appear. bRandom switches only the grid spacing.
 */
using UnityEngine;
using Brivenex.AC.Prop;
using Brivenex.AC.Common;
using Brivenex.AC.Manager;
using Brivenex.AC.Map;
using Brivenex.AC.Controller;
using Brivenex.AC.Behaviour;

namespace Brivenex.AC.Behaviour.GameProps
{
   public class GenerateAllProps:MonoBehaviour {
        public bool bRandom=true;
        public int row=20;
        public int list=6;
        // Use this for initialization
        private void Start()
        {
            
            var props = GamePropsManager.Instance.GetAllUnlockedGamePropsDatas();
            var count = props.Count;
            for (int i = 0; i < row; i++)
            {
                for (int j = 0; j < list; j++)
                {
                    // Cells are numbered i * list + j. With 8 unlocked props and list 6, cells
                    // (0,0) to (0,5) and (1,0), (1,1) get props, and the rest stay empty.
                    int ID = i * list + j;
                    if (count > ID)
                    {
                        // Spacing is 5 by 5 when bRandom is true and 2.2 by 2.8 otherwise, both
                        // offset by (-15, -8); cell (1,2) lands at (-10, 2) or (-12.8, -2.4).
                        if (bRandom)
                            GameFactory.CreateGameProps(new Vector3((i) * 5.0f - 15, (j) * 5.0f - 8, 0),
                                                                      GamePropsManager.Instance.GamePropsRank(PropsMakePlaceType.DebugRoom));
                        else
                            GameFactory.CreateGameProps(new Vector3((i) * 2.2f - 15, (j) * 2.8f - 8, 0),
                                                                      GamePropsManager.Instance.GamePropsRank(PropsMakePlaceType.DebugRoom));
                    }
                }
            }

        }


	
	}
}
