/*
 * Small shared utilities: a pause-aware wait, bullet angle normalisation and direction, and the
 * choice of language file.
 */
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation;
using Brivenex.AC.Interface;
using UnityEngine;

namespace Brivenex.AC.Helper
{
    public static class UtilHelper
    {
        /// <summary>
        /// 按游戏计时器等待，暂停时不计时
        /// </summary>
        public static IEnumerator WaitForSeconds(float waitTime)
        {
            // Sums the game timer's DeltaTime once per frame until waitTime is reached. While
            // paused the sum does not grow, so the wait stretches over the pause. A waitTime of
            // zero or less ends at once without yielding.
            float elapsedTime = 0f;
            while (elapsedTime < waitTime)
            {
                elapsedTime += SingletonMonoBehaviour<Timer>.Instance.DeltaTime;
                yield return 0;
            }
        }

        /// <summary>
        /// 子弹角度转换成 0 度 ~ 360 度角度
        /// </summary>
        public static float ConvertBulletAngleToZeroTo360Angle(float angle)
        {
            // The C# remainder keeps the sign of the dividend, so negative angles need the extra
            // 360. For example, -90 becomes 270, and 450 becomes 90.
            angle %= 360f;
            if (angle < 0f)
            {
                angle += 360f;
            }
            return angle;
        }

        /// <summary>
        /// 从from指向to的Z轴角度（子弹沿-up飞行，0度朝下）
        /// </summary>
        public static float GetZangleFromTransformPosition(ITransformService from, ITransformService to)
        {
            // A missing endpoint yields 0, the downward angle.
            if (from == null || to == null)
            {
                return 0f;
            }
            var xDistance = to.Position.x - from.Position.x;
            var yDistance = to.Position.y - from.Position.y;
            // Atan2 measures from +x; adding 90 makes 0 point down. A target directly below gives
            // atan2(-1, 0) = -90, plus 90 = 0. A target to the right gives 0 + 90 = 90.
            var angle = Mathf.Atan2(yDistance, xDistance) * Mathf.Rad2Deg + 90f;
            return ConvertBulletAngleToZeroTo360Angle(angle);
        }

        /// <summary>
        /// 游戏支持的系统语言，不支持时使用默认语言
        /// </summary>
        public static string GetStreamSystemLanguage(SystemLanguage defaultLanguage)
        {
            // Every Chinese variant, simplified or traditional, maps to the single "Chinese" name.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return SystemLanguage.Chinese.ToString();
                case SystemLanguage.English:
                    return SystemLanguage.English.ToString();
                default:
                    return defaultLanguage.ToString();
            }
        }
    }
}
