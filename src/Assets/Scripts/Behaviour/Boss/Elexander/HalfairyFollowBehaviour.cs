/*
 * Moves this object toward followTag plus offest every frame, faster the farther away it is, and
 * can flip it to face the target. If followTag is unset, it falls back to the scene's
 * ElexanderController in Awake and again in Start.
 */
using System;
using UnityEngine;
using Brivenex.AC.Extension;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Foundation;

namespace Brivenex.AC.Behaviour.Boss.Elexander
{
    public class HalfairyFollowBehaviour : MonoBehaviour
    {
        public Transform followTag;
        public Vector3 offest;
        public float followMinDis;
        public float followBaseSpeed;
        public float speedIncFactor;
        public bool shouldTurnBack;

        void Awake()
        {
            if (followTag == null)
            {
                followTag = FindObjectOfType<ElexanderController>().transform;
            }
        }
        // Use this for initialization
        void Start()
        {
            if (followTag == null)
            {
                followTag = FindObjectOfType<ElexanderController>().transform;
            }
            if (followTag == null)
            {
                this.LogError("followTag should not be null!");
                return;
            }
        }

        // Update is called once per frame
        void Update()
        {
            // A position beyond 200 on x or y snaps back to the origin before following resumes.
            if (Math.Abs(transform.position.x) > 200 || Math.Abs(transform.position.y) > 200)
            {
                transform.position = Vector3.zero;
            }
            // Vector from here to the followed point; offest shifts where the object comes to
            // rest.
            var vec3 = followTag.transform.position - transform.position + offest;

            if (vec3 == Vector3.zero) return;
            var distance = vec3.sqrMagnitude;
            // Squared values avoid a square root; within followMinDis the object does not move.
            if (distance > followMinDis * followMinDis)
            {
                // Speed grows linearly with squared distance past the threshold; for example,
                // minDis 1.5 and distance 3 give 1 + 9 − 2.25 = 7.75, times speedIncFactor,
                // followBaseSpeed and delta.
                var speed = (1 + distance - followMinDis * followMinDis) * speedIncFactor * followBaseSpeed *
                            Timer.Instance.DeltaTime;

                transform.position += vec3.normalized * speed;

                // Turning happens only on frames when the object moves.
                if (!shouldTurnBack) return;



                Vector3 tag = followTag.transform.position - transform.position;

                // A target to the left keeps the identity rotation; otherwise the object turns 180
                // degrees about y.
                if (tag.x < 0)
                {
                    transform.localRotation = Quaternion.identity;
                }
                else
                {
                    transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                }
            }
        }
    }
}
