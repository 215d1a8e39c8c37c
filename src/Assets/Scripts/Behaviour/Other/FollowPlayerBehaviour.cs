using Brivenex.AC.Controller;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Other
{
    public class FollowPlayerBehaviour : MonoBehaviour
    {
        private PlayerController _playerCtrl;

        public bool IsSupportDestroy = true;

        private void Start()
        {
            _playerCtrl = FindObjectOfType<PlayerController>();

            // This object would not be destroy,just only when receive destroy message
            if (!IsSupportDestroy)
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        // Update is called once per frame
        private void Update()
        {
            transform.position = _playerCtrl.transform.position;
        }
    }
}
