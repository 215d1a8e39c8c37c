/*
 * Spawns the visual for a note and picks its color. On Start it instantiates one of four note
 * prefabs at random as a child. It then tints that prefab's particle system from either a freshly
 * randomized ColorNotesType or the type already set. The resulting ColorNotesType is what jars
 * compare against when absorbing, and what selects the explosion prefab when the note is
 * destroyed.
 */
using System;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation.Attribute;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Boss.Sea
{
    [SupportSceneSerialize]
    public class ColorNotesBehaviour : MonoBehaviour
    {
        [HideInInspector]
        [SerializeField]
        private ColorNotesType colorNotesType;

        private ParticleSystem _particleSystem;

        [ExposeProperty]

        public ColorNotesType ColorNotesType
        {
            get { return colorNotesType; }
            set { colorNotesType = value; }
        }

        [SerializeField]
        [HideInInspector]
        private GameObject _currentNotes;

        /// <summary>
        /// When true, Start overwrites ColorNotesType with a random value, discarding whatever was
        /// set on the prefab or in the Inspector.
        /// </summary>
        public bool IsRandomNotes = true;
        [ExposeProperty]
        public GameObject CurrentNotes
        {
            get { return _currentNotes; }
            set { _currentNotes = value; }
        }
        // Use this for initialization
        void Start()
        {
            GetColorNotes();
        }

        private void GetColorNotes()
        {

            // Random.Range with int arguments excludes the upper bound, so colorNum is 0 to 3 and
            // picks Notes_0 through Notes_3; this choice is independent of the color chosen below.
            int colorNum = UnityEngine.Random.Range(0, 4);
           
            var prefab = Resources.Load(string.Format("Prefabs/Boss/Sea/Notes/Notes_{0}", colorNum)) as GameObject;
            _currentNotes = Instantiate(prefab, gameObject.transform.position, prefab.transform.rotation) as GameObject;
            _currentNotes.transform.SetParent(gameObject.transform);
            // The particle may be null when the prefab has no ParticleSystem; the color methods
            // then skip the tint, although RandomChangeColorNotes still sets the type.
            var particle = _currentNotes.GetComponent<ParticleSystem>();

            if (IsRandomNotes)
            {
                RandomChangeColorNotes(particle);
            }
            else
            {
                NormalChangeColorNotes(particle);

            }
           

           
        }

        private void NormalChangeColorNotes(ParticleSystem obj)
        {
            if (obj != null)
            {
                switch (ColorNotesType)
                {
                    case ColorNotesType.Yellow:
                        obj.startColor = Color.yellow;
                        break;
                    case ColorNotesType.Blue:
                        obj.startColor = Color.blue;
                        break;
                    case ColorNotesType.Red:
                        obj.startColor = Color.red;
                        break;
                    case ColorNotesType.White:
                        obj.startColor = Color.white;
                        break;
                    default:
                        obj.startColor = Color.white;
                        break;

                }
            }
        }

        private void RandomChangeColorNotes(ParticleSystem obj)
        {
            // The 0 to 3 value is cast straight to the enum, and any value without a matching case
            // is tinted white.
            int colorNum = UnityEngine.Random.Range(0, 4);
            ColorNotesType = (ColorNotesType)colorNum;
            if (obj != null)
            {
                switch (ColorNotesType)
                {
                    case ColorNotesType.Yellow:
                        obj.startColor = Color.yellow;
                        break;
                    case ColorNotesType.Blue:
                        obj.startColor = Color.blue;
                        break;
                    case ColorNotesType.Red:
                        obj.startColor = Color.red;
                        break;
                    case ColorNotesType.White:
                        obj.startColor = Color.white;
                        break;
                    default:
                        obj.startColor = Color.white;
                        break;

                }
            }
        }
    }
}
