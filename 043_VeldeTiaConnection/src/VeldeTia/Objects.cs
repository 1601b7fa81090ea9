// The namespace VeldeTia.Objects, which ProcessFeedback.6.cs imports but takes nothing from.
namespace VeldeTia.Objects { internal static class NamespaceMarker { } }
