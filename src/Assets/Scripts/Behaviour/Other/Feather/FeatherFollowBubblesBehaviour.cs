/*
 * Moves the object with iTween to a random point on a ring around the scene's BubbleTransfer
 * object. When the move finishes, it marks itself ready for destruction and raises OnCanDestoryed.
 * Start picks the point and starts the tween, and iTween calls AnimationEnd by name when the tween
 * completes.
 */
using Assets.Scripts.Behaviour.Other.Bubbles;
using UnityEngine;
using System;
using System.Collections;

namespace Assets.Scripts.Behaviour.Other.Feather
{
    public class FeatherFollowBubblesBehaviour : MonoBehaviour
    {
        public float Speed = 10;

        public float MoveTime = 1;

        public float MinRadius = 1;

        public float MaxRadius = 1.6f;

        private Vector3 _bubblePosition;

        private BubbleTransfer _bubbleTransfer;

        public bool IsCanDestory { get; set; }

        public event EventHandler OnCanDestoryed;

        // Use this for initialization
        private void Start()
        {
            _bubbleTransfer = FindObjectOfType<BubbleTransfer>();

            // The integer overload gives a whole number from 0 to 359; Mathf.Cos and Mathf.Sin
            // read it as radians.
            var angle = UnityEngine.Random.Range(0, 360);

            var radius = UnityEngine.Random.Range(MinRadius, MaxRadius);

            // The offset lies only in the XY plane, so z stays at the transfer's z, at a distance
            // between MinRadius and MaxRadius.
            _bubblePosition = _bubbleTransfer.gameObject.transform.position +
                              new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0);
            MoveToTarget();
        }

        private void MoveToTarget()
        {
            var hashTable = new Hashtable();

            hashTable.Add("position", _bubblePosition);
            hashTable.Add("easeType", iTween.EaseType.easeOutCubic);
            hashTable.Add("speed", Speed);
            hashTable.Add("time", MoveTime);
            // iTween finds the callback by name on oncompletetarget, so renaming AnimationEnd
            // silently stops completion handling.
            hashTable.Add("oncomplete", "AnimationEnd");
            hashTable.Add("oncompletetarget", gameObject);
            iTween.MoveTo(gameObject, hashTable);
        }

        private void AnimationEnd()
        {
            // The flag is set before the event, so handlers that read IsCanDestory see true.
            IsCanDestory = true;
            OnCanDestoryedEvent();
        }

        private void OnCanDestoryedEvent()
        {
            if (OnCanDestoryed != null)
            {
                // The sender is the game object, not this component.
                OnCanDestoryed(gameObject, EventArgs.Empty);
            }
        }
    }
}
