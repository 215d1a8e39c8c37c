/*
 * Drives a door prop whose open state, direction, door kind, four direction-specific box-collider
 * shapes and scale are exposed as properties. The same values are saved and restored through the
 * nested PropertyData classes. Awake caches the BoxCollider, the child SkeletonAnimation and the
 * key or event door behaviour, and the DoorType setter depends on those cached behaviours before
 * it accepts a new type. State changes funnel into UpdateDoor. In play mode it removes an opened
 * door after a short delay and rescans the pathfinding graph, then applies scale, skin, animation
 * and the collider shape for the current direction. GetPropertySet packs the current values, and
 * each LoadData override pushes its value back through the matching public setter, so restoring
 * has the same side effects as assigning.
 */
namespace Brivenex.AC.Controller.Props
{
    using Brivenex.AC.Behaviour.Door;
    using Common;
    using LitJson;
    using System;
    using Brivenex.AC;
    using Brivenex.AC.Data;
    using Brivenex.AC.Extension;
    using Brivenex.AC.GraphingQueue;
    using Brivenex.AC.Helper;
    using Brivenex.AC.Manager;
    using UnityEngine;
    using Brivenex.AC.Foundation.Attribute;

    /// <summary>
    /// Runs in edit mode too, so Awake, Start and the setters also redraw the door in the editor;
    /// UpdateDoor's play-mode check is what keeps editing from destroying the object or scanning
    /// the graph.
    /// </summary>
    [SupportSceneSerialize]
    [RequireComponent(typeof(Collider))]
    [ExecuteInEditMode]
    public class DoorController : PropertyReceiver
    {

        /// <summary>
        /// Carries the open flag. LoadData assigns through IsOpen, so restoring true also disables
        /// the collider, runs UpdateDoor and raises OnDoorOpened, and in play mode that schedules
        /// the door's removal.
        /// </summary>
        public class IsOpenProperty : PropertyData
        {
            public IsOpenProperty(string name, bool isOpen)
            {
                Name = name;
                Value = isOpen;
            }
            public override void LoadData()
            {
                DoorController doorController = rece as DoorController;
                if (doorController)
                {
                    // bSerialize marks a value read back from JSON, converted here with
                    // ConverterHelper; otherwise Value still holds the boxed bool given to the
                    // constructor and is simply unboxed.
                    if (bSerialize)
                    {
                        doorController.IsOpen = ConverterHelper.getBoolJson(Value);
                    }
                    else
                    {
                        doorController.IsOpen=  (bool)Value;
                    }
                }
            }


        }
        /// <summary>
        /// The serialized branch reads an int and casts it back to DirectionType. Assigning goes
        /// through DirEnumType, so an unchanged direction does not redraw.
        /// </summary>
        public class DirectionTypeProperty : PropertyData
        {
            public DirectionTypeProperty(string name, DirectionType dir)
            {
                Name = name;
                Value = dir;
            }
            public override void LoadData()
            {
                DoorController doorController = rece as DoorController;
                if (doorController)
                {
                    if (bSerialize)
                    {
                        doorController.DirEnumType = (DirectionType)ConverterHelper.getInt(Value);
                    }
                    else
                    {
                        doorController.DirEnumType = (DirectionType)(int)Value;
                    }
                }
            }


        }
        /// <summary>
        /// Restores through the DoorType setter, so a loaded value is rejected with a warning when
        /// Awake has not cached the matching key or event behaviour.
        /// </summary>
        public class DoorTypeProperty : PropertyData
        {
            public DoorTypeProperty(string name, DoorType dir)
            {
                Name = name;
                Value = dir;
            }
            public override void LoadData()
            {
                DoorController doorController = rece as DoorController;
                if (doorController)
                {
                    if (bSerialize)
                    {
                        doorController.DoorType = (DoorType)ConverterHelper.getInt(Value);
                    }
                    else
                    {
                        doorController.DoorType = (DoorType)(int)Value;
                    }
                }
            }


        }
        /// <summary>
        /// The collider center, collider size and scale property classes share one pattern:
        /// serialized values come back from their string form via
        /// JsonHelper.DeserializeWithoutD&lt;Vector3&gt;, and unserialized ones are unboxed
        /// directly from Value.
        /// </summary>
        public class UpColliderCenterProperty : PropertyData
        {
            public UpColliderCenterProperty(string name, Vector3 Obj)
            {
                Name = name;
                Value = Obj;
            }
            public override void LoadData()
            {
                DoorController doorController = rece as DoorController;
                if (doorController)
                {
                    if (bSerialize)
                    {
                        doorController.UpColliderCenter = JsonHelper.DeserializeWithoutD<Vector3>(Value.ToString());
                    }
                    else
                    {
                        doorController.UpColliderCenter = (Vector3)Value;
                    }
                }
            }


        }

