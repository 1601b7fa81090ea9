using System;
using System.Xml.Schema;
using System.Security;

namespace Independentsoft.Exchange.Autodiscover
{
	/// <summary>
	/// Contains information about the results of the AutoDiscover request.
	/// </summary>
	public class WebProtocol
	{
        /// <summary>
        /// Type has no setter, so it is always ExchangeProxy.
        /// </summary>
        private ProtocolType type = ProtocolType.ExchangeProxy;
		/// <summary>
		/// Both access objects stay null until assigned; nothing here fills them from XML.
		/// </summary>
		private InternalAccess internalAccess;
        private ExternalAccess externalAccess;		
		
		/// <summary>
		/// Creates a new WebProtocol object.
		/// </summary>
		public WebProtocol()
		{

		}
		
		/// <summary>
		/// Gets the type of the connectivity to the server.
		/// </summary>
		public ProtocolType Type
		{
			get{return type;}
		}

		/// <summary>
		/// Gets or sets the URL and authentication information for internal access to the server.
		/// </summary>
		public InternalAccess InternalAccess
		{
			get{return internalAccess;}
			set{internalAccess = value;}
		}

		/// <summary>
		/// Gets or sets the URL and authentication information for external access to the server.
		/// </summary>
		public ExternalAccess ExternalAccess
		{
			get{return externalAccess;}
			set{externalAccess = value;}
		}			
	}
}
