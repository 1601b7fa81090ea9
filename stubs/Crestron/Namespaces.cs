// Stand-in for control-system namespaces that the project's files import but take nothing from (a marker type makes each namespace exist).
namespace Crestron.SimplSharp.CrestronIO { internal static class NamespaceMarker { } }
namespace Crestron.SimplSharpPro { internal static class NamespaceMarker { } }
namespace Crestron.SimplSharpPro.CrestronThread { internal static class NamespaceMarker { } }
namespace Crestron.SimplSharpPro.Diagnostics { internal static class NamespaceMarker { } }
namespace Crestron.SimplSharpPro.DeviceSupport { internal static class NamespaceMarker { } }
namespace SimplSharpHelperInterface { internal static class NamespaceMarker { } }
