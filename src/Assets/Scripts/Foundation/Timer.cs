/*
 * Pausable game clock singleton. While paused, DeltaTime reads as zero and the frame counter
 * stops. Pause and Resume only flip the flag.
 */
using Brivenex.AC.Common;
using UnityEngine;

namespace Brivenex.AC.Foundation
{
    /// <summary>
    /// 游戏计时器，暂停时DeltaTime为0
    /// </summary>
    public class Timer : SingletonMonoBehaviour<Timer>
    {
        private bool _isPausing;

        /// <summary>
        /// Counts only the Update calls made while not paused, so it can lag behind Unity's own
        /// frame count.
        /// </summary>
        private int _frameCount;

        public float DeltaTime
        {
            // Code that scales movement by this value stands still during a pause.
            get { return _isPausing ? 0f : Time.deltaTime; }
        }

        public int FrameCount
        {
            get { return _frameCount; }
        }

        public bool IsPausing
        {
            get { return _isPausing; }
        }

        private void Update()
        {
            if (!_isPausing)
            {
                _frameCount++;
            }
        }

        public void Pause()
        {
            _isPausing = true;
        }

        public void Resume()
        {
            _isPausing = false;
        }
    }
}
