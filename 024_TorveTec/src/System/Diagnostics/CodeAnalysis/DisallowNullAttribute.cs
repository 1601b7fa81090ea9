#pragma warning disable  CS1591, CS1573, CS0465, CS0649, CS8019, CS1570, CS1584, CS1658
// ReSharper disable All

namespace System.Diagnostics.CodeAnalysis;

/// <summary>Specifies that <see langword="null" /> is disallowed as an input even if the corresponding type allows it.</summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property, Inherited = false)]
[ExcludeFromCodeCoverage]
[DebuggerNonUserCode]
internal sealed class DisallowNullAttribute : Attribute
{ }
