/*
 * Handles a feather's end. When FeatherFollowBubblesBehaviour raises OnCanDestoryed, the feather
 * waits WaitForExplodeTime and then spawns ExplosionPrefab slightly in front of itself, copying in
 * its attack and range. The feather itself is destroyed 0.1 s after that. A PlayerBullet hit
 * removes it sooner, and contact with the player is ignored.
 */
using System.Collections;
using Assets.Scripts.Behaviour.Other.Bubbles;
using Brivenex.AC;
using Brivenex.AC.Foundation.Attribute;
using UnityEngine;

namespace Assets.Scripts.Behaviour.Other.Feather
{
    public class FeatherDestoryBehaviour : MonoBehaviour
    {
        private BubbleFreeFromHarm BubbleFreeFromHarm;
        private FeatherMoveBehaviour _featherMoveBehaviour;
        private FeatherFollowBubblesBehaviour _featherFollowBubblesBehaviour;
        public GameObject ExplosionPrefab;
        public float ExplosionAttack = 5f;
        public float ExplosionRange = 5f;
        public float WaitForExplodeTime = 3.7f;
        private const string _bulletName = "Bullet"; 

        // Use this for initialization
        void Start()
        {
            _featherMoveBehaviour = GetComponent<FeatherMoveBehaviour>();
            _featherFollowBubblesBehaviour = GetComponent<FeatherFollowBubblesBehaviour>();

            _featherFollowBubblesBehaviour.OnCanDestoryed += (s, t) =>
            {
                StartCoroutine(DelayMakeExplosion());
                // With the default 3.7, the explosion spawns at 3.7 s and the feather is destroyed
                // at 3.8 s, so the coroutine can finish before the object is gone.
                Destroy(gameObject, WaitForExplodeTime + 0.1f);
            };
            
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag("Player") && other.gameObject.layer == 17)
            {
                return;
            }
            // A bullet hit destroys the feather 0.05 s later; if that comes before the explosion
            // time, no explosion spawns, because the coroutine stops with the object.
            if (string.Format(other.gameObject.tag).Equals("PlayerBullet"))
            {
                Destroy(gameObject, 0.05f);
            }
        }

        IEnumerator DelayMakeExplosion()
        {
            yield return new WaitForSeconds(WaitForExplodeTime);
            MakeExplosion();
        }

        void MakeExplosion()
        {
            var explosion = Instantiate(ExplosionPrefab, transform.position + new Vector3(0, 0, -0.1f), ExplosionPrefab.transform.rotation) as GameObject;
            if (explosion == null)
            {
                throw new System.Exception("Given Explosion Prefab is invalid");
            }
            // If the prefab has no ExplosionBehaviour, one is added, so Attack and ExplosionRange
            // can always be set.
            var explsoionBehaviour = explosion.GetComponent<ExplosionBehaviour>() as Brivenex.AC.ExplosionBehaviour;
            if (explsoionBehaviour == null)
            {
                explsoionBehaviour = explosion.AddComponent<Brivenex.AC.ExplosionBehaviour>();
            }
            explsoionBehaviour.Attack = ExplosionAttack;
            explsoionBehaviour.ExplosionRange = ExplosionRange;
        }
    }
}
