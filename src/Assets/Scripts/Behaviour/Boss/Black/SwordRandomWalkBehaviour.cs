/*
 * Repositions a sword every RandomWalkTime seconds and tweens it along y. The target is either the
 * player's current point (IsLockTarget) or a random point, in which case the sword first jumps to
 * that point's x. Each tween ends in AnimationEnd, which schedules destruction two seconds later.
 * With the defaults (a 5-second wait and a 0.5-second tween), the object is gone before a second
 * move.
 */
using UnityEngine;
using System.Collections;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;

namespace Assets.Scripts.Behaviour.Boss.Black 
{
    public class SwordRandomWalkBehaviour : MonoBehaviour {

        public iTween.EaseType IweenEaseType = iTween.EaseType.linear;

        public float Speed = 10;

        
        public float MoveTime = 0.5f;

        public float RandomWalkTime =5;

        /// <summary>
        /// Chooses, on each move, between the player's point and a random point.
        /// </summary>
        public bool IsLockTarget;
        
        /// <summary>
        /// Holds the last random point and is written only by GetRandomPoint.
        /// </summary>
        private Vector3 _randomPoint;
        
       
        void Start () {
            StartCoroutine(RandomWalkCortoutine());
        }

        void MoveToTarget(Vector3 curPos)
        {
            Hashtable hashTable=new Hashtable();
            hashTable.Add("y", curPos.y);
            hashTable.Add("easeType", IweenEaseType);
            hashTable.Add("speed", Speed);
            hashTable.Add("time", MoveTime);
            hashTable.Add("oncomplete", "AnimationEnd");
            hashTable.Add("oncompletetarget", gameObject);

            iTween.MoveTo(gameObject,hashTable);
        }


        void AnimationEnd()
        {
            Destroy(gameObject, 2);
        }
        
        IEnumerator RandomWalkCortoutine()
        {
            // Checked only before each wait, so disabling during a wait still lets that move
            // happen and then ends the loop.
            while(enabled)
            {
                yield return StartCoroutine(UtilHelper.WaitForSeconds(RandomWalkTime));

                Vector3 curPos = Vector3.zero;

                if(IsLockTarget)
                {
                    // Lock mode keeps the current x and tweens y to the player's y.
                    curPos=GetLockTargetPoint();
                }
                else
                {
                    curPos = GetRandomPoint();

                    // Random mode jumps to the new x first, so only y is animated.
                    transform.position = new Vector3(curPos.x, transform.position.y, transform.position.z);
                }
           
                // Only y is passed to iTween; x and z stay as set above.
                MoveToTarget(curPos);
                
            }
        }
        private Vector3 GetLockTargetPoint()
        {
            // Searched on every move, and throws if no PlayerController exists.
            PlayerController point = FindObjectOfType<PlayerController>();

            // z is forced to 0, and only the player's y ends up in the tween.
            Vector3 _randomPoint = new Vector3(point.gameObject.transform.position.x, point.gameObject.transform.position.y,0);

            return _randomPoint;
        }
        private Vector3 GetRandomPoint()
        {
         
            // The float overload of Range includes both ends: x lies in -14 to 14 and y in -8 to
            // 8.
            float RandomPosX = UnityEngine.Random.Range(-14f, 14f);

            float RandomPosY = UnityEngine.Random.Range(-8f, 8f);

          _randomPoint = 
              new Vector3(RandomPosX,RandomPosY,0);
          return _randomPoint;
          
        }
    }
}
