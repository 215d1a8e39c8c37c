/*
 * Plays a prop's Appear animation once with its collider off, then loops Idle and turns the
 * collider back on. As a result the prop can only be touched once it has fully appeared. The setup
 * runs from Update and is retried each frame until a child SkeletonAnimation is found.
 */
using Brivenex.AC.Behaviour.GameProps;
using UnityEngine;

namespace Brivenex.AC.Controller.Animation.GameProps
{
    public class GamePropsAnimController : MonoBehaviour
    {
        #region Fields

        private SkeletonAnimation _skeleton;
        private Collider _collider;
        #endregion

        #region Methods

        void Start()
        {

        }

        private void Track_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _skeleton.state.SetAnimation(0, "Idle", true);
            _collider.enabled = true;
        }

        #endregion

        void Update()
        {
            // _skeleton stays null until a child skeleton is found, so this block acts as a
            // one-time delayed start and is not entered again after it succeeds.
            if (_skeleton == null)
            {

                _collider = GetComponent<Collider>();

                _skeleton = GetComponentInChildren<SkeletonAnimation>();

                if (_skeleton != null)
                {
                    var track = _skeleton.state.SetAnimation(0, "Appear", false);

                    if (track != null)
                        track.Complete += Track_Complete;

                    _collider.enabled = false;
                }

            }
        }
    }
}
