/*
 * Runs a boss that, once started, attaches a copy of ColliderPrefab to the player and keeps
 * scattering bombs around the world origin. Start spawns and parents that copy, then hooks the
 * boss's EnemyDamageBehaviour destruction to remove the copy and grant rewards. Last, it launches
 * the bomb coroutine, which repeats a wait-then-spawn cycle for as long as the component stays
 * enabled.
 */
using Brivenex.AC.Common;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Controller.Boss
{
    public class RedController : BossController
    {
        public float WaitForGenerateTime = 10.0f;
        public GameObject ColliderPrefab;

        private GameObject _curColliderPrefab;
        /// <summary>
        /// Exposes the spawned copy attached to the player, not the prefab itself; it is the object
        /// the destruction handler removes.
        /// </summary>
        public GameObject CurColliderPrefab
        {
            get { return _curColliderPrefab; }
            set { _curColliderPrefab = value; }
        }

        public GameObject BombPrefab;
        public float MinRadius = 2f;
        public float MaxRadius = 3f;
        public int BombCount = 5;
        private EnemyDamageBehaviour _enemyDamageBehaviour;

        protected override void Start()
        {
            base.Start();
            _enemyDamageBehaviour = GetComponent<EnemyDamageBehaviour>();
            PlayerController playerController = FindObjectOfType<PlayerController>();
            if (playerController != null)
            {
                // Parenting to the player transform makes the copy follow the player. When not in
                // play mode, any existing copy is destroyed instead, and a missing prefab during
                // play is only logged.
                if (ColliderPrefab && Application.isPlaying)
                {
                    _curColliderPrefab =
                        Instantiate(ColliderPrefab, playerController.gameObject.transform.transform.position,
                            ColliderPrefab.transform.rotation) as GameObject;

                    _curColliderPrefab.transform.SetParent(playerController.gameObject.transform);
                    _curColliderPrefab.tag = "Player";
                }
                else if (!Application.isPlaying)
                {
                    if (_curColliderPrefab != null)
                    {
                        Destroy(_curColliderPrefab);
                    }
                }
                else
                {
                    Debug.LogError("ColliderPrefab is Null");
                }
            }
            if (_enemyDamageBehaviour != null)
            {
                // On the boss's destruction the player-attached copy is removed so it does not
                // outlive the boss, then a prop and an achievement are unlocked.
                _enemyDamageBehaviour.OnDestroyed += (s, t) =>
                {
                    if (_curColliderPrefab != null)
                    {
                        Destroy(_curColliderPrefab);
                    }
                    GamePropsManager.Instance.UnlockProp("1188");
                    SteamStatsAndAchievements.Instance.UnlockAch(AchievementType.BC_ACH_R_122);
                };

            }
            //爆炸物
            StartCoroutine(GenerateBombCortoutine());
        }



        private System.Collections.IEnumerator GenerateBombCortoutine()
        {

            // Unity keeps running the coroutines of a disabled component, so disabling it during
            // the wait still lets one more wave spawn before this check ends the loop.
            while (enabled)
            {

                yield return new WaitForSeconds(WaitForGenerateTime);

                // The bound is drawn again on every pass, and the int overload excludes its
                // maximum, so with BombCount 5 each check compares i against 2, 3 or 4.
                for (int i = 0; i < Random.Range(BombCount - 3, BombCount); i++)
                {

                    int angle = Random.Range(0, 360);
                    float radius = Random.Range(MinRadius, MaxRadius);

                    // Each bomb sits at distance radius from the world origin on the XY plane,
                    // because the cosine and sine terms form a unit vector.
                    GameObject instance =
                        Instantiate(BombPrefab,
                                     Vector3.zero + new Vector3(Mathf.Cos(angle) * radius,
                                     Mathf.Sin(angle) * radius,
                                     0f),
                            BombPrefab.transform.rotation) as GameObject;
                }

            }
        }
    }
}
