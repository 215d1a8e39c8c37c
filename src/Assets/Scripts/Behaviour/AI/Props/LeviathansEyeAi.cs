/*
 * Patrols between two random map points for as long as the object lives. Start registers the
 * object with DontDestroyManager, takes the path service from the controller's service locator and
 * subscribes to arrival. It then picks a point pair, and it picks a new pair on every scene load.
 * Each arrival sends the agent toward the other point of the pair.
 */
using System;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using UnityEngine;
using SceneManager = Brivenex.AC.Manager.SceneManager;

namespace Brivenex.AC.Behaviour.AI.Props
{
    public class LeviathansEyeAi : MonoBehaviour
    {
        #region unity message

        private void Start()
        {
            DontDestroyManager.Instance.Add(gameObject);
            var charBasic = GetComponent<CharBasicController>();
            _pathFindingAi = charBasic.ServiceLocator.GetInstance<IPathFindingService>();
            _pathFindingAi.OnTargetArrived += this._pathFindingAi_OnTargetArrived;
            InitialPath();

            SceneManager.Instance.OnSceneLevelLoaded+= (o,e)=>
            {
                InitialPath();
            };

        }

        #endregion

        private void InitialPath()
        {
            var widthRange = 14;
            var heightRange = 18;
            var dis = 10;
            var retry = 3;
            var r = 0;
            // Up to three attempts are made to find points at least 10 apart; the third pair is
            // kept even if it is closer. The integer Range excludes its maximum, so the first
            // coordinate lies in [-18,18), the second in [-14,14), and z is 0.
            do
            {
                _startPoint = new Vector3(UnityEngine.Random.Range(-heightRange, heightRange),
                    UnityEngine.Random.Range(-widthRange, widthRange));
                _endPoint = new Vector3(UnityEngine.Random.Range(-heightRange, heightRange),
                    UnityEngine.Random.Range(-widthRange, widthRange));
                r++;
            } while (Vector3.Distance(_startPoint, _endPoint) < dis && r<retry);

            // Both random points are snapped to the map before use.
            _startPoint = MapHelper.GetNearestPoint(_startPoint);
            _endPoint = MapHelper.GetNearestPoint(_endPoint);
            // The first leg always heads for the end point; _isEnd is not changed here, including
            // on a scene reload.
            _pathFindingAi.GoToPosition(_endPoint);
        }

        private Vector3 _startPoint;
        private Vector3 _endPoint;
        private bool _isEnd;
        private IPathFindingService _pathFindingAi;

        #region 事件响应

        private void _pathFindingAi_OnTargetArrived(object sender, System.EventArgs e)
        {
            // The flag decides which point the next leg targets and flips after each arrival.
            if (_isEnd)
            {
                _pathFindingAi.GoToPosition(_startPoint);
                _isEnd = false;
            }
            else
            {
                _pathFindingAi.GoToPosition(_endPoint);
                _isEnd = true;
            }
        }

        #endregion
    }
}
