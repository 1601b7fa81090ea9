// Namespaces that 001 and the parts built on it import but take nothing from (a marker type makes each exist).
namespace TalraTix.Net { internal static class NamespaceMarker { } }
namespace TalraTix.Helpers { internal static class NamespaceMarker { } }
namespace TalraTix.DAS { internal static class NamespaceMarker { } }
namespace DoorMatrix.Common { internal static class NamespaceMarker { } }
