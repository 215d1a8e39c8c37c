/*
 * Tags damage with a DamageType and gives each kind a ProcessDamage hook, which does nothing in
 * the base class. The add-soul, add-attack and add-health subclasses act on objects they find in
 * the scene with FindObjectOfType, not on the obj argument. DamageTypeAddAttack adds a temporary
 * attack bonus to the player's PlayerRangeCombatService and removes it two seconds later with a
 * coroutine.
 */
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Foundation;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.RangeCombat;
namespace Brivenex.AC
{
    /// <summary>
    /// 伤害类型
    /// </summary>
    public class DamageTypeBase
    {
        public DamageType Type { get; set; }

        public virtual void ProcessDamage(GameObject obj) { }
    }

    public class DamageTypeAddSoul : DamageTypeBase
    {
        #region Overrides of DamageTypeBase

        public override void ProcessDamage(GameObject obj)
        {
            // FindObjectOfType returns one active DrainSoulBehaviour, and the soul count rises by
            // 1 per call.
            var drainSoulBehaviour = Object.FindObjectOfType<Behaviour.DrainSoulBehaviour>();
            if (drainSoulBehaviour != null)
                drainSoulBehaviour.CurrentSoul ++;
        }

        #endregion
    }

    public class DamageTypeChaos : DamageTypeBase
    {
        #region Overrides of DamageTypeBase

        public override void ProcessDamage(GameObject obj)
        {
            var playerController = Object.FindObjectOfType<PlayerController>();
            if(playerController == null)
                return;
        }

        #endregion
    }

    public class DamageTypeAddAttack : DamageTypeBase
    {
        private PlayerRangeCombatService _combat;
        private float fCurAddAttack;
        /// <summary>
        /// Limit on the bonus this instance may have outstanding at once: 10 in steps of 0.1, so
        /// about 100 overlapping calls.
        /// </summary>
        private float fTotalAddAttack = 10f;

        #region Overrides of DamageTypeBase

        public override void ProcessDamage(GameObject obj)
        {
            var playerController = Object.FindObjectOfType<PlayerController>();
            if (playerController == null)
                return;

            // The service is looked up again on each call, and the coroutine below uses whichever
            // service was stored last.
            _combat = playerController.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;

            // Each call adds 0.1 attack; for example, three hits within two seconds raise attack
            // by 0.3, and each 0.1 is removed two seconds after its own hit.
            if (_combat != null && fCurAddAttack < fTotalAddAttack)
            {
                _combat.Data.Attack += 0.1f;
                fCurAddAttack += 0.1f;
                BrivenexCoroutine.StartIE(Buffer2Second());
            }
        }

        System.Collections.IEnumerator Buffer2Second()
        {
            yield return new WaitForSeconds(2f);
            // If the service lookup failed in the meantime, the bonus is not removed and
            // fCurAddAttack stays raised.
            if (_combat != null)
            {
                _combat.Data.Attack -= 0.1f;
                fCurAddAttack -= 0.1f;
            }
        }

        #endregion
    }

    public class DamageTypeAddHealth : DamageTypeBase
    {
        #region Overrides of DamageTypeBase

        public override void ProcessDamage(GameObject obj)
        {
            var cc2Player = Object.FindObjectOfType<PlayerDamageBehaviour>();
            // Adds 1 health to the player per call through the CurrentHealth setter.
            if(cc2Player != null) cc2Player.CurrentHealth ++;
        }

        #endregion
    }
}
