/*
 * On Start, this object hands itself to two respawn managers; XiaoQiangRespawnMng stores its
 * current position.
 */
using UnityEngine;
using Brivenex.AC.Manager;

namespace Brivenex.AC.Prop
{
    public class XiaoQiangRespawn : MonoBehaviour
    {
        private void Start()
        {
            XiaoQiangRespawnMng.Instance.AddRespawner(this);
            SpiderRespawnMng.Instance.AddRespawner(this);
        }
    }
}
