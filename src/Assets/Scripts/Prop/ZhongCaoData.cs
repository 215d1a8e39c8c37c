/*
 * Passive prop whose effect keeps friendly cockroaches with the player across scene loads. A
 * successful Do hooks AddXiaoQiang onto the scene manager's level-loaded event and records the
 * pick, and Undo unhooks it; serDo first respawns as many cockroaches as the player's stored count
 * says and then calls Do. Each later scene load moves the existing cockroaches to respawn points
 * and tops the group up by one, up to MaxNum.
 */
using System;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using UnityEngine;


namespace Brivenex.AC.Prop
{
    [Serializable]
    public class ZhongCaoData : GamePropPassive
    {
        // 蟑螂最大数
        [SerializeField]
        private int MaxNum = 3;

        public override bool Do()
        {
            bool ret = base.Do();
            if (ret)
            {
                // Each successful Do adds one more subscription, and each Undo removes one.
                SceneManager.Instance.OnSceneLevelLoaded += AddXiaoQiang;
                GameInfo.Instance.PickChongCao();    
            }
            return ret;
        }

        public override void Undo()
        {
            SceneManager.Instance.OnSceneLevelLoaded -= AddXiaoQiang;
        }

        public override void serDo()
        {
            base.serDo();
            // 执行后续操作
            var player = UnityEngine.Object.FindObjectOfType<PlayerController>();
            if (player != null)
            {
                for (var i = 0; i < player.XiaoQiangCurrentNum; i++)
                {
                    Vector3 position = XiaoQiangRespawnMng.Instance.GetRespawnPos();
                    player.StartCoroutine(Foundation.BaseLoader.Instance.Load("FriendlyCockroach", position));
                }
            }
            this.Do();
        }

        private void AddXiaoQiang(object sender, System.EventArgs e) //每次加载场景执行道具效果
        {
            PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();
            if (player == null)
            {
                return;
            }
            FriendlyXiaoQiangAiCharController[] hussyXiaoQiangAiChar =
                UnityEngine.Object.FindObjectsOfType<FriendlyXiaoQiangAiCharController>();
            int count = hussyXiaoQiangAiChar.Length;
            for (int i = 0; i < count; ++i)
            {
                hussyXiaoQiangAiChar[i].gameObject.transform.position = XiaoQiangRespawnMng.Instance.GetRespawnPos();
            }
            // At most one cockroach is added per load: with MaxNum 3, 0 existing gives a spawn and
            // a count of 1, 2 gives a spawn and a count of 3, and 3 or more spawns nothing and
            // stores 3.
            if (count < MaxNum)
            {
                Vector3 position = XiaoQiangRespawnMng.Instance.GetRespawnPos();
                player.StartCoroutine(Foundation.BaseLoader.Instance.Load("FriendlyCockroach", position));
                player.XiaoQiangCurrentNum = count + 1;
            }
            else
            {
                player.XiaoQiangCurrentNum = MaxNum;
            }
        }
    }
}
