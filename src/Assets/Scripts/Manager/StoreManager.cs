/*
 * Deals shop props through a singleton that is built when the type initializes. When its stack is
 * empty, GetStoreGameProps pushes a batch of 15 props from GamePropsManager's Shop ranking and
 * then pops one per call. While a batch is filled, MakePropsData rerolls any prop equal to one
 * already waiting, so each batch holds distinct props.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Extension;
using Brivenex.AC.Prop;
using System.Collections.Generic;

namespace Brivenex.AC.Manager
{
    public class StoreManager
    {
        private const int StoreManagerCache = 15;

        private readonly Stack<GamePropBase> _storeGameProps;

        private static StoreManager _instance = new StoreManager();

        public static StoreManager Instance
        {
            get { return _instance; }
        }

        private StoreManager()
        {
            _storeGameProps = new Stack<GamePropBase>(StoreManagerCache);
        }



        public GamePropBase GetStoreGameProps()
        {
            // The stack is refilled only when empty, so calls 1 to 15 drain one batch and call 16
            // builds the next.
            if (_storeGameProps.Count <= 0)
            {
                for (int i = 0; i < StoreManagerCache; i++)
                {
                    _storeGameProps.Push(MakePropsData());
                }
            }

            return _storeGameProps.Pop();
        }


        private GamePropBase MakePropsData()
        {
            GamePropBase gamePropBase =
                GamePropsManager.Instance.GamePropsRank(PropsMakePlaceType.Shop);

            // Contains sees only props still in the stack, so a prop popped earlier can appear in
            // a later batch.
            if (_storeGameProps.Contains(gamePropBase))
            {
                //防止 ‘购买后在打开购买’又出现相同的奖励
                return MakePropsData();
            }

            return gamePropBase;
        }
    }
}
