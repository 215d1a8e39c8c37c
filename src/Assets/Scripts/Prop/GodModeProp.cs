/*
 * Scene-side GameProp wrapper for a GodModePropData. The Data setter stores the value and calls
 * Initial, and GetData and SetData expose it as GamePropBase. GetPropertySet appends a
 * DataProperty, and its LoadData writes a stored value back through Data. That value is either
 * used as is or, when bSerialize is set, deserialized from its JSON string.
 */
using Spine.Unity;
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Foundation;
using Brivenex.AC.Manager;
using Brivenex.AC.Controller;
using Brivenex.AC.NewStatus;

namespace Brivenex.AC.Prop
{
	public class GodModeProp : GameProp
	{
		[UnityEngine.SerializeField]
		private GodModePropData _data;
		public GodModePropData Data
		{
			get { return _data; }
			set
			{
				_data = value;
				Initial(value);
			}
		}

		public override GamePropBase GetData()
		{
			return _data;
		}

		public override void SetData(GamePropBase data)
		{
			// The as cast leaves _data null when given another prop type, and Initial is not run
			// here.
			_data = data as GodModePropData;
		}
		public override void Initial(GamePropBase data)
		{
			_data = data as GodModePropData;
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
			return "Brivenex.AC.Prop.GodModeProp";
		}
		public class DataProperty : PropertyData
		{
			public DataProperty(string name, GodModePropData dirType)
			{
				this.Name = name; this.Value = dirType;
			}
			public override void LoadData()
			{
				GodModeProp p = this.rece as GodModeProp;
				if (p)
				{
					if (!bSerialize)
						p.Data = this.Value as GodModePropData;
					else
						p.Data = JsonHelper.DeserializeWithoutD<GodModePropData>(this.Value.ToString());
				}
			}
		}
	}
}
