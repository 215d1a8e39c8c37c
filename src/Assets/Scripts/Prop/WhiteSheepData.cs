/*
 * Passive effect that, while applied, may drop a 5-point MP soul below the player whenever they
 * take damage. Do hooks a handler onto the player's IDamage.OnInjuried event and keeps it in
 * _onInjuried. Undo unhooks every kept handler from the stored service. serDo performs the base
 * restore step, then calls Do again.
 */
using System.Collections.Generic;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Manager;
using Brivenex.AC.NewStatus;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    //墨喵的白绒：{0}%概率受伤害时掉落5块法力魂格
    [System.Serializable]
    public class WhiteSheepData : GamePropPassive
    {
        /// <summary>
        /// Compared against Random.Range(1, 100), whose results run from 1 to 99. A value of 20
        /// lets only 1 to 19 succeed, which is 19 of 99 rolls.
        /// </summary>
        [SerializeField]
        private int Probability = 20;
        [System.NonSerialized]
        private Interface.IDamage _damage;
        [System.NonSerialized]
        private List<System.EventHandler<DamageEventArgs>> _onInjuried;
        public override bool Do()
        {
            bool isDo = base.Do();
            if (isDo)
            {
                PlayerController ctl = Object.FindObjectOfType<PlayerController>();
                if (ctl == null)
                {
                    return false;
                }
                var damage = ctl.ServiceLocator.GetInstance<Interface.IDamage>();
                // A changed damage service gets a new handler list, so the list tracks only
                // handlers added to the current service.
                if (_damage != damage)
                {
                    _damage = damage;
                    _onInjuried = new List<System.EventHandler<DamageEventArgs>>();
                }
                // The handler captures ctl and spawns the soul one unit below the controller's
                // position at the moment of the hit.
                System.EventHandler<DamageEventArgs> onInjuried = (object o, DamageEventArgs e) =>
                {
                    if (Probability > UnityEngine.Random.Range(1, 100))
                    {
                        GameFactory.CreateSoul(ctl.transform.position + new Vector3(0, -1, 0), SoulType.MP, 5);
                    }
                };
                // Every successful Do subscribes one more handler, so repeated calls without Undo
                // multiply the rolls per hit.
                damage.OnInjuried += onInjuried;
                _onInjuried.Add(onInjuried);
            }

            return isDo;
        }

        public override void Undo()
        {
            if (_damage != null)
            {
                // Detaches each handler from _damage, the service it was added to, then drops the
                // reference.
                _onInjuried.ForEach(onInjuried => _damage.OnInjuried -= onInjuried);
                _damage = null;
            }
        }
        public override void serDo()
        {
            base.serDo();
            Do();
        }
    }
}
