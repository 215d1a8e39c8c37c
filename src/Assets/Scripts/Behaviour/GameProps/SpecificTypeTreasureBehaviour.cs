/*
 * Makes a chest give a chosen kind of reward by passing GamePropsType to the required
 * GamePropsController when Start runs. The type comes either from the serialized field or from
 * GamePropsTypeProperty, whose LoadData writes it back from stored property data.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Controller.Props;
using Brivenex.AC.Data;
using Brivenex.AC.Behaviour.Reward;
using UnityEngine;

namespace Brivenex.AC.Behaviour.GameProps
{
	/// <summary>
	/// 特殊的宝箱行为；
	/// 与构建的GamePropsController结合使用
	/// 出特定奖励的宝箱
	/// </summary>
	[RequireComponent(typeof(GamePropsController))]
	public class SpecificTypeTreasureBehaviour : PropertyReceiver
	{
		[SerializeField , HideInInspector]
		private GamePropsType _gamePropsType;

		[ExposeProperty]
		public GamePropsType GamePropsType
		{
			get { return _gamePropsType; }
			set { _gamePropsType = value; }
		}

		protected void Start()
		{
			//为宝箱覆盖 奖励组件 ， 奖励类型 
			GamePropsController controller = gameObject.GetComponent<GamePropsController>();
			// GamePropsType is read only here, so a value loaded after Start never reaches the
			// controller.
			controller.InitialSpecificTypeGameProps(GamePropsType);
		}
		public override PropertySet GetPropertySet()
		{
			base.GetPropertySet();
			// Adds the reward type on top of the set that the base call prepares.
			propertySet.addProperty(new GamePropsTypeProperty("GamePropsType", GamePropsType));
			return propertySet;
		}
		public override string GetFullName()
		{
			return "Brivenex.AC.Behaviour.GameProps.SpecificTypeTreasureBehaviour";
		}

        public  class GamePropsTypeProperty : PropertyData
        {
            public GamePropsTypeProperty(string name, GamePropsType dirType)
            {
                Name = name;
                Value = dirType;
            }
            public override void LoadData()
            {
                SpecificTypeTreasureBehaviour obj = rece as SpecificTypeTreasureBehaviour;
                if (obj)
                {
                    if (bSerialize)
                    {
                        // The serialized form is an integer read by ConverterHelper; otherwise
                        // Value holds the enum boxed by the constructor and is unboxed as its int
                        // value.
                        obj.GamePropsType = (GamePropsType)ConverterHelper.getInt(Value);
                    }
                    else
                    {
                        obj.GamePropsType = (GamePropsType)(int)Value;
                    }
                }
            }
        }
    }
}
