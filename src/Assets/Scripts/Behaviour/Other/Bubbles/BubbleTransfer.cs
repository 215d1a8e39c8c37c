/*
 * Teleports this object every TranferTime seconds to a random point: x within ±LimitDistanceX, y
 * between -LimitDistanceY and -3. After each jump it spawns BubblePrefab just in front, rotated
 * -90° about x and parented to this object. Each bubble is destroyed after 5.1 seconds.
 */
using System.Collections;
using Assets.Scripts.Controller.Boss;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Assets.Scripts.Behaviour.Other.Bubbles
{
    public class BubbleTransfer : MonoBehaviour
    {
        SkeletonAnimation _skeleton;

        private Vector3 _randomPoint;
        public GameObject BubblePrefab;
        public float TranferTime = 5f;

        public float LimitDistanceX = 14f;
        public float LimitDistanceY = 8f;

        void Start()
        {
            _skeleton = GetComponentInChildren<SkeletonAnimation>();
            StartCoroutine(WaitForSwitchCortoutine());
        }

        IEnumerator WaitForSwitchCortoutine()
        {
            while (enabled)
            {
                yield return StartCoroutine(UtilHelper.WaitForSeconds(TranferTime));
                GetRandomPoint();
                transform.position = _randomPoint;

                var fxDeath = (GameObject)Instantiate(BubblePrefab, transform.position + new Vector3(0, 0, -0.2f), Quaternion.identity);
                fxDeath.transform.rotation = Quaternion.Euler(new Vector3(-90,0,0));
                fxDeath.transform.SetParent(transform);
                Destroy(fxDeath, 5.1f);
            }
        }

        void GetRandomPoint()
        {
            var randomX = Random.Range(-LimitDistanceX, LimitDistanceX);
            // The int -3 converts to float, so the float overload of Random.Range is used; with
            // the default LimitDistanceY of 8, y falls in -8..-3.
            var randomY = Random.Range(-LimitDistanceY ,-3);
            _randomPoint =  new Vector3(randomX, randomY, 0f);
        }
    }
}
