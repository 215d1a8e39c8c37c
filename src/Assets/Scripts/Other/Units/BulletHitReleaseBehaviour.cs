/*
 * Returns its own object to BulletObjectPool ReleaseTime seconds after each enable, so every reuse
 * from the pool gets a fresh countdown; the default is one second.
 */
using UnityEngine;
using System.Collections;
using Brivenex.AC.Helper;
using Brivenex.AC.Common;

namespace Brivenex.AC.Other.Units
{
    public class BulletHitReleaseBehaviour : MonoBehaviour
    {
        public float ReleaseTime = 1.0f;
        void OnEnable()
        {
            StartCoroutine(ReleaseHit());
        }

        IEnumerator ReleaseHit()
        {
            yield return StartCoroutine(UtilHelper.WaitForSeconds(ReleaseTime));
            SingletonMonoBehaviour<BulletObjectPool>.Instance.ReleaseGameObject(this.gameObject, false);
        }
    }
}
