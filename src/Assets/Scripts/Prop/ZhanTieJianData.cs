/*
 * A passive prop that, each time a scene level first loads without a boss, has a one-in-six chance
 * to deal 1000 damage to every object tagged Enemy. Do subscribes the handler to SceneManager's
 * OnSceneLevelFirstLoaded, and Undo unsubscribes it. The handler starts KillAllEnemies, which
 * plays a sword effect, waits one second, applies the damage and plays a sound. The effect object
 * is loaded on first use and kept in a field for reuse.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Manager;
using System.Collections;
using UnityEngine;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Controller.Enemy;

namespace Brivenex.AC.Prop
{
    [System.Serializable]
    public class ZhanTieJianData : GamePropPassive
    {
        /*--------------
      //战铁剑：有{0}%概率秒杀除boss外所有怪物；
      ------------- */
        private GameObject Zhantiejian;

        public override bool Do()
        {
            bool isDo = base.Do();
            if (isDo)
            {
                // Each successful Do adds one subscription and each Undo removes one, so the
                // handler runs once per outstanding subscription.
                Manager.SceneManager.Instance.OnSceneLevelFirstLoaded += OnSceneLevelFirstLoaded;
            }
            return isDo;
        }

        public override void Undo()
        {
            Manager.SceneManager.Instance.OnSceneLevelFirstLoaded -= OnSceneLevelFirstLoaded;
        }

        void OnSceneLevelFirstLoaded(object sender, System.EventArgs e)
        {
            BossController boss = Object.FindObjectOfType<BossController>();
            if (boss == null)
            {
                // Integer Range excludes 6, so the roll is 0 to 5 and only 0 triggers: one chance
                // in six.
                int num = Random.Range(0, 6);
                if (num == 0)
                {
                    BrivenexCoroutine.StartIE(KillAllEnemies());
                }
            }
        }

        void OnLoaded(GameObject go)
        {
            PlayerController _player = Object.FindObjectOfType<PlayerController>();
            if (_player != null)
            {
                // The effect is spawned at the world origin, not at the player.
                Zhantiejian = Object.Instantiate(go, Vector3.zero, Quaternion.identity) as GameObject;

            }

            Zhantiejian.GetComponent<ParticleSystem>().Play();
            // GetComponentsInChildren includes the root's own system, so stopping and then playing
            // each one restarts every particle system.
            ParticleSystem[] particles = Zhantiejian.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particle in particles)
            {
                particle.Stop();
                particle.Play();
            }
        }

        private IEnumerator KillAllEnemies()
        {
            //play animation
            PlayerController ctl = Object.FindObjectOfType<PlayerController>();
            if (ctl != null)
            {

                if (null == Zhantiejian)
                {
                    // Loading is asynchronous, so on first use the effect can appear after the
                    // one-second wait has already begun.
                    ctl.StartCoroutine(BaseLoader.Instance.Load("Zhantiejian", OnLoaded));
                }
                else
                {
                    Zhantiejian.GetComponent<ParticleSystem>().Play();
                    ParticleSystem[] particles = Zhantiejian.GetComponentsInChildren<ParticleSystem>();
                    foreach (ParticleSystem particle in particles)
                    {
                        particle.Stop();
                        particle.Play();
                    }
                }

            }

            yield return new WaitForSeconds(1f);
            // Enemies are gathered after the wait, so any that spawn during that second are hit
            // too.
            GameObject[] gos = GameObject.FindGameObjectsWithTag("Enemy");

            foreach (GameObject child in gos)
            {
                // Each tagged object takes 1000 damage of DamageTypeProp; the source argument is
                // the first EnemyController found, looked up again for each target.
                DamageData.ApplyDamage(child.gameObject, Object.FindObjectOfType<EnemyController>(), 1000, new DamageTypeProp());
            }

            if (ctl != null)
            {
                MainSoundManager.Instance.PlaySound("Prop/zhantiejian", ctl.transform);
            }
        }
        public override void serDo()
        {
            base.serDo();
            Do();
        }
    }
}
