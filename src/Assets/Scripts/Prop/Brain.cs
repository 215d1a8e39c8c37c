/*
 * Defines a passive prop that, while held, re-rolls every frame whether the player's ranged combat
 * uses four-direction aiming. Brain is the scene-side wrapper that stores a BrainData and exposes
 * it for saving and loading. BrainData starts a coroutine on the PlayerController in Do; Undo
 * stops it and turns the aiming mode off. Do also sets GameInfo.bGetBrain and calls an achievement
 * unlock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Brivenex.AC.Data;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Interface;
using Brivenex.AC.Common;
using Brivenex.AC.Manager;
using Brivenex.AC.Equipment;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Analytics;
using Brivenex.AC.Helper;
using Brivenex.AC.Behaviour.Boss;
using Brivenex.AC.Behaviour.Player;
namespace Brivenex.AC.Prop
{
    public class Brain : GameProp
    {
        [SerializeField]
        private BrainData _data;

        public BrainData Data
        {
            get
            {
                return _data;
            }

            set
            {
                this._data = value;
                // Goes through Initial, so base initialization runs on every assignment, including
                // those made by DataProperty.LoadData.
                this.Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return this._data;
        }

        public override void SetData(GamePropBase data)
        {
            this._data = data as BrainData;
        }

        public override void Initial(GamePropBase data)
        {
            this._data = data as BrainData;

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
            return "Brivenex.AC.Prop.Brain";
        }



        public class DataProperty : PropertyData
        {
            public DataProperty(string name, BrainData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            /// <summary>
            /// Applies only when rece is a Brain. A serialized value is rebuilt as JSON from its
            /// string form; otherwise the stored BrainData is used as is.
            /// </summary>
            public override void LoadData()
            {
                var temp = rece as Brain;
                if (temp)
                {
                    if (this.bSerialize == false)
                    {
                        temp.Data = this.Value as BrainData;
                    }
                    else
                    {
                        temp.Data = JsonHelper.DeserializeWithoutD<BrainData>(this.Value.ToString());
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class BrainData : GamePropPassive
    {
        [SerializeField]
        private int _ranValue = 50;

        [System.NonSerialized]
        private Coroutine _probabilityCoroutine;

        public override bool Do()
        {
            var bol = base.Do();

            if (bol)
            {
                var player = Object.FindObjectOfType<PlayerController>();

                if (player != null)
                {
                    // The coroutine is hosted by the player, so it also ends if the player object
                    // is destroyed.
                    _probabilityCoroutine = player.StartCoroutine(ProbabilityCoroutine());
                }

                GameInfo.Instance.bGetBrain = true;
                GameInfo.Instance.UnlockAchLvYeXianZong();
            }

            return bol;
        }

        public override void Undo()
        {
            var player = Object.FindObjectOfType<PlayerController>();
            if (player != null)
            {
                if (_probabilityCoroutine != null)
                {
                    // The coroutine is stopped before the flag is reset, so the next frame's roll
                    // cannot turn the flag back on.
                    player.StopCoroutine(_probabilityCoroutine);
                    _probabilityCoroutine = null;
                }
                var combat = player.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
                combat.Data.FourDirectionAim = false;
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
                // Yielding an int resumes on the next frame, so the roll happens once per frame.
                yield return 24;

                // The integer overload excludes its upper bound, so the result is 1 to 99.
                var randomNum = Random.Range(1, 100);
                var player = Object.FindObjectOfType<PlayerController>();

                if (randomNum < _ranValue)
                {
                    if (player != null)
                    {
                        var combat = player.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
                        combat.Data.FourDirectionAim = true;
                    }
                }
                else
                {
                    if (player != null)
                    {
                        var combat = player.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
                        combat.Data.FourDirectionAim = false;
                    }
                }
            }
        }





    }
}
