/*
 * Runs a paid coin lottery: each successful use takes one unit of the player's money and drops
 * zero to five gold coin props near the player. CanDo blocks use with a message when the player
 * has no money. Do charges the player and makes the draw, and serDo replays Do after the base
 * bookkeeping. The draw compares one roll against running sums of the public weight fields,
 * checked from the largest payout down to the smallest.
 */
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Manager;
using UnityEngine;
namespace Brivenex.AC.Prop
{

    [System.Serializable]
    public class TiggerMachineData : GamePropActive
    {
        /// <summary>
        /// The weights share the 100 values that Random.Range(0, 100) can return; with these
        /// defaults, rolls 48 to 99 (52 values) drop nothing.
        /// </summary>
        public int emptyRanNum = 52;
        public int oneRanNum = 25;
        public int twoRanNum = 13;
        public int threeRanNum = 6;
        public int fourRanNum = 3;
        public int fiveRanNum = 1;
        public override bool Do()
        {
            bool isDo = base.Do();
            if (isDo)
            {
                Behaviour.Player.PlayerEquipPropsBehaviour player = Object.FindObjectOfType<Behaviour.Player.PlayerEquipPropsBehaviour>();
                // This returns false even though base.Do already succeeded, so a missing player or
                // an empty purse gives no charge and no coins.
                if (player == null || player.Money <= 0) return false;
                player.Money--;
                // The same coin data object is passed to every spawn below.
                var tPropgold = Manager.GamePropsManager.Instance.GetZeroGoldCoinData(0);

                // Integer Random.Range excludes the upper bound, so the roll is 0 to 99. With the
                // default weights, below 1 gives five coins, below 4 gives four, below 10 three,
                // below 23 two and below 48 one.
                int num = Random.Range(0, 100);
                if (num < fiveRanNum)
                {
                    for (int i = 0; i < 5;++i)
                    {
                        // x lands within 2 units of the player, and after the shift on the next
                        // line y lands 0 to 4 units below the player.
                        Vector3 _create_pos = player.gameObject.transform.position + new Vector3(Random.Range(-2.0f, 2.0f), Random.Range(-2.0f, 2.0f));
                        _create_pos.y -= 2f;
                        GameFactory.CreateGameProps(_create_pos, tPropgold);
                    }
                }
                else if (num < fourRanNum + fiveRanNum)
                {
                    for (int i = 0; i < 4; ++i)
                    {
                        Vector3 _create_pos = player.gameObject.transform.position + new Vector3(Random.Range(-2.0f, 2.0f), Random.Range(-2.0f, 2.0f));
                        _create_pos.y -= 2f;
                        GameFactory.CreateGameProps(_create_pos, tPropgold);
                    }
                }
                else if (num < threeRanNum + fourRanNum + fiveRanNum)
                {
                    for (int i = 0; i < 3; ++i)
                    {
                        Vector3 _create_pos = player.gameObject.transform.position + new Vector3(Random.Range(-2.0f, 2.0f), Random.Range(-2.0f, 2.0f));
                        _create_pos.y -= 2f;
                        GameFactory.CreateGameProps(_create_pos, tPropgold);
                    }
                }
                else if (num < twoRanNum + threeRanNum + fourRanNum + fiveRanNum)
                {
                    for (int i = 0; i < 2; ++i)
                    {
                        Vector3 _create_pos = player.gameObject.transform.position + new Vector3(Random.Range(-2.0f, 2.0f), Random.Range(-2.0f, 2.0f));
                        _create_pos.y -= 2f;
                        GameFactory.CreateGameProps(_create_pos, tPropgold);
                    }
                }
                else if (num < oneRanNum + twoRanNum + threeRanNum + fourRanNum + fiveRanNum)
                {
                    Vector3 _create_pos = player.gameObject.transform.position + new Vector3(Random.Range(-2.0f, 2.0f), Random.Range(-2.0f, 2.0f));
                    _create_pos.y -= 2f;
                    GameFactory.CreateGameProps(_create_pos, tPropgold);
                }
            }

            return isDo;
        }

        public override void Undo()
        {

        }

        public override bool CanDo()
        {
            Behaviour.Player.PlayerEquipPropsBehaviour player = Object.FindObjectOfType<Behaviour.Player.PlayerEquipPropsBehaviour>();
            // Blocks only when a player is found with no money; with no player it returns true,
            // and Do then returns false.
            if (player != null && player.Money <= 0)
            {
                UI.UIMessageBox.Instance.MessageBox(LoadLanguage.Instance.GetString("1516"));  //没钱拉
                return false;
            }

            return true;
        }
        public override void serDo()
        {
            base.serDo();
            Do();
        }
    }

}