        /// <summary>
        /// The DownColliderCenter setter only stores the value; the collider picks it up at the
        /// next UpdateDoor.
        /// </summary>
        public class DownColliderCenterProperty : PropertyData
        {
            public DownColliderCenterProperty(string name, Vector3 Obj)
            {
                Name = name;
                Value = Obj;
            }
            public override void LoadData()
            {
                DoorController doorController = rece as DoorController;
                if (doorController)
                {
                    if (bSerialize)
                    {
                        doorController.DownColliderCenter = JsonHelper.DeserializeWithoutD<Vector3>(Value.ToString());
                    }
                    else
                    {
                        doorController.DownColliderCenter = (Vector3)Value;
                    }
                }
            }


        }
        public class LeftColliderCenterProperty : PropertyData
        {
            public LeftColliderCenterProperty(string name, Vector3 Obj)
            {
                Name = name;
                Value = Obj;
            }
            public override void LoadData()
            {
                DoorController doorController = rece as DoorController;
                if (doorController)
                {
                    if (bSerialize)
                    {
                        doorController.LeftColliderCenter = JsonHelper.DeserializeWithoutD<Vector3>(Value.ToString());
                    }
                    else
                    {
                        doorController.LeftColliderCenter = (Vector3)Value;
                    }
                }
            }


        }
        public class RightColliderCenterProperty : PropertyData
        {
            public RightColliderCenterProperty(string name, Vector3 Obj)
            {
                Name = name;
                Value = Obj;
            }
            public override void LoadData()
            {
                DoorController doorController = rece as DoorController;
                if (doorController)
                {
                    if (bSerialize)
                    {
                        doorController.RightColliderCenter = JsonHelper.DeserializeWithoutD<Vector3>(Value.ToString());
                    }
                    else
                    {
                        doorController.RightColliderCenter = (Vector3)Value;
                    }
                }
            }


        }
        /// <summary>
        /// Restoring UpColliderSize only stores the value, like every size property; nothing is
        /// redrawn until UpdateDoor runs again.
        /// </summary>
        public class UpColliderSizeProperty : PropertyData
        {
            public UpColliderSizeProperty(string name, Vector3 Obj)
            {
                Name = name;
                Value = Obj;
            }
            public override void LoadData()
            {
                DoorController doorController = rece as DoorController;
                if (doorController)
                {
                    if (bSerialize)
                    {
                        doorController.UpColliderSize = JsonHelper.DeserializeWithoutD<Vector3>(Value.ToString());
                    }
                    else
                    {
                        doorController.UpColliderSize = (Vector3)Value;
                    }
                }
            }


        }

        public class DownColliderSizeProperty : PropertyData
        {
            public DownColliderSizeProperty(string name, Vector3 Obj)
            {
                Name = name;
                Value = Obj;
            }
            public override void LoadData()
            {
                DoorController doorController = rece as DoorController;
                if (doorController)
                {
                    if (bSerialize)
                    {
                        doorController.DownColliderSize = JsonHelper.DeserializeWithoutD<Vector3>(Value.ToString());
                    }
                    else
                    {
                        doorController.DownColliderSize = (Vector3)Value;
                    }
                }
            }


        }
        public class LeftColliderSizeProperty : PropertyData
        {
            public LeftColliderSizeProperty(string name, Vector3 Obj)
            {
                Name = name;
                Value = Obj;
            }
            public override void LoadData()
            {
                DoorController doorController = rece as DoorController;
                if (doorController)
                {
                    if (bSerialize)
                    {
                        doorController.LeftColliderSize = JsonHelper.DeserializeWithoutD<Vector3>(Value.ToString());
                    }
                    else
                    {
                        doorController.LeftColliderSize = (Vector3)Value;
                    }
                }
            }


        }
        public class RightColliderSizeProperty : PropertyData
        {
            public RightColliderSizeProperty(string name, Vector3 Obj)
            {
                Name = name;
                Value = Obj;
            }
            public override void LoadData()
            {
                DoorController doorController = rece as DoorController;
                if (doorController)
                {
                    if (bSerialize)
                    {
                        doorController.RightColliderSize = JsonHelper.DeserializeWithoutD<Vector3>(Value.ToString());
                    }
                    else
                    {
                        doorController.RightColliderSize = (Vector3)Value;
                    }
                }
            }


        }
        /// <summary>
        /// Restored scale is applied as the local scale the next time UpdateDoor reaches its
        /// drawing step.
        /// </summary>
        public class DoorScaleSizeProperty : PropertyData
        {
            public DoorScaleSizeProperty(string name, Vector3 Obj)
            {
                Name = name;
                Value = Obj;
            }
            public override void LoadData()
            {
                DoorController doorController = rece as DoorController;
                if (doorController)
                {
                    if (bSerialize)
                    {
                        doorController.DoorScaleSize = JsonHelper.DeserializeWithoutD<Vector3>(Value.ToString());
                    }
                    else
                    {
                        doorController.DoorScaleSize = (Vector3)Value;
                    }
                }
            }
        

        }
        /// <summary>
        /// Backing state for IsOpen; serialized but hidden, so it is edited only through the
        /// exposed property.
        /// </summary>
        [SerializeField, HideInInspector]
        private bool _isOpen;
        [HideInInspector, SerializeField]
        private DoorType _doorType;


