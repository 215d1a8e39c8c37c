/*
 * On start, places the scene's PlayerController at ResetPosition. If IsResetCamera is set, it also
 * moves the CameraFollowBehaviour object to the player's x and y. A missing player or camera is
 * skipped.
 */
using UnityEngine;

namespace Brivenex.AC.Behaviour.Other
{
    public class ResetPlayerPositionBehaviour : MonoBehaviour
    {
        private Brivenex.AC.Controller.PlayerController _playerController;
        private CameraFollowBehaviour _cameraFollowBehaviour;
        public Vector3 ResetPosition = new Vector3(0, 0, 0);
        public bool IsResetCamera;

        private void Start()
        {
            _playerController = FindObjectOfType<Brivenex.AC.Controller.PlayerController>();
            if (_playerController)
            {
                _playerController.transform.position = Vector3.zero + ResetPosition;
            }

            _cameraFollowBehaviour = FindObjectOfType<CameraFollowBehaviour>();
            if (_cameraFollowBehaviour && _playerController && IsResetCamera)
            {
                // The camera's z is always set to -10, whatever its previous depth.
                _cameraFollowBehaviour.transform.position = new Vector3(_playerController.transform.position.x,_playerController.transform.position.y,-10);
            }
        }
    }
}
