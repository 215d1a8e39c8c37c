// Stand-in for DarkTonic's Master Audio: a sound, a playlist change or a custom event is "played" by a log line naming it.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
        {
            Debug.Log(string.IsNullOrEmpty(variationName)
                ? string.Format("MasterAudio: play {0}", sType)
                : string.Format("MasterAudio: play {0} ({1})", sType, variationName));
        }

        public static void ChangePlaylistByName(string playlistName)
        {
            Debug.Log(string.Format("MasterAudio: playlist {0}", playlistName));
        }

        /// <summary>
        /// Receivers such as EventSounds are not called here, unlike Master Audio, which passes
        /// custom events on to its listening receivers.
        /// </summary>
        public static void FireCustomEvent(string customEventName, Vector3 originPoint)
        {
            Debug.Log(string.Format("MasterAudio: custom event {0}", customEventName));
        }
    }

    public interface ICustomEventReceiver
    {
        void ReceiveEvent(string customEventName, Vector3 originPoint);
    }

    public class EventSounds : MonoBehaviour, ICustomEventReceiver
    {
        public void ReceiveEvent(string customEventName, Vector3 originPoint)
        {
            Debug.Log(string.Format("MasterAudio: custom event {0} on {1}", customEventName, name));
        }
    }
}
