/*
 * Defines a passive prop that gives the player an AddAttackStatus in ranged combat while it is
 * held. Cloak is the scene wrapper that stores a CloakData for saving and loading. CloakData
 * records its name in the shared Bloodsucker.Instance.propList to block a second activation, and
 * it calls the Bloodsucker instance on Do and Undo.
 */
using UnityEngine;
using Brivenex.AC.Data;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Interface;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;
using BehaviorDesigner.Runtime;
namespace Brivenex.AC.Prop
{
    public class Cloak : GameProp
    {
        [SerializeField]
        private CloakData _data;

        public CloakData Data
        {
            get
            {
                return _data;
            }

            set
            {
                this._data = value;
                // Routed through Initial, so the base setup runs on every assignment.
                this.Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return this._data;
        }

        public override void SetData(GamePropBase data)
        {
            this._data = data as CloakData;
        }

        public override void Initial(GamePropBase data)
        {
            this._data = data as CloakData;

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
            return "Brivenex.AC.Prop.Cloak";
        }



        public class DataProperty : PropertyData
        {
            public DataProperty(string name, CloakData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            /// <summary>
            /// Acts only on a Cloak receiver. The bSerialize flag chooses between the stored object
            /// and JSON parsing of its string form.
            /// </summary>
            public override void LoadData()
            {
                var temp = rece as Cloak;
                if (temp)
                {
                    if (this.bSerialize == false)
                    {
                        temp.Data = this.Value as CloakData;
                    }
                    else
                    {
                        temp.Data = JsonHelper.DeserializeWithoutD<CloakData>(this.Value.ToString());
                    }
                }
            }
        }
    }
    [System.Serializable]
    public class CloakData : GamePropPassive
    {
        public override bool Do()
        {
            var bol = base.Do();

            if (bol)
            {
                // The name is added before the player checks and stays in propList after Undo.
                // Only Bloodsucker.Clear removes it, so until then any repeated Do returns false.
                if(!Bloodsucker.Instance.propList.Contains("Cloak"))
                {
                    Bloodsucker.Instance.propList.Add("Cloak");
                }
                else
                {
                    return false;
                }

                var player = Object.FindObjectOfType<PlayerController>();

                if (player == null)
                {
                    // Returns false when there is no player or no PlayerRangeCombatService, and no
                    // status is added.
                    return false;
                }
                var statusMgr = player.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
                if (statusMgr == null)
                    return false;

                statusMgr.AddStatus(new AddAttackStatus());

                // Bloodsucker.Instance.Do is reached only after the status has been added.
                Bloodsucker.Instance.Do();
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
            if (statusMgr == null)
                return;

            // Removal is keyed on StatusType.AddAttack, not on the object added in Do.
            statusMgr.RemoveStatus(StatusType.AddAttack);

            Bloodsucker.Instance.Undo();
        }

        public override void serDo()
        {
            // Re-applies through Do, which still returns false if 'Cloak' is already in propList
            // from before the load.
            base.serDo();

            this.Do();
        }

    }
}
