/*
 * Makes a child Spine skeleton's tint pulse by moving its red, green and blue channels back and
 * forth between _minColor and _maxColor. Start caches the SkeletonAnimation and its starting
 * color. Each frame while bNeedUpdate is set, UpdateColor steps every channel by the shared
 * Timer's DeltaTime times that channel's speed, reverses the speed once the channel leaves the
 * range, clamps it and writes the three channels back. Alpha is left as it was.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Foundation;
using UnityEngine;
namespace Brivenex.AC
{

    /// <summary>
    /// 玩家换色行为行为脚本
    /// </summary>
    public class PlayerColorChangeBehaviour : MonoBehaviour
    {
        [SerializeField]
        private float _minColor = 0.3f;

        [SerializeField]
        private float _maxColor = 1.0f;

        /// <summary>
        /// Only the starting direction and the magnitude are configured here; UpdateColor flips the
        /// sign each time the channel passes a bound.
        /// </summary>
        [SerializeField]
        private float _varifySpeedR = -5.0f;

        [SerializeField]
        private float _varifySpeedG = -5.0f;

        [SerializeField]
        private float _varifySpeedB = -5.0f;

        private SkeletonAnimation _skeleton;

        private Color _curColor;

        public bool bNeedUpdate { get; set; }

        #region Behaviour函数

        private void Start()
        {
            // Overwrites any value set before Start, so pulsing always begins enabled.
            bNeedUpdate = true;
            _skeleton = GetComponentInChildren<SkeletonAnimation>();
            _curColor = new Color(_skeleton.skeleton.r, _skeleton.skeleton.g, _skeleton.skeleton.b, _skeleton.skeleton.a);
        }

        private void Update()
        {
            if (bNeedUpdate)
            {
                UpdateColor();
            }
        }

        #endregion

        private void UpdateColor()
        {
            _curColor.r += (SingletonMonoBehaviour<Timer>.Instance.DeltaTime * _varifySpeedR);
            // E.g. r at 0.32 with speed -5 and DeltaTime 0.02 becomes 0.22, so the speed turns to
            // +5 and r is clamped up to 0.3.
            if (_curColor.r < _minColor || _curColor.r > _maxColor)
            {
                _varifySpeedR *= -1.0f;
            }
            _curColor.r = Mathf.Clamp(_curColor.r, _minColor, _maxColor);

            _curColor.g += (SingletonMonoBehaviour<Timer>.Instance.DeltaTime * _varifySpeedG);
            if (_curColor.g < _minColor || _curColor.g > _maxColor)
            {
                _varifySpeedG *= -1.0f;
            }
            _curColor.g = Mathf.Clamp(_curColor.g, _minColor, _maxColor);

            _curColor.b += (SingletonMonoBehaviour<Timer>.Instance.DeltaTime * _varifySpeedB);
            if (_curColor.b < _minColor || _curColor.b > _maxColor)
            {
                _varifySpeedB *= -1.0f;
            }
            _curColor.b = Mathf.Clamp(_curColor.b, _minColor, _maxColor);

            _skeleton.skeleton.r = _curColor.r;
            _skeleton.skeleton.g = _curColor.g;
            _skeleton.skeleton.b = _curColor.b;
        }
    }
}
