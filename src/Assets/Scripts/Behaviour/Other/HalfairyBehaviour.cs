/*
 * Companion that revives the followed target. Start subscribes to the target's zero-health preview
 * event and to the scene-loaded event, registers with DontDestroyManager, and caches the Spine
 * skeleton and the sound manager. When the target would die and the event still allows it, the
 * handler blocks the death, waits 2.56 seconds, plays Pray with its sound, and hides the companion
 * when Pray completes. The next scene load shows it again with a looping Idle. Because the handler
 * returns while the companion is hidden, no further death is intercepted until then.
 */
using System.Collections;
using ABrivenex.AC.Manager;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using Spine;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Other
{
    [RequireComponent(typeof(FollowTagBehaviour))]
    public class HalfairyBehaviour : MonoBehaviour
    {
        private SkeletonAnimation _skeleton;
        private SoundManager _soundManager;

        private void Start()
        {
            FollowTagBehaviour followTagBehaviour = GetComponent<FollowTagBehaviour>();
            // The followed tag object must carry a PlayerDamageBehaviour.
            followTagBehaviour.followTag.GetComponent<PlayerDamageBehaviour>().OnZeroHealthPreviewLifeupReduce += _damageBehaviour_OnZeroHealthPreviewLifeupReduce;
            _skeleton = GetComponent<SkeletonAnimation>();
            SceneManager.Instance.OnSceneLevelLoaded += Instance_OnSceneLevelLoaded;
            DontDestroyManager.Instance.Add(gameObject);
            _soundManager = GetComponent<SoundManager>();
        }

        private void _damageBehaviour_OnZeroHealthPreviewLifeupReduce(object sender, MuiltLifeupEventArgs e)
        {
            if (!gameObject.activeSelf)
            {
                return;
            }

            // If another handler already cleared CanDestroy, this one does nothing and no revival
            // is spent.
            if (!e.CanDestroy)
            {
                return;
            }
            // Clearing CanDestroy is how the death is vetoed.
            e.CanDestroy = false;
            StartCoroutine(Delay());
        }

        /// <summary>
        /// 延迟回生
        /// </summary>
        private IEnumerator Delay()
        {
            yield return StartCoroutine(UtilHelper.WaitForSeconds(2.56f));
            // Plays on track 0 without looping, so Complete fires once.
            TrackEntry track = _skeleton.state.SetAnimation(0, "Pray", false);
            if (_soundManager != null)
            {
                _soundManager.PlaySound("Halfairy_Resurrection", false);
            }
            // The handler is added after SetAnimation returns, since completion comes in a later
            // update.
            track.Complete += Track_Complete;
        }

        private void Track_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 加载场景完成显示
        /// </summary>
        private void Instance_OnSceneLevelLoaded(object sender, System.EventArgs e)
        {
            gameObject.SetActive(true);
            // Idle loops until Pray replaces it.
            _skeleton.state.SetAnimation(0, "Idle", true);
        }
    }
}