        /// <summary>
        /// Raised with the door's GameObject as sender and EventArgs.Empty each time IsOpen is set
        /// to true, even if it was already true; setting false never raises it.
        /// </summary>
        public event EventHandler OnDoorOpened;

        [ExposeProperty]
        public bool IsOpen
        {
            get { return _isOpen; }
            // The door's own box collider is what blocks: it is disabled while open and enabled
            // while closed. The null check covers assignments that arrive before Awake has cached
            // it.
            set
            {
                if (_doorCollider != null)
                {
                    _doorCollider.enabled = !value;
                }
                _isOpen = value;
                // UpdateDoor runs before subscribers are told, so in play mode the delayed destroy
                // and the graph rescan are already issued when OnDoorOpened fires.
                UpdateDoor();

                if (value && OnDoorOpened != null)
                {
                    OnDoorOpened(gameObject, EventArgs.Empty);
                }
            }
        }

        [ExposeProperty]
        public DirectionType DirEnumType
        {
            get { return _dirEnumType; }
            set
            {
                // Only a real change redraws; assigning the current direction does nothing.
                var isChanged = _dirEnumType != value;
                if (isChanged)
                {
                    _dirEnumType = value;
                    UpdateDoor();
                }
            }
        }

        [ExposeProperty]
        public DoorType DoorType
        {
            get { return _doorType; }
            set
            {
                var isChanged = _doorType != value;

                if (isChanged)
                {

                    // A different type is kept only if ValidDoorType accepts it; on rejection the
                    // old type stays and nothing is redrawn. This relies on GetDoorBehaviour in
                    // Awake having cached the behaviours first.
                    if (ValidDoorType(value))
                    {
                        _doorType = value;
                        UpdateDoor();
                    }

                }
            }
        }

        /// <summary>
        /// Starts at Left, so a new door uses the left collider shape and the Left_ animations.
        /// </summary>
        [HideInInspector, SerializeField]
        private DirectionType _dirEnumType = DirectionType.Left;
        
        /// <summary>
        /// Cached in Awake; UpdateDoor writes the current direction's center and size into it, and
        /// IsOpen toggles it.
        /// </summary>
        BoxCollider _doorCollider;

        /// <summary>
        /// May still be null when UpdateDoor runs; UpdateDoor then looks it up lazily.
        /// </summary>
        SkeletonAnimation _skeleton;
        [SerializeField, HideInInspector]
        private Vector3 _upColliderCenter = new Vector3(0f, 0f, 0f);

        [ExposeProperty]
        public Vector3 UpColliderCenter
        {
            get { return _upColliderCenter; }
            set
            {
                // Among the collider center and size setters, this one alone redraws on change;
                // the others only store their value.
                var isChanged = _upColliderCenter != value;
                if (isChanged)
                {
                    _upColliderCenter = value;
                    UpdateDoor();
                }
            }
        }

