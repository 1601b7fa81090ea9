/*
 * Holds the same settings as ExchangeProtocol in a class of its own, as plain mutable properties
 * with no parsing or checks. The two classes share no base type, so a change to one does not reach
 * the other. The only difference is that Type is fixed to ExchangeProxy. Every setter stores its
 * value as given, null included.
 */
using System;

namespace Independentsoft.Exchange.Autodiscover
{
    public class ExchangeProxyProtocol
	{
		/// <summary>
		/// Initialised to ExchangeProxy and never reassigned, and no setter exists, so Type always
		/// reports ExchangeProxy.
		/// </summary>
		private ProtocolType type = ProtocolType.ExchangeProxy;
		/// <summary>
		/// Starts as None until a caller assigns a package.
		/// </summary>
		private AuthenticationPackage authenticationPackage = AuthenticationPackage.None;
		private string server;
		private string serverDN;
		private string serverVersion;
		
		private string activeDirectory;
		/// <summary>
		/// These string fields start null, so null means the setting was never assigned.
		/// </summary>
		private string mailboxDatabaseLegacyDN;		

		private string availabilityServiceUrl;

		private string exchangeWebServiceUrl;
		private string unifiedMessagingServiceUrl;
		private string outOfOfficeUrl;
		private string offlineAddressBookUrl;
        /// <summary>
        /// Defaults to true, so an object whose SslEnabled is never set reports SSL as on.
        /// </summary>
        private bool sslEnabled = true;

		/// <summary>
		/// The six control panel URLs are stored separately; none is built from
		/// ExchangeControlPanelUrl or from any other field.
		/// </summary>
		private string exchangeControlPanelUrl;
		private string exchangeControlPanelUnifiedMessagingUrl;
		private string exchangeControlPanelEmailAggregationUrl;
		private string exchangeControlPanelTextMessagingUrl;
		private string exchangeControlPanelMessageTrackingUrl;
		private string exchangeControlPanelRetentionTagsUrl;

		private string publicFolderServer;

		public ExchangeProxyProtocol()
		{
		}

		/// <summary>
		/// Read-only, unlike every other property in this class.
		/// </summary>
		public ProtocolType Type
		{
			get{return type;}
		}

		public AuthenticationPackage AuthenticationPackage
		{
			get{return authenticationPackage;}
			set{authenticationPackage = value;}
		}

		public string Server
		{
			get{return server;}
			set{server = value;}
		}

		public string ServerDN
		{
			get{return serverDN;}
			set{serverDN = value;}
		}

		public string ServerVersion
		{
			get{return serverVersion;}
			set{serverVersion = value;}
		}		

		public string ActiveDirectory
		{
			get{return activeDirectory;}
			set{activeDirectory = value;}
		}

		public string MailboxDatabaseLegacyDN
		{
			get{return mailboxDatabaseLegacyDN;}
			set{mailboxDatabaseLegacyDN = value;}
		}

		public string AvailabilityServiceUrl
		{
			get{return availabilityServiceUrl;}
			set{availabilityServiceUrl = value;}
		}

		public string ExchangeWebServiceUrl
		{
			get{return exchangeWebServiceUrl;}
			set{exchangeWebServiceUrl = value;}
		}

		public string UnifiedMessagingServiceUrl
		{
			get{return unifiedMessagingServiceUrl;}
			set{unifiedMessagingServiceUrl = value;}
		}

		public string OutOfOfficeUrl
		{
			get{return outOfOfficeUrl;}
			set{outOfOfficeUrl = value;}
		}

		public string OfflineAddressBookUrl
		{
			get{return offlineAddressBookUrl;}
			set{offlineAddressBookUrl = value;}
		}

        /// <summary>
        /// A plain bool cannot express an unknown state; false appears only when a caller sets it.
        /// </summary>
        public bool SslEnabled
        {
            get { return sslEnabled; }
            set { sslEnabled = value; }
        }

		public string ExchangeControlPanelUrl
		{
			get{return exchangeControlPanelUrl;}
			set{exchangeControlPanelUrl = value;}
		}

		public string ExchangeControlPanelUnifiedMessagingUrl
		{
			get{return exchangeControlPanelUnifiedMessagingUrl;}
			set{exchangeControlPanelUnifiedMessagingUrl = value;}
		}

		public string ExchangeControlPanelEmailAggregationUrl
		{
			get{return exchangeControlPanelEmailAggregationUrl;}
			set{exchangeControlPanelEmailAggregationUrl = value;}
		}

		public string ExchangeControlPanelTextMessagingUrl
		{
			get{return exchangeControlPanelTextMessagingUrl;}
			set{exchangeControlPanelTextMessagingUrl = value;}
		}

		public string ExchangeControlPanelMessageTrackingUrl
		{
			get{return exchangeControlPanelMessageTrackingUrl;}
			set{exchangeControlPanelMessageTrackingUrl = value;}
		}

		public string ExchangeControlPanelRetentionTagsUrl
		{
			get{return exchangeControlPanelRetentionTagsUrl;}
			set{exchangeControlPanelRetentionTagsUrl = value;}
		}

		public string PublicFolderServer
		{
			get{return publicFolderServer;}
			set{publicFolderServer = value;}
		}
	}
}
