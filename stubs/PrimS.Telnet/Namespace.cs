// Stand-in for the Telnet client library (namespace PrimS.Telnet), which no registry here serves: 001 imports the
// namespace and takes nothing from it, so a marker type makes it exist.
namespace PrimS.Telnet { internal static class NamespaceMarker { } }
