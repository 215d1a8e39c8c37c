/*
 * Passive prop data that hooks the player's damage service. Each injury then has a chance to drop
 * a prop two units below the player. The handlers added by Do are tracked per service so Undo can
 * unsubscribe them.
 */
using System.Collections.Generic;
using Brivenex.AC.Controller;
using Brivenex.AC.EventArgs;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    [System.Serializable]
    public class LionData : GamePropPassive
    {
        /// <summary>
        /// Chance for each injury: the handler drops a prop when 20 exceeds a roll of 1 to 99, that
        /// is, on rolls 1 to 19.
        /// </summary>
        [SerializeField]    int Probability = 20;
        [System.NonSerialized] Interface.IDamage _damage;
        [System.NonSerialized] List<System.EventHandler<DamageEventArgs>> _onInjuried;

        public override bool Do()
        {
            bool isSuccessful = base.Do();
            if (isSuccessful)
            {
                PlayerController ctl = GameObject.FindObjectOfType<PlayerController>();
                if(ctl == null)
					return false;
				var damage = ctl.ServiceLocator.GetInstance<Interface.IDamage>();
				// A different service, or a null _damage after Undo, starts a fresh handler list.
				// Each Do on the same service adds one more handler.
				if (_damage != damage)
				{
					_damage = damage;
					_onInjuried = new List<System.EventHandler<DamageEventArgs>>();
				}
				System.EventHandler<DamageEventArgs> onInjuried = (o, e) => {
                    if (Probability> UnityEngine.Random.Range(1, 100))
                    {
                        // 创建掉落物
                        GameFactory.CreateGameProps(ctl.transform.position + new Vector3(0,-2,0), Brivenex.AC.Manager.GamePropsManager.Instance.GetZeroBombData(0));
                    }
                };
				damage.OnInjuried += onInjuried;
				_onInjuried.Add(onInjuried);
            }
            return isSuccessful;
        }

        public override void Undo()
        {
            if (_damage != null)
            {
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
