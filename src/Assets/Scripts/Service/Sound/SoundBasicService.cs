/*
 * Base for character sound services. Subclasses subscribe to gameplay events and call PlaySound,
 * which sends a tag-prefixed sound key and a position to the custom event receiver.
 */
using Brivenex.AC.Interface;
using DarkTonic.MasterAudio;
using Brivenex.AC.Common;
using Brivenex.AC.EventArgs;
using UnityEngine;
using Brivenex.AC.Interface.Foundation;

namespace Brivenex.AC.Service.Sound
{
    /// <summary>
    /// キャラクターの音再生のベースクラス
    /// </summary>
    public abstract class SoundBasicService : ISoundService
    {
        private readonly ICharBasicController _charBasicController;

        private readonly ICustomEventReceiver _eventReceiver;

        public SoundBasicService(ICharBasicController charBasicController, ICustomEventReceiver eventReceiver)
        {
            this._charBasicController = charBasicController;
            this._eventReceiver = eventReceiver;
        }

        /// <summary>
        /// The event name is the character tag followed by the key, so tag Enemy and key Death give
        /// EnemyDeath. With no receiver nothing plays, and the position defaults to the zero
        /// vector.
        /// </summary>
        protected void PlaySound(string type, Vector3 position = new Vector3())
        {
            if (this._eventReceiver != null)
            {
                this._eventReceiver.ReceiveEvent(this._charBasicController.Tag + type, position);
            }
        }
    }
}
