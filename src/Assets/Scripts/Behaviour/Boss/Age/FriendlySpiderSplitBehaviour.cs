/*
 * When this enemy's damage component reports it destroyed, two more copies of the FriendlySpider
 * prefab are spawned around it, unless the scene already holds _MaxNum or more of these
 * components. Start hooks the destroyed event and raises the player controller's spider counter,
 * and OnDestroy lowers it again, so the counter follows how many of these objects exist. The split
 * runs as a coroutine timed to finish before this object is removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Brivenex.AC.Manager;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Controller;

namespace Brivenex.AC.Behaviour.Boss.Age
{
    [SupportSceneSerialize]
    public class FriendlySpiderSplitBehaviour : MonoBehaviour
    {
        private EnemyDamageBehaviour _damageBehaviour;
        private string SpiderName = "FriendlySpider";

        [SerializeField]
        private int _MaxNum=16;

        private void Start()
        {
            _damageBehaviour = GetComponent<EnemyDamageBehaviour>();
            this._damageBehaviour.OnDestroyed += (s, t) =>
            {
                // The count still includes this dying object. With _MaxNum at 16 and 16 present,
                // no split happens.
                if (FindObjectsOfType<FriendlySpiderSplitBehaviour>().Length < _MaxNum)
                {
                    StartCoroutine(DivideedEnemy());
                }
            };
            PlayerController playerCtrl = FindObjectOfType<PlayerController>();
            if (playerCtrl != null)
            {
                playerCtrl.SpiderCurrentNum++;
            }
        }
        private void OnDestroy()
        {
            PlayerController playerCtrl = FindObjectOfType<PlayerController>();
            if (playerCtrl != null)
            {
                playerCtrl.SpiderCurrentNum--;
            }
        }

        IEnumerator DivideedEnemy()
        {
            // Waits 0.1 s less than the destroy delay so that the spawn runs while this object and
            // its position still exist. Destroying the object would stop a coroutine started on
            // it.
            yield return StartCoroutine(Helper.UtilHelper.WaitForSeconds(_damageBehaviour.DestoryDelayTime - 0.1f));
            GameObject divSpider = Resources.Load(string.Format("Prefabs/AsyLoader/{0}", SpiderName)) as GameObject;
            for (int i = 0; i < 2; i++)
            {
                // Each copy lands at a random offset of up to 2 units on x and y, with z
                // unchanged.
                Object go = Instantiate(divSpider, transform.position + new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), 0), Quaternion.identity);
            }
        }
    }
}
