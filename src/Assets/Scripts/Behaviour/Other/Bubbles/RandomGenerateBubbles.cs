/*
 * Spawns a copy of BubblesPrefabs every GenerateTime seconds (5 by default) while this component
 * stays enabled. Each copy is placed at the position stored in the prefab's own transform, with
 * identity rotation.
 */
using System.Collections;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Assets.Scripts.Behaviour.Other.Bubbles
{
    public class RandomGenerateBubbles : MonoBehaviour
    {
        public GameObject BubblesPrefabs;

        public float GenerateTime = 5f;
        public int MaxLitmit = 8;

        void Start()
        {
            StartCoroutine(GenerateBubbles());
        }

        IEnumerator GenerateBubbles()
        {
            while (enabled)
            {
                yield return StartCoroutine(UtilHelper.WaitForSeconds(GenerateTime));

                Instantiate(BubblesPrefabs, BubblesPrefabs.transform.position, Quaternion.identity);
                
            }
        }
    }
}
