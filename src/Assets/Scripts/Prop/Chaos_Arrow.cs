/*
 * Defines a passive prop that adds a ChaosStatus to the player's ranged combat service while it is
 * held and removes it on Undo. Chaos_Arrow wraps a Chaos_ArrowData for the scene and for saving
 * through its property set. serDo re-applies the effect after loading.
 */
using UnityEngine;
using Brivenex.AC.Data;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Controller;
using Brivenex.AC.Common;
using Brivenex.AC.NewStatus;
namespace Brivenex.AC.Prop
{
    public class Chaos_Arrow : GameProp
    {
        [SerializeField]
        private Chaos_ArrowData _data;

        public Chaos_ArrowData Data
        {
            get
            {
                return _data;
            }

            set
            {
                this._data = value;
                // Assignment triggers Initial, which stores the value again and runs the base
                // setup.
                this.Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return this._data;
        }

        public override void SetData(GamePropBase data)
        {
            this._data = data as Chaos_ArrowData;
        }

        public override void Initial(GamePropBase data)
        {
            this._data = data as Chaos_ArrowData;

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
            return "Brivenex.AC.Prop.Chaos_Arrow";
        }



        public class DataProperty : PropertyData
        {
            public DataProperty(string name, Chaos_ArrowData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            /// <summary>
            /// Has no effect when rece is not a Chaos_Arrow; serialized values are parsed from
            /// their string form with JsonHelper.
            /// </summary>
            public override void LoadData()
            {
                var temp = rece as Chaos_Arrow;
                if (temp)
                {
                    if (this.bSerialize == false)
                    {
                        temp.Data = this.Value as Chaos_ArrowData;
                    }
                    else
                    {
                        temp.Data = Helper.JsonHelper.DeserializeWithoutD<Chaos_ArrowData>(this.Value.ToString());
                    }
                }
            }
        }
    }
    [System.Serializable]
    public class Chaos_ArrowData : GamePropPassive
    {
        public override bool Do()
        {
            var bol = base.Do();

            if (bol)
            {
                var player = Object.FindObjectOfType<PlayerController>();

                // Returns false here even though the base accepted the prop, so callers see a
                // failure when there is no player in the scene.
                if (player == null)
                {
                    return false;
                }

                var statusMgr = player.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
                // The status is added only when the service resolves to a
                // PlayerRangeCombatService; any other implementation is skipped without an error.
                if (statusMgr != null)
                    statusMgr.AddStatus(new ChaosStatus(3f));

            }

            return bol;
        }


        public override void Undo()
        {

            var player = Object.FindObjectOfType<PlayerController>();

            if (player == null)
            {
                return;
            }

            var statusMgr = player.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
            // Removal is keyed on StatusType.Chaos, not on the object added in Do.
            if (statusMgr != null)
                statusMgr.RemoveStatus(StatusType.Chaos);
        }



        public override void serDo()
        {
            // Runs the base restore first, then Do, so the status is added again to the restored
            // player.
            base.serDo();

            this.Do();
        }
    }
}
