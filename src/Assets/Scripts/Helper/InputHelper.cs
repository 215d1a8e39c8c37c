/*
 * Reads Unity's input manager axes and buttons for menu-style controls, and every getter returns
 * false while InPutCancel is set. The four directional getters share one timestamp, _time, through
 * IsTimeOver, so an accepted press in any direction restarts the wait for all of them.
 */
using UnityEngine;

namespace Brivenex.AC.Helper
{
    public static class InputHelper
    {
        public static float _time = 0;
        public static bool InPutCancel { get; set; }

        public static bool GetRtInput()
        {
            if (InPutCancel)
            {
                return false;
            }
            return Input.GetButtonDown("UseMask");
        }

        public static bool GetLtInput()
        {
            if (InPutCancel)
            {
                return false;
            }
            // Accepts the control either as an axis past half deflection or as a button press.
            return Input.GetAxis("UseActive") > 0.5f || Input.GetButtonDown("UseActive");
        }
        public static bool GetRightInput(float time)
        {
            if (InPutCancel)
            {
                return false;
            }
            // IsTimeOver runs only after the axis check succeeds, because && short-circuits, so an
            // idle stick never resets the timer.
            return Input.GetAxis("LeftAndRight") >= 1 && IsTimeOver(time);
        }
        public static bool GetLeftInput(float time)
        {
            if (InPutCancel)
            {
                return false;
            }
            return Input.GetAxis("LeftAndRight") <= -1 && IsTimeOver(time);
        }
        public static bool GetUpInput(float time)
        {
            if (InPutCancel)
            {
                return false;
            }
            return Input.GetAxis("UpAndDown") >= 1 && IsTimeOver(time);
        }
        public static bool GetDownInput(float time)
        {
            if (InPutCancel)
            {
                return false;
            }
            return Input.GetAxis("UpAndDown") <= -1 && IsTimeOver(time);
        }

        public static bool GetAInput(bool condition)
        {
            if (InPutCancel || !condition)
            {
                return false;
            }
            return Input.GetButtonDown("Confirm");
        }

        /// <summary>
        /// Example: with time 0.2 and the last accepted input at 10.0, a call at 10.15 returns
        /// false and a call at 10.25 returns true and stores 10.25. Unscaled time keeps this
        /// working while Time.timeScale is 0.
        /// </summary>
        public static bool IsTimeOver(float time)
        {
            if (Time.unscaledTime > _time + time)
            {
                _time = Time.unscaledTime;
                return true;
            }
            return false;
        }
    }
}
