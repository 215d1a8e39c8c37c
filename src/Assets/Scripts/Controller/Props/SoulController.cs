/*
 * Runs a pickup that holds an amount and a SoulType (HP, MP or their doubled forms) and shows a
 * looping skeleton animation chosen by type. On first load, Start doubles the amount and upgrades
 * the type when DoublePropsManager reports the matching flag. When Type is restored from a
 * property set, LoadData clears bFirst, so restored souls skip the doubling. Every Type assignment
 * replays the matching animation.
 */
using Brivenex.AC.Common;

using UnityEngine;
using Brivenex.AC.Manager.Other;
using System;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Foundation.Attribute;

namespace Brivenex.AC.Controller.Props {

    [SupportSceneSerialize]
    public class SoulController : PropertyReceiver {

        /// <summary>
        /// Never negative when written through SoulValue; Start may double it directly.
        /// </summary>
        [SerializeField]
        private int _soulValue;
        private SkeletonAnimation _skeletonAnimation;
        [SerializeField]
        private SoulType _type = SoulType.MP;

        /// <summary>
        /// SoulTypeProperty.LoadData clears this flag, so a soul restored from saved properties
        /// keeps its stored value and type instead of being doubled again.
        /// </summary>
        [SerializeField]
        /// <summary>
        /// 是否第一次加载，只在寻路完成后使用，技能翻倍道具无法使用
        /// </summary>
        private bool bFirst = true;




        public class SoulValueProperty : PropertyData
        {
            public SoulValueProperty(string name, int dirType)
            {
                Name = name;
                Value = dirType;
            }
            /// <summary>
            /// Restores through SoulValue, so a negative saved value becomes 0.
            /// </summary>
            public override void LoadData()
            {
                SoulController soulController = rece as SoulController;
                if (soulController)
                {
                    if (bSerialize)
                    {
                        soulController.SoulValue = ConverterHelper.getIntJson(Value);
                    }
                    else
                    {
                        soulController.SoulValue = (int)Value;
                    }
                }
            }


        }
        public class SoulTypeProperty : PropertyData
        {
            public SoulTypeProperty(string name, SoulType dirType)
            {
                Name = name;
                Value = dirType;
            }
            public override void LoadData()
            {
                SoulController soulController = rece as SoulController;
                if (soulController)
                {
                   // Clearing bFirst before assigning Type is what makes Start skip the doubling
                   // for loaded souls.
                   soulController. bFirst = false;
                    if (bSerialize)
                    {
                        soulController.Type= (SoulType)ConverterHelper.getInt(Value);
                    }
                    else
                    {
                        soulController.Type= (SoulType)(int)Value;
                    }
                }
            }


        }

        /// <summary>
        /// 魂值
        /// </summary>
        public int SoulValue
        {
            get
            {
                return _soulValue;
            }
            set
            {

                // Clamps at zero: -3 and 0 both store 0, and 5 stores 5.
                this._soulValue = value <= 0 ? 0 : value;
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        public SoulType Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
                // Each assignment replays the animation, even when the type is unchanged.
                SetAnimByType(_type);
            }
        }

        private void SetAnimByType(SoulType type)
        {
            // Falls back to Heart for any type not listed below.
            string anim = "Heart";
            switch (type)
            {
                case SoulType.MP:
                    anim = "Soul";
                    break;
                case SoulType.HP:
                    anim = "Heart";
                    break;
                case SoulType.DOUBLE_HP:
                    anim = "Heart_Double";
                    break;
                case SoulType.DOUBLE_MP:
                    anim = "Soul_Double";
                    break;

                default:
                    break;

            }
            // Skipped when no skeleton is cached, for example when Type is set before Awake.
            if (_skeletonAnimation)
            {
                _skeletonAnimation.state.SetAnimation(0, anim, true);
            }

        }

        /// <summary>
        /// 改变
        /// </summary>
        /// <param name="type"></param>
        public void ChangeType(SoulType type)
        {
            this.Type = type;
        }

        private void Awake()
        {
            // The explicit null test plus Unity's bool conversion also catches a reference to a
            // destroyed component.
            if (null == _skeletonAnimation || !_skeletonAnimation)
            {
                _skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
            }
        }


        private void Start()
        {
            // Only one doubling can apply, because HP becomes DOUBLE_HP before the MP check. An HP
            // soul worth 3 with IsRedSoul set ends as DOUBLE_HP worth 6 and plays Heart_Double.
            if (bFirst)
            {
                if (DoublePropsManager.Instance.IsRedSoul && _type == SoulType.HP)
                {
                    _soulValue *= 2;
                    _type = SoulType.DOUBLE_HP;
                }
                if (DoublePropsManager.Instance.IsBlueSoul && _type == SoulType.MP)
                {
                    _soulValue *= 2;
                    _type = SoulType.DOUBLE_MP;
                }
                // Assigning through the property plays the animation for the possibly upgraded
                // type; the doubling above writes the fields directly.
                Type = _type;
            }
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new SoulValueProperty("SoulValue", SoulValue));
            propertySet.addProperty(new SoulTypeProperty("Type", Type));
            return propertySet;
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.Controller.Props.SoulController";
        }
    }
}
