/*
 * Decides each frame which Spine animation the player plays, based on whether it moves, whether
 * range combat is active and which way it aims. It builds on the services and SetAnimation
 * overloads of CharSpineAnimController. Aim input stores a combat direction that overrides the
 * facing direction while fighting. When moving in combat, a Front or Back walk is chosen by
 * whether the movement runs with or against that direction. Skins follow mask pickup and player
 * visibility, with a Box skin while hidden, and the scarf trail is hidden under that skin. Step
 * events from walk clips are passed on through OnPlayerWalkStepSounded.
 */
using MovementEffects;
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Animation;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Intelligence.Animation;
using Brivenex.AC.Manager.Audio;
using Spine;
using UnityEngine;
using Assets.Scripts.Other.Units;
namespace Brivenex.AC.Controller.Animation
{
    /// <summary>
    /// 玩家动画控制器
    /// </summary>
    public class PlayerSpineAnimController : CharSpineAnimController
    {

        #region Fields

        private IRangeAimService _aimService;
        /// <summary>
        /// Null until the first aim input; while it is null, combat clips use CharBasic.CurrentDir
        /// instead.
        /// </summary>
        private DirectionType? _combatDir;
        private PlayerMaskEquipBehaviour _playerMaskEquipBehaviour;
        private PlayerController _playerController;
        private PlayerScarfTextureBehaviour _playerScarfTextureBehaviour;
        private TrailRenderer _playerTrailRenderer;
        /// <summary>
        /// When true, a standing player plays plain Idle even while combat is active.
        /// </summary>
        private bool _isInterrupt;
        /// <summary>
        /// When false, a moving player plays Idle or the combat idle instead of a walk clip.
        /// </summary>
        private bool _canPlayMove = true;
        /// <summary>
        /// True while the Box skin is on; IsHasBoxSkin reads it to hide the scarf trail.
        /// </summary>
        private bool _isBoxSkin;
        /// <summary>
        /// Skin restored when the player becomes visible again; each mask pickup updates it.
        /// </summary>
        private string _oriSkin = "Defaults";

        #endregion

       
        #region events

        /// <summary>
        /// 人物走路脚步声结束-交给脚步声管理器播放声音
        /// </summary>
        public event System.EventHandler OnPlayerWalkStepSounded;

        #endregion

       
        #region Properties

        public bool CanPlayMove { get { return _canPlayMove; } set { _canPlayMove = value; } }

        public DirectionType? CombatDir
        {
            get { return _combatDir; }
            set { _combatDir = value; }
        }

        /// <summary>
        /// 是否拦截
        /// </summary>
        public bool IsInterrupt { get { return _isInterrupt; } set { _isInterrupt = value; } }

        #endregion
      
        #region Methods
        protected override void Awake()
        {
            base.Awake();

            _playerMaskEquipBehaviour = GetComponentInParent<PlayerMaskEquipBehaviour>();

            if (_playerMaskEquipBehaviour != null)
            {
                _playerMaskEquipBehaviour.OnMaskPickuped += (s, t) =>
                {
                    if (_playerMaskEquipBehaviour.CurrentMask != null)
                    {
                        // The mask's skin is stored first, so a later visibility change restores
                        // the mask rather than the default.
                        _oriSkin = _playerMaskEquipBehaviour.CurrentMask.TextureId;
                        Skeleton.skeleton.SetSkin(_playerMaskEquipBehaviour.CurrentMask.TextureId);
                    }
                    else
                    {
                        _oriSkin = "Defaults";
                        Skeleton.skeleton.SetSkin(_oriSkin);
                    }
                };
            }

            _playerController = GetComponentInParent<PlayerController>();

            if (_playerController != null)
            {
                _playerController.OnPlayerVisible += _playerController_OnPlayerVisible;
            }
        }

        protected override void Start()
        {
            base.Start();
            _aimService = CharBasic.ServiceLocator.GetInstance<IRangeAimService>();
            _aimService.OnAimInputed += AimServiceOnAimInputed;
            _playerScarfTextureBehaviour = GetComponentInChildren<PlayerScarfTextureBehaviour>();
            // The trail renderer is taken from the same child object that carries the scarf
            // behaviour.
            _playerTrailRenderer = _playerScarfTextureBehaviour.gameObject.GetComponent<TrailRenderer>();
        }

        private void _playerController_OnPlayerVisible(object sender, EventArgs.PlayerVisibleEventArgs e)
        {

            // A false e.Data puts on the Box skin; the scarf trail then goes off on the next
            // Update through IsHasBoxSkin.
            if (!e.Data)
            {
                Skeleton.skeleton.SetSkin("Box");
                _isBoxSkin = true;
            }
            else
            {
                Skeleton.skeleton.SetSkin(_oriSkin);
                _isBoxSkin = false;
            }
        }


        void AimServiceOnAimInputed(object sender, System.EventArgs e)
        {
            // The direction comes from AimDir of the base class's RangeCombatService; the aim
            // service only supplies the timing.
            _combatDir = ConverterHelper.Vector3ToDir(RangeCombatService.AimDir);
        }



