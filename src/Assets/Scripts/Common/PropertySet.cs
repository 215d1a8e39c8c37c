/*
 * Ordered collection of properties: addProperty accepts only PropertyData, and GetPropertyList
 * returns the live list, so changes made through it alter the set.
 */
using System.Collections.Generic;
using Brivenex.AC.Data;

namespace Brivenex.AC.Common
{
    public class PropertySet
    {
        private readonly List<Property> _propertyList = new List<Property>();

        public void addProperty(PropertyData property)
        {
            _propertyList.Add(property);
        }

        public List<Property> GetPropertyList()
        {
            return _propertyList;
        }

        public int GetCount()
        {
            return _propertyList.Count;
        }
    }
}
