/*
 * Animates an enemy that mirrors the player's movement and aiming. Every frame it picks idle, walk
 * or an attack variant from three inputs: whether it is moving, whether its range combat service
 * is in combat, and the CanPlayMove switch. Aim input from IRangeAimService stores the latest aim
 * as a direction. Attack clips face that direction, falling back to CharBasic.CurrentDir until the
 * first aim arrives. While it moves in combat, IsFront compares the aim with the move vector to
 * choose a Front or Back walking attack.
 */
using System;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Animation;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Spine;
using UnityEngine;
namespace Assets.Scripts.Controller.Animation.Enemy
{
    public class PlayerMirrorSpineAnimController : CharSpineAnimController
    {
        private IRangeAimService _aimService;
        /// <summary>
        /// Starts true, so a moving mirror walks until something turns this off.
        /// </summary>
        private bool _canPlayMove = true;
        private DirectionType? _combatDir;

        /// <summary>
        /// When false, a moving mirror plays idle instead of walking, or the idle-based attack
        /// while in combat.
        /// </summary>
        public bool CanPlayMove
        {
            get { return _canPlayMove; }
            set { _canPlayMove = value; }
        }
        protected override void Start()
        {
            base.Start();
            _aimService = CharBasic.ServiceLocator.GetInstance<IRangeAimService>();
            _aimService.OnAimInputed += AimServiceOnAimInputed;
        }

        private void AimServiceOnAimInputed(object sender, EventArgs e)
        {
            // Updated only on aim input, so the stored direction outlasts combat and is reused the
            // next time.
            _combatDir = ConverterHelper.Vector3ToDir(RangeCombatService.AimDir);
        }

        protected override void Update()
        {
            if (MoveService.IsMove)
            {
                if (!RangeCombatService.IsCombating)
                {
                    if (CanPlayMove)
                    {
                        SetAnimation(WalkAnimation, CharBasic.CurrentDir.ToString(), true, false, false);
                    }
                    else
                    {
                        SetAnimation(IdleAnimation, CharBasic.CurrentDir.ToString(), true, true, false); 
                    }                   
                }
                else
                {

                    if (CanPlayMove)
                    {
                        // Walking attack: the aim direction, the walk sub-name and a Front or Back
                        // variant chosen by IsFront.
                        SetAnimation(AttackAnimation, _combatDir.HasValue ? _combatDir.Value.ToString() :
                                    CharBasic.CurrentDir.ToString(), WalkAnimationName, IsFront() ? "Front":"Back", true, false, false);
                    }
                    else
                    {
                        SetAnimation(AttackAnimation, _combatDir.HasValue ? _combatDir.Value.ToString() :
                                CharBasic.CurrentDir.ToString(), IdleAnimationName, true, false, false);
                    }
                   
                }
            }
            else
            {
               
                if (!RangeCombatService.IsCombating)
                {
                    // Standing out of combat plays idle without a direction string, unlike the
                    // moving cases.
                    SetAnimation(IdleAnimation, true, true, false);
                }
                else
                {
                    SetAnimation(AttackAnimation, _combatDir.HasValue ? _combatDir.Value.ToString() :
                                CharBasic.CurrentDir.ToString(), IdleAnimationName, true, false, false);
                }
            }
            
        }

        /// <summary>
        /// Returns true when standing or when no aim has been stored. Otherwise Front means the
        /// move vector does not point away from the aim, and a zero component counts as front.
        /// Example: aiming Left with MoveDir.x = -1 is front, and with MoveDir.x = 0.5 it is back.
        /// Directions other than the four listed also give front.
        /// </summary>
        bool IsFront()
        {

            if (!MoveService.IsMove)
                return true;
            if (!_combatDir.HasValue)
                return true;
            bool isFront = true;
            switch (_combatDir.Value)
            {
                case DirectionType.Down:
                    isFront = MoveService.MoveDir.y <= 0;
                    break;
                case DirectionType.Left:
                    isFront = MoveService.MoveDir.x <= 0;
                    break;
                case DirectionType.Right:
                    isFront = MoveService.MoveDir.x >= 0;
                    break;
                case DirectionType.Up:
                    isFront = MoveService.MoveDir.y >= 0;
                    break;
                default:
                    break;
            }
            return isFront;
        }
    }


}
