/*
 * Moves the object vertically with iTween to a random y. A child shadow sprite, found through a
 * child MarkBehaviour, stays hidden during the move and is shown again when OnCanDestoryed fires
 * at completion.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Assets.Scripts.Behaviour.Other.Feather
{
    public class FeatherMoveBehaviour : MonoBehaviour
    {
        public float Speed = 10;

        public float MoveTime = 0.5f;

        public float DistanceY = 5;

        private SpriteRenderer _shadowRender;

        public bool IsCanDestory { get; set; }

        public event EventHandler OnCanDestoryed;

        // Use this for initialization
        private void Start()
        {
            // Needs a child with MarkBehaviour whose own object carries the SpriteRenderer.
            _shadowRender = GetComponentInChildren<MarkBehaviour>().GetComponent<SpriteRenderer>();

            _shadowRender.gameObject.SetActive(false);
            MoveToTarget();
            // The handler is attached after the tween starts, but completion happens on a later
            // frame, so it is in place in time.
            OnCanDestoryed += (s, t) => _shadowRender.gameObject.SetActive(true);
        }

        private void MoveToTarget()
        {
            var hashTable = new Hashtable();

            // y is an absolute target between -2.5 × DistanceY and DistanceY; with DistanceY 5,
            // that is -12.5 to 5.
            hashTable.Add("y", UnityEngine.Random.Range(-DistanceY * 2.5f, DistanceY));
            hashTable.Add("easeType", iTween.EaseType.easeOutCubic);
            hashTable.Add("speed", Speed);
            hashTable.Add("time", MoveTime);
            // iTween finds the callback by name, so AnimationEnd must keep that name.
            hashTable.Add("oncomplete", "AnimationEnd");
            hashTable.Add("oncompletetarget", gameObject);
            iTween.MoveTo(gameObject, hashTable);
        }

        private void AnimationEnd()
        {
            IsCanDestory = true;
            OnCanDestoryedEvent();
        }

        private void OnCanDestoryedEvent()
        {
            if (OnCanDestoryed != null)
            {
                OnCanDestoryed(gameObject, EventArgs.Empty);
            }
        }
    }
}
