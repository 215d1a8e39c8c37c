/*
 * An active attack prop that, when used, loads the "PropTornado" asset asynchronously and spawns
 * it at the player's position. Do starts the load on the player's coroutine. OnLoaded is the load
 * callback: it instantiates the asset and raises its attack when the player's double-effect flag
 * is set.
 */
using Brivenex.AC.Attack;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using UnityEngine;
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.Controller.Bullet;

namespace Brivenex.AC.Prop
{
    //龙卷风：造成{0}点伤害
    [System.Serializable]
    public class TornadoData : GameAttackPropActive
    {
        public override bool Do()
        {
            bool isDo = base.Do();
            if (isDo)
            {
                PlayerController _player = UnityEngine.Object.FindObjectOfType<PlayerController>();
                if (_player != null)
                {
                    // Do returns isDo whether or not a player was found, so a use with no player
                    // spawns nothing but still reports success.
                    _player.StartCoroutine(Foundation.BaseLoader.Instance.Load("PropTornado", OnLoaded));
                }
            }

            return isDo;
        }

        void OnLoaded(GameObject go)
        {
            // The player is looked up again because this callback runs after loading, when the
            // player may no longer exist.
            PlayerController _player = UnityEngine.Object.FindObjectOfType<PlayerController>();
            if (_player == null)
            {
                return;
            }
            GameObject tornado = UnityEngine.Object.Instantiate(go, _player.gameObject.transform.position, Quaternion.identity) as GameObject;

            PlayerEquipPropsBehaviour _player_prop = _player.GetComponent<PlayerEquipPropsBehaviour>();
            if (_player_prop != null && _player_prop.IsDoubleEffect && tornado != null)
            {
                TornadoController _tor_ctl = tornado.GetComponent<TornadoController>();
                if (_tor_ctl != null)
                {
                    // For example, an Attack of 20 becomes 30.
                    _tor_ctl.Attack *= 1.5f;

                }
            }
        }

        public override void Undo()
        {
            base.Undo();
        }
    }

}
