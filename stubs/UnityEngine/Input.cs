// Stand-in for Unity's UnityEngine.Input: axes and buttons as the host set them (EngineHost.SetAxis/SetButton).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        internal static readonly Dictionary<string, int> Held = new Dictionary<string, int>();

        public static bool anyKey
        {
            get
            {
                if (Held.Count > 0)
                {
                    return true;
                }
                foreach (var value in Axes.Values)
                {
                    if (value != 0f)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis the host never set reads 0 in this stub, where Unity throws for an axis the
            // Input Manager does not define.
            return Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetButton(string buttonName)
        {
            return Held.ContainsKey(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            int frame;
            return Held.TryGetValue(buttonName, out frame) && frame == Time.frameCount;
        }
    }
}
