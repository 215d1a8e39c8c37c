/*
 * Scatters copies of DeathDropTarget around the enemy shortly before it is removed. The scatter
 * starts when the damage component raises OnPreviewDestroy, and each copy lands at a random angle
 * and a random distance between MinRadius and MaxRadius.
 */
using Brivenex.AC.Helper;
using System.Collections;
using UnityEngine;

namespace Brivenex.AC
{
    public class EnemyDeathDropBehaviour : MonoBehaviour
    {
        /// <summary>
        /// 死亡时掉落的对象
        /// </summary>
        public GameObject DeathDropTarget;

        /// <summary>
        /// 死亡时掉落上限值
        /// </summary>
        public int MaxLimit = 8;

        /// <summary>
        /// 掉落最小半径.(实际掉落时的距离)
        /// </summary>
        public float MinRadius = 1f;

        /// <summary>
        /// 掉落最大半径.(同上)
        /// </summary>
        public float MaxRadius = 1.6f;

        private EnemyDamageBehaviour _damageBehaviour;

        private void Start()
        {
            _damageBehaviour = GetComponent<EnemyDamageBehaviour>();
            _damageBehaviour.OnPreviewDestroy += (s, t) =>
            {
                StartCoroutine(DeathDropPrefabs());
            };
        }

        private IEnumerator DeathDropPrefabs()
        {
            // Waits 0.2 seconds less than the damage component's destroy delay, so the drops
            // appear just before the enemy goes.
            yield return StartCoroutine(UtilHelper.WaitForSeconds(_damageBehaviour.DestoryDelayTime - 0.2f));

            // Range(int, int) excludes its upper bound, so a MaxLimit of 8 becomes 8 or 9. The
            // result is written back into MaxLimit, so a later trigger would start from the new
            // value.
            MaxLimit = UnityEngine.Random.Range(MaxLimit, MaxLimit + 2);
            for(int i = 0; i < MaxLimit;i++)
            {
                // Mathf.Cos and Mathf.Sin take radians, so this integer from 0 to 359 is used as
                // radians. The distance from the centre still lies between MinRadius and
                // MaxRadius.
                var angle = UnityEngine.Random.Range(0, 360);
                var radius = UnityEngine.Random.Range(MinRadius, MaxRadius);

                var instance = Instantiate(DeathDropTarget,
                    transform.position +
                    new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0),
                    Quaternion.identity) as GameObject;
            }                    
        }
    }
}
