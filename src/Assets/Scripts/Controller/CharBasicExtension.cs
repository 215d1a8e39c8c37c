/*
 * Extension method returning a GameObject's CharBasicController component, or null if it has none.
 */
using UnityEngine;

namespace Brivenex.AC.Controller
{
    public static class CharBasicExtension
    {
        public static CharBasicController GetInterface(this GameObject obj)
        {
            return obj.GetComponent<CharBasicController>();
        }
    }
}
