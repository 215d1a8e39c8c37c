/*
 * Invulnerability timer for a character. RaiseGodMode resets the countdown to the model's
 * GodModeTime, the coroutine drains it by the game timer's delta each frame while flickering the
 * red tint, and IsGodMode is true only while time remains and the model enables it.
 */
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using UnityEngine;

namespace Brivenex.AC.Service
{
    public class GodModeService : ICoroutineService, IGodModeService
    {
        private float _currentGodModeTime;

        private readonly ICharBasicController _charBasic;

        private GodModeModel _data;

        private bool _canRun = true;

        public GodModeService(ICharBasicController charBasic, GodModeModel data)
        {
            _charBasic = charBasic;
            _data = data;
        }

        public bool CanRun
        {
            get { return _canRun; }
            set { _canRun = value; }
        }
        public float CurrentGodModeTime { get { return _currentGodModeTime; } }

        public bool IsGodMode { get { return Data.IsEnabled && _currentGodModeTime > 0; } }

        public GodModeModel Data { get { return _data; } }

        public void RaiseGodMode()
        {
            // Raising again restarts the full duration rather than adding to what is left.
            _currentGodModeTime = Data.GodModeTime;
        }

        public IEnumerator ExecuteCoroutine()
        {
            while (true)
            {

                // While CanRun is false the countdown is frozen and the tint is left as it was.
                if (!CanRun)
                {
                    yield return null;
                    continue;
                }
                if (_currentGodModeTime > 0)
                {
                    _currentGodModeTime -= Timer.Instance.DeltaTime;
                    //由于存在shader是separate的情况，所以不确定是否是Hit Shader
                    if (Timer.Instance.FrameCount % 2 == 0)
                    {
                        _charBasic.SetColor(Color.red, false);
                    }
                    else
                    {
                        _charBasic.SetColor(Color.red, true);
                    }
                }
                else
                {
                    _charBasic.SetColor(Color.red, true);
                }


                yield return null;
            }
        }
    }
}
