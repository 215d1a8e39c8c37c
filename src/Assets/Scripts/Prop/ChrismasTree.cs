/*
 * Defines a passive prop that spawns a ChrismasTreeFollow object at the player's position while it
 * is held and destroys it on Undo. ChrismasTree is the scene wrapper that stores a
 * ChrismasTreeData and exposes it through its property set for saving and loading. serDo re-runs
 * Do after a load so the follower is spawned again.
 */
using UnityEngine;
using Brivenex.AC.Factory;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Interface;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Service.Effects;
using Brivenex.AC.Common;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Manager;
using Brivenex.AC.Audio;
using Brivenex.AC.Behaviour.Monster;
namespace Brivenex.AC.Prop
{
    public class ChrismasTree : GameProp
    {
        [SerializeField]
        private ChrismasTreeData _data;

        public ChrismasTreeData Data
        {
            get
            {
                return _data;
            }

            set
            {
                this._data = value;
                // Runs Initial on each assignment, so the base setup repeats for restored data.
                this.Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return this._data;
        }

        public override void SetData(GamePropBase data)
        {
            this._data = data as ChrismasTreeData;
        }

        public override void Initial(GamePropBase data)
        {
            this._data = data as ChrismasTreeData;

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
            return "Brivenex.AC.Prop.ChrismasTree";
        }



        public class DataProperty : PropertyData
        {
            public DataProperty(string name, ChrismasTreeData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            /// <summary>
            /// Skips when rece is not a ChrismasTree. Otherwise bSerialize decides whether the
            /// stored object is used directly or its string form is parsed as JSON.
            /// </summary>
            public override void LoadData()
            {
                var temp = rece as ChrismasTree;
                if (temp)
                {
                    if (this.bSerialize == false)
                    {
                        temp.Data = this.Value as ChrismasTreeData;
                    }
                    else
                    {
                        temp.Data = Helper.JsonHelper.DeserializeWithoutD<ChrismasTreeData>(this.Value.ToString());
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class ChrismasTreeData : GamePropPassive
    {
        public override bool Do()
        {
            var bol = base.Do();

            if (bol)
            {
                var player = Object.FindObjectOfType<PlayerController>();

                if (player != null)
                {
                    // The load by name runs as a coroutine hosted by the player, using the
                    // player's position at the moment Do is called.
                    player.StartCoroutine(Foundation.BaseLoader.Instance.Load("ChrismasTreeFollow", player.transform.position));
                }
            }
            return bol;
        }
        public override void Undo()
        {
            // Finds only one ChrismasTreeFollow in the scene, so if several exist, only the first
            // one found is destroyed.
            var ct = Object.FindObjectOfType<ChrismasTreeFollow>();
            if (ct != null)
            {
                // Destroys the whole GameObject, not just the component.
                Object.Destroy(ct.gameObject);
            }
        }



        public override void serDo()
        {
            base.serDo();

            this.Do();
        }

    }
}
