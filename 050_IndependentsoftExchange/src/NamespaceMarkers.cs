// The library's files import these namespaces and take nothing from them; a marker type makes each one exist.
namespace Independentsoft.Exchange.Exceptions
{
	internal static class NamespaceMarker
	{
	}
}

namespace Independentsoft.Exchange.Properties
{
	internal static class NamespaceMarker
	{
	}
}
