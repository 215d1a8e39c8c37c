/*
 * Gives the player debug hotkeys. While Bomb is held and the cooldown has run out, Confirm refills
 * health, Map deals 1000 damage to the player's own object, and Cancel refills soul. Each of these
 * resets a shared Tick-length cooldown.
 */
using UnityEngine;
using Brivenex.AC.Foundation;
using Brivenex.AC.Data;
namespace Brivenex.AC.Behaviour.Player
{
    /// <summary>
    /// 玩家调试行为脚本
    /// </summary>
    public class PlayerDebugBehaviour : MonoBehaviour
    {
        private const float Tick = 0.5f;

        private DamageBehaviour _damage;

        private DrainSoulBehaviour _drainSoul;

        private float _currentTick;

        private void Start()
        {
            _drainSoul = GetComponent<DrainSoulBehaviour>();
            _damage = GetComponent<DamageBehaviour>();
        }

        private void Update()
        {
            // Counting stops once the value drops below zero, so it stays non-positive and ready
            // until a hotkey resets it to Tick.
            if (_currentTick >= 0)
            {
                _currentTick -= Timer.Instance.DeltaTime;
            }

            // Several held buttons all fire in the same frame, while holding Bomb alone leaves the
            // cooldown untouched.
            if (Input.GetButton("Bomb") && _currentTick <= 0)
            {
                if (Input.GetButton("Confirm"))
                {
                    _damage.CurrentHealth = _damage.MaxHealth;
                    _currentTick = Tick;
                }

                if (Input.GetButton("Map"))
                {
                    DamageData.ApplyDamage(this.gameObject, null, 1000, new DamageTypeBase());

                    _currentTick = Tick;
                }

                if (Input.GetButton("Cancel"))
                {
                    _drainSoul.CurrentSoul = _drainSoul.MaxSoul;
                    _currentTick = Tick;
                }
            }
        }
    }
}
