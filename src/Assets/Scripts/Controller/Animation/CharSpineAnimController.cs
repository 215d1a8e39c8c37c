/*
 * Base class for character Spine controllers. It finds the parent CharBasicController and the
 * skeleton, pulls the combat, damage and move services from the character's service locator, and
 * routes every clip change through SetAnimationName. That method applies a priority level, so
 * higher-level clips such as attacks or death are not overwritten by the idle/walk requests that
 * Update issues every frame. A clip's completion, or a direction change, drops the level back to
 * 1. Subclasses override GetAnimationName to add direction prefixes, Update to change per-frame
 * behaviour, and OnPreviewDestroy to choose a death clip.
 */
using System.Collections.Generic;
using Brivenex.AC.Extension;
using Brivenex.AC.Interface;
using UnityEngine;
using Spine;

namespace Brivenex.AC.Controller.Animation
{
    [RequireComponent(typeof(SkeletonAnimation))]
    public abstract class CharSpineAnimController : MonoBehaviour
    {
        protected const string DeathAnimationName = "Death";
        protected const string IdleAnimationName = "Idle";
        protected const string WalkAnimationName = "Walk";
        protected const string AttackAnimationName = "Attack";
        protected const int DefaultTrackID = 0;

        private SkeletonAnimation _skeleton;
        private CharBasicController _charBasic;
        private IDamage _damage;
        private IRangeCombatService _rangeCombatService;
        private IMoveService _moveService;
        private string _currentAnimationName;
        /// <summary>
        /// Priority of the clip currently on track 0; a request is accepted only if its level is at
        /// least this value.
        /// </summary>
        private int _animLevel = 1;


        /// <summary>
        /// Key is the clip name and Value is its priority: death 7, attack 5, idle and walk 1.
        /// </summary>
        protected static readonly KeyValuePair<string, int> DeathAnimation = new KeyValuePair<string, int>(DeathAnimationName, 7);
        protected static readonly KeyValuePair<string, int> IdleAnimation = new KeyValuePair<string, int>(IdleAnimationName, 1);
        protected static readonly KeyValuePair<string, int> WalkAnimation = new KeyValuePair<string, int>(WalkAnimationName, 1);
        protected static readonly KeyValuePair<string, int> AttackAnimation = new KeyValuePair<string, int>(AttackAnimationName, 5);


        protected IRangeCombatService RangeCombatService
        {
            get { return _rangeCombatService; }

        }

        protected IMoveService MoveService
        {
            get { return _moveService; }

        }

        protected ICharBasicController CharBasic
        {
            get { return _charBasic; }

        }

        public SkeletonAnimation Skeleton
        {
            get
            {
                return _skeleton;
            }

            set
            {
                _skeleton = value;
            }
        }

        protected virtual void Awake()
        {
            _charBasic = GetComponentInParent<CharBasicController>();
            _skeleton = GetComponent<SkeletonAnimation>();
        }


        protected virtual void Start()
        {
            // Without a parent character no services are fetched and no events are subscribed.
            if (CharBasic == null)
                return;
            _rangeCombatService = CharBasic.ServiceLocator.GetInstance<IRangeCombatService>();
            _damage = _charBasic.ServiceLocator.GetInstance<IDamage>();
            _moveService = _charBasic.ServiceLocator.GetInstance<IMoveService>();

            _charBasic.OnColorChanged += OnColorChanged;
            if (_damage != null)
                _damage.OnPreviewDestroy += OnPreviewDestroy;

            // A new facing lets any clip replace the current one, because the level drops back to
            // the minimum.
            CharBasic.OnDirectionChanged += (o, e) => _animLevel = 1;

        }

        protected virtual void Update()
        {
            if (_moveService == null || !_moveService.IsMove)
            {
                // Idle is requested every frame, and the name and level checks in SetAnimationName
                // turn repeat requests into no-ops. isRequire makes a missing Idle clip log as an
                // error.
                SetAnimation(IdleAnimation, true, true);
            }
            else
            {
                SetAnimation(WalkAnimation, true);
            }
        }

