/*
 * Holds the XML namespace URIs of the Exchange web service and the element and attribute names
 * read from response messages. The other static classes give the same two URIs under other names.
 * Each of them is a const defined from Constants, so all hold identical strings, and changing a
 * URI in Constants changes every alias when compiled.
 */
namespace Independentsoft.Exchange
{
	/// <summary>
	/// The web service's namespaces and the element and attribute names of a response message.
	/// </summary>
	internal static class Constants
	{
		/// <summary>
		/// Namespace checks use string ==, which is exact and case-sensitive, so this URI must
		/// match the document's text character for character.
		/// </summary>
		internal const string TypesNamespace = "http://schemas.microsoft.com/exchange/services/2006/types";
		internal const string TypeNamespace = TypesNamespace;
		internal const string MessagesNamespace = "http://schemas.microsoft.com/exchange/services/2006/messages";
		internal const string ResponseClassAttribute = "ResponseClass";
		internal const string ResponseCodeElement = "ResponseCode";
		internal const string MessageTextElement = "MessageText";
		internal const string MessageXmlElement = "MessageXml";
		internal const string DescriptiveLinkKeyElement = "DescriptiveLinkKey";
		internal const string ServerVersionInfoAttribute = "ServerVersionInfo";
		internal const string RuleOperationErrorsElement = "RuleOperationErrors";
		internal const string RuleOperationErrorElement = "RuleOperationError";
		internal const string UpdateInboxRulesResponseElement = "UpdateInboxRulesResponse";
	}

	/// <summary>
	/// The same namespaces under the names other files use.
	/// </summary>
	internal static class Namespace
	{
		internal const string Types = Constants.TypesNamespace;
		/// <summary>
		/// t and m match the t: and m: prefixes written in generated XML, for example
		/// &lt;t:ExtendedFieldURI&gt;.
		/// </summary>
		internal const string t = Constants.TypesNamespace;
		internal const string m = Constants.MessagesNamespace;
	}

	internal static class NamespaceUtil
	{
		internal const string TYPE = Constants.TypesNamespace;
		internal const string MESSAGE = Constants.MessagesNamespace;
	}

	internal static class ExchangeService
	{
		internal const string typesNamespace = Constants.TypesNamespace;
		internal const string messagesNamespace = Constants.MessagesNamespace;
	}

	internal static class Name
	{
		internal const string NS_TYPES = Constants.TypesNamespace;
	}
}
