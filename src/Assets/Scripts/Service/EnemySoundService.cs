/*
 * Plays an enemy's attack and death sounds. The constructor subscribes handlers to the
 * ranged-combat service's OnPreviewFire and the damage behaviour's OnPreviewDestroy. Each handler
 * passes a fixed sound key to PlaySound in SoundBasicService, which prefixes the key with the
 * character's tag.
 */
using System;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.Sound;
using UnityEngine;
using DarkTonic.MasterAudio;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Common;

namespace Brivenex.AC.Service
{
    /// <summary>
    /// 敵群の音再生のサービス
    /// </summary>
    public class EnemySoundService : SoundBasicService
    {
        private const string DeadthSound = "Death";
        private const string AttackSound = "NormalAttack";

        private readonly IDamage _damageBehaviour;
        private readonly IRangeCombatService _rangeCombatService;

        public EnemySoundService(ICharBasicController charBasicController, ICustomEventReceiver eventReceiver, IRangeCombatService rangeCombatService, IDamage damageBehaviour)
            : base(charBasicController, eventReceiver)
        {
            this._rangeCombatService = rangeCombatService;
            this._damageBehaviour = damageBehaviour;

            // The ranged service is optional, so an enemy without a ranged attack gets only the
            // death sound.
            if (this._rangeCombatService != null)
            {
                this._rangeCombatService.OnPreviewFire += (object co, System.EventArgs ce) =>
                {
                    PlaySound(AttackSound);
                };
            }

            // The damage behaviour is required, because it is used here without a null check.
            this._damageBehaviour.OnPreviewDestroy += (object dpsender, DestroyCharEventArgs dpargs) =>
            {
                PlaySound(DeadthSound);
            };
        }
    }
}
