/*
 * Drops a sword onto the player. Start finds the PlayerController. One frame later, the coroutine
 * records the player's position, moves this object to the player's x at z 0, and tweens y to the
 * recorded value with iTween. When the tween ends, AnimationEnd destroys the object two seconds
 * later.
 */
using UnityEngine;
using System.Collections;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;

namespace Assets.Scripts.Behaviour.Boss.Black {
    public class SwordLockTargetBehaviour : MonoBehaviour {
        public iTween.EaseType IweenEaseType = iTween.EaseType.linear;

        public float Speed = 10;

        
        public float MoveTime = 0.5f;

        public float RandomWalkTime =5;

         GameObject Target;

        void Start () {
            // Throws if the scene has no PlayerController.
            Target = FindObjectOfType<PlayerController>().gameObject;
            StartCoroutine(FindTargetCortoutine());

        }

        IEnumerator FindTargetCortoutine()
        { 
            // Yielding an integer resumes on the next frame.
            yield return 5;
            // Recorded before the move, so the tween aims at where the player stood at this
            // moment.
            Vector3 curPos = Target.gameObject.transform.position;

            transform.position = new Vector3(Target.gameObject.transform.position.x, transform.position.y, 0);

            MoveToTarget(curPos);
        }

        void MoveToTarget(Vector3 curPos)
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add("y", curPos.y);
            hashTable.Add("easeType", IweenEaseType);
            hashTable.Add("speed", Speed);
            hashTable.Add("time", MoveTime);
            // iTween calls AnimationEnd by name on this object when the move ends, so renaming
            // that method breaks the callback.
            hashTable.Add("oncomplete", "AnimationEnd");
            hashTable.Add("oncompletetarget", gameObject);

            iTween.MoveTo(gameObject, hashTable);
        }


        void AnimationEnd()
        {
            Destroy(gameObject, 2);
        }

    }
}
