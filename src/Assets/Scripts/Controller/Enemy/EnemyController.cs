/*
 * Enemy character that adds a department category to the AI controller and includes it in its
 * property set for saving and loading. It registers itself with EnemyManager during the Initial
 * hook, which the base Awake calls.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Controller.Enemy
{
    [ExecuteInEditMode]
    public class EnemyController : AiCharController
    {
        [ExposeProperty]
        public EnemyDepartmentType DepartmentType
        {
            get { return _departmentType; }
            set { _departmentType = value; }
        }

        /// <summary>
        /// Backing field is serialized but hidden; edits go through the exposed DepartmentType
        /// property.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private EnemyDepartmentType _departmentType;

        protected override void Initial()
        {
            // Base setup runs before the enemy is registered.
            base.Initial();
            // The class runs in edit mode and the base Awake calls Initial in every mode, so
            // registration also happens outside play.
            SingletonMonoBehaviour<EnemyManager>.Instance.Add(this);
        }

        #region 继承PropertyReceiver

        public class EnemyDepartmentTypeProperty : PropertyData
        {
            public EnemyDepartmentTypeProperty(string name, EnemyDepartmentType dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                var target = this.rece as EnemyController;
                if (target)
                {
                    target.DepartmentType = (EnemyDepartmentType)Value;
                }
            }
        }

        public override Common.PropertySet GetPropertySet()
        {
            // Base entries come first, and the department is appended as a DepartmentTypeProperty.
            base.GetPropertySet();
            propertySet.addProperty(new DepartmentTypeProperty("DepartmentType", DepartmentType));
            return propertySet;
        }

        public override string GetFullName()
        {
            // A fixed string, so the name stays the same even for subclasses, unlike the base,
            // which reports the runtime type.
            return "Brivenex.AC.Controller.Enemy.EnemyController";
        }

        /// <summary>
        /// 各属性类
        /// </summary>
        public class DepartmentTypeProperty : PropertyData
        {
            public DepartmentTypeProperty(string name, EnemyDepartmentType dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                // Same conversion rule as CurrentDirProperty: with bSerialize set, Value goes
                // through getInt and then the enum cast; otherwise it is cast directly.
                var target = this.rece as EnemyController;
                if (target)
                {
                    if (bSerialize)
                    {
                        target.DepartmentType = (EnemyDepartmentType)Helper.ConverterHelper.getInt(Value);
                    }
                    else
                    {
                        target.DepartmentType = (EnemyDepartmentType)Value;
                    }
                }
            }
        }

        #endregion
    }
}
