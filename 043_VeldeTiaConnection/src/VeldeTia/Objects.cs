// The namespace VeldeTia.Objects, which ProcessFeedback.DeviceIdentity.cs imports but takes nothing from.
namespace VeldeTia.Objects { internal static class NamespaceMarker { } }
