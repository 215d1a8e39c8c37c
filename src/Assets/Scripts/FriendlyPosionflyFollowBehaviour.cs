/*
 * Each frame, unless _enable is false, pushes the Rigidbody toward followTag's position plus
 * offest while beyond followMinDis. It also picks a looping Spine idle animation by the dominant
 * direction to the target. If no target is set, Awake falls back to the player.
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
public class FriendlyPosionflyFollowBehaviour : MonoBehaviour
{
    public Transform followTag;

    public Vector3 offest;

    public float followMinDis = 1.5f; //跟随最小距离

    public float followBaseSpeed = 1;

    public float speedIncFactor = 0.5f;

    SkeletonAnimation _skeleton;

	Rigidbody _rigidbody;

	public  bool _enable=true;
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

        _rigidbody=GetComponent<Rigidbody>();
    }

    void Update()
    {
		if(!_enable)
			return;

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


        //移动
        if (distance > followMinDis * followMinDis)
        {
            // Uses the raw gap, not its direction, so farther targets push harder: a gap of
            // (4,0,0), base speed 1 and dt 0.02 give (0.08,0,0), which becomes a velocity change
            // of 1.92 after ×24.
            var aoe = deltaVec * followBaseSpeed * Timer.Instance.DeltaTime;
            if (_rigidbody!=null)
            {
                _rigidbody.AddForce(aoe*24,ForceMode.VelocityChange);
            }
            
            //动画表现
            var dir = (followTag.transform.position - transform.position);
            TrackEntry tEntry;
            // When |x| equals |y| the vertical branch is used; a gap of exactly zero on the chosen
            // axis leaves the animation unchanged.
            if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
            {
                if (dir.x > 0)
                {
                    tEntry = SetAnimIfChanged("Right_Idle");
                }
                else if (dir.x < 0)
                {
                    tEntry = SetAnimIfChanged("Left_Idle");
                }
            }
            else
            {
                if (dir.y > 0)
                {
                    tEntry = SetAnimIfChanged("Up_Idle");
                }
                else if (dir.y < 0)
                {
                    tEntry = SetAnimIfChanged("Down_Idle");
                }
            }

        }

    }

    /// <summary>
    /// Returns the current track-0 entry when it already plays animName, so the loop is not
    /// restarted every frame; otherwise sets it on track 0, looping.
    /// </summary>
    private TrackEntry SetAnimIfChanged(string animName)
    {
        var cur = _skeleton.state.GetCurrent(0);
        if (cur != null && cur.Animation != null && cur.Animation.Name == animName)
            return cur;
        return _skeleton.state.SetAnimation(0, animName, true);
    }
}
