/*
 * Holds the key type of a key prop and raises OnKeyTypeChanged on every assignment, including in
 * edit mode, so listeners can react. The key type is saved and restored through a KeyTypeProperty,
 * which also clears bFirst to mark the prop as loaded from data instead of freshly placed.
 */
using System;
using Brivenex.AC.Data;
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Extension;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;

namespace Brivenex.AC.Behaviour.GameProps
{
    [ExecuteInEditMode]
    [SupportSceneSerialize]
    [RequireComponent(typeof(Collider))]
    public class KeyPropsBehaviour : PropertyReceiver
    {
        [SerializeField]
        [HideInInspector]
        private KeyType _keyType;
        public bool bFirst = true;
        public event EventHandler OnKeyTypeChanged;

        [ExposeProperty]
        public KeyType KeyType
        {
            get { return _keyType; }
            // The event fires on every set, even when the value is unchanged, and fires during
            // loading as well.
            set
            {
                _keyType = value;
                if(OnKeyTypeChanged != null)OnKeyTypeChanged(this,System.EventArgs.Empty);
            }
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new KeyTypeProperty("KeyType",KeyType));
            return propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.Behaviour.GameProps.KeyPropsBehaviour";
        }

        public class KeyTypeProperty : PropertyData
        {
            public KeyTypeProperty(string name,KeyType dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            /// <summary>
            /// rece is cast with as, and nothing loads if the cast gives null. A serialized Value
            /// is read as an int through ConverterHelper.getInt and cast to KeyType; otherwise it
            /// is unboxed directly.
            /// </summary>
            public override void LoadData()
            {
                var kb = rece as KeyPropsBehaviour;
                if (kb)
                {
                    // bFirst is cleared before KeyType is set, so OnKeyTypeChanged handlers
                    // already see the prop as loaded.
                    kb.bFirst = false;
                    if (bSerialize)
                    {
                        kb.KeyType = (KeyType)ConverterHelper.getInt(Value);
                        return;
                    }
                    kb.KeyType = (KeyType) this.Value;
                }
            }
        }
    }
}
