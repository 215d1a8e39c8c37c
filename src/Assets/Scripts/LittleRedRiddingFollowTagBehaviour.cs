/*
 * Each frame moves the object toward followTag's position plus offest, faster the further it is
 * beyond followMinDis. While _enable is true, it also picks a looping Spine idle animation by the
 * dominant direction to the target. _enable only gates the animation, not the movement. If no
 * target is set, Awake falls back to the player.
 */
using System;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Extension;
using Brivenex.AC.Foundation;
using Spine;
using UnityEngine;

/// <summary>
/// 跟随目标
/// </summary>
public class LittleRedRiddingFollowTagBehaviour : MonoBehaviour
{
    public Transform followTag;

    public Vector3 offest;

    public float followMinDis = 1.5f; //跟随最小距离

    public float followBaseSpeed = 1;

    public float speedIncFactor = 0.5f;

    SkeletonAnimation _skeleton;

    public bool _enable=true;

    /// <summary>
    /// Returns the current track-0 entry when it already plays animName, so the loop is not
    /// restarted every frame; otherwise sets it on track 0, looping.
    /// </summary>
    private TrackEntry SetLoopAnimation(string animName)
    {
        var current = _skeleton.state.GetCurrent(0);
        if (current != null && current.Animation != null && current.Animation.Name == animName)
        {
            return current;
        }
        return _skeleton.state.SetAnimation(0, animName, true);
    }
    void Awake()
    {
        if (followTag == null)
        {
            followTag = FindObjectOfType<PlayerController>().transform;
        }
    }

    void Start()
    {
        if (followTag == null)
        {
            this.LogError("followTag should not be null!");
            return;
        }
        _skeleton = GetComponentInChildren<SkeletonAnimation>();
    }

    void Update()
    {
        // Any position more than 200 units out on x or y is reset to the origin.
        if (Math.Abs(transform.position.x) > 200 || Math.Abs(transform.position.y) > 200)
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

        if (distance > followMinDis*followMinDis)
        {
            // With the defaults 1.5, 0.5 and 1, a gap of 2.5 and dt 0.02: (1 + 6.25 − 2.25) × 0.5
            // × 0.02 = 0.05 units.
            var speed = (1 + distance - followMinDis * followMinDis) * speedIncFactor * followBaseSpeed * Timer.Instance.DeltaTime;
            transform.position += deltaVec.normalized * speed;
            
            if (_enable)
            {
                // Measured after this frame's move and without offest.
                var dir = (followTag.transform.position - transform.position);
                TrackEntry tEntry;
                // When |x| equals |y| the vertical branch is used; a gap of exactly zero on the
                // chosen axis leaves the animation unchanged.
                if (Mathf.Abs(dir.x)>Mathf.Abs(dir.y))
                {
                    if (dir.x>0)
                    {
                        tEntry = SetLoopAnimation("Right_Idle");
                    }
                    else if(dir.x<0)
                    {
                        tEntry= SetLoopAnimation("Left_Idle");
                    }
                }
                else
                {
                    if (dir.y>0)
                    {
                        tEntry= SetLoopAnimation("Up_Idle");
                    }
                    else if(dir.y<0)
                    {
                        tEntry= SetLoopAnimation("Down_Idle");
                    }
                }
            }
           
        }

    }
}
