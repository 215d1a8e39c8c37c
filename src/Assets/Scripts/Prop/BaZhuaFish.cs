/*
 * Implements a passive prop that, while held, gives the player's ranged combat a chance of 7 extra
 * bullets. BaZhuaFish is the scene component wrapping BaZhuaFishData for the property system. Do
 * starts ProbabilityCoroutine on the PlayerController. Each pass first removes the previous bonus
 * and then rolls again, so a bonus lasts only until the next pass. bUndo records whether the 7
 * bullets are currently applied, and Undo stops the loop and removes any outstanding bonus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Controller;
using Brivenex.AC.Service.RangeCombat;

namespace Brivenex.AC.Prop
{

    /// <summary>
    /// 八爪鱼
    /// </summary>
    public class BaZhuaFish : GameProp
    {

        [SerializeField]
        private BaZhuaFishData _data;

        public BaZhuaFishData Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                Initial(value);
            }
        }

        #region GetData & SetData

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            _data = data as BaZhuaFishData;
        }

        #endregion

        public override void Initial(GamePropBase data)
        {
            _data = data as BaZhuaFishData;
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
            return "Brivenex.AC.Prop.BaZhuaFish";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, BaZhuaFishData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            /// <summary>
            /// Applies the stored property back to the BaZhuaFish receiver. Value's string form is
            /// parsed as JSON when bSerialize is set.
            /// </summary>
            public override void LoadData()
            {
                BaZhuaFish ac = rece as BaZhuaFish;
                if (ac)
                {

                    if (!bSerialize)
                    {
                        ac.Data = this.Value as BaZhuaFishData;
                    }
                    else
                    {
                        ac.Data = JsonHelper.DeserializeWithoutD<BaZhuaFishData>(Value.ToString());
                    }
                }
            }
        }
    }
    [System.Serializable]
    public class BaZhuaFishData : GamePropPassive
    {

        /// <summary>
        /// Threshold for the 1 to 99 roll. With 20, rolls 1 to 19 win, 19 chances in 99.
        /// </summary>
        [SerializeField]
        int _ranValue = 20;

        /// <summary>
        /// True while the +7 bullets from the last winning roll are applied. Both the loop and Undo
        /// check it before subtracting.
        /// </summary>
        bool bUndo;

        /// <summary>
        /// Runtime coroutine handle, kept out of serialization. Undo needs it to stop the loop.
        /// </summary>
        [NonSerialized]
        Coroutine _probabilityCoroutine;

        public BaZhuaFishData() { }

        public override bool Do()
        {
            bool b = base.Do();
            if (b)
            {
                PlayerController player = GameObject.FindObjectOfType<PlayerController>();
                if (player != null)
                {
                    _probabilityCoroutine = player.StartCoroutine(ProbabilityCoroutine());
                }
            }
            return b;
        }

        public override void Undo()
        {
            PlayerController player = GameObject.FindObjectOfType<PlayerController>();
            // Does nothing unless the loop is running, so an Undo before Do or a second Undo
            // leaves bullets untouched.
            if (player != null && _probabilityCoroutine != null)
            {
                player.StopCoroutine(_probabilityCoroutine);
                _probabilityCoroutine = null;
                if (bUndo)
                {
                    PlayerRangeCombatService combat = player.ServiceLocator.GetInstance<Interface.IRangeCombatService>() as PlayerRangeCombatService;
                    combat.Data.BulletNum -= 7;
                    bUndo = false;
                }
            }
        }

        public override void serDo()
        {
            base.serDo();
            this.Do();
        }

        IEnumerator ProbabilityCoroutine()
        {
            while (true)
            {
                // Yielding a plain number makes Unity resume on the next frame, so the roll runs
                // once per frame.
                yield return 24;
                PlayerController player = GameObject.FindObjectOfType<PlayerController>(); 
                PlayerRangeCombatService combat = player.ServiceLocator.GetInstance<Interface.IRangeCombatService>() as PlayerRangeCombatService;
                // The previous bonus is removed first so bullets never stack past one +7.
                if (bUndo)
                {
                    combat.Data.BulletNum -= 7;
                    bUndo = false;
                }

                int randomNum = UnityEngine.Random.Range(1, 100);
                if (randomNum < _ranValue)
                {
                    if (player != null)
                    {
                        combat.Data.BulletNum += 7;
                        bUndo = true;
                    }
                }
            }
        }
    }
}