        /// <summary>
        /// Default shapes: Up and Down are wide and short (4.5 by 1.3), Left and Right tall and
        /// narrow (1.3 by 4.5), all 2 deep and centred on the object.
        /// </summary>
        [SerializeField, HideInInspector]
        private Vector3 _upColliderSize = new Vector3(4.5f, 1.3f, 2f);
        [SerializeField, HideInInspector]
        private Vector3 _downColliderCenter = new Vector3(0f, 0f, 0f);
        [SerializeField, HideInInspector]
        private Vector3 _downColliderSize = new Vector3(4.5f, 1.3f, 2f);
        [SerializeField, HideInInspector]
        private Vector3 _leftColliderCenter = new Vector3(0f, 0f, 0f);
        [HideInInspector, SerializeField]
        private Vector3 _leftColliderSize = new Vector3(1.3f, 4.5f, 2f);
        [HideInInspector, SerializeField]
        private Vector3 _rightColliderCenter = new Vector3(0f, 0f, 0f);
        [SerializeField, HideInInspector]
        private Vector3 _rightColliderSize = new Vector3(1.3f, 4.5f, 2f);

        [HideInInspector, SerializeField]
        private Vector3 _doorScaleSize = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// Stored only. It takes effect on the next UpdateDoor, which is triggered by IsOpen, a
        /// changed DirEnumType, DoorType or UpColliderCenter, or Start.
        /// </summary>
        [ExposeProperty]
        public Vector3 DownColliderCenter
        {
            get { return _downColliderCenter; }
            set { _downColliderCenter = value; }
        }
        [ExposeProperty]
        public Vector3 LeftColliderCenter
        {
            get { return _leftColliderCenter; }
            set { _leftColliderCenter = value; }
        }
        [ExposeProperty]
        public Vector3 RightColliderCenter
        {
            get { return _rightColliderCenter; }
            set { _rightColliderCenter = value; }
        }

        [ExposeProperty]
        public Vector3 UpColliderSize
        {
            get { return _upColliderSize; }
            set { _upColliderSize = value; }
        }
        [ExposeProperty]
        public Vector3 DownColliderSize
        {
            get { return _downColliderSize; }
            set { _downColliderSize = value; }
        }
        [ExposeProperty]
        public Vector3 LeftColliderSize
        {
            get { return _leftColliderSize; }
            set { _leftColliderSize = value; }
        }
        [ExposeProperty]
        public Vector3 RightColliderSize
        {
            get { return _rightColliderSize; }
            set { _rightColliderSize = value; }
        }


        [ExposeProperty]
        public Vector3 DoorScaleSize
        {
            get { return _doorScaleSize; }
            set { _doorScaleSize = value; }
        }

        /// <summary>
        /// GetDoorBehaviour runs here so ValidDoorType has the behaviours to check, and key doors
        /// get their needed key type from the serialized DoorType.
        /// </summary>
        private void Awake()
        {
            _doorCollider = GetComponent<BoxCollider>();
            _skeleton = GetComponentInChildren<SkeletonAnimation>();
            GetDoorBehaviour();
        }

        /// <summary>
        /// Applies scale, skin, animation and collider once the object is set up, and in play mode
        /// scans the graph.
        /// </summary>
        private void Start()
        {
            UpdateDoor();
        }

        private KeyDoorBehaviour _keyDoorBehaviour;
        private EventDoorBehaviour _eventDoorBehaviour;

        /// <summary>
        /// Looks up each behaviour only if it is not cached yet. It then maps the door type to the
        /// key the KeyDoorBehaviour requires: Silver needs a Silver key and Gold a Gold key. Event
        /// needs no key, and any other value throws ArgumentOutOfRangeException.
        /// </summary>
        private void GetDoorBehaviour()
        {
            if (_keyDoorBehaviour == null)
            {
                _keyDoorBehaviour = GetComponent<KeyDoorBehaviour>();
            }
            if (_eventDoorBehaviour == null)
            {
                _eventDoorBehaviour = GetComponent<EventDoorBehaviour>();
            }
            switch (DoorType)
            {
                case DoorType.Silver:
                    _keyDoorBehaviour.NeedKeyType = KeyType.Silver;
                    break;
                case DoorType.Gold:
                    _keyDoorBehaviour.NeedKeyType = KeyType.Gold;
                    break;
                case DoorType.Event:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("DoorType");
            }
        }

