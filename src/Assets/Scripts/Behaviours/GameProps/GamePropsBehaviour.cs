/*
 * A scene prop whose look comes from a GamePropsData: assigning data through the Data setter,
 * SetData or a loaded DataProperty all lead to Initial. Initial applies the data's TextureId as
 * the skin of the child skeleton animation. Initial rejects null data and any call after the first
 * successful one, logging an error in each case.
 */
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Extension;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Prop;
using Brivenex.AC.Helper;

namespace Brivenex.AC.Behaviour.GameProps
{
    [SupportSceneSerialize]
    public class GamePropsBehaviour : GameProp
    {

        private GamePropsData _gamePropsData;

        [ExposeProperty]
        public GamePropsData Data
        {
            get { return _gamePropsData; }
            // The field is assigned before Initial runs, so after a rejected second assignment the
            // field holds the new data while the skin still shows the first.
            set
            {
                _gamePropsData = value;
                Initial(value);

            }
        }

        public override GamePropBase GetData()
        {
            return _gamePropsData;
        }
        /// <summary>
        /// A base value that is not a GamePropsData becomes null here, but Initial still receives
        /// the original object, checks only it for null, and then stores data as GamePropsData
        /// itself.
        /// </summary>
        public override void SetData(GamePropBase data)
        {
            _gamePropsData = data as GamePropsData;
            Initial(data);
        }

        /// <summary>
        /// The skeleton is looked up before the null check, on every call.
        /// </summary>
        public override void Initial(GamePropBase data)
        {
            _skeleton = GetComponentInChildren<SkeletonAnimation>();
            if (data == null)
            {
                LoggerEx.LogError(this, "GamePropsData can't be null");
                return;
            }
            // Only the first successful call sets the skin; later calls log the rejected data and
            // leave the skin as it is.
            if (_isInit)
            {
                LoggerEx.LogErrorFormat(this, "This GamePropsData is initialize {0}", data);
                return;
            }
            _gamePropsData = data as GamePropsData;
            _skeleton.skeleton.SetSkin(data.TextureId);
            _isInit = true;
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.Behaviour.GameProps.GamePropsBehaviour";
        }

        public class DataProperty : PropertyData
{
            public DataProperty(string name, GamePropsData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            /// <summary>
            /// Assigning gb.Data runs Initial, so loading only sets the skin on a prop that is not
            /// yet initialised. Serialized values are rebuilt from Value.ToString() by
            /// JsonHelper.DeserializeWithoutD.
            /// </summary>
            public override void LoadData()
            {
                GamePropsBehaviour gb = rece as GamePropsBehaviour;
                if (gb)
                {
                    if (!bSerialize)
                        gb.Data = this.Value as GamePropsData;
                    else
                        gb.Data = JsonHelper.DeserializeWithoutD<GamePropsData>(Value.ToString());
                }
            }
        }
    }
}
