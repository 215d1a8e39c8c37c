/*
 * Applies and undoes per-channel colour multiplication, including alpha.
 */
using UnityEngine;

namespace Brivenex.AC.Helper
{
    /// <summary>
    /// 色彩相乘的叠加与移除
    /// </summary>
    public static class ColorHelper
    {
        public static Color Multiply(Color current, Color color)
        {
            // Example: r 0.8 multiplied by r 0.5 gives 0.4.
            return new Color(current.r * color.r, current.g * color.g, current.b * color.b, current.a * color.a);
        }

        public static Color RemoveMultiply(Color current, Color color)
        {
            // Reverses Multiply channel by channel: an r of 0.4 with color.r 0.5 gives 0.8 again.
            return new Color(Divide(current.r, color.r), Divide(current.g, color.g), Divide(current.b, color.b), Divide(current.a, color.a));
        }

        //相乘时为0的通道无法还原，按白色处理
        private static float Divide(float value, float divisor)
        {
            // Example: Divide(0.3, 0) returns 1.
            return divisor == 0f ? 1f : value / divisor;
        }
    }
}
