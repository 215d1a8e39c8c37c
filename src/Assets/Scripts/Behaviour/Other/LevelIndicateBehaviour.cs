/*
 * Portal indicator that plays a looping Spine Activate or Inactivate animation. The animation
 * changes as a Player-tagged collider on layer 17 enters or leaves the trigger, but only while the
 * parent HallPortalBehaviour is enabled. Awake caches the animation and the portal. Start
 * subscribes to the portal's enable change, shows Inactivate and copies the portal's current
 * state. Disabling the portal later forces Inactivate.
 */
using System;
using Brivenex.AC.Controller;
using Brivenex.AC.Behaviour.Gate;
using Brivenex.AC.Enums;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC
{
    public class LevelIndicateBehaviour : MonoBehaviour
    {
        private const string Active = "Activate";
        private const string InActive = "Inactivate";
        private HallPortalBehaviour _hallPortal;

        private SkeletonAnimation _animation;

        private bool _isEnabled = true;

        private void Awake()
        {
            _animation = GetComponent<SkeletonAnimation>();
            _hallPortal = GetComponentInParent<HallPortalBehaviour>();
        }

        // Use this for initialization
        private void Start()
        {
            if (_hallPortal != null)
            {
                _hallPortal.OnPortalEnableChanged += _hallPortal_OnPortalEnableChanged;
            }

            if (_animation != null)
            {
                _animation.state.SetAnimation(0, InActive, true);
            }

            // _isEnabled starts true, so on the first Start this always takes the portal's current
            // flag.
            if (_isEnabled)
            {
                _isEnabled = _hallPortal.IsEnabled;
            }
        }

        private void _hallPortal_OnPortalEnableChanged(object sender, System.EventArgs e)
        {
            _isEnabled = _hallPortal.IsEnabled;
            // Only disabling forces Inactivate; re-enabling leaves the animation as it is until
            // the next trigger event.
            if (!_isEnabled)
            {
                // The animation is looked up again when the cached reference is missing.
                if (_animation == null)
                {
                    _animation = GetComponent<SkeletonAnimation>();
                }
                _animation.state.SetAnimation(0, InActive, true);
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // All three must hold: the portal is enabled, the tag is Player and the layer is 17.
            if (_isEnabled && other.CompareTag("Player") && other.gameObject.layer == 17)
            {
                _animation.state.SetAnimation(0, Active, true);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (_isEnabled && other.CompareTag("Player") && other.gameObject.layer == 17)
            {
                _animation.state.SetAnimation(0, InActive, true);
            }
        }
    }
}
