/*
 * Spawns CurrentNotes at this object's position, at z -0.2, every ReleaseNotesTime seconds while
 * enabled, and only in play mode. The interval is read afresh before each wait, so when
 * JarBreakUpBehaviour shrinks it the change takes effect from the next cycle.
 */
using System.Collections;
using Brivenex.AC.Foundation.Attribute;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Boss.Sea
{
    [SupportSceneSerialize]
    public class ReleaseColorNotesBehaviour : MonoBehaviour
    {
        [HideInInspector]
        [SerializeField]
        private float _releaseNotesTime = 2f;
      
        [ExposeProperty]
        public float ReleaseNotesTime
        {
            get { return _releaseNotesTime; }
            set
            {
                // Values below LitmitReleaseTime are raised to it, e.g. 0.3 becomes 0.5; only
                // assignments through this setter are clamped, not the field's initial or
                // serialized value.
                _releaseNotesTime = value < LitmitReleaseTime ? LitmitReleaseTime : value;
            }
        }

        public float LitmitReleaseTime = 0.5f;

        public GameObject CurrentNotes;

        // Use this for initialization
        void Start()
        {
            if (Application.isPlaying)
            {
                StartCoroutine(ReleaseNotesCortoutine());
            }
        }

        private IEnumerator ReleaseNotesCortoutine()
        {

            while (enabled)
            {
                yield return new WaitForSeconds(ReleaseNotesTime);

                var obj = Instantiate(CurrentNotes, transform.position, Quaternion.identity) as GameObject;
                obj.transform.position = new Vector3(transform.position.x, transform.position.y, -0.2f);
            }


        }
    }
}
