// Namespaces of this library that the bar library (043) imports but takes nothing from.
namespace SennheiserSse.classes { internal static class NamespaceMarker { } }
namespace SennheiserSse.Events { internal static class NamespaceMarker { } }
namespace Sennheiser.Communication { internal static class NamespaceMarker { } }
