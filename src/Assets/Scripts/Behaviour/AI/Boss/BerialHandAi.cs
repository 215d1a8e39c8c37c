/*
 * Drives one boss hand that either sweeps sideways across the arena or drops onto a point, then
 * returns to its resting place. A caller invokes GoToPosition, which marks the hand busy and
 * starts the MoveHorizontal or MoveVertical coroutine chosen by OrientationType. Each of those
 * ends by running GoBack, which clears the busy flag, so requests made during an attack are
 * dropped. Update and MoveVertical share _targetY so the collider switches on only near the end of
 * a drop. The nested property classes let a property set save and restore OrientationType and
 * Speed.
 */
namespace Brivenex.AC.Behaviour.Ai.Boss
{
    using System;
    using System.Collections;
    using Common;
    using Data;
    using Foundation;
    using Foundation.Attribute;
    using Foundation.Dialogue.DataModels;
    using Helper;
    using Other;
    using UnityEngine;

    public class BerialHandAi : PropertyReceiver
    {
        private MeshRenderer _meshRender;
        private SpriteRenderer _shadowRender;
        private float _speed = 16f;
        /// <summary>
        /// Drop distance, measured down from the resting height, past which Update enables the
        /// collider; MoveVertical sets it to 80% of the full drop.
        /// </summary>
        private float _targetY;
        public HorizontalDirectionType Direction;
        /// <summary>
        /// Added to the fall speed on every frame of a drop, so the gain per second depends on the
        /// frame rate.
        /// </summary>
        public float VeriticalAccel = 1.6f;
        private Collider _collider;
        private Transform _tr;

        [SerializeField]
        [HideInInspector]
        private OrientationType _orientationType;

        [ExposeProperty]
        public OrientationType OrientationType
        {
            get
            {
                return this._orientationType;
            }
            set
            {
                // Compared before assignment so the change event fires only for a real change,
                // including when a property loader sets the value.
                var shouldInvoke = value != _orientationType;
                this._orientationType = value;

                if (shouldInvoke && OnOrientationChanged != null)
                    OnOrientationChanged(this, EventArgs.Empty);
            }
        }

        public float HorizontalAccel = 0.7f;

        public FakeShadowBehaviour FakeShadow;

        /// <summary>
        /// 移动所需的速度
        /// </summary>
        [ExposeProperty]
        public float Speed
        {
            get { return _speed; }
            set { this._speed = value; }
        }

        /// <summary>
        /// 返回原始的位置
        /// </summary>
        public UnityEngine.Vector3 OriginalPosition
        {
            get { return _oriPosition; }
        }

        /// <summary>
        /// Resting point: the hand's x and z at Start with y forced to 48; vertical attacks start
        /// from it and GoBack aims at it.
        /// </summary>
        private Vector3 _oriPosition;

        public bool IsBusy
        {
            get { return _isBusy; }
            private set { _isBusy = value; }
        }

        private bool _isBusy;

        public GameObject Ground_Fracturing;

        public EventHandler OnMoveCompleted;
        public EventHandler OnOrientationChanged;

        protected void Start()
        {
            _collider = GetComponent<Collider>();
            _meshRender = GetComponentInChildren<MeshRenderer>();
            _shadowRender = GetComponentInChildren<SpriteRenderer>();
            _tr = transform;
            // The height is pinned to 48 whatever the scene placement; drops start at this height
            // and vertical returns climb back to it.
            _oriPosition = new Vector3(this._tr.position.x, 48, this._tr.position.z);
            FakeShadow.gameObject.SetActive(false);
        }

        private void Update()
        {
            // Only vertical drops gate the collider. Example: resting y 48 and target y 8 give
            // _targetY 32, so the collider is on only while y is at or below 16, the last fifth of
            // the fall; on the way back up it turns off again once y passes 16.
            if (OrientationType == OrientationType.Vertical)
            {
                if (OriginalPosition.y - this._tr.position.y >= _targetY)
                {
                    _collider.enabled = true;
                }
                else
                {
                    _collider.enabled = false;
                }
            }
        }
        /// <summary>
        /// 初始方法中，返回原始坐标
        /// </summary>
        /// <param name="oriPosition"></param>
        /// <returns></returns>
        protected Vector3 InitialOriginalPosition(Vector3 oriPosition)
        {
            // Same rule as Start: keep x and z, pin y to 48.
            return new Vector3(oriPosition.x, 48, oriPosition.z);
        }

        public virtual void GoToPosition(Vector3 target)
        {
            // Requests during an attack are ignored; IsBusy clears only when GoBack finishes.
            if (IsBusy)
                return;

            IsBusy = true;
            GoToTarget(target);
        }

