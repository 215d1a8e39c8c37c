/*
 * A passive prop that summons a follower. Do loads the "YuPipaFollow" asset through the player's
 * coroutine, and Undo destroys the first YuPipaFollow in the scene. serDo repeats Do after
 * base.serDo.
 */
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Manager;
using UnityEngine;
using Brivenex.AC.Behaviour.Player;

namespace Brivenex.AC.Prop
{
    //鱼骨头：召唤随从
    [System.Serializable]
    public class YuPipaData : GamePropPassive
    {
        public override bool Do()
        {
            bool isDo = base.Do();
            if (isDo)
            {

                Controller.PlayerController _player = Object.FindObjectOfType<Controller.PlayerController>();
                if (_player != null)
                {
                    // default(Vector3) passes the world origin as the spawn position.
                    _player.StartCoroutine(Foundation.BaseLoader.Instance.Load("YuPipaFollow", default(Vector3)));

                }

            }

            return isDo;
        }

        public override void Undo()
        {
            base.Undo();
            // Only one follower is found and destroyed per Undo.
            YuPipaFollow follow = Object.FindObjectOfType<YuPipaFollow>();

            if (follow != null)
            {
                Object.Destroy(follow.gameObject);
            }
        }

        public override void serDo()
        {
            base.serDo();
            Do();
        }
    }
}
