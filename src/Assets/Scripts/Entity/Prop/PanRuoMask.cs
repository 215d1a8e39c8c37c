/*
 * Implements a scene-serializable mask prop that, on a successful activation, deals damage to the
 * player and every enemy and boss. Do applies hurtSelf, 50 by default, to the player with no
 * source. It applies hurtOthers, 100 by default, to each object tagged "Enemy" or "Boss", with the
 * PlayerController as source. Every hit goes through DamageData.ApplyDamage with a new
 * DamageTypePanRuo. The component side stores PanRuoMaskData and restores it through DataProperty.
 * Undo defers to the base mask.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using System;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    [SupportSceneSerialize]
    public class PanRuoMask : GameProp
    {
        public class DataProperty : Data.PropertyData
        {
            public DataProperty(string name, PanRuoMaskData dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                PanRuoMask factory = rece as PanRuoMask;
                // If rece is not a PanRuoMask, the cast fails and nothing is loaded.
                if(factory)
                {
                    if (!bSerialize)
                    {
                        factory.Data = Value as PanRuoMaskData;
                    }
                    else
                    {
                        factory.Data = JsonHelper.DeserializeWithoutD<PanRuoMaskData>(Value.ToString());
                    }
                }
            }
        }

        [SerializeField]
        private PanRuoMaskData _data;

        [ExposeProperty]
        public PanRuoMaskData Data
        {
            get
            {
                return _data;
            }

            set
            {
                _data = value;
                // Setting Data re-initialises the base prop through Initial.
                this.Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            _data = data as PanRuoMaskData;
        }

        public override void Initial(GamePropBase data)
        {
            _data = data as PanRuoMaskData;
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
            return "Brivenex.AC.Prop.PanRuoMask";
        }
    }

    [Serializable]
    public class PanRuoMaskData : GamePropMask
    {
        /// <summary>
        /// Damage dealt to the player per activation, 50 unless set in the inspector.
        /// </summary>
        [SerializeField]
        private int hurtSelf = 50;

        /// <summary>
        /// Damage dealt to each enemy and boss per activation, 100 unless set in the inspector.
        /// </summary>
        [SerializeField]
        private int hurtOthers = 100;

        public PanRuoMaskData()
        {
        }

        public override bool Do()
        {
            bool bDo = base.Do();
            if(bDo)
            {
                PlayerDamageBehaviour dSelf = UnityEngine.Object.FindObjectOfType<PlayerDamageBehaviour>();
                if (dSelf != null)
                {
                    // The source argument is null, so the player's damage is not attributed to
                    // anyone, and all direction and point vectors are zero.
                    DamageData.ApplyDamage(dSelf.gameObject, null, hurtSelf, new DamageTypePanRuo(), Vector3.zero, Vector3.zero, null, Vector3.zero);
                }

                // Only active objects with the tag are returned; an empty result skips the loop.
                GameObject[] enemysArr = GameObject.FindGameObjectsWithTag("Enemy");

                for (int i = 0; i < enemysArr.Length; i++)
                {
                    // The player is looked up again for every target and passed as the damage
                    // source, so enemies see the player as the attacker.
                    DamageData.ApplyDamage(enemysArr[i].gameObject, UnityEngine.Object.FindObjectOfType<PlayerController>(), hurtOthers, new DamageTypePanRuo(), Vector3.zero, Vector3.zero, null, Vector3.zero);
                }

                GameObject[] bossArr = GameObject.FindGameObjectsWithTag("Boss");

                for (int i = 0; i < bossArr.Length; i++)
                {
                    // Bosses are handled like enemies, with the same amount and source.
                    DamageData.ApplyDamage(bossArr[i].gameObject, UnityEngine.Object.FindObjectOfType<PlayerController>(), hurtOthers, new DamageTypePanRuo(), Vector3.zero, Vector3.zero, null, Vector3.zero);
                }
            }
            return bDo;
        }

        public override void Undo()
        {
            // The damage is not reversed; only the base undo runs.
            base.Undo();
        }
    }
}