        private void GoToTarget(Vector3 target)
        {
            switch (OrientationType)
            {
                case OrientationType.Horizontal:
                    StartCoroutine(MoveHorizontal(target));
                    break;
                case OrientationType.Vertical:
                    StartCoroutine(MoveVertical(target));
                    break;
                default:
                    // Any other orientation throws here, after IsBusy was already set, so later
                    // requests are then all ignored.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// 水平移动
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        protected IEnumerator MoveHorizontal(Vector3 target)
        {
            //初始位置
            _collider.enabled = true;
            // A sweep shows the sprite shadow, resets the mesh rotation and starts at the resting
            // x on the target's height; the target's x is not used.
            this._shadowRender.gameObject.SetActive(true);
            this._meshRender.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            this._tr.position = new Vector3(OriginalPosition.x, target.y, this._tr.position.z);
            //等待位置稳定
            yield return 1;
            // The yield of a plain number above waits one frame. The sweep ends at -0.6 times the
            // resting x, on the far side of centre: resting x 20 gives an end x of -12.
            Vector3 targetPosition = new Vector3(OriginalPosition.x * (-0.6f), this._tr.position.y,
                this._tr.position.z);
            var speed = Speed;
            // Runs while the hand is still on the resting side of the end point: with resting x 20
            // and end x -12, (x + 12) * 20 stays positive until x reaches -12. A resting x of 0
            // makes the product 0, so no sweep happens.
            while ((this._tr.position.x - targetPosition.x) * OriginalPosition.x > 0)
            {
                // Speed starts at Speed and grows by HorizontalAccel every frame, so each frame
                // covers more distance than the last.
                speed += HorizontalAccel;
                this._tr.position -= (Vector3)(this._tr.position - targetPosition).normalized * speed * Timer.Instance.DeltaTime;
                yield return null;
            }
            yield return StartCoroutine(GoBack(OrientationType.Horizontal));
        }
        /// <summary>
        /// 垂直移动
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        protected IEnumerator MoveVertical(Vector3 target)
        {
            // Hide the normal shadow, hover above the target at the resting height and place the
            // fake shadow on the target as a landing marker; the collider stays off until Update's
            // threshold is passed.
            this._shadowRender.gameObject.SetActive(false);
            this._tr.position = new Vector3(target.x, OriginalPosition.y, this._tr.position.z);
            this.FakeShadow.gameObject.SetActive(true);
            this.FakeShadow.gameObject.transform.position = target;
            _collider.enabled = false;
            yield return StartCoroutine(UtilHelper.WaitForSeconds(0.1f));

            // Turn the mesh a quarter turn, one way for Left and the other for Right; any other
            // Direction throws and leaves IsBusy set.
            switch (Direction)
            {
                case HorizontalDirectionType.Left:
                    this._meshRender.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
                    break;
                case HorizontalDirectionType.Right:
                    this._meshRender.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // The current y is the resting height set just above, so this is 80% of the drop: from
            // 48 down to 8 gives 32.
            _targetY = (this._tr.position.y - target.y) * 0.8f;
            var speed = Speed;
            // Falls until at or below the target's y; the last step is not clamped, so the hand
            // can end slightly below it.
            while (this._tr.position.y - target.y > 0)
            {
                speed += VeriticalAccel;
                this._tr.position -= new Vector3(0, 1, 0) * speed * Timer.Instance.DeltaTime;
                yield return null;
            }

            // Unity object truth check: the ground effect is spawned only when one is assigned,
            // and it is removed after 2 seconds.
            if (this.Ground_Fracturing)
            {
                GameObject ground=Instantiate(this.Ground_Fracturing,target, Quaternion.identity) as GameObject;
                Destroy(ground,2);
            }
            yield return StartCoroutine(GoBack(OrientationType.Vertical));
        }

        private IEnumerator GoBack(OrientationType type)
        {
            // Yielding a plain number waits a single frame before the return starts.
            yield return 4;
            Vector3 backPosition;
            // Horizontal returns move along x to the resting x at the current height; vertical
            // returns rise to the resting height at the current x; both aim at z 0.
            switch (type)
            {
                case OrientationType.Horizontal:
                    backPosition = new Vector3(_oriPosition.x, this._tr.position.y, 0);
                    break;
                case OrientationType.Vertical:
                    backPosition = new Vector3(this._tr.position.x, _oriPosition.y, 0);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
            // Constant Speed with no acceleration; it stops once within 2 units of the goal
            // without snapping onto it.
            while (Vector3.Distance(this._tr.position, backPosition) > 2)
            {
                this._tr.position -= (this._tr.position - backPosition).normalized * Speed * Timer.Instance.DeltaTime;
                yield return null;
            }

            //T: Task Finished.
            _isBusy = false;
        }

        public override PropertySet GetPropertySet()
        {
            // The base call's return value is ignored; the two entries are added to the inherited
            // propertySet field, which is what gets returned.
            base.GetPropertySet();
            propertySet.addProperty(new OrientationTypeProperty("OrientationType", OrientationType));
            propertySet.addProperty(new SpeedProperty("Speed", Speed));

            return propertySet;
        }

        public override string GetFullName()
        {
            return typeof(BerialHandAi).FullName;
        }

        public class OrientationTypeProperty : PropertyData
        {
            public OrientationTypeProperty(string name, OrientationType isOpen)
            {
                Name = name;
                Value = (object)isOpen;
            }

            public override void LoadData()
            {
                // rece is the receiver being loaded; the Unity truth check skips it unless it is a
                // live BerialHandAi.
                var friends = rece as BerialHandAi;
                if (friends)
                {
                    // After serialization the value is read back as an integer and cast to the
                    // enum, otherwise it is still the boxed enum from the constructor. Assigning
                    // through the property raises OnOrientationChanged when the value differs.
                    if (bSerialize)
                    {
                        friends.OrientationType = (OrientationType)ConverterHelper.getInt(Value);
                    }
                    else
                    {
                        friends.OrientationType = (OrientationType)Value;
                    }
                }
            }
        }

        public class SpeedProperty : PropertyData
        {
            public SpeedProperty(string name, float isOpen)
            {
                Name = name;
                Value = (object)isOpen;
            }

            public override void LoadData()
            {
                var friends = rece as BerialHandAi;
                if (friends)
                {
                    // Serialized values go through the JSON float converter; unserialized ones
                    // unbox the original float.
                    if (bSerialize)
                    {
                        friends.Speed = ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        friends.Speed = (float)Value;
                    }
                }
            }
        }

    }

}
