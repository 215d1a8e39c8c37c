/*
 * Turns this spawner object into a game prop at its own position through
 * GameFactory.CreateGameProps, then usually destroys itself. The prop data is chosen by name, by
 * instance, by make place or by type, or is a fixed gold coin or bomb.
 */
using Brivenex.AC.Common;
using UnityEngine;
using Brivenex.AC.Manager;
using Brivenex.AC.Prop;
using Brivenex.AC.Helper;
namespace Brivenex.AC.Controller.Props
{
    public class GamePropsController : MonoBehaviour
    {

        public void GenerateAnyGameProp(string name,bool isNeedDestory=true)
        {
            // An unknown name spawns nothing, yet the object is still destroyed when isNeedDestory
            // is true.
            GamePropBase tempProp = GamePropsManager.Instance.GetPropsByName(name);
            if (tempProp != null)
            {
                GameFactory.CreateGameProps(gameObject.transform.position, tempProp);
            }
            if (isNeedDestory)
            {
                Destroy(gameObject);
            }
        }


        /// <summary>
        /// 根据道具实例直接化道具
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="isNeedDestory"></param>
        public void GenerateGameProp(GamePropBase prop, bool isNeedDestory = true)
        {
            // Unlike the by-name variant, there is no null check; the given instance goes straight
            // to the factory.
            GameFactory.CreateGameProps(gameObject.transform.position, prop);
            if (isNeedDestory)
            {
                Destroy(gameObject);
            }
        }

        public void GenerateUnlockedPropByPlace(PropsMakePlaceType propsMake, bool isNeedDestory = true)
        {
            // The prop comes from GamePropsManager's ranking for the given make place.
            GamePropBase props = GamePropsManager.Instance.GamePropsRank(propsMake);
            GameFactory.CreateGameProps(gameObject.transform.position, props);
            if (isNeedDestory)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// 以图生成固定类型的道具
        /// </summary>
        /// <param name="type"></param>
        public void InitialSpecificTypeGameProps(GamePropsType type)
        {
            GamePropBase prop = GamePropsManager.Instance.GetSpecificTypeProps(type);
            if (prop != null)
            {
                GameFactory.CreateGameProps(gameObject.transform.position, prop);
            }
            // Destroyed whether or not a prop of that type was found; this method has no flag to
            // keep the object.
            Destroy(gameObject);
        }
        /// <summary>
        /// 生成特定金币
        /// </summary>
        public void InitialSpecificGoldCoin()
        {
            // The coin data comes from the manager's zero-data getter with argument 1;
            // StoreController calls the same getter with 0.
            GameFactory.CreateGameProps(gameObject.transform.position, GamePropsManager.Instance.GetZeroGoldCoinData(1));

            Destroy(gameObject);
        }

        /// <summary>
        /// 生成特定炸弹
        /// </summary>
        public void InitialSpecificBomb()
        {
            // The bomb data uses the manager's zero-data getter with argument 1, the same argument
            // as the coin variant.
            GameFactory.CreateGameProps(gameObject.transform.position, GamePropsManager.Instance.GetZeroBombData(1));

            Destroy(gameObject);
        }
    }
}
