using System.Xml;
using System.Xml.Schema;
using System.Security;

namespace Independentsoft.Exchange.Autodiscover
{
	/// <summary>
	/// Contains information about the results of the AutoDiscover request.
	/// </summary>
	public class WebClientUrl
	{
		private string authenticationMethods;
		private string url;
	
		/// <summary>
		/// Creates a new WebClientUrl object.
		/// </summary>
		public WebClientUrl()
		{

		}

		internal WebClientUrl (XmlTextReader reader)
		{
            Parse(reader);
		}

		/// <summary>
		/// Expects the reader to be on the WebClientUrl start element and leaves it on the matching
		/// end tag, which is where the enclosing loop checks.
		/// </summary>
		private void Parse(XmlTextReader reader)
		{
			bool end = false;

			while(!end)
			{
				// Both fields stay null if their elements are absent.
				if(reader.IsStartElement() && reader.LocalName == "AuthenticationMethods" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					authenticationMethods = reader.ReadString();
				}
				else if(reader.IsStartElement() && reader.LocalName == "Url" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					url = reader.ReadString();
				}

				if(reader.LocalName == "WebClientUrl" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
				{
					if(reader.NodeType == XmlNodeType.EndElement)
					{
						end = true;
						return;
					}
					else if(reader.IsEmptyElement)
					{
						end = true;
						// A self-closing WebClientUrl has no end tag, so the method returns here
						// without the trailing Read.
						return;
					}
				}
				reader.Read();				
			}
		}

		/// <summary>
		///Gets a list of authentication methods that the client can use to access Mailbox services. 
		/// </summary>
		public string AuthenticationMethods
		{
			get{return authenticationMethods;}
		}
		
		/// <summary>
		///Gets a URL that can be used to graphically display Mailbox services to end users in a Web browser.
		/// </summary>
		public string Url
		{
			get{return url;}
		}
	}
}
