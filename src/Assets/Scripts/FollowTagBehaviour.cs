/*
 * Each frame moves the object toward followTag's position plus offest, faster the further it is
 * beyond followMinDis. It can also flip its facing toward the target. If no target is set, Awake
 * falls back to the player.
 */
using System;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Extension;
using Brivenex.AC.Foundation;
using UnityEngine;

/// <summary>
/// 跟随目标
/// </summary>
public class FollowTagBehaviour : MonoBehaviour
{
    public Transform followTag;

    public Vector3 offest;

    public float followMinDis; //跟随最小距离

    public float followBaseSpeed;

    public float speedIncFactor;

    public bool shouldTurnBack;

    void Awake()
    {
        if (followTag == null)
        {
            followTag = FindObjectOfType<PlayerController>().transform;
        }
    }
    void Start()
    {
        if(followTag == null)
        {
            this.LogError("followTag should not be null!");
            return;
        }
    }

    void Update()
    {
        // Any position more than 200 units out on x or y is reset to the origin.
        if (Math.Abs(transform.position.x)>200 || Math.Abs(transform.position.y)>200)
        {
            transform.position = Vector3.zero;
        }
        var deltaVec = followTag.transform.position - transform.position + offest;
        if (deltaVec == Vector3.zero)
        {
            return;
        }
        // This is the squared length, which is why it is compared with followMinDis squared.
        var distance = deltaVec.sqrMagnitude;

        if (distance > followMinDis * followMinDis)
        {
            // Grows with squared distance: with min distance 1, a gap of 3, factor 0.5, base speed
            // 1 and dt 0.02, speed is 9 × 0.5 × 0.02 = 0.09 units.
            var speed = (1 + distance - followMinDis * followMinDis) * speedIncFactor * followBaseSpeed * Timer.Instance.DeltaTime;
            transform.position += deltaVec.normalized * speed;

            if (!shouldTurnBack)
            {
                return;
            }

            var turnBackVec = (followTag.transform.position - transform.position);
            // A target to the left keeps the unrotated pose; otherwise the object is turned 180°
            // about y. Facing only updates while it is outside the min distance.
            if (turnBackVec.x < 0)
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
