/*
 * Defines DoesNotReturnAttribute and EmbeddedAttribute inside this assembly so code can use them
 * where the target framework lacks them; CS8618 warnings are silenced across both declarations.
 */
#pragma warning disable CS8618
namespace System.Diagnostics.CodeAnalysis
{   
    [global::System.AttributeUsage(global::System.AttributeTargets.Method, Inherited = false)]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    internal sealed class DoesNotReturnAttribute : global::System.Attribute
    {
        public DoesNotReturnAttribute() {}
    }
}
#pragma warning restore CS8618

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute
    {
        public EmbeddedAttribute() { }
    }
}
