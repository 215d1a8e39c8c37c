/*
 * A claw object that damages whatever enters its trigger and removes itself after
 * _delayDestroyTime seconds. Attack plays a looping "Attack" clip and restores the previous
 * track-0 animation when that clip completes.
 */
using UnityEngine;
using System.Collections;
using Brivenex.AC.Data;
using Brivenex.AC.Manager;
using Brivenex.AC.Controller;

namespace Brivenex.AC.Prop
{
    public class LionZhuaDamageBehaviour : MonoBehaviour
    {
        SkeletonAnimation _skeleton;
        string _oldAnimName;
        [SerializeField]
        float _damageValue = 10.0f;

        [SerializeField]
        float _delayDestroyTime = 2.0f;

        // Use this for initialization
        void Start()
        {
            _skeleton = GetComponent<SkeletonAnimation>();

            DontDestroyManager.Instance.Add(gameObject);

            PlayerController player = FindObjectOfType<PlayerController>();
            if (player != null)
            {
                // The timer runs on the player's behaviour, so deactivating this object does not
                // stop it. If no player is found, the object is never removed this way.
                player.StartCoroutine(DestroySelf());
            }
        }

        IEnumerator DestroySelf()
        {
            yield return new WaitForSeconds(_delayDestroyTime);
            Destroy(gameObject);
        }

        void Attack()
        {
            // Requires an entry already playing on track 0; its name is kept so Track_Complete can
            // restore it.
            _oldAnimName = _skeleton.state.GetCurrent(0).Animation.Name;
            Spine.TrackEntry entry = _skeleton.state.SetAnimation(0, "Attack", true);
            entry.Complete += new Spine.AnimationState.CompleteDelegate(Track_Complete);
            
        }

        void Track_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _skeleton.state.SetAnimation(0, _oldAnimName, true);
        }

        void OnTriggerEnter(Collider other)
        {
            // Any collider entering the trigger is passed to DamageData.ApplyDamage with a null
            // second argument.
            DamageData.ApplyDamage(other.gameObject, null, _damageValue, new DamageTypeHurt());
        }
    }
}
