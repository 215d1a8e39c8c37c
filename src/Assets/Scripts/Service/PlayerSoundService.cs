/*
 * Plays the player's sounds by wiring handlers, all inside the constructor, to events from the
 * ranged-combat service, the damage behaviour, the prop and key equip behaviours, the soul-drain
 * behaviour and the Spine animation controller. Each handler passes a fixed sound key to PlaySound
 * in SoundBasicService. Footstep sounds are chosen on every step from the current scene group.
 */
using System;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.Sound;
using UnityEngine;
using DarkTonic.MasterAudio;
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Manager;
using Brivenex.AC.Common;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Animation;

namespace Brivenex.AC.Service
{
    /// <summary>
    /// プレイヤーの音再生のサービス
    /// </summary>
    public class PlayerSoundService : SoundBasicService
    {
        /// <summary>
        /// Sound keys; PlaySound prefixes each one with the character's tag, so a key is only part
        /// of the final event name.
        /// </summary>
        private const string AttackSound = "NormalAttack";
        private const string HitSound = "Hit";
        private const string DeadthSound = "Death";
        private const string PickupSound = "PickupProps";
        private const string KeyUsedSound = "KeyUsed";
        private const string KeyPickupSound = "PickupKey";
        private const string PickUpSoulSound = "PickUpSoul";
        private const string NormalWalkStepSound = "NormalWalkStep";
        private const string LibraryWalkStepSound = "LibraryWalkStep";
        private const string GardenWalkStepSound = "GardenWalkStep";

        private readonly IRangeCombatService _rangeCombatService;

        private readonly IDamage _damageBehaviour;

        private readonly PlayerEquipPropsBehaviour _playerEquipPropsBehaviour;

        private readonly PlayerKeyEquipBehaviour _playerKeyEquipBehaviour;

        private readonly DrainSoulBehaviour _drainSoulBehaviour;

        private readonly PlayerSpineAnimController _PlayerSpineAnimController;

        public PlayerSoundService(ICharBasicController charBasicController,
            ICustomEventReceiver eventReceiver,
            IRangeCombatService rangeCombatService,
            IDamage damageBehaviour,
            PlayerEquipPropsBehaviour equipPropsBehaviour,
            PlayerKeyEquipBehaviour keyEquipBehaviour, DrainSoulBehaviour drainSoulBehaviour)
            : base(charBasicController, eventReceiver)
        {
            this._rangeCombatService = rangeCombatService;
            this._damageBehaviour = damageBehaviour;
            this._playerEquipPropsBehaviour = equipPropsBehaviour;
            this._playerKeyEquipBehaviour = keyEquipBehaviour;
            this._drainSoulBehaviour = drainSoulBehaviour;

            // Casts to the concrete CharBasicController in order to search its child objects. The
            // walk-step subscription below dereferences the result, so the player needs a
            // CharBasicController that has a PlayerSpineAnimController child.
            _PlayerSpineAnimController = (charBasicController as CharBasicController).GetComponentInChildren<PlayerSpineAnimController>();

            // Every collaborator here is subscribed without a null check, unlike the optional
            // ranged service in EnemySoundService, so each one must be supplied.
            this._rangeCombatService.OnPreviewFire += (object co, System.EventArgs ce) =>
            {
                PlaySound(AttackSound);
            };
            this._damageBehaviour.OnInjuried += (object dsender, DamageEventArgs darges) =>
            {
                PlaySound(HitSound);
            };

            this._damageBehaviour.OnPreviewDestroy += (object dpsender, DestroyCharEventArgs dpargs) =>
            {
                PlaySound(DeadthSound);
            };

            _playerEquipPropsBehaviour.OnGamePropsPicked += (object pesender, GamePropsPickEventArgs peargs) =>
            {
                // A failed pickup still raises the event but plays no sound.
                if (peargs.IsPickedSuccess)
                {
                    PlaySound(PickupSound);
                }
            };

            _playerKeyEquipBehaviour.OnKeyUsed += (object kesender, KeyEventArgs keargs) =>
            {
                PlaySound(KeyUsedSound);
            };

            // Picking up a key and using a key have separate sounds, driven by two events on the
            // same behaviour.
            _playerKeyEquipBehaviour.OnPickupKeyed += (object keypsender, KeyEventArgs keype) =>
            {
                PlaySound(KeyPickupSound);
            };
            _drainSoulBehaviour.OnPickUpSoulSounded += (s, t) =>
            {
                PlaySound(PickUpSoulSound);
            };
            _PlayerSpineAnimController.OnPlayerWalkStepSounded += (s, t) =>
            {
                // The scene group is read on each step, so moving between areas changes the
                // footsteps without resubscribing. Any group other than Garden uses the normal
                // step.
                if (SceneManager.Instance.CurrentGroup == (int)SceneGroup.Garden)
                {
                    PlaySound(GardenWalkStepSound);
                }
                else
                {
                    PlaySound(NormalWalkStepSound);
                }
            };
        }
    }
}
