/*
 * Moves a note with iTween: first it chases the player, then, when a jar absorbs it, it flies to
 * the jar and explodes. FindTargetCortoutine re-aims at Target every WaitForFindTargetTime seconds
 * while IsTrackingPlayer is true. AbsorbNotesBehaviour clears IsTrackingPlayer, sets
 * CurrentJarPosition and calls OnMoveToJaredEvent, whose handler tweens to the jar and starts
 * DestoryCortoutine. The handler is subscribed in Start, so raising the event before Start does
 * nothing.
 */
using System;
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Boss.Sea
{
    public class NotesItweenAIBehaviour : MonoBehaviour
    {
        public GameObject Target;
        private Vector3 _currentTarget;
        public GameObject DestoryPrefabs;
        public float Speed = 4f;
        public float ItweenTime = 2f;
        public float WaitForFindTargetTime = 0.5f;
        public iTween.EaseType IweenEaseType = iTween.EaseType.easeInOutCirc;

        private bool _isTrackingPlayer=true;



        public event EventHandler OnMoveToJared;

        public bool IsTrackingPlayer
        {
            get { return _isTrackingPlayer; }
            set { _isTrackingPlayer = value; }
        }

        public Vector3 CurrentJarPosition
        {
            get { return _currentJarPosition; }
            set { _currentJarPosition = value; }
        }

        private bool _isStop;

       
        private Vector3 _currentJarPosition;
        private ColorNotesBehaviour _colorNotesBehaviour;
        // Use this for initialization
        void Start()
        {
            if (Target == null)
            {
                Target = FindObjectOfType<PlayerController>().gameObject;
            }
           
          

            
            _colorNotesBehaviour = GetComponent<ColorNotesBehaviour>();
            StartCoroutine(FindTargetCortoutine());
            // Each note gets its own speed within 1.1 of the Inspector value, e.g. 4 becomes
            // anything from 2.9 to 5.1, so notes spawned together spread apart.
            Speed = UnityEngine.Random.Range(Speed - 1.1f, Speed + 1.1f);
            OnMoveToJared += (s, t) =>
            {
                _currentTarget = CurrentJarPosition;

                var moveToHashtable = new Hashtable();

                moveToHashtable.Add("Position", _currentTarget);
                moveToHashtable.Add("easeType", IweenEaseType);
                moveToHashtable.Add("speed", Speed);
                moveToHashtable.Add("time", ItweenTime);
               
                iTween.MoveTo(gameObject, moveToHashtable);
                StartCoroutine(DestoryCortoutine());
            };
        }

        private IEnumerator DestoryCortoutine()
        {
            // Destruction is scheduled at 0.5 s and the explosion is spawned at 0.48 s, so the
            // effect appears at the note's last position just before the note disappears.
            Destroy(gameObject, 0.5f);
            yield return new WaitForSeconds(0.48f);
            if (_colorNotesBehaviour != null)
            {
                DestoryPrefabs = Resources.Load(string.Format("Prefabs/Boss/Sea/Expolde/Bao_{0}", _colorNotesBehaviour.ColorNotesType)) as GameObject;

            }
            if (DestoryPrefabs)
            {
                var destoryPre = Instantiate(DestoryPrefabs, transform.position, Quaternion.identity) as GameObject;

                Destroy(destoryPre, 1f);
            }
        }

        private void MoveToTarget()
        {

            var moveToHashtable = new Hashtable();

            moveToHashtable.Add("Position", _currentTarget);
            moveToHashtable.Add("easeType", IweenEaseType);
            moveToHashtable.Add("speed", Speed);
            moveToHashtable.Add("time", ItweenTime);
            
            iTween.MoveTo(gameObject, moveToHashtable);
        }

        private IEnumerator FindTargetCortoutine()
        {
            // The loop ends once IsTrackingPlayer is false or the component is disabled, and
            // nothing restarts it if either changes back.
            while (enabled && _isTrackingPlayer)
            {
                yield return new WaitForSeconds(WaitForFindTargetTime);
                if (Target != null)
                {
                    // Depth is fixed at z -0.1 instead of following the target's own z.
                    _currentTarget = new Vector3(Target.transform.position.x, Target.transform.position.y, -0.1f);
                    MoveToTarget();

                }

            }
        }

        public void OnMoveToJaredEvent()
        {
            if (OnMoveToJared != null)
            {
                OnMoveToJared(gameObject, System.EventArgs.Empty);
            }
        }
    }
}
