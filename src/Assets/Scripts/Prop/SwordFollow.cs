/*
 * A companion sword that homes in on a visible enemy. Start keeps only one SwordFollow alive and
 * registers it with DontDestroyManager. OnEnable starts FindEnemy, which scans nearby colliders
 * every second, picks a target and toggles the _enable flag on SwordFollowTagBehaviour; Update
 * glides toward the target and picks a walk animation by side.
 */
using UnityEngine;
using System.Collections;
using Brivenex.AC.Helper;
using Brivenex.AC.Controller.Enemy;
using Brivenex.AC.Common;
using Brivenex.AC.Behaviour;

namespace Brivenex.AC.Prop
{
    public class SwordFollow : MonoBehaviour
    {
        GameObject target;
        // Use this for initialization
        void Start()
        {
            // The count includes this object, so more than one means another sword already exists,
            // and this one removes itself.
            if (FindObjectsOfType<SwordFollow>().Length > 1)
            {
                Destroy(this.gameObject);
                return;
            }
            Brivenex.AC.Manager.DontDestroyManager.Instance.Add(gameObject);

		}

        void OnEnable()
		{
			StartCoroutine(FindEnemy());
		}

        IEnumerator FindEnemy ()
        {
            yield return new WaitForSeconds(1.0f);
            // A current target only delays this pass by one frame; the scan below still runs.
            if (target != null) yield return null;
            SwordFollowTagBehaviour followPlayer = GetComponent<SwordFollowTagBehaviour>();
            // Radius 30, with mask 1 << 14, which keeps only colliders on layer 14.
            Collider[] targets = Physics.OverlapSphere(transform.position, 30.0f, (1 << 14));
            if (targets != null && targets.Length > 0)
            {
                foreach (Collider col in targets)
                {
                    if (col.CompareTag("Enemy") || col.CompareTag("Boss"))
                    {
                        if (col.gameObject.GetComponent<EnemyController>() == null)
                        {
                            continue;
                        }
                        EnemyRandomTransparentBehaviour tranBehaviour = col.gameObject.GetComponent<EnemyRandomTransparentBehaviour>();
                        if (tranBehaviour != null)
                        {
                            bool bVis = tranBehaviour.IsVisible();
                            if (!bVis)
                            {
                                continue;
                            }
                        }
                        
                        // The loop does not stop early, so the last qualifying collider in the
                        // array becomes the target. Following is switched off as soon as any
                        // collider qualifies.
                        target = col.gameObject as GameObject;
                        if(followPlayer != null)
                        {
                            followPlayer._enable = false;
                        }
                    }


                }
            }
            // If no target was ever found, or the previous one has been destroyed (Unity's null
            // test), following is switched back on.
            if (target == null && followPlayer != null)
            {
                followPlayer._enable = true;
            }
            StartCoroutine(FindEnemy());
        }

        public void Update()
        {
            SkeletonAnimation skeletonAnim = gameObject.GetComponent<SkeletonAnimation>();
            if (target == null) return;
            Vector3 movedir = transform.position - target.transform.position;
            if (movedir.magnitude > 0.01f)
            {
                Vector3 inV = Vector3.zero;
                // Velocity starts from zero each frame, and smoothTime is distance / 60; at 6
                // units away that gives 0.1 s. Speed is capped at 30.
                transform.position = Vector3.SmoothDamp(transform.position, target.transform.position, ref inV, movedir.magnitude / 60f, 30);
                // Beyond 2 units, a sword to the target's right plays Right_Walk and one to its
                // left plays Left_Walk. A clip is set only when it differs from the current one,
                // so it does not restart.
                if (movedir.x > 0 && movedir.magnitude > 2)
                {

                    if (skeletonAnim.state.GetCurrent(0).animation.Name != "Right_Walk")
                    {
                        skeletonAnim.state.SetAnimation(0, "Right_Walk", true);
                    }
                }
                else if (movedir.x < 0 && movedir.magnitude > 2)
                {
                    if (skeletonAnim.state.GetCurrent(0).animation.Name != "Left_Walk")
                    {
                        skeletonAnim.state.SetAnimation(0, "Left_Walk", true);
                    }
                }
                return;
            }
        }
    }
}
