/*
 * One-shot scene bootstrap: it loads scene data, waits a frame, saves through
 * AutoSerializeManager, rescans the A* graphs once queued updates have drained, then removes its
 * own GameObject a second later.
 */
using System.Collections;
using Brivenex.AC.Data;
using Brivenex.AC.Manager;
using UnityEngine;
using UnityEngine.Networking;

namespace Brivenex.AC
{
    public class SceneInitialize : MonoBehaviour
    {
        private IEnumerator Start()
        {
            SceneManager.Instance.LoadData();
            // Yielding an integer in Unity waits one frame, whatever its value.
            yield return 1;
            AutoSerializeManager.Instance.Save();
            var astar = FindObjectOfType<AstarPath>();
            if (astar != null)
            {
                while (astar.IsAnyGraphUpdatesQueued)
                {
                    yield return 1;
                }
                astar.Scan();
            }
            yield return new WaitForSeconds(1);
            Destroy(gameObject);
        }
    }
}