        protected override void Update()
        {
            if (MoveService != null && MoveService.IsMove)
            {
                if (!RangeCombatService.IsCombating)
                {
                    IsHasBoxSkin();
                    if (CanPlayMove)
                    {
                        // The base overload builds the clip name from WalkAnimation and the facing
                        // direction, and Step events on the returned track are passed on as
                        // footstep signals.
                        var track = SetAnimation(WalkAnimation, CharBasic.CurrentDir.ToString(), true, false);
                        if (track != null) track.Event += WalkTrack_Event;
                    }
                    else
                    {
                        SetAnimation(IdleAnimation, CharBasic.CurrentDir.ToString(), true);
                    }

                }
                else
                {

                    if (CanPlayMove)
                    {

                        // While fighting and facing straight up or down, the scarf trail is
                        // hidden; when facing sideways, the Box skin rule decides.
                        if (CharBasic.CurrentDir == DirectionType.Down || CharBasic.CurrentDir == DirectionType.Up)
                        {
                            IsEnablePlayerScarf(false);
                        }
                        else
                        {
                            IsHasBoxSkin();
                        }
                        
                        // Example: aiming Left while moving right makes IsFront return false, so
                        // the clip is built from Left, the walk name and "Back".
                        var track = SetAnimation(AttackAnimation,
                            _combatDir != null ? _combatDir.ToString() : CharBasic.CurrentDir.ToString(), WalkAnimationName,
                            IsFront() ? "Front" : "Back", true, false);

                        if (track != null) track.Event += FbWalkTrack_Event;
                    }
                    else
                    {
                        IsHasBoxSkin();
                        SetAnimation(AttackAnimation,
                            _combatDir != null ? _combatDir.ToString() : CharBasic.CurrentDir.ToString(),
                            IdleAnimationName,  true);
                    }

                }
            }
            else
            {

                IsHasBoxSkin();

                if (RangeCombatService != null)
                {
                    // An interrupted player shows plain Idle even if combat is still active.
                    if (!RangeCombatService.IsCombating || _isInterrupt)
                    {
                        SetAnimation(IdleAnimation, true, true);
                    }
                    else
                    {
                        SetAnimation(AttackAnimation,
                            _combatDir != null ? _combatDir.ToString() : CharBasic.CurrentDir.ToString(), IdleAnimationName,
                            true);

                    }
                }
                else
                {
                    // Without a combat service, only Idle can be chosen.
                    SetAnimation(IdleAnimation, true, true);
                }
            }
        }


        private void FbWalkTrack_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            if (e.ToString() == "Step")
            {
                OnPlayerWalkStepSoundedEvent();
            }
        }

        private void WalkTrack_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            if (e.ToString() == "Step")
            {
                OnPlayerWalkStepSoundedEvent();
            }
        }


        /// <summary>
        /// Returns true, meaning the Front walk, when the player is not moving, when no combat
        /// direction is stored, or when the move does not run against the combat direction.
        /// Example: combat Up with moveDir.y = -1 gives false, while moveDir.y = 0 gives true.
        /// </summary>
        private bool IsFront()
        {

            if (!MoveService.IsMove)
                return true;


            //战斗方向与当前移动方向一致使用Walk动画
            //战斗方向与当前移动方向反向使用Walk_Back动画
            //战斗方向与当前移动方向垂直使用Walk动画

            if (_combatDir == null)
            {
                return true;
            }


            var re = true;

            
            var moveDir = MoveService.MoveDir;

            switch (_combatDir.Value)
            {
                case DirectionType.Down:
                    re = moveDir.y <= 0;
                    break;
                case DirectionType.Left:
                    re = moveDir.x <= 0;
                    break;
                case DirectionType.Right:
                    re = moveDir.x >= 0;
                    break;
                case DirectionType.Up:
                    re = moveDir.y >= 0;
                    break;
            }

            return re;

        }

        private void OnPlayerWalkStepSoundedEvent()
        {
            // The sender is the player's GameObject, not this component.
            if (OnPlayerWalkStepSounded != null)
                OnPlayerWalkStepSounded(this.gameObject, System.EventArgs.Empty);
        }


        /// <summary>
        /// 启用关掉玩家拖尾
        /// </summary>
        private void IsEnablePlayerScarf(bool isEnable)
        {

            // Until Start has found the scarf behaviour this is null, so calls made before then do
            // nothing.
            if (_playerScarfTextureBehaviour != null)
            {
                _playerTrailRenderer.enabled = isEnable;
            }
        }

        private void IsHasBoxSkin()
        {
            // The trail is shown exactly when the Box skin is off. Update calls this in every
            // branch except combat movement facing up or down.
            if (_isBoxSkin)
            {
                IsEnablePlayerScarf(false);
            }
            else
            {
                IsEnablePlayerScarf(true);
            }
           
            
        }


        #endregion
    }
}
