/*
 * Declares a key prop whose component stores its FinalKeyData and exposes it for property-based
 * loading, like the other prop components. FinalKeyData is an active prop whose Do adds nothing to
 * the inherited result and whose Undo is empty. Using it therefore has no effect here beyond what
 * the base classes do. serDo runs the base hook and then Do.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Brivenex.AC.Prop
{
    public class FinalKey : GameProp
    {
        [SerializeField]
        private FinalKeyData _data;

        public FinalKeyData Data
        {
            get { return _data; }
            // Setting Data re-runs Initial with the new value.
            set { _data = value; Initial(value); }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            _data = (data) as FinalKeyData;
        }


		public override void Initial(GamePropBase data)
		{
			_data = (data) as FinalKeyData;
			base.Initial(data);
		}

		public override PropertySet GetPropertySet()
		{
			base.GetPropertySet();
			propertySet.addProperty(new DataProperty("DataProperty", this.Data));
			return propertySet ;
		}

        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.FinalKey";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, FinalKeyData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            public override void LoadData()
            {
                FinalKey BaseObj = this.rece as FinalKey;
                // The implicit bool test is false when rece is not a FinalKey.
                if (BaseObj)
                {
                    if (!bSerialize)
                    {
                        BaseObj.Data = this.Value as FinalKeyData;
                    }
                    else
                    {
                        BaseObj.Data = JsonHelper.DeserializeWithoutD<FinalKeyData>(this.Value.ToString());
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class FinalKeyData : GamePropActive
    {
        public FinalKeyData() {

        }

        public override bool Do()
        {
            // GamePropActive inherits Do from GamePropBase, so this result is true.
            var ret = base.Do();
            if (ret)
            {

            }

            return ret;
        }

        public override void Undo()
        {
        }

        public override void serDo()
        {
            base.serDo();
            // Runs after base.serDo, so the base hook's work comes before this prop's own Do.
            Do();
        }
    }
}
