// Stand-in for Uni Bullet Hell's UbhUtil (global): the angle helpers of the shot code, in degrees around z. The game's
// bullets fly along -up, so the z angle toward a target is atan2(dy, dx) + 90, kept within 0..360.
using System.Collections;
using UnityEngine;

public static class UbhUtil
{
    public static float GetShiftedAngle(int wayIndex, float baseAngle, float betweenAngle)
    {
        return wayIndex % 2 == 0
            ? baseAngle - betweenAngle * wayIndex / 2f
            : baseAngle + betweenAngle * Mathf.Ceil(wayIndex / 2f);
    }

    public static float GetZangleFromTransformPosition(Transform fromTrans, Transform toTrans)
    {
        var dx = toTrans.position.x - fromTrans.position.x;
        var dy = toTrans.position.y - fromTrans.position.y;
        return GetZeroTo360Angle(Mathf.Atan2(dy, dx) * Mathf.Rad2Deg + 90f);
    }

    public static float GetZeroTo360Angle(float angle)
    {
        while (angle < 0f)
        {
            angle += 360f;
        }
        while (360f < angle)
        {
            angle -= 360f;
        }
        return angle;
    }

    public static IEnumerator WaitForSeconds(float waitTime)
    {
        var elapsedTime = 0f;
        while (elapsedTime < waitTime)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }
}
