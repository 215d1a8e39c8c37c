/*
 * Moves the object back and forth along the Paths points with iTween, using one linear tween per
 * point. Each tween's completion callback, AnimationEnd, picks the next point and starts another
 * tween. The motion continues only as long as each step calls MoveToTarget again.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Behaviour.AI.Boss
{
    public class LuciferAreaMoveAI : MonoBehaviour
    {
        public float Speed = 10.0f;
        public float MoveTime = 0.5f;

        public Transform[] Paths;
        public Transform CurrentTransform;
        private bool _isInvert;
        
        private void Start()
        {
            // CurrentTransform must already be set here, because MoveToTarget reads its position.
            MoveToTarget();
        }

        private void MoveToTarget()
        {
            Hashtable CreateTableParams = new Hashtable();
            CreateTableParams.Add("position", CurrentTransform.transform.position);
            CreateTableParams.Add("easeType", iTween.EaseType.linear);
            CreateTableParams.Add("speed", Speed);
            CreateTableParams.Add("time", MoveTime);            
            // iTween calls AnimationEnd on this object when the tween finishes, and that call
            // drives the next step.
            CreateTableParams.Add("oncomplete", "AnimationEnd");
            CreateTableParams.Add("oncompletetarget", gameObject);
            iTween.MoveTo(gameObject, CreateTableParams);
        }

        private void AnimationEnd()
        {
            var listPaths = Paths.ToList();
            // If Paths is empty, no further tween is started and movement ends.
            if (listPaths.Count > 0)
            {
                // With no current point it takes the first one but starts no tween, so movement
                // stops there.
                if (CurrentTransform == null)
                {
                    CurrentTransform = Paths[0];
                }
                else
                {
                    int index = 0;
                    // Going forward, it steps up to the last point, then switches direction and
                    // repeats that point once. Going backward, it steps down to index 1 and then
                    // jumps to 0. With four points the order is 0,1,2,3,3,2,1,0,1. A
                    // CurrentTransform that is not in Paths gives IndexOf -1, which both branches
                    // turn into 0.
                    if (!_isInvert)
                    {
                         index = listPaths.IndexOf(CurrentTransform);
                        if (index < listPaths.Count - 1)
                        {
                            index++;
                        }
                        else
                        {
                            _isInvert = true;
                             index = listPaths.IndexOf(CurrentTransform);
                        }
                    }
                    else
                    {
                        index = listPaths.IndexOf(CurrentTransform);
                        if (index > 1)
                        {
                            index--;
                        }
                        else
                        {
                            _isInvert = false;
                            index = 0;
                        }
                    }                   
                    CurrentTransform = listPaths[index];
                    MoveToTarget();
                }
            }
        }

        private void OnDrawGizmos()
        {
            iTween.DrawLine(Paths, Color.yellow);
            iTween.DrawLine(Paths, Color.red);
            iTween.DrawPath(Paths);
        }

    }
}
