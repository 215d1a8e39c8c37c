/*
 * Drifts a bubble. A coroutine waits RandomWalkTime, picks a random point with x in -14..14, y in
 * -8..8 and z 0, and tweens the bubble there with iTween. When a tween completes, AnimationEnd
 * schedules the bubble's destruction 2 seconds later.
 */
using System.Collections;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Assets.Scripts.Behaviour.Other.Bubbles
{
    public class BubbleRandomWalk : MonoBehaviour
    {
        private Vector3 _randomPoint;
        public float Speed = 10f;
        public float MoveTime = 0.5f;
        public float RandomWalkTime = 5f;

        public iTween.EaseType IweenEaseType = iTween.EaseType.linear;

        void Start()
        {
            StartCoroutine(RandomWalkCortoutine());
        }

        void MoveToTarget()
        {
            iTween.MoveTo(gameObject, new Hashtable
            {
                {"position", _randomPoint},
                {"easeType", IweenEaseType },
                {"speed", Speed },
                {"time", MoveTime},
                {"oncomplete", "AnimationEnd"},
                {"oncompletetarget", gameObject}
            });
        }

        void AnimationEnd()
        {
            Destroy(gameObject, 2);
        }

        IEnumerator RandomWalkCortoutine()
        {
            // With the defaults, the first tween ends near 5.5 s and destruction follows at 7.5 s,
            // before the next pick at 10 s. So usually only one move happens.
            while (enabled)
            {
                yield return StartCoroutine(UtilHelper.WaitForSeconds(RandomWalkTime));
                GetRandomPoint();
                MoveToTarget();
            }
        }

        void GetRandomPoint()
        {
            var randomX = Random.Range(-14f, 14f);
            var randomY = Random.Range(-8f, 8f);
            _randomPoint = new Vector3(randomX, randomY, 0f);
        }
    }
}
