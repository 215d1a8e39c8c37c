/*
 * Converts loosely typed boxed values into bool, int, double or float, and converts between
 * DirectionType and Vector3. The non-Json converters switch on the runtime type's full name and
 * swallow every exception, returning false or 0. The Json variants convert through ToString and a
 * Parse call with no catch, so malformed input throws to the caller.
 */
using System;
using Brivenex.AC.Common;
using UnityEngine;

namespace Brivenex.AC.Helper
{
    public static class ConverterHelper
    {
        /// <summary>
        /// object型转换bool。
        /// </summary>
        /// <param name="value">object型bool值。</param>
        /// <returns>转换后的bool类型结果。</returns>
        public static bool getBool(object value)
        {
            // For example, "true" gives true, a boxed long 5 gives true, a boxed int 0 gives
            // false, and "yes" fails to parse and gives false.
            try
            {
                if (value != null)
                {
                    switch (value.GetType().ToString())
                    {
                        case "System.String":
                            // bool.Parse ignores case and surrounding whitespace, but "1" or "0"
                            // throws and so yields false.
                            return bool.Parse((string) value);
                        case "System.Int64":
                            return (long) value != 0;
                        case "System.Int32":
                            return (int) value != 0;
                        // Types with no case fall here, including a boxed bool, so a boxed true
                        // returns false.
                        default:
                            return false;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// object型转换int。
        /// </summary>
        /// <param name="value">object型int值。</param>
        /// <returns>转换后的int类型结果。</returns>
        public static int getInt(object value)
        {
            // Strings are parsed, ints pass through, longs and doubles are narrowed, and bool,
            // DateTime, float and every other type give 0.
            try
            {
                if (value != null)
                {
                    switch (value.GetType().ToString())
                    {
                        case "System.String":
                            return int.Parse((string) value);
                        case "System.Int64":
                            // A long outside the int range makes int.Parse throw, which is caught.
                            // For example, 3000000000 returns 0.
                            return int.Parse(((long) value).ToString());
                        case "System.Int32":
                            return (int) value;
                        case "System.Double":
                            // Math.Round with no mode rounds halves to even, so 2.5 gives 2 and
                            // 3.5 gives 4.
                            return (int) Math.Round((double) value, 0);
                        case "System.Boolean":
                            return 0;
                        case "System.DateTime":
                            return 0;
                        default:
                            return 0;
                    }
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// object型转换double。
        /// </summary>
        /// <param name="value">object型double值。</param>
        /// <returns>转换后的double类型结果。</returns>
        public static double getDouble(object value)
        {
            // Unlike getFloat, this has no case for System.Single, so a boxed float reaches the
            // default branch and returns 0.
            try
            {
                if (value != null)
                {
                    switch (value.GetType().ToString())
                    {
                        case "System.String":
                            // double.Parse uses the current culture. Where the decimal separator
                            // is a comma, "1.5" may fail or mean something else, and a failure
                            // returns 0.
                            return double.Parse((string) value);
                        case "System.Int64":
                            return double.Parse(((long) value).ToString());
                        case "System.Int32":
                            return double.Parse(((int) value).ToString());
                        case "System.Boolean":
                            return 0;
                        case "System.Double":
                            return (double) value;
                        case "System.DateTime":
                            return 0;
                        default:
                            return 0;
                    }
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// object型转换bool。
        /// </summary>
        /// <param name="value">object型bool值。</param>
        /// <returns>转换后的bool类型结果。</returns>
        public static bool getBoolJson(object value)
        {
            // A boxed true becomes "True" and parses, but a numeric 1 becomes "1" and throws
            // FormatException out of this method.
            if (value == null)
            {
                return false;
            }

            var tmp = value.ToString();

            return bool.Parse(tmp);
        }

        /// <summary>
        /// object型转换int。
        /// </summary>
        /// <param name="value">object型int值。</param>
        /// <returns>转换后的int类型结果。</returns>
        public static int getIntJson(object value)
        {
            if (value == null)
            {
                return 0;
            }

            // A number with a fractional part, such as 3.5 or "3.0", makes int.Parse throw, and
            // nothing here catches it.
            var tmp = value.ToString();

            return int.Parse(tmp);
        }

        /// <summary>
        /// object型转换float。
        /// </summary>
        /// <param name="value">object型float值。</param>
        /// <returns>转换后的float类型结果。</returns>
        public static float getFloatJson(object value)
        {
            if (value == null)
            {
                return 0f;
            }

            // Parsing goes through ToString, so a float value is round-tripped as text. Input that
            // fails to parse throws to the caller.
            var tmp = value.ToString();

            return float.Parse(tmp);
        }

        /// <summary>
        /// object型转换float。
        /// </summary>
        /// <param name="value">object型float值。</param>
        /// <returns>转换后的float类型结果。</returns>
        public static float getFloat(object value)
        {
            // Handles both Single and Double. Each unboxes with its exact type first, because
            // unboxing a double directly to float would throw and return 0.
            try
            {
                if (value != null)
                {
                    switch (value.GetType().ToString())
                    {
                        case "System.String":
                            return float.Parse((string) value);
                        case "System.Int64":
                            return float.Parse(((long) value).ToString());
                        case "System.Int32":
                            return float.Parse(((int) value).ToString());
                        case "System.Boolean":
                            return 0;
                        case "System.Single":
                            return (float) value;
                        case "System.Double":
                            return (float) (double) value;
                        case "System.DateTime":
                            return 0;
                        default:
                            return 0;
                    }
                }
                return 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 方向类型转换Vector3
        /// </summary>
        public static Vector3 DirToVector3(DirectionType dir)
        {
            // Each direction maps to a unit vector on the x/y plane. Values outside the four named
            // cases throw.
            switch (dir)
            {
                case DirectionType.Down:
                    return Vector3.down;
                case DirectionType.Left:
                    return Vector3.left;
                case DirectionType.Right:
                    return Vector3.right;
                case DirectionType.Up:
                    return Vector3.up;
                default:
                    throw new ArgumentOutOfRangeException("dir");
            }
        }

        /// <summary>
        /// The larger of |x| and |y| decides the axis, and z is ignored. For example, (-3, 2) gives
        /// Left. A tie such as (2, 2) gives Up, and the zero vector gives Down, since y &gt; 0
        /// fails.
        /// </summary>
        public static DirectionType Vector3ToDir(Vector3 vector)
        {
            float absValue = Mathf.Abs(vector.x);
            float value = Mathf.Abs(vector.y);

            if (absValue > value)
            {
                if (vector.x < 0)
                    return DirectionType.Left;
                else 
                    return DirectionType.Right;
            }
           
            if (vector.y > 0)
                return DirectionType.Up;
            else
                return DirectionType.Down;
        }
    }
}
