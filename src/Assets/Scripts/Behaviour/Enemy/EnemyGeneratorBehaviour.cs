/*
 * Marks a scene position where an enemy should appear, carrying a group, a combat type and a
 * department type. On Start it passes those three values and its own position to
 * EnemyGeneratorManager, then destroys its own GameObject, so it acts once. The nested
 * PropertyData classes let the PropertyReceiver property system read the values out through
 * GetPropertySet. They write the values back through LoadData, either from serialized data or from
 * the raw boxed values.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Data.Enemy;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Enemy
{
    /// <summary>
    /// 随机出敌人生成器.
    /// </summary>
    [SupportSceneSerialize]
    public class EnemyGeneratorBehaviour : PropertyReceiver
    {
        /// <summary>
        /// Backing fields are serialized but hidden in the Inspector; they are edited through the
        /// ExposeProperty-marked properties below.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private int _group;

        [SerializeField]
        [HideInInspector]
        private EnemyCombatType _combatType;

        [SerializeField]
        [HideInInspector]
        private EnemyDepartmentType _departmentType;

        [ExposeProperty]
        public int Group
        {
            get
            {
                return _group;
            }

            set
            {
                _group = value;
            }
        }

        [ExposeProperty]
        public EnemyCombatType CombatType
        {
            get
            {
                return _combatType;
            }

            set
            {
                _combatType = value;
            }
        }

        [ExposeProperty]
        public EnemyDepartmentType DepartmentType
        {
            get
            {
                return _departmentType;
            }
            set
            {
                _departmentType = value;
            }
        }

        private void Start()
        {
            // Builds a fresh EnemyGeneratorData for the call, so the manager gets a snapshot of
            // the current values.
            EnemyGeneratorManager.Instance.GenerateEnemy(new EnemyGeneratorData() { Group = this.Group, CombatType = this.CombatType, DepartmentType = this.DepartmentType }, transform.position);
            // Destroying right after the request leaves no generator object in play.
            Destroy(gameObject);
        }

        private void OnDrawGizmos()
        {
            // Editor-only marker; Unity looks up the icon file by name in the project's Gizmos
            // folder.
            Gizmos.DrawIcon(transform.position, "add.png");
        }

        #region 属性相关

        public override PropertySet GetPropertySet()
        {
            // The base call's return value is ignored; the inherited propertySet field is then
            // extended with this class's three entries.
            base.GetPropertySet();

            propertySet.addProperty(new GroupProperty("Group", Group));
            propertySet.addProperty(new EnemyCombatTypeProperty("CombatType", CombatType));
            // Registered under the key EnemyDepartmentType, not DepartmentType.
            propertySet.addProperty(new EnemyDepartmentTypeProperty("EnemyDepartmentType", DepartmentType));
            return propertySet;
        }

        public override string GetFullName()
        {
            // Returned as a literal string, so it does not follow a rename of the class or
            // namespace.
            return "Brivenex.AC.Behaviour.Enemy.EnemyGeneratorBehaviour";
        }

        public class GroupProperty : PropertyData
        {
            public GroupProperty(string name, int dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                // rece is the receiver being loaded. The Unity bool test skips it when the cast
                // gives null, which covers a destroyed object or one of another type.
                var dirBehaviour = rece as EnemyGeneratorBehaviour;
                if (dirBehaviour)
                {
                    // When bSerialize is set, Value comes from serialized data and goes through
                    // ConverterHelper. Otherwise it is the boxed int put in by the constructor and
                    // is unboxed directly.
                    if (bSerialize)
                    {
                        dirBehaviour.Group = ConverterHelper.getIntJson(Value);
                    }
                    else
                    {
                        dirBehaviour.Group = (int)Value;
                    }
                }
            }
        }

        public class EnemyCombatTypeProperty : PropertyData
        {
            public EnemyCombatTypeProperty(string name, EnemyCombatType dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                var dirBehaviour = rece as EnemyGeneratorBehaviour;
                if (dirBehaviour)
                {
                    if (bSerialize)
                    {
                        // Enum values are read as integers and cast, so any stored number maps
                        // onto the enum even if no member has that value.
                        dirBehaviour.CombatType = (EnemyCombatType)ConverterHelper.getInt(Value);
                    }
                    else
                    {
                        dirBehaviour.CombatType = (EnemyCombatType)Value;
                    }
                }
            }
        }

        public class EnemyDepartmentTypeProperty : PropertyData
        {
            public EnemyDepartmentTypeProperty(string name, EnemyDepartmentType dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                var dirBehaviour = rece as EnemyGeneratorBehaviour;
                if (dirBehaviour)
                {
                    if (bSerialize)
                    {
                        dirBehaviour.DepartmentType = (EnemyDepartmentType)ConverterHelper.getInt(Value);
                    }
                    else
                    {
                        dirBehaviour.DepartmentType = (EnemyDepartmentType)Value;
                    }
                }
            }
        }

        #endregion
    }
}
