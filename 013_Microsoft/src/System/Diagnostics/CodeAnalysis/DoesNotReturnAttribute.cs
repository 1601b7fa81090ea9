/*
 * Declares a method-only, non-inherited attribute with no data, which nullable flow analysis reads
 * as marking a method that never returns.
 */
using System.Diagnostics;

namespace System.Diagnostics.CodeAnalysis
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    internal sealed class DoesNotReturnAttribute : Attribute
    {
        public DoesNotReturnAttribute()
        {
        }
    }
}
