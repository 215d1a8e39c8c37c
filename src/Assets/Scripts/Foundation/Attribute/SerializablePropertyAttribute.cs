/*
 * Marker attribute with no members; having no AttributeUsage, it may mark any target.
 */
namespace Brivenex.AC.Foundation.Attribute
{
    public class SerializablePropertyAttribute : System.Attribute
    {
    }
}
