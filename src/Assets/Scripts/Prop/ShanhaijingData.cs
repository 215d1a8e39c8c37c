/*
 * Deals a fixed amount of damage that ignores defense to each object tagged Enemy or Boss,
 * credited to the player in the scene, then replays a particle effect. The effect is instantiated
 * from a Resources prefab on first use and kept in a field, so later activations on the same data
 * object restart that instance instead of spawning another. serDo runs the base restore step and
 * then applies the whole effect again.
 */
using System;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Interface;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    [Serializable]
    public class ShanhaijingData : GamePropActive
    {
		/// <summary>
		/// This holds the spawned scene instance, not the prefab asset, and starts out null for
		/// each data object.
		/// </summary>
		private GameObject effectPrefab;

        public ShanhaijingData()
        {

        }

        public override bool Do()
        {
            var isDo = base.Do();

            if (isDo)
            {
                var lisEnemy = GameObject.FindGameObjectsWithTag("Enemy");
                foreach (var e in lisEnemy)
                {
                    // With the default _damage of 10, two enemies and one boss each take 10.
                    DamageData.ApplyDamage(
                                    e.gameObject,
                                    GameObject.FindObjectOfType<PlayerController>(),
                                    _damage,
                                    new DamageTypeIgnoreDefense()
                                );
                }

                var bossEnemy = GameObject.FindGameObjectsWithTag("Boss");
                foreach (var e in bossEnemy)
                {
                    DamageData.ApplyDamage(
                                   e.gameObject,
                                   GameObject.FindObjectOfType<PlayerController>(),
                                   _damage,
                                   new DamageTypeIgnoreDefense()
                               );
                }


				// play effect
				if(effectPrefab == null)
				{
					// Resources.Load is followed by Instantiate, so what is kept is a live object
					// in the scene.
					effectPrefab	= GameObject.Instantiate(Resources.Load("Prefabs/Special/Shanhaijing")) as GameObject;
				}

				ParticleSystem particle = effectPrefab.GetComponent<ParticleSystem>();
				if(particle != null)
				{
					// Stopping before playing restarts the system from its start even if the
					// previous activation is still running.
					particle.Stop();
					particle.Play();
				}

				// The child systems are restarted the same way, so the whole effect hierarchy
				// replays together.
				ParticleSystem[] childPaticles = effectPrefab.GetComponentsInChildren<ParticleSystem>();
				foreach(var p in childPaticles)
				{
					p.Stop();
					p.Play();
				}

            }

            return isDo;
        }

        public override void Undo()
        {

        }

		public override void serDo ()
		{
			base.serDo ();
			this.Do();
		}

        [SerializeField]
        int _damage = 10;
    }
}
