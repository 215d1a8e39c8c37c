/*
 * Destroys its own game object one frame after Start.
 */
using System.Collections;
using UnityEngine;

namespace Brivenex.AC
{
    public class PortalGateDestoryBehaviour : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {
            StartCoroutine(WaitForDestoryPortalGateCoroutine());
        }

        private IEnumerator WaitForDestoryPortalGateCoroutine()
        {
            // Yielding a plain value such as the integer 1 just waits one frame.
            yield return 1;
            Destroy(gameObject);
        }
    }
}
