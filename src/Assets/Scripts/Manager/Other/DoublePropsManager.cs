/*
 * Keeps five bool prop flags on one lazily created instance reached through Instance; Clear drops
 * that instance, so the next Instance read builds a fresh one with every flag false.
 */
namespace Brivenex.AC.Manager.Other
{
    /// <summary>
    /// 双倍金币、炸弹、钥匙和魂的道具状态，重新开始游戏时清除
    /// </summary>
    public class DoublePropsManager : OtherManagerBase
    {
        private static DoublePropsManager _instance;

        public static DoublePropsManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DoublePropsManager();
                }
                return _instance;
            }
        }

        public bool IsDoubleGold { get; set; }

        public bool IsDoubleBomb { get; set; }

        public bool IsDoubleKey { get; set; }

        public bool IsBlueSoul { get; set; }

        public bool IsRedSoul { get; set; }

        protected override void Clear()
        {
            _instance = null;
        }
    }
}