        private void OnColorChanged(object sender, Brivenex.AC.EventArgs.ColorEventArgs e)
        {
            var color = e.Color;
            // Only RGB is copied; the skeleton's alpha is left unchanged.
            _skeleton.skeleton.R = color.r;
            _skeleton.skeleton.G = color.g;
            _skeleton.skeleton.B = color.b;
        }

        protected virtual string GetAnimationName(string anim)
        {
            return anim;
        }

        protected virtual TrackEntry SetAnimationName(string anim, bool loop, int animLevel = 1, bool isRequire = false, bool canRepeatSet = false)
        {
            // The stored and compared name is the final one after GetAnimationName, so a direction
            // change that alters the prefix counts as a new clip.
            anim = GetAnimationName(anim);

            // Example: Attack at level 5 is playing. Update's Idle request at level 1 fails the
            // level test and returns null, while Death at level 7 passes and replaces it.
            if (canRepeatSet || anim != _currentAnimationName)
            {
                if (this._animLevel <= animLevel)
                {
                    var animation = _skeleton.state.Data.SkeletonData.FindAnimation(anim);
                    // On a missing clip nothing is changed, so a later call with the same name
                    // looks it up again.
                    if (animation == null)
                    {
                        if (isRequire)
                            this.LogErrorFormat("Animation not found, CharName: {0} ,AnimationName: {1} ", CharBasic.Name, anim);
                        else
                            this.LogFormat("Animation not found, CharName: {0} ,AnimationName: {1} ", CharBasic.Name, anim);
                        return null;
                    }

                    this._animLevel = animLevel;
                    _currentAnimationName = anim;
                    var trackEntry = _skeleton.state.SetAnimation(0, animation, loop);
                    // Spine raises Complete at the end of every loop, so even a looping clip
                    // lowers the level to 1 after its first cycle and lets lower requests replace
                    // it.
                    trackEntry.Complete += (Spine.AnimationState s, int i, int l) =>
                    {
                        _animLevel = 1;
                    };

                    return trackEntry;
                }
            }

            // Null means the request was skipped as a repeat or a lower-priority clip, so callers
            // check for it before attaching handlers.
            return null;
        }

        protected TrackEntry SetAnimation(KeyValuePair<string, int> anim, bool loop, bool isRequire = false, bool canRepeatSet = false)
        {
            return this.SetAnimationName(anim.Key, loop, anim.Value, isRequire, canRepeatSet);
        }

        protected TrackEntry SetAnimation(KeyValuePair<string, int> anim, string args1, bool loop, bool isRequire = false, bool canRepeatSet = false)
        {
            // With args1 Left this builds Left_Attack. The three- and four-part overloads add
            // further underscore-joined prefixes in front of the key.
            return this.SetAnimationName(string.Format("{0}_{1}", args1, anim.Key), loop, anim.Value, isRequire, canRepeatSet);
        }

        protected TrackEntry SetAnimation(KeyValuePair<string, int> anim, string args1, string args2, bool loop, bool isRequire = false, bool canRepeatSet = false)
        {
            return this.SetAnimationName(string.Format("{0}_{1}_{2}", args1, args2, anim.Key), loop, anim.Value, isRequire, canRepeatSet);
        }

        protected TrackEntry SetAnimation(KeyValuePair<string, int> anim, string args1, string args2, string args3, bool loop, bool isRequire = false, bool canRepeatSet = false)
        {
            return this.SetAnimationName(string.Format("{0}_{1}_{2}_{3}", args1, args2, args3, anim.Key), loop, anim.Value, isRequire, canRepeatSet);
        }

        protected virtual void OnPreviewDestroy(object sender, Brivenex.AC.EventArgs.DestroyCharEventArgs e)
        {
            // Default death plays the Death clip at level 7 and logs an error if the clip is
            // missing.
            SetAnimation(DeathAnimation, false, true);
        }
    }
}
