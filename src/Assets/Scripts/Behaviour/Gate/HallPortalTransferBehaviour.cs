/*
 * The trigger inside a hall portal that sends the player to that portal's group. It reads Group
 * and IsEnabled from the HallPortalBehaviour on itself or a parent, and removes itself at Start if
 * the portal is disabled. On the player's entry it disables the portal, loads the group and places
 * the player at PlayerInitialPosition, which is saved through PlayerInitialPositionProperty.
 */
using Brivenex.AC.Behaviour.GameProps;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Gate
{
    [RequireComponent(typeof(Collider))]
    public class HallPortalTransferBehaviour : PropertyReceiver
    {
        private HallPortalBehaviour _hallPortal;
        private Collider _collider;

        private const string Active = "Activate";
        private const string InActive = "Inactivate";

        private SkeletonAnimation _animation;

        [SerializeField]
        [HideInInspector]
        private Vector3 _playerInitialPosition;

        [ExposeProperty]
        public Vector3 PlayerInitialPosition
        {
            get { return _playerInitialPosition; }
            set { _playerInitialPosition = value; }
        }

        public class PlayerInitialPositionProperty : PropertyData
        {
            public PlayerInitialPositionProperty(string name, Vector3 dirType)
            {
                Name = name;
                Value = dirType;
            }

            /// <summary>
            /// Serialized values are parsed from Value's string form with JsonHelper; live values
            /// are unboxed as Vector3.
            /// </summary>
            public override void LoadData()
            {
                HallPortalTransferBehaviour comp = rece as HallPortalTransferBehaviour;
                if (comp)
                {
                    if (bSerialize)
                    {
                        comp.PlayerInitialPosition = JsonHelper.DeserializeWithoutD<Vector3>(Value.ToString());
                    }
                    else
                    {
                        comp.PlayerInitialPosition = (Vector3)Value;
                    }
                }
            }
        }

        private void Awake()
        {
            // GetComponentInParent checks this object before its parents.
            _hallPortal = GetComponentInParent<HallPortalBehaviour>();
            _collider = GetComponent<Collider>();
            _animation = GetComponent<SkeletonAnimation>();
        }

        private void Start()
        {
            // Start runs after the Awake calls of objects loaded with the scene, so the portal's
            // IsEnabled is already set from PlayedGroup.
            if (!_hallPortal.IsEnabled)
            {
                Destroy(gameObject);
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // Only the player on layer 17 passes, and only while the portal is enabled.
            if (!other.gameObject.tag.Equals("Player") || other.gameObject.layer != 17 || !_hallPortal.IsEnabled)
            {
                return;
            }
            enabled = false;
            // Disabling the portal is what makes later entries return, since trigger messages
            // still reach a disabled component.
            _hallPortal.IsEnabled = false;

            SceneManager.Instance.LoadNextGroup(_hallPortal.Group);
            if (_hallPortal.Group == 4)
            {
                // Entering group 4 also unlocks one prop through GamePropsManager.
                GamePropsManager.Instance.UnlockProp("1006");
            }
            PlayerController player = FindObjectOfType<PlayerController>();
            if (player != null)
            {
                ChangeTransparencyHelper.SetPlayerTransparency(player, 0);
            }
            // The player is moved only after the next group has been requested.
            FindObjectOfType<PlayerController>().transform.position = PlayerInitialPosition;
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new PlayerInitialPositionProperty("PlayerInitialPosition", PlayerInitialPosition));
            return propertySet;
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.Behaviour.Gate.HallPortalTransferBehaviour";
        }
    }
}
