/*
 * Delays the Elexander boss's destruction so this companion can play a prayer animation. Start
 * reaches the boss through HalfairyFollowBehaviour.followTag and subscribes to
 * OnZeroHealthPreviewLifeupReduce. When that event fires while this object is active and
 * destruction is still allowed, the handler clears CanDestroy and waits 1.56 seconds. It then
 * plays the non-looping Pray animation on track 0 and deactivates the object when the animation
 * completes.
 */
using UnityEngine;
using System.Collections;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using Brivenex.AC.UI;
using Brivenex.AC.Common;
using Spine;

namespace Brivenex.AC.Behaviour.Boss.Elexander
{
    public class ElexHalfairyBehaviour : MonoBehaviour
    {
        private SkeletonAnimation _skeleton;
        void Start()
        {
            HalfairyFollowBehaviour halfairyFollowBehaviour = GetComponent<HalfairyFollowBehaviour>();
            // HalfairyFollowBehaviour.Awake fills followTag before this Start runs, and the boss
            // must carry an ElexanderDamageBehaviour.
            halfairyFollowBehaviour.followTag.GetComponent<ElexanderDamageBehaviour>().OnZeroHealthPreviewLifeupReduce += _damageBehaviour_OnZeroHealthPreviewLifeupReduce;
            _skeleton = GetComponent<SkeletonAnimation>();
        }

        void _damageBehaviour_OnZeroHealthPreviewLifeupReduce(object sender, MuiltLifeupEventArgs e)
        {
            if (!gameObject.activeSelf)return;
            // The first listener that sees CanDestroy true claims it; calls that arrive with it
            // already false do nothing.
            if (!e.CanDestroy)return;
            e.CanDestroy = false;

            StartCoroutine(Delay());
        }

        private IEnumerator Delay()
        {
            yield return StartCoroutine(UtilHelper.WaitForSeconds(1.56f));
            // Setting track 0 replaces whatever animation is playing there.
            TrackEntry track = _skeleton.state.SetAnimation(0, "Pray", false);
            track.Complete += Track_Complete;
           
        }

        void Track_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Reactivates the companion in the looping Idle animation.
        /// </summary>
        void Instance_OnSceneLevelLoaded(object sender, System.EventArgs e)
        {
            gameObject.SetActive(true);
            _skeleton.state.SetAnimation(0, "Idle", true);
        }
    }
}