        /// <summary>
        /// Key doors (Gold, Silver) need a cached KeyDoorBehaviour and Event doors a cached
        /// EventDoorBehaviour. If it is missing, a warning is logged and the method returns false.
        /// It does not set NeedKeyType; only GetDoorBehaviour does.
        /// </summary>
        private bool ValidDoorType(DoorType doorType)
        {
            switch (doorType)
            {
                case DoorType.Gold:
                case DoorType.Silver:
                    if (this._keyDoorBehaviour == null)
                    {
                        LoggerEx.LogWarning(this, "蓝黄门应该指定给钥匙门");
                        return false;
                    }
                    break;
                case DoorType.Event:
                    if (this._eventDoorBehaviour == null)
                    {
                        LoggerEx.LogWarning(this, "黑门应该指定给事件门");
                        return false;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("DoorType");
            }
            return true;
        }

        private void UpdateDoor()
        {
            // Play-mode only, so editing never destroys the door or scans the graph.
            if (Application.isPlaying)
            {
                // An opened door loses its Rigidbody at once and its whole GameObject 0.25 seconds
                // later.
                if (IsOpen)
                {
                    Rigidbody rigid = GetComponent<Rigidbody>();
                    if (rigid != null)
                    {
                        Destroy(rigid);
                    }
                    Destroy(gameObject, 0.25f);
                }
                // Rescans the active A* graph on every play-mode update, open or not, so paths
                // follow the door's current collider state.
                AstarPath.active.Scan();
            }
            // While the child skeleton has not been found, this call only looks it up and returns,
            // skipping scale, skin, animation and collider; the next UpdateDoor applies them.
            if (_skeleton == null)
            {
                _skeleton = GetComponentInChildren<SkeletonAnimation>();
                return;
            }
            gameObject.transform.localScale = _doorScaleSize;
            // The skin name is the current group cast to SceneLevelType, then the door type, then
            // Door, joined by underscores; a Gold door gives <level>_Gold_Door.
            _skeleton.skeleton.SetSkin(string.Format("{0}_{1}_Door", (SceneLevelType)SceneManager.Instance.CurrentGroup, DoorType));

            // The animation name is the direction plus Open or Close on track 0; an Up door that
            // is closed plays Up_Close. It loops only while closed, so the open animation plays
            // once.
            _skeleton.state.SetAnimation(0, string.Format("{0}_{1}", DirEnumType, IsOpen ? "Open" : "Close"), !IsOpen);



            //设置碰撞体

            switch (DirEnumType)
            {
                // Each direction copies its own stored center and size into the single
                // BoxCollider; Up with the defaults gives center (0,0,0) and size (4.5,1.3,2). Any
                // other direction value throws.
                case DirectionType.Right:
                    {
                        _doorCollider.center = _rightColliderCenter;
                        _doorCollider.size = _rightColliderSize;
                        break;
                    }
                case DirectionType.Up:
                    _doorCollider.center = _upColliderCenter;
                    _doorCollider.size = _upColliderSize;
                    break;
                case DirectionType.Down:
                    _doorCollider.center = _downColliderCenter;
                    _doorCollider.size = _downColliderSize;
                    break;
                case DirectionType.Left:
                    _doorCollider.center = _leftColliderCenter;
                    _doorCollider.size = _leftColliderSize;
                    break;
                default:
                    {
                        throw new ArgumentOutOfRangeException();
                    }
            }

        }

        /// <summary>
        /// The base call fills the inherited propertySet. One entry per exposed value is then added
        /// under a fixed name, pairing the value with the nested class whose LoadData restores it.
        /// </summary>
        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new IsOpenProperty("IsOpen",IsOpen));
            propertySet.addProperty(new DoorTypeProperty("DoorType", DoorType));
            propertySet.addProperty(new DirectionTypeProperty("DirectionType", DirEnumType));
            propertySet.addProperty(new UpColliderCenterProperty("UpColliderCenter", UpColliderCenter));
            propertySet.addProperty(new UpColliderSizeProperty("UpColliderSize", UpColliderSize));
            propertySet.addProperty(new DownColliderCenterProperty("DownColliderCenter", DownColliderCenter));
            propertySet.addProperty(new DownColliderSizeProperty("DownColliderSize", DownColliderSize));
            propertySet.addProperty(new LeftColliderCenterProperty("LeftColliderCenter", LeftColliderCenter));
            propertySet.addProperty(new LeftColliderSizeProperty("LeftColliderSize", LeftColliderSize));
            propertySet.addProperty(new RightColliderCenterProperty("RightColliderCenter", RightColliderCenter));
            propertySet.addProperty(new RightColliderSizeProperty("RightColliderSize", RightColliderSize));
            propertySet.addProperty(new DoorScaleSizeProperty("DoorScaleSize", DoorScaleSize));


            return propertySet;
        }

        public override string GetFullName()
        {
            // Returns this class's namespace and name as a literal, so it does not follow a
            // rename.
            return "Brivenex.AC.Controller.Props.DoorController";
        }
    }
}
