/*
 * A singleton queue of respawn positions, recorded from XiaoQiangRespawn objects and handed out
 * first in, first out. The private constructor runs once, when the static instance is created. It
 * hooks Reset to SceneManager's OnPreviewSceneLoad, so the queue is emptied before another scene
 * loads.
 */
using System.Collections.Generic;
using UnityEngine;
using Brivenex.AC.Manager;

namespace Brivenex.AC.Prop
{
    public class XiaoQiangRespawnMng
    {
        private List<Vector3> _respawnList = new List<Vector3>();
        private XiaoQiangRespawnMng()
        {
            SceneManager.Instance.OnPreviewSceneLoad += Reset;

        }
        private static readonly XiaoQiangRespawnMng _instance = new XiaoQiangRespawnMng();
        public static XiaoQiangRespawnMng Instance
        {
            get
            {
                return _instance;
            }
        }

        private void Reset(object sender, System.EventArgs e)
        {
            Clear();
        }

        public void Clear()
        {
            _respawnList.Clear();
        }

        public void AddRespawner(XiaoQiangRespawn respawn)
        {
            // Vector3 is a struct, so the position is copied at registration, and moving the
            // object later does not change the stored entry.
            _respawnList.Add(respawn.transform.position);
        }

        public Vector3 GetRespawnPos()
        {
            // Vector3.zero is returned when the queue is empty.
            Vector3 pos = Vector3.zero;
            if (_respawnList != null &&
                _respawnList.Count > 0)
            {
                Vector3 result = _respawnList[0];
                pos = result;
                // Remove drops the first equal entry, which is index 0, so each registered
                // position is handed out once.
                _respawnList.Remove(result);
            }

            return pos;
        }

    }
}
