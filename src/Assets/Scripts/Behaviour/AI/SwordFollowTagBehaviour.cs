/*
 * Moves this object toward a target transform plus an offset each frame, speeding up with squared
 * distance beyond a minimum radius, and keeps its child skeleton on the looping "Idle" animation.
 * Awake falls back to the scene's PlayerController when no target is assigned, and Start logs if
 * the target is still missing and caches the skeleton that Update reads.
 */
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Extension;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.AI;
using Timer = Brivenex.AC.Foundation.Timer;

public class SwordFollowTagBehaviour : MonoBehaviour
{
    public Transform followTag;
    public Vector3 offest;
    public float followMinDis = 1.5f;
    public float followBaseSpeed = 1f;
    public float speedIncFactor = 0.5f;
    public bool _enable = true;

    private SkeletonAnimation _skeleton;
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
            LoggerEx.LogError(this, "followTag should not be null!");
            return;
        }
        _skeleton = GetComponentInChildren<SkeletonAnimation>();
    }

    void Update()
    {
        if (!_enable)
        {
            return;
        }

        // A position beyond 200 on x or y snaps back to the origin before the follow step.
        if (System.Math.Abs(transform.position.x) > 200 || System.Math.Abs(transform.position.y) > 200)
            transform.position = Vector3.zero;

        var offst = followTag.transform.position - transform.position + offest;
        if (offst == Vector3.zero)
        {
            return;
        }
        // This is the squared length, so it is compared against followMinDis squared.
        float dis = offst.sqrMagnitude;

        if (dis > followMinDis * followMinDis)
        {
            // Speed grows linearly with squared distance. For example, with dis 4, followMinDis
            // 1.5 (2.25), speedIncFactor 0.5 and followBaseSpeed 1, it is (1 + 1.75) * 0.5 = 1.375
            // times DeltaTime.
            var speed = (1 + dis - followMinDis * followMinDis) * speedIncFactor * followBaseSpeed * Timer.Instance.DeltaTime;
            transform.position += offst.normalized * speed;
        }

        if (_skeleton.state.GetCurrent(0).animation.Name != "Idle")
        {
            _skeleton.state.SetAnimation(0, "Idle", true);
        }
    }
}
