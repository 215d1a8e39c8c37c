/*
 * Base component that restores saved property values by name. LoadComponentData asks
 * GetPropertySet for a fresh set, which stays empty here unless a subclass overrides it to add
 * entries. For each saved item it copies Value and bSerialize into the matching PropertyData,
 * points that entry at this receiver and calls LoadData.
 */
using System.Collections.Generic;
using Brivenex.AC.Data;
using UnityEngine;

namespace Brivenex.AC.Common
{
    public class PropertyReceiver : MonoBehaviour
    {
        protected PropertySet propertySet;

        public virtual PropertySet GetPropertySet()
        {
            propertySet = new PropertySet();
            return propertySet;
        }

        public virtual string GetFullName()
        {
            return GetType().FullName;
        }

        /// <summary>
        /// 把保存的属性值按名字写回当前组件
        /// </summary>
        public void LoadComponentData(List<Property> propertyDatas)
        {
            if (propertyDatas == null)
            {
                return;
            }
            var properties = GetPropertySet().GetPropertyList();
            foreach (var data in propertyDatas)
            {
                // Saved names with no match, and matched entries that are not PropertyData, are
                // skipped; the first match by name wins.
                var property = properties.Find(a => a.Name == data.Name) as PropertyData;
                if (property == null)
                {
                    continue;
                }
                property.rece = this;
                property.Value = data.Value;
                property.bSerialize = data.bSerialize;
                property.LoadData();
            }
        }
    }
}
