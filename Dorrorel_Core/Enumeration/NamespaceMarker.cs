namespace Dorrorel_Core.Enumeration
{
    // The namespace is imported (034) but nothing in it is used; this marker makes it exist.
    internal static class NamespaceMarker { }
}
