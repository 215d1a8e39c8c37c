/*
 * Spawns sword prefabs in escalating waves. Start runs a loop that starts a wave coroutine every
 * WaitTime seconds without waiting for it, so a long wave can overlap the next one. Waves share
 * WheelCount and SwordCount: the first wave drops one sword on the player, later waves double the
 * count and scatter that many swords at random map points, and after the sixth wheel the cycle
 * resets.
 */
using UnityEngine;
using System.Collections;
using System;
using Brivenex.AC.Helper;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Skill;
using ColliderNS;
using Panda;

namespace Assets.Scripts.Behaviour.Boss.Black
{
    public class RandomTakeSwardBehaviour : MonoBehaviour
    {
        public event EventHandler OnTakeSwordAttacked;

        public float WaitTime = 5;

        public int SwordCount=1;

        public int LimitSwordCount = 64;

        public float WheelCount;

        public string SwordPrefabName ="Blueness";

        public float DestorySwordTim=2.5f;

        public GameObject Target;

        public GameObject LockWaringAnim;

       

         public Vector3 RandomPosition;

         private bool _isLockTarget;

        void Start()
        {
            StartCoroutine(WaitForTakeSwordCortoutine());
        
        }

        /// <summary>
        /// Enabled is checked before each wait, so disabling the component ends the loop after at
        /// most one more wave.
        /// </summary>
        IEnumerator WaitForTakeSwordCortoutine()
        {
            while (enabled)
            {
                yield return new WaitForSeconds(WaitTime);
                StartCoroutine(CreateSwordCortoutine()); 
            }
        }

        void CreteTargetAnim()
        {
            GameObject ObjectAnim = Instantiate(LockWaringAnim, Target.transform.position, LockWaringAnim.transform.rotation) as GameObject;

            Destroy(ObjectAnim, 0.5f);
        }
        IEnumerator CreateSwordCortoutine()
        {
            yield return null;

            

            // With defaults: the first wave spawns one sword on the player (WheelCount 1), then
            // waves spawn 2, 4, 8, 16, 32 swords as WheelCount climbs to 6; the next wave only
            // resets and spawns nothing.
            if (WheelCount < 6)
            {
                GameObject sword = Resources.Load(
                   string.Format("Prefabs/Boss/Black/{0}", SwordPrefabName)) as GameObject;

                if (WheelCount < 1)
                {
                    Vector3 targetPos = LockTarget();

                    GameObject ObjTarget = Instantiate(sword, targetPos, Quaternion.identity) as GameObject;
                    Destroy(ObjTarget, DestorySwordTim);

                    WheelCount = 1;
                    SwordCount = 1;
                    _isLockTarget = false;

                }
                else
                {
                    // Doubling comes before the limit check, so once it passes LimitSwordCount a
                    // wave spawns nothing and WheelCount stops advancing.
                    SwordCount = SwordCount * 2;
                    int swordCount = SwordCount;

                    if (swordCount <= LimitSwordCount)
                    {    
                        WheelCount++;
                        if(!_isLockTarget)
                        {
                            Vector3 targetPos = LockTarget();
                            GameObject ObjTarget = Instantiate(sword, targetPos, Quaternion.identity) as GameObject;
                            Destroy(ObjTarget, DestorySwordTim);
                        }

                        for (int i = 0; i < swordCount; i++)
                        {
                            // Swords appear 0.18 s apart, so a 32-sword wave lasts about 5.8 s,
                            // longer than the default WaitTime of 5.
                            yield return new WaitForSeconds(0.18f);
                            Vector3 randPos = GetRandomPoint();

                          

                            GameObject obj = Instantiate(sword, randPos, Quaternion.identity) as GameObject;
                            // Every sword, targeted or random, is destroyed DestorySwordTim
                            // seconds after it spawns.
                            Destroy(obj, DestorySwordTim);
                        }

                    }
                }
            }
            else 
            {
                WheelCount = 0;
                SwordCount = 1;
            }
        }
        private Vector3 GetRandomPoint()
        {
            Vector3 _randomPoint=Vector3.zero;
            // Integer Range excludes its max, so raw x is -14..13 and y is -10..9 before MapHelper
            // adjusts the point.
            _randomPoint = MapHelper.GetNearestPoint(new Vector3(UnityEngine.Random.Range(-14, 14), UnityEngine.Random.Range(-10, 10), 0));
            return _randomPoint;
        }
        private Vector3 LockTarget()
        {
            // Needs a PlayerController in the scene and takes its position at call time.
            Vector3 curPos = FindObjectOfType<PlayerController>().gameObject.transform.position;
            return curPos;
        }
    }
}
