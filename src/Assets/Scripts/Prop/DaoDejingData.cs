/*
 * Defines an active prop that, when used, deals 10000 damage to boss controllers present in the
 * scene, with the player as the damage source, and then plays a particle effect. Do runs the
 * inherited check first. On success it looks up each boss type with FindObjectOfType and damages
 * the instance it finds. The first use loads the effect prefab through a coroutine on the player,
 * and OnLoaded instantiates the prefab and caches it in TaoTeChing. Later uses restart the cached
 * particles instead of loading again. Undo does nothing.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Brivenex.AC.Prop
{
    [System.Serializable]
    public class DaoDejingData : GamePropActive
    {
        /// <summary>
        /// Cached effect instance that stays null until OnLoaded runs, so a use made while the
        /// first load is still pending starts another load.
        /// </summary>
        private GameObject TaoTeChing;
        public DaoDejingData()
        {

        }
        public override bool Do()
        {
            // GamePropActive does not override Do, and the inherited GamePropBase.Do returns true,
            // so the effect below runs on every call.
            var ret = base.Do();
            if (ret)
            {
                // Looked up once and passed as the damage source for every boss hit below.
                PlayerController player = Object.FindObjectOfType<PlayerController>();
                var samael = Object.FindObjectOfType<SamaelController>();
                if (samael != null)
                {
                    // FindObjectOfType returns at most one active instance, so at most one boss of
                    // each controller type is hit per lookup.
                    DamageData.ApplyDamage(samael.gameObject, player, 10000f, new DamageTypeBase());
                }

                var beelzebub = Object.FindObjectOfType<BeelzebubController>();
                if (beelzebub != null)
                {
                    DamageData.ApplyDamage(beelzebub.gameObject, player, 10000f, new DamageTypeBase());
                }

                var mammon = Object.FindObjectOfType<MammonController>();
                if (mammon != null)
                {
                    DamageData.ApplyDamage(mammon.gameObject, player, 10000f, new DamageTypeBase());
                }

                var berial = Object.FindObjectOfType<BerialController>();
                if (berial != null)
                {
                    DamageData.ApplyDamage(berial.gameObject, player, 10000f, new DamageTypeBase());
                }

                var lucifer = Object.FindObjectOfType<Assets.Scripts.Controller.Boss.LuciferController>();
                if (lucifer != null)
                {
                    DamageData.ApplyDamage(lucifer.gameObject, player, 10000f, new DamageTypeBase());
                }

                var samael1 = Object.FindObjectOfType<SamaelController>();
                if (samael1 != null)
                {
                    DamageData.ApplyDamage(samael1.gameObject, player, 10000f, new DamageTypeBase());
                }

                var asmodeus = Object.FindObjectOfType<AsmodeusController>();
                if (asmodeus != null)
                {
                    DamageData.ApplyDamage(asmodeus.gameObject, player, 10000f, new DamageTypeBase());
                }

                var leviathan = Object.FindObjectOfType<LeviathanController>();
                if (leviathan != null)
                {
                    DamageData.ApplyDamage(leviathan.gameObject, player, 10000f, new DamageTypeBase());
                }

                var elexander = Object.FindObjectOfType<ElexanderController>();
                if (elexander != null)
                {
                    DamageData.ApplyDamage(elexander.gameObject, player, 10000f, new DamageTypeBase());
                }

                if (player != null)
                {
                    if (TaoTeChing == null)
                    {
                        // The data object is a plain serializable class with no way to run
                        // coroutines, so the loader coroutine is hosted on the player, and
                        // OnLoaded receives the loaded prefab.
                        player.StartCoroutine(Foundation.BaseLoader.Instance.Load("TaoTeChing",OnLoaded));
                    }
                    else
                    {
                        ParticleSystem particle = TaoTeChing.GetComponent<ParticleSystem>();
                        if (particle != null)
                        {
                            // Stop followed by Play restarts the system from the beginning even if
                            // it is still playing.
                            particle.Stop();
                            particle.Play();
                        }

                        // GetComponentsInChildren also returns the root object's own
                        // ParticleSystem, so that system is restarted a second time here.
                        ParticleSystem[] particles = TaoTeChing.GetComponentsInChildren<ParticleSystem>();
                        foreach (ParticleSystem p in particles)
                        {
                            p.Stop();
                            p.Play();
                        }
                    }
                }
            }

            return ret;
        }

        private void OnLoaded(GameObject go)
        {
            // The player is only checked for presence here, and the effect is not attached to it.
            PlayerController player = Object.FindObjectOfType<PlayerController>();
            if (player != null)
            {
                // Spawned at the world origin with no rotation, then kept for reuse by later calls
                // to Do.
                TaoTeChing = Object.Instantiate(go, Vector3.zero, Quaternion.identity) as GameObject;
            }

            ParticleSystem particle = TaoTeChing.GetComponent<ParticleSystem>();
            if (particle != null)
            {
                particle.Stop();
                particle.Play();
            }

            ParticleSystem[] particles = TaoTeChing.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem p in particles)
            {
                p.Stop();
                p.Play();
            }
        }

        public override void Undo()
        {
        }
    }
}
