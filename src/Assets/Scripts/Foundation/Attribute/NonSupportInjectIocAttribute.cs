/*
 * Marker attribute for classes only; subclasses do not inherit it.
 */
using System;

namespace Brivenex.AC.Foundation.Attribute
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class NonSupportInjectIocAttribute : System.Attribute
    {
    }
}
