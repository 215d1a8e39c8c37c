/*
 * Spawns a death-residue particle effect after the EnemyDamageBehaviour on the same object reports
 * that it was destroyed. The OnDestroyed handler only sets a flag. Update sees that flag and
 * starts the spawn coroutine once, guarded by _isFirst. The coroutine waits, loads the named
 * prefab from Resources, places it at the object's position plus DeathResiduePosition, and sets
 * its particle colour and size. The effect is then removed after three seconds.
 */
using System.Collections;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Other
{

    public class DeadResidueBehaviour : MonoBehaviour
    {
        public string DeathResidueName = "New_Residue_Blood";
        public Vector3 DeathResiduePosition;
        public float DelayTime = 0.45f;

        public Color FXDeathPrefabColor = new Color(229,5,5 , 200);

        public float FXDeathPrefabStartSize = 4;
        private GameObject _curDeathResiduePrefabs;
        private EnemyDamageBehaviour _damageBehaviour;
        private bool _isDestory;

        private bool _isFirst;


        // Use this for initialization
        void Start()
        {
            // Without an EnemyDamageBehaviour the flag is never set, so no residue ever appears.
            _damageBehaviour = GetComponent<EnemyDamageBehaviour>();
            if (_damageBehaviour != null)
            {
                _damageBehaviour.OnDestroyed += (s, t) =>
                {
                    _isDestory = true;
                };
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (_isDestory && !_isFirst)
            {
                _isFirst = true;
                // Setting _isFirst before starting the coroutine keeps later frames from starting
                // a second spawn.
                StartCoroutine(GenerateDeadResidueCortoutine());
            }

        }

        IEnumerator GenerateDeadResidueCortoutine()
        {
            // The enabled check happens once, when the coroutine begins, and not again after the
            // wait.
            if (enabled)
            {
                // Example: with DestoryDelayTime 1.2 and DelayTime 0.45 the wait is 0.75 s, so the
                // residue appears DelayTime seconds before the damage behaviour's delay ends.
                yield return new WaitForSeconds(_damageBehaviour.DestoryDelayTime - DelayTime);

                // The path is built from DeathResidueName, so the prefab must exist under
                // Resources/Prefabs/Effect/EnemyDeath.
                _curDeathResiduePrefabs = Resources.Load(string.Format("Prefabs/Effect/EnemyDeath/{0}", DeathResidueName)) as GameObject;

                if (_curDeathResiduePrefabs)
                {
                    var fxDeath = Instantiate(_curDeathResiduePrefabs, transform.position + DeathResiduePosition, _curDeathResiduePrefabs.transform.rotation) as GameObject;

                    if (fxDeath != null)
                    {
                        var part = fxDeath.GetComponent<ParticleSystem>();
                        if (part != null)
                        {
                            part.startColor = FXDeathPrefabColor;
                            part.startSize = FXDeathPrefabStartSize;
                        }
                    }
                    // The spawned effect is scheduled for removal after 3 s, whether or not it had
                    // a ParticleSystem.
                    Destroy(fxDeath, 3f);
                }
            }
        }
    }
}
