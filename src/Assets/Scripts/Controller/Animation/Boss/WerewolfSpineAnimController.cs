/*
 * Drives the werewolf boss's Spine clips entirely from events. The flash-to-target AI and the
 * werewolf controller raise flash, ready-attack and return-to-idle events, and each handler picks
 * a Right_ or Left_ prefixed clip and passes it to the base class's priority-checked
 * SetAnimationName. Attack clips carry Spine events that call back into the controller to mark the
 * hit valid, signal start and end, and play the attack sound. A new ready-attack request is
 * ignored until the previous attack clip has completed.
 */
using Brivenex.AC.Manager;
using Brivenex.AC.Behaviour.Ai.Boss;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Service.AI;
using UnityEngine;



namespace Brivenex.AC.Controller.Animation.Boss
{
    public class WerewolfSpineAnimController : CharSpineAnimController
    {
        protected const string FlashAnimationName = "Flash";

        private WerewolfFlashToTargetAI _werewolfFlashToTargetAI;
        private CharBasicController _charBasicController;
        private CombatTargetFindingAi _combatTargetFindingAi;
        private WerewolfController _werewolfController;
        private string _currentAttackName;
        private bool _isDead;


        /// <summary>
        /// Starts true so the first ready-attack event can play. It is cleared when an attack
        /// starts and set again in Track_Complete, so only one attack clip runs at a time.
        /// </summary>
        private bool _isReadyAttackCompleted = true;
        private AudioSource _audioSource;

        protected override void Start()
        {
            base.Start();
            _werewolfFlashToTargetAI = GetComponentInParent<WerewolfFlashToTargetAI>();


            _audioSource = GetComponent<AudioSource>();


            _charBasicController = GetComponentInParent<CharBasicController>();
            // Ensures a target-finding AI exists in the character's service locator before
            // fetching it, because GetAnimName reads its TargetDir for every direction choice.
            if (!_charBasicController.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                _charBasicController.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }
            _combatTargetFindingAi = CharBasic.ServiceLocator.GetInstance<CombatTargetFindingAi>();
            _werewolfController = GetComponentInParent<WerewolfController>();

            _werewolfFlashToTargetAI.OnFlashShowed += (s, t) =>
            {
                if (_isDead)
                    return;

                // RandomValue 0 plays the Right stop clip and any other value plays the Left one.
                // Level 8 replaces anything at level 8 or below, but not the flash-forward clip at
                // 9 until its completion resets the level to 1.
                if (_werewolfFlashToTargetAI.RandomValue == 0)
                {
                    var entry = SetAnimationName(DirectionType.Right + "_" + FlashAnimationName + "_Stop", false, animLevel: 8);
                    if (entry != null)
                        entry.Event += Track_Event;
                }
                else
                {
                    var entry = SetAnimationName(DirectionType.Left + "_" + FlashAnimationName + "_Stop", false, animLevel: 8);
                    if (entry != null)
                        entry.Event += Track_Event;
                }
            };
            _werewolfFlashToTargetAI.OnFlashHideed += (s, t) =>
            {
                // Level 9 outranks the stop and attack clips at 8, so the forward clip can replace
                // either of them while it runs; only death at level 10 blocks it.
                SetAnimationName(GetAnimName(FlashAnimationName) + "_Forward", false, animLevel: 9);
            };
            _werewolfController.OnReadyAttackStateed += (s, t) =>
            {
                if (_isDead)
                    return;

                if (_isReadyAttackCompleted)
                {
                    var animName = GetRandomPlayAttackAnim();
                    // canRepeatSet lets the same random attack, for example Right_Attack1 twice in
                    // a row, restart instead of being skipped as the current clip.
                    var entry = SetAnimationName(animName, false, animLevel: 8, canRepeatSet: true);
                    if (entry != null)
                    {
                        entry.Event += Track_Event;
                        entry.Complete += Track_Complete;
                    }

                    _isReadyAttackCompleted = false;
                }
            }; _werewolfFlashToTargetAI.OnReturnIdleted += (s, t) =>
            {
                if (_isDead)
                    return;
                // Idle at level 6 cannot interrupt a level 8 or 9 clip. It takes effect only after
                // that clip's Complete handler has reset the level to 1.
                SetAnimationName(GetAnimName(IdleAnimationName), true, animLevel: 6);
            };
        }


        /// <summary>
        /// Left empty so the base class's per-frame idle/walk switching never runs; every clip
        /// change here comes from an event.
        /// </summary>
        protected override void Update()
        {

        }


        /// <summary>
        /// Matches Spine events keyed in the attack and flash-stop clips by their string form.
        /// Attack_Start and Attack_End both set Valid and raise the controller's start or end
        /// event, and only the start also plays the attack sound.
        /// </summary>
        private void Track_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            if (e.ToString() == "Attack_Start")
            {
                _werewolfController.Valid = true;
                _werewolfController.OnAttackStartedEvent();
                MainSoundManager.Instance.PlaySound("Boss/Werewolf _Attack", transform, false);
            }
            if (e.ToString() == "Attack_End")
            {
                _werewolfController.Valid = true;
                _werewolfController.OnAttackEndedEvent();
            }
        }

        private void Track_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            // Runs when the attack clip finishes, letting the controller and the next
            // OnReadyAttackStateed event start another attack.
            _werewolfController.IsCompeteReadyAttack = true;
            _isReadyAttackCompleted = true;
        }

        private string GetRandomPlayAttackAnim()
        {
            // Unity's integer Random.Range excludes the upper bound, so index is 0, 1 or 2. With a
            // target at negative x this yields Right_Attack0, Right_Attack1 or Right_Attack2.
            int index = UnityEngine.Random.Range(0, 3);
            _currentAttackName = string.Format("{0}{1}", GetAnimName(AttackAnimationName), index);
            return _currentAttackName;
        }


        private string GetAnimName(string anim)
        {
            // A negative TargetDir.x gives the Right prefix, and anything else, zero included,
            // gives the Left prefix; for example, Idle becomes Right_Idle or Left_Idle.
            if (_combatTargetFindingAi.TargetDir.x < 0)
            {
                anim = string.Format("{0}_{1}", DirectionType.Right, anim);
            }
            else
            {
                anim = string.Format("{0}_{1}", DirectionType.Left, anim);
            }
            return anim;
        }

        protected override void OnPreviewDestroy(object sender, DestroyCharEventArgs e)
        {
            // The flag stops the flash-stop, ready-attack and idle handlers. Level 10 puts death
            // above every clip this class plays, and the base Death clip is not used.
            _isDead = true;

            SetAnimationName(GetAnimName(DeathAnimationName), false, animLevel: 10);

            MainSoundManager.Instance.PlaySound("Boss/Death/Werewolf_Death", transform, false);
        }
    }
}
