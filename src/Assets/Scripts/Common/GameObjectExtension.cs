/*
 * Extension method returning the IDamage component on a GameObject, or null when none is attached.
 */
using Brivenex.AC.Interface;
using UnityEngine;

namespace Brivenex.AC.Common
{
    public static class GameObjectExtension
    {
        public static IDamage GetInterfaceIDamage(this GameObject obj)
        {
            return obj.GetComponent<IDamage>();
        }
    }
}
