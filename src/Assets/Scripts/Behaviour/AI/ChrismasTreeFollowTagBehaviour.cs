/*
 * Moves this object toward the follow target's position plus an offset, falling back to the
 * player's transform when no target is assigned; each frame it steps toward that point only when
 * farther than the minimum distance, faster as the gap grows.
 */
using System;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Extension;
using Brivenex.AC.Foundation;
using UnityEngine;

public class ChrismasTreeFollowTagBehaviour : MonoBehaviour
{
    public Transform followTag;                 // 追踪目标
    public Vector3 offest;                 // 偏移值
    public float followMinDis = 1.5f;       // 最小距离
    public float followBaseSpeed = 1f;      // 速度
    public float speedIncFactor = 0.5f;     // 增加速度因子

    private SkeletonAnimation _skeleton;
    public bool _enable = true;

    private void Awake()
    {
        // Awake runs before Start, so Start's null check only fails if no target was found here
        // either.
        if (followTag == null)
            followTag = FindObjectOfType<PlayerController>().transform;
    }

    // Use this for initialization
    void Start()
    {
        if (followTag == null)
        {
            this.LogError("followTag should not be null!");
            return;
        }
        _skeleton = GetComponentInChildren<SkeletonAnimation>();
        
    }

    // Update is called once per frame
    void Update()
    {
        //场景跨越重置
        if (Math.Abs(transform.position.x) > 200 ||
            Math.Abs(transform.position.y) > 200)
        {
            // Beyond 200 units on x or y, the object snaps back to the world origin.
            transform.position = Vector3.zero;
        }

        // The offset is added to the direction, so the object aims at target position plus offset.
        var offsetVec3 = (followTag.transform.position - transform.position) + offest;
        if (offsetVec3 == Vector3.zero)
        {
            return;
        }

        var sdt = offsetVec3.sqrMagnitude;

        // 大于最小距离后，开始移动
        if (sdt > followMinDis*followMinDis)
        {
            // 速度调节因子
            float speedFactor = (1 + sdt - followMinDis*followMinDis) * speedIncFactor * followBaseSpeed *
                                Timer.Instance.DeltaTime;
            // The step grows with squared distance; with defaults and sdt = 4.25, (1 + 4.25 −
            // 2.25) × 0.5 × 1 = 1.5 units per second, scaled by the timer's DeltaTime.
            transform.position += offsetVec3.normalized*speedFactor;
        }
    }
}
