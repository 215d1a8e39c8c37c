/*
 * Implements a mask prop that, on a successful activation, heals the player and every enemy and
 * boss at once. Do adds addBloodSelf, 50 by default, to the player's
 * PlayerDamageBehaviour.CurrentHealth. It adds addBloodOthers, 100 by default, to each object
 * tagged "Enemy" or "Boss" that has a DamageBehaviour. The component side stores NengLeMaskData
 * and restores it through DataProperty, either from an object or from serialized text. Undo only
 * defers to the base mask.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using System;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    public class NengLeMask : GameProp
    {
        public class DataProperty : Data.PropertyData
        {
            public DataProperty(string name, NengLeMaskData dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                NengLeMask factory = rece as NengLeMask;
                // The cast is null for props of another type, so those are skipped.
                if(factory)
                {
                    if (!bSerialize)
                    {
                        factory.Data = Value as NengLeMaskData;
                    }
                    else
                    {
                        factory.Data = JsonHelper.DeserializeWithoutD<NengLeMaskData>(Value.ToString());
                    }
                }
            }
        }

        [SerializeField]
        private NengLeMaskData _data;

        public NengLeMaskData Data
        {
            get
            {
                return _data;
            }

            set
            {
                _data = value;
                // Setting Data re-runs Initial so the base prop uses the new data.
                this.Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            _data = data as NengLeMaskData;
        }

        public override void Initial(GamePropBase data)
        {
            _data = data as NengLeMaskData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.NengLeMask";
        }
    }

    [Serializable]
    public class NengLeMaskData : GamePropMask
    {
        /// <summary>
        /// Health added to the player per activation, 50 unless set in the inspector.
        /// </summary>
        [SerializeField]
        private int addBloodSelf = 50;

        /// <summary>
        /// Health added to each enemy and boss per activation, 100 unless set in the inspector.
        /// </summary>
        [SerializeField]
        private int addBloodOthers = 100;

        public NengLeMaskData()
        {
        }

        public override bool Do()
        {
            // Healing happens only if the base mask activation succeeds, and that result is
            // returned unchanged.
            bool bDo = base.Do();

            if(bDo)
            {
                PlayerDamageBehaviour dSelf = UnityEngine.Object.FindObjectOfType<PlayerDamageBehaviour>();
                if (dSelf != null)
                {
                    // Added directly to CurrentHealth; any clamping depends on that property.
                    dSelf.CurrentHealth += addBloodSelf;
                }

                // FindGameObjectsWithTag returns only active objects and returns an empty array
                // when none match, in which case the loop does not run.
                GameObject[] enemysArr = GameObject.FindGameObjectsWithTag("Enemy");

                for (int i = 0; i < enemysArr.Length; i++)
                {
                    // Tagged objects without a DamageBehaviour are skipped.
                    DamageBehaviour d = enemysArr[i].gameObject.GetComponent<DamageBehaviour>();
                    if (d != null)
                    {
                        d.CurrentHealth += addBloodOthers;
                    }
                }


                // A Unity object has exactly one tag, so no object is healed by both loops.
                GameObject[] bossArr = GameObject.FindGameObjectsWithTag("Boss");

                for (int i = 0; i < bossArr.Length; i++)
                {
                    DamageBehaviour d = bossArr[i].gameObject.GetComponent<DamageBehaviour>();
                    if (d != null)
                    {
                        d.CurrentHealth += addBloodOthers;
                    }
                }
            }
            return bDo;
        }

        public override void Undo()
        {
            // No healing is reversed here; only the base undo runs.
            base.Undo();
        }
    }
}
