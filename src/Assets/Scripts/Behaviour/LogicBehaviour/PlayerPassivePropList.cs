/*
 * Two passive prop list holders, one of GamePropBase objects and one of strings; each constructor
 * starts with an empty list, so propList is non-null until reassigned.
 */
namespace Brivenex.AC.Behaviour.Player
{
    using Brivenex.AC.Prop;
    using System.Collections.Generic;

    public class PassivePropList
    {
        public PassivePropList()
        {
            propList = new List<GamePropBase>();
        }

        public List<GamePropBase> propList { get; set; }
    }

    public class serPassivePropList
    {
        public serPassivePropList() {
            propList = new List<string>();
        }

        public List<string> propList { get; set; }
    }
}
