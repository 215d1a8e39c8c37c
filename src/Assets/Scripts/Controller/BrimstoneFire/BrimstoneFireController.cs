/*
 * Spawns copies of a particle prefab at this object's position plus Offset, then toggles them from
 * a coroutine. Start builds either a ring of instances kept in _birFireSet or one instance kept in
 * _curInstance, depending on whether BirFireWay exceeds 1, and leaves them stopped. The coroutine
 * then checks IsPlayBirFire each frame and stops or plays whichever set that same BirFireWay test
 * selects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Scripts.Controller.BrimstoneFire
{
    public class BrimstoneFireController : MonoBehaviour
    {
        public GameObject BriFirePrefabs;
        public Vector3 Offset;
        public bool IsPlayBirFire = true;
        /// <summary>
        /// Number of ring instances when above 1; the loop compares against a float, so 2.5 gives
        /// three (i = 0, 1, 2).
        /// </summary>
        public float BirFireWay = 8;

        /// <summary>
        /// Assigned only in the single-instance branch; the ring loop declares its own local with
        /// this name, so the field stays null there.
        /// </summary>
        private GameObject _curInstance;
        private List<GameObject> _birFireSet = new List<GameObject>();
        // Use this for initialization
        void Start()
        {
            GenerateBrimstoneFire();
            StartCoroutine(ControllerPlayCorcoutine());
        }

        private void GenerateBrimstoneFire()
        {
            if (BirFireWay > 1f)
            {
                float radius = 45f;
                // With the default 8 and a 45-degree step, the X rotations run 0, 45, ... 315, one
                // full circle.
                for (int i = 0; i < BirFireWay; i++)
                {
                    GameObject _curInstance = Instantiate(BriFirePrefabs,
                                                          transform.position + Offset,
                                                          BriFirePrefabs.transform.rotation) as GameObject;
                    _curInstance.transform.rotation = Quaternion.Euler(new Vector3(i * radius, 90f, 90f));
                    // Parented so the ring follows this object; the single instance below is not
                    // parented.
                    _curInstance.transform.SetParent(gameObject.transform);

                    _birFireSet.Add(_curInstance);
                }

                // Instances start stopped; the coroutine decides when they play.
                foreach (var t in _birFireSet)
                {
                    t.GetComponent<ParticleSystem>().Stop();
                }
            }
            else
            {
                _curInstance = Instantiate(BriFirePrefabs,
                                           transform.position + Offset,
                                           BriFirePrefabs.transform.rotation) as GameObject;

                _curInstance.GetComponent<ParticleSystem>().Stop();
            }

        }

        private IEnumerator ControllerPlayCorcoutine()
        {
            while (enabled)
            {
                //脚本停止工作
                if (IsPlayBirFire == false)
                {
                    if (BirFireWay > 1f)
                    {
                        if (_birFireSet.Count > 0)
                        {
                            foreach (var t in _birFireSet)
                            {
                                t.GetComponent<ParticleSystem>().Stop();
                            }
                            // Unity treats a plain integer yield as "resume next frame", so this
                            // waits one frame, not four seconds.
                            yield return 4;
                        }
                    }
                    else
                    {
                        if (_curInstance != null)
                        {
                            _curInstance.GetComponent<ParticleSystem>().Stop();
                            yield return 4;
                        }
                        else
                        {
                            yield return 4;
                        }
                    }
                }
                //脚本开始工作
                else
                {
                    if (BirFireWay > 1f)
                    {
                        // Waits one frame, then calls Play on every instance again each frame
                        // while IsPlayBirFire stays true.
                        yield return 4;
                        foreach (var t in _birFireSet)
                        {
                            t.GetComponent<ParticleSystem>().Play();
                        }

                    }
                    else
                    {
                        yield return 4;
                        if (_curInstance != null)
                        {
                            _curInstance.GetComponent<ParticleSystem>().Play();
                        }
                    }
                }
            }
        }
    }
}
