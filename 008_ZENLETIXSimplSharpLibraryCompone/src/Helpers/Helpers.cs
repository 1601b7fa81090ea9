namespace ZENLETIX.SimplSharp.Library.Components.Helpers
{
    /// <summary>
    /// Makes the helpers namespace that components import exist; it holds no types that this program uses.
    /// </summary>
    internal static class NamespaceMarker { }
}
