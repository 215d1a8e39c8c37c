/*
 * Extension shortcuts on Transform for setting rotation from Euler angles, changing only the z
 * angle, and zeroing position or rotation in local (the default) or world space.
 */
using UnityEngine;

namespace Brivenex.AC
{
    public static class TransformExtension
    {
        public static void SetEulerAngles(this Transform tr, float x, float y, float z)
        {
            tr.rotation = Quaternion.Euler(x, y, z);
        }

        public static void SetEulerAnglesZ(this Transform tr, float z)
        {
            var angles = tr.eulerAngles;
            // x and y are read back from eulerAngles, which Unity gives in 0 to 360, so a -30 tilt
            // comes back as 330; the rotation stays the same.
            tr.rotation = Quaternion.Euler(angles.x, angles.y, z);
        }

        public static void AddEulerAnglesZ(this Transform tr, float z)
        {
            // Sums past 360 are fine: 350 plus 20 asks for 370, the same rotation as 10.
            SetEulerAnglesZ(tr, tr.eulerAngles.z + z);
        }

        public static void SetLocalPosition(this Transform tr, float x, float y, float z)
        {
            tr.localPosition = new Vector3(x, y, z);
        }

        public static void ResetPosition(this Transform tr, bool isLocal = true)
        {
            if (isLocal)
            {
                tr.localPosition = Vector3.zero;
            }
            else
            {
                tr.position = Vector3.zero;
            }
        }

        public static void ResetRotation(this Transform tr, bool isLocal = true)
        {
            if (isLocal)
            {
                tr.localRotation = Quaternion.identity;
            }
            else
            {
                tr.rotation = Quaternion.identity;
            }
        }
    }
}
