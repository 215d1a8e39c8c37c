/*
 * When a support bomb on the same object is destroyed, rolls a drop chance and, on success, clones
 * one random prefab from BasicDropSet at this object's position. Before the clone is made, a soul
 * or key component on the chosen prefab gets one of four types at random. Start wires the bomb's
 * event to GetRandomDropNum, which does the roll, the pick, the type setup and the spawn, in that
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

using Brivenex.AC.Data.GameInitData;

namespace Assets.Scripts.Other.Scene
{
    public class RandomBasicDropBehaviour : MonoBehaviour
    {
        public List<GameObject> BasicDropSet;
        private Brivenex.AC.Behaviour.GameProps.SupportBombDestroyBehaviour _supportBombDestroyBehaviour;
        /// <summary>
        /// Drop chance in percent, compared against a whole-number roll of 0 to 99. The default of
        /// 20 succeeds on rolls 0 through 20, which is 21 chances in 100.
        /// </summary>
        public float BasicPropProbability = 20;
        // Use this for initialization
        void Start()
        {
           _supportBombDestroyBehaviour = GetComponent<Brivenex.AC.Behaviour.GameProps.SupportBombDestroyBehaviour>();
            // Without a SupportBombDestroyBehaviour on this object, no handler is attached and
            // this component never drops anything.
            if (_supportBombDestroyBehaviour != null)
            {
                _supportBombDestroyBehaviour.OnSupportBombDestroyed += delegate(object s, System.EventArgs t)
                {
                // Guards the pick below: with an empty list Random.Range(0, 0) returns 0, and
                // indexing element 0 would throw.
                if(BasicDropSet.Count>0)
                  {
                     GetRandomDropNum();
                  }
                   
                };
            }
        }

        void GetRandomDropNum()
        {
            // Both arguments are ints, so Unity's integer overload runs and the result is a whole
            // number from 0 to 99, stored as a float.
            float randonNum = Random.Range(0, 100);
            if ( BasicPropProbability >=randonNum)
            {
                // The integer Range excludes its upper bound, so num is always a valid index; for
                // three prefabs it is 0, 1 or 2.
                int num = Random.Range(0, BasicDropSet.Count);

                if (BasicDropSet[num])
                {
                    Brivenex.AC.Controller.Props.SoulController soul = BasicDropSet[num].GetComponent<Brivenex.AC.Controller.Props.SoulController>();
                    if (soul != null)
                    {
                        // The type is written onto the list entry itself before that entry is
                        // cloned below. Range(0, 4) yields 0 to 3, one value per case, so each
                        // type has 25% odds.
                        soul.Type = Brivenex.AC.Common.SoulType.MP;
                        int nums = Random.Range(0, 4);
                        switch (nums)
                        {
                            case 0:
                                soul.Type = Brivenex.AC.Common.SoulType.MP;
                                break;
                            case 1:
                                soul.Type = Brivenex.AC.Common.SoulType.HP;
                                break;
                            case 2:
                                soul.Type = Brivenex.AC.Common.SoulType.DOUBLE_HP;
                                break;
                            case 3:
                                soul.Type = Brivenex.AC.Common.SoulType.DOUBLE_MP;
                                break;
                            default:
                                break;
                        }
                    }
                }
                if (BasicDropSet[num])
                {
                    Brivenex.AC.Behaviour.GameProps.KeyPropsBehaviour key = BasicDropSet[num].GetComponent<Brivenex.AC.Behaviour.GameProps.KeyPropsBehaviour>();
                    if (key != null)
                    {
                        key.KeyType = Brivenex.AC.Common.KeyType.Silver;
                        int nums = Random.Range(0, 4);
                        switch (nums)
                        {
                            case 0:
                                key.KeyType = Brivenex.AC.Common.KeyType.Silver;
                                break;
                            case 1:
                                key.KeyType = Brivenex.AC.Common.KeyType.Gold;
                                break;
                            case 2:
                                key.KeyType = Brivenex.AC.Common.KeyType.GoldDouble;
                                break;
                            case 3:
                                key.KeyType = Brivenex.AC.Common.KeyType.SilverDouble;
                                break;
                            default:
                                break;
                        }
                    }
                }
                GameObject obj = Instantiate(BasicDropSet[num].gameObject, transform.position, Quaternion.identity) as GameObject;
            }
        }
    }
}
