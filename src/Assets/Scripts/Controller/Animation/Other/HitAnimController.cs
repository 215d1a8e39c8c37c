/*
 * Plays a one-shot hit effect on a child Spine skeleton and hands the object back to the bullet
 * pool one second later. Start handles the first activation and OnEnable handles later reuse from
 * the pool.
 */
using UnityEngine;
using System.Collections;
using Brivenex.AC.Manager.Drop;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Interface;
using Brivenex.AC.Intelligence.Animation;
using Brivenex.AC.Helper;
using Brivenex.AC.Common;
using Brivenex.AC.Behaviour.Players;
using Brivenex.AC.Manager.Battle;
using Brivenex.AC.Manager.Player;
using Brivenex.AC.Behaviour.NPC;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Service.Audio;

namespace Brivenex.AC.Controller.Animation
{
    public class HitAnimController : MonoBehaviour
    {
        #region Fields

        private SkeletonAnimation _skeleton;

        #endregion

        #region Methods

        private void Awake()
        {
            _skeleton = GetComponentInChildren<SkeletonAnimation>();
        }

        private void Start()
        {
            _skeleton.state.SetAnimation(0, "animation", false);
            StartCoroutine(ReleaseHit());
        }

        private void OnEnable()
        {
            // On the very first enable, OnEnable runs before the skeleton has a state, so it is
            // skipped here and Start plays the clip instead.
            if (_skeleton.state != null)
            {
                _skeleton.state.SetAnimation(0, "animation", false);
                StartCoroutine(ReleaseHit());
            }
        }

        //时间到回收
        private IEnumerator ReleaseHit()
        {
            yield return StartCoroutine(UtilHelper.WaitForSeconds(1f));
           // The object is released to the pool rather than destroyed, so the next OnEnable can
           // replay the hit.
           Common.SingletonMonoBehaviour<Common.BulletObjectPool>.Instance.ReleaseGameObject(gameObject);
        }

        #endregion
    }
}
