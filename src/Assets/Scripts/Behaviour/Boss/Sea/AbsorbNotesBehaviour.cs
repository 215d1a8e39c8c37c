/*
 * Counts the notes a jar absorbs and raises a finish event once the count passes its limit. A note
 * that enters the trigger is accepted only while the parent JarBreakUpBehaviour is not broken, and
 * only if its color matches the parent ColorJarBehaviour. An accepted note stops chasing the
 * player and is sent to the jar through NotesItweenAIBehaviour.OnMoveToJaredEvent.
 * JarBreakUpBehaviour reads CollectNotesCount when it breaks and resets it to zero afterwards; its
 * break event also removes the finish effect spawned here.
 */
using System;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Boss.Sea
{
    public class AbsorbNotesBehaviour : MonoBehaviour
    {
        private JarBreakUpBehaviour _jarBreakUpBehaviour;
        /// <summary>
        /// This is compared with MaxLimitNotesCount using &lt;=, so with the limit at 10 a note is
        /// still accepted at counts 0 through 10, and the count can reach 11.
        /// </summary>
        private int _collectNotesCount;
        public GameObject CollectNotesEffect;
        public GameObject CollectFinishEffect;
        private GameObject _currentCollectFinishEffect;
        public int MaxLimitNotesCount = 10;

        public event EventHandler OnCollectNotesFinished;

        public int CollectNotesCount
        {
            get { return _collectNotesCount; }
            set { _collectNotesCount = value; }
        }

        // Use this for initialization
        private void Start()
        {
            // A break destroys the finish effect so the next fill can spawn a new one, because the
            // spawn below only happens while this field is null.
            _jarBreakUpBehaviour = GetComponentInParent<JarBreakUpBehaviour>();
            _jarBreakUpBehaviour.OnBreakUpJared += (s, t) =>
            {
                if (_currentCollectFinishEffect != null)
                {
                    Destroy(_currentCollectFinishEffect);
                }
            };
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag.Equals("Player") && other.gameObject.layer.Equals(17))
                return;
            // Notes are ignored while the jar's break coroutine has IsBreakUp set.
            if (_jarBreakUpBehaviour != null && !_jarBreakUpBehaviour.IsBreakUp)
            {
                var notes = other.GetComponent<NotesItweenAIBehaviour>();
                var notesType = notes != null ? notes.GetComponent<ColorNotesBehaviour>() : null;

                if (notes != null)
                {
                    var colorJar = GetComponentInParent<ColorJarBehaviour>();
                    if (colorJar != null)
                    {
                        if (_collectNotesCount <= MaxLimitNotesCount)
                        {
                            if (colorJar.ColorNotesType == notesType.ColorNotesType)
                            {
                                notes.IsTrackingPlayer = false;
                                notes.CurrentJarPosition = colorJar.transform.position;
                                notes.OnMoveToJaredEvent();
                                _collectNotesCount++;
                                if (CollectNotesEffect)
                                {
                                    var obj = Instantiate(CollectNotesEffect, colorJar.transform.position, Quaternion.identity) as GameObject;
                                    // Each collect effect is removed after 2 seconds.
                                    Destroy(obj, 2f);
                                }
                            }
                        }
                        else
                        {
                            // Once the count is past the limit, any further note of any color
                            // lands here, but the finish effect and event fire only once until a
                            // break clears the effect.
                            if (_currentCollectFinishEffect == null)
                            {
                                _currentCollectFinishEffect = Instantiate(CollectFinishEffect, transform.position, Quaternion.identity) as GameObject;
                                OnCollectNotesFinishedEvent();
                            }
                        }
                    }
                }
            }
        }

        private void OnCollectNotesFinishedEvent()
        {
            if (OnCollectNotesFinished != null)
            {
                OnCollectNotesFinished(gameObject, System.EventArgs.Empty);
            }
        }
    }
}
