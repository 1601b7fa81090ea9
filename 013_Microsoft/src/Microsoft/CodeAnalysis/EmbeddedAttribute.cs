/*
 * Declares an empty, sealed, internal attribute class that keeps the default attribute usage
 * rules.
 */
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
