/*
 * Moves the player between levels through paired portals. Touching a portal loads the previous or
 * next level, records the portal's kind in a static field, raises OnTransfered, disables this
 * component and pauses Timer. In the newly loaded scene, a portal of the opposite kind reads that
 * field in Start and places the root player objects just outside its collider. Every portal
 * resumes Timer in its Start.
 */
using System;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Gate
{
    /// <summary>
    /// 传送门行为，脚本挂在传送门上
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class PortalGateBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Static so it survives scene loads; it stays null until the first transfer, so portals in
        /// the first scene never reposition the player.
        /// </summary>
        private static PortalGateType? _lastTransferType;

        private BoxCollider _boxCollider;



        public PortalGateType PortalGateType;

        /// <summary>
        /// 传送完毕后主角所在的方位
        /// </summary>
        public DirectionType TransferPosition;

        /// <summary>
        /// 结束
        /// </summary>
        public event EventHandler OnTransfered;

        void Start()
        {
            _boxCollider = GetComponent<BoxCollider>();
            // If a Preview portal was used last, the player appears at this scene's Next portal,
            // and the reverse also holds; two portals of the same kind leave the player where it
            // is.
            if (_lastTransferType.HasValue)
            {
                //上个传送门和下个传送门连在一起就传送
                if (_lastTransferType.Value == PortalGateType.Preview && PortalGateType == PortalGateType.Next)
                {
                    UpdatePlayerPosition();
                }
                if (_lastTransferType.Value == PortalGateType.Next && PortalGateType == PortalGateType.Preview)
                {
                    UpdatePlayerPosition();
                }
            }

            Timer.Instance.Resume();
        }

        /// <summary>
        /// 保证玩家传送后不出现在传送门碰撞器内
        /// </summary>
        private void UpdatePlayerPosition()
        {
            Vector3 offset;
            switch (TransferPosition)
            {
                case DirectionType.Down:
                    // The offset is the collider size plus a margin of 1 vertically or 0.6
                    // horizontally; with size.y 2, Down puts the player 3 units below the portal's
                    // position.
                    offset = new Vector3(0, -_boxCollider.size.y - 1, 0);
                    break;
                case DirectionType.Left:
                    offset = new Vector3(-_boxCollider.size.x - 0.6f, 0, 0);
                    break;
                case DirectionType.Right:
                    offset = new Vector3(_boxCollider.size.x + 0.6f, 0, 0);
                    break;
                case DirectionType.Up:
                    offset = new Vector3(0, _boxCollider.size.y + 1, 0);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            var palyers = GameObject.FindGameObjectsWithTag("Player");
            foreach (var palyer in palyers)
            {
                // Only root objects tagged Player are moved, and any children move with them.
                if (palyer.transform.parent == null)
                {
                    palyer.transform.position = transform.position + offset;
                }
                
            }

        }

        void OnTriggerEnter(Collider other)
        {
            if (!other.gameObject.tag.Equals("Player") || other.gameObject.layer != 17)
            {
                return;
            }
            // Unlike repositioning, which moves root objects, a transfer is started only by a
            // Player collider that has a parent.
            if (other.transform.parent == null)
            {
                return;
            }
            if (SceneManager.Instance.IsBusy && Application.isLoadingLevel)
            {
                return;
            }

            switch (PortalGateType)
            {
                case PortalGateType.Preview:
                    SceneManager.Instance.LoadPreviousLevel();
                    _lastTransferType = PortalGateType;
                    break;
                case PortalGateType.Next:
                    SceneManager.Instance.LoadNextLevel();
                    _lastTransferType = PortalGateType;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            if (OnTransfered != null)
            {
                OnTransfered(gameObject, System.EventArgs.Empty);
            }

            enabled = false;
            // Timer is paused here and resumed by the next scene's portal Start, so it does not
            // run during the load.
            Timer.Instance.Pause();
        }
    }
}
