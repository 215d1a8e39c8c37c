using System;
using Brivenex.AC.Common;
using UnityEngine;

namespace Brivenex.AC
{
    /// <summary>
    /// 提供透明/暴露状态转换的行为
    /// </summary>
    public class EnemyTransparentBehaviour : MonoBehaviour
    {
        /// <summary>
        /// The skeleton
        /// </summary>
        private SkeletonAnimation _skeleton;

        /// <summary>
        /// The current box collider
        /// </summary>
        private BoxCollider[] _currentBoxColliders;

        /// <summary>
        /// The is change state
        /// </summary>
        private bool _isChangeState;
        /// <summary>
        /// The shadow sprite renderer
        /// </summary>
        private SpriteRenderer _shadowSpriteRenderer;

        /// <summary>
        /// The min alpha
        /// </summary>
        private float _minAlpha;

        /// <summary>
        /// The max alpha
        /// </summary>
        private float _maxAlpha = 1f;

        /// <summary>
        /// The varify speed
        /// </summary>
        [SerializeField]
        private float _varifySpeed = -0.2f;

        /// <summary>
        /// Occurs when [on transparency state changed].
        /// </summary>
        public event EventHandler OnTransparencyStateChanged;

        /// <summary>
        /// The current alpha
        /// </summary>
        private float _curAlpha =  0.5F ;

        void Start()
        {
            _skeleton = GetComponentInChildren<SkeletonAnimation>();
            // Colliders come from this object only. The skeleton and the shadow renderer are the
            // first found on this object or its children.
            _currentBoxColliders = this.GetComponents<BoxCollider>();
            _shadowSpriteRenderer = GetComponentInChildren<SpriteRenderer>();
            // Colliders are off while the enemy counts as transparent and on otherwise.
            OnTransparencyStateChanged += (o, e) =>
            {
                if (_currentBoxColliders == null)
                {
                    return;
                }
                foreach (BoxCollider boxCollider in _currentBoxColliders)
                {
                    boxCollider.enabled = !_isChangeState;
                }
            };
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        void Update()
        {
            UpdateTransparent();
        }

        /// <summary>
        /// Updates the transparent.
        /// </summary>
        private void UpdateTransparent()
        {
            // The speed flips sign whenever alpha leaves [0, 1], so alpha bounces between them.
            // From 0.5 at -0.2 per second it reaches 0 after 2.5 s, then climbs.
            _curAlpha +=  SingletonMonoBehaviour<Foundation.Timer>.Instance.DeltaTime * _varifySpeed;
            // The flip is tested before clamping, so an overshoot is what triggers the reversal.
            if (_curAlpha < _minAlpha || _curAlpha > _maxAlpha)
            {
                _varifySpeed = -1f * _varifySpeed;
            }
            _curAlpha = Mathf.Clamp(_curAlpha, _minAlpha, _maxAlpha);
            // Below 0.3 alpha the enemy counts as transparent. The event is raised every frame in
            // both branches.
            if (_curAlpha < 0.3f)
            {
                _isChangeState = true;
                if (OnTransparencyStateChanged != null)
                {
                    OnTransparencyStateChanged(this, System.EventArgs.Empty);
                }
            }
            else
            {
                _isChangeState = false;
                if (OnTransparencyStateChanged != null)
                {
                    OnTransparencyStateChanged(this, System.EventArgs.Empty);
                }
            }
            _skeleton.skeleton.A = _curAlpha;
            if (_shadowSpriteRenderer != null)
            {
                // Reading material gives this renderer its own material instance, so the fade
                // stays on this renderer.
                var color = _shadowSpriteRenderer.material.color;
                color.a = _curAlpha;
                _shadowSpriteRenderer.material.color = color;
            }
        }
    }
}
