/*
 * Leaves a pooled ripple effect at the player's feet on each walk-step sound. Start finds the
 * scene's PlayerController and its child PlayerSpineAnimController, then subscribes to that
 * controller's step event. It also registers a scene-load handler that unsubscribes again and
 * destroys the last spawned effect; only the most recent effect is held in _curStepEffect.
 */
using UnityEngine;

namespace Assets.Scripts.Other.Units
{
    using Brivenex.AC.Controller;
    using Brivenex.AC.Controller.Animation;
    using Brivenex.AC.Common;
    using Brivenex.AC.Manager;
    public class PlayerStepEffectBahaviour : MonoBehaviour
    {
        PlayerController _playerController;
        PlayerSpineAnimController _playerSpineAnimController;
        public GameObject StepEffect;
        public string Water_rippleName = "Water_Ripple";
        public Vector3 Offset = new Vector3(0, 0,-0.2f);
        GameObject _curStepEffect;
        // Use this for initialization
        void Start()
        {
            _playerController = FindObjectOfType<PlayerController>();
   
            if (_playerController != null)
            {
                _playerSpineAnimController = _playerController.GetComponentInChildren<PlayerSpineAnimController>();
                // A StepEffect assigned in the inspector takes precedence. Otherwise the prefab
                // named by Water_rippleName is loaded from Prefabs/Boss/Age, and this happens only
                // when a player was found.
                if (StepEffect == null)
                {
                    StepEffect = Resources.Load(string.Format("Prefabs/Boss/Age/{0}", Water_rippleName)) as GameObject;
                }
                if(_playerSpineAnimController)
                {
                    // A named method is subscribed rather than a lambda, so the scene-load handler
                    // below can remove it with -=.
                    _playerSpineAnimController.OnPlayerWalkStepSounded += _playerSpineAnimController_OnPlayerWalkStepSounded;
                }
                
            }
            Brivenex.AC.Manager.SceneManager.Instance.OnSceneLevelLoaded += delegate(object o, System.EventArgs e)
            {
                if (_playerSpineAnimController)
                {
                    _playerSpineAnimController.OnPlayerWalkStepSounded -= _playerSpineAnimController_OnPlayerWalkStepSounded;
                }
                if (_curStepEffect!=null)
                {
                    Destroy(_curStepEffect);
                }
            };
        }

        void _playerSpineAnimController_OnPlayerWalkStepSounded(object sender, System.EventArgs e)
        {
            if(StepEffect)
            {
                bool isNewObject = false;  
                // The spawn point is the animation controller's position plus the fixed offset
                // (0.1, 0.2, -0.2).
                _curStepEffect= SingletonMonoBehaviour<BulletObjectPool>.Instance.GetGameObject(StepEffect, _playerSpineAnimController.transform.position+new Vector3(0.1f,0.2f,-0.2f), Quaternion.identity, ref isNewObject);
              
            }
        }
    }
}
