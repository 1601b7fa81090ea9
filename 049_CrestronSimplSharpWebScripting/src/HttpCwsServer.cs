namespace Crestron.SimplSharp.WebScripting
{
	using System;
	using Crestron.WebScripting;
	using Crestron.SimplSharp;
	using Crestron.SimplSharp.CrestronIO;
	using Microsoft.Win32;
	
	/// <summary>
	/// Define the webserver for the CWS SIMPL+ module.
	/// </summary>
	public sealed class HttpCwsServer : IDisposable
	{
		#region Constants

		/// <summary>
		/// Process name that skips the product lookup in Register on program 0. It is compared
		/// after lowercasing AppProcessName.
		/// </summary>
		internal const string websocketAppName = "websockettoken";

		#endregion

		#region Fields

		// Server to interact with the HTTP endpoint
		internal Crestron.WebScripting.HttpCwsApiServer _httpCwsApiServer;
		/// <summary>
		/// Written only after the platform and firmware checks in AuthenticateAllRoutes pass, so it
		/// stays false where the feature is unsupported.
		/// </summary>
		internal bool _authenticateAllRoutes;

		// Event when incoming request received
		private HttpCwsRequestEventHandler m_ReceivedRequestEvent;

		// Collection of routes that should be mapped to this server instance
		private HttpCwsRouteCollection _routes;

		/// <summary>
		/// Starts empty and is replaced by setProcessName. Register lowercases it, so a null name
		/// throws there.
		/// </summary>
		internal string AppProcessName = ""; // String to store Process Name 
		/// <summary>
		/// Compared as a System.Version, field by field, so "2.6000.00006" parses to 2.6000.6 and
		/// 2.5999.9 counts as too old.
		/// </summary>
		internal readonly Version RequiredMinimumFirmwareVersionForSessionTimeout = new Version("2.6000.00006"); // min firmware version required for long poll session timeout
		internal readonly Version RequiredMinimumFirmwareVersionForAllRouteAuthenticationSupport = new Version("2.7000.00031"); // min firmware version required for all route authentication support

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor for HttpCwsServer
		/// </summary>
		/// <param name="cwsPath"></param>
		public HttpCwsServer( string cwsPath )
		{
			// Create a new instance of the HttpCwsServer
			this._httpCwsApiServer = new Crestron.WebScripting.HttpCwsApiServer( cwsPath );

			// Hook the event handler
			this._httpCwsApiServer.ReceivedRequestEvent += new Crestron.WebScripting.HttpCwsApiRequestEventHandler( ReceivedRequestEvent_EventHandler );

			// Store the pass through object so we can associate events with the SIMPL# module
			this._httpCwsApiServer.PassThroughObj = this;
		}

		#endregion

		#region All Route Authentication 

		/// <summary>
		/// Property to enable/disable authentication for all the routes associated with CWS. If set to true then user will be authenticated for all the routes.
		/// </summary>
		public bool AuthenticateAllRoutes
		{
			get
			{
				return _authenticateAllRoutes;
			}
			set
			{
				// Both checks run before anything is written, so a rejected set leaves the field
				// and the API server unchanged.
				if (!InitialParametersClass.IsPlatformLinuxCS())
				{
					throw new System.NotSupportedException("All Route Authentication is only supported in 4-series platform");
				}

				// An empty or unknown firmware string counts as too old instead of being compared.
				if (string.IsNullOrEmpty(InitialParametersClass.FirmwareVersion) || InitialParametersClass.m_FirmwareVersionAsVersion < RequiredMinimumFirmwareVersionForAllRouteAuthenticationSupport)
				{
					throw new System.NotSupportedException(" Minimum firmware version required for All Route Authentication support is 2.7000.00031.");
				}

				_authenticateAllRoutes = value;

				// Forwarded to the API server on every set, even when the value is unchanged.
				SetAllRouteAuthentication(value);
			}
		}

		/// <summary>
		/// Function to enable/disable authentication for all routes associated with CWS.
		/// </summary>
		/// <param name="state">set to true or false based on the state required</param>
		internal void SetAllRouteAuthentication(bool state)
		{
			this._httpCwsApiServer.SetAllRouteAuthentication(state);
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Destructor for HttpCwsServer
		/// </summary>
		~HttpCwsServer() 
		{ 
			// Reuses Dispose, which unhooks the request handler before disposing the API server.
			if( null != this._httpCwsApiServer )
			{
				Dispose();
			}
		}
		
		/// <summary>
		/// To Dispose the HttpCwsServer
		/// </summary>
		public void Dispose()
		{
			// Unsubscribe event handler
			this._httpCwsApiServer.ReceivedRequestEvent -= new Crestron.WebScripting.HttpCwsApiRequestEventHandler( ReceivedRequestEvent_EventHandler );
		
			// Dispose the HttpCwsServer
			this._httpCwsApiServer.Dispose();
			
			// After an explicit Dispose, the finalizer is not run.
			GC.SuppressFinalize( this );
		}

		#endregion
		
		#region Bypass IHttpCwsApiHandler

		/// <summary>
		/// Gets or sets the IHttpCwsHandler object for this request.
		/// </summary>
		public IHttpCwsHandler HttpRequestHandler
		{
			// Only a handler installed through this setter is unwrapped. Any other
			// IHttpCwsApiHandler on the API server yields null.
			get
			{
				// Cast to HttpCwsApiHandlerImpl
				HttpCwsApiHandlerImpl impl = this._httpCwsApiServer.HttpRequestHandler as HttpCwsApiHandlerImpl;
				if( null != impl )
				{
					// Return the IHttpCwsHandler
					return impl._httpCwsHandler;
				}
				else
				{
					return null;
				}
			}
			set 
			{
				// Wraps value so that each raw API context reaches it as an HttpCwsContext. The
				// getter unwraps it again.
				this._httpCwsApiServer.HttpRequestHandler = new HttpCwsApiHandlerImpl( value );
			}
		}

		#endregion

		#region Implementaion of IHttpCwsServer_B

		/// <summary>
		/// Register the HttpCwsServer with CWS
		/// </summary>
		public bool Register() 
		{
			// Only on Windows CE does registration depend on the program slot and the product.
			// Other platforms always use the plain Register.
			if (InitialParametersClass.IsPlatformWindowsCe() == true)
			{
				//3 series
				if (InitialParametersClass.ApplicationNumber == 0 && AppProcessName.ToLower().Equals(websocketAppName) == false)
				{
					// The system key is opened writable. If it is missing, Register throws instead
					// of returning false.
					using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine)
					{
						String productName = null;
						using (RegistryKey subkey = key.OpenSubKey(@"Crestron\System", true))
						{
							if (subkey == null)
							{
								throw new Exception("Unable to open system key");
							}
							//Check the product name from registry
							productName = (String)subkey.GetValue("ProductName");

							// The match is exact and case-sensitive. Listed products use the
							// program-0 registration. A null or unlisted name falls back to the
							// plain Register.
							if (!string.IsNullOrEmpty(productName) && (
							  string.Equals(productName, "DMPS3-4K-200-C") ||
							  string.Equals(productName, "DMPS3-4K-250-C") ||
							  string.Equals(productName, "DMPS3-4K-300-C") ||
							  string.Equals(productName, "DMPS3-4K-350-C") ||
							  string.Equals(productName, "DM-MD8X8-CPU3") ||
							  string.Equals(productName, "DM-MD16X16-CPU3") ||
							  string.Equals(productName, "DM-MD32X328-CPU3") ||
							  string.Equals(productName, "DM-MD8X8-CPU3-RPS") ||
							  string.Equals(productName, "DM-MD16X16-CPU3-RPS") ||
							  string.Equals(productName, "DM-MD32X32-CPU3-RPS") ||
							  string.Equals(productName, "DM-MD64x64-4K") ||
							  string.Equals(productName, "DM-MD128x128-4K") ||
							  string.Equals(productName, "DMPS3-4K-150-C") ||
							  string.Equals(productName, "DMPS3-4K-100-C") ||
							  string.Equals(productName, "DMPS3-4K-50") ||
							  string.Equals(productName, "DM-MD8X1-4K-C") ||
							  string.Equals(productName, "HD-MD8X1-4K")))
							{
								return RegisterFor3SeriesProg0();
							}
							else
							{
								return this._httpCwsApiServer.Register();
							}
						}
					}
				}
				else
				{
					return this._httpCwsApiServer.Register();
				}
			}
			else
			{
				// 4series or 5series
				return this._httpCwsApiServer.Register();
			}
		}

		/// <summary>
		/// Register the HttpCwsServer with CWS for SIMPL+ Cwsprog0
		/// </summary>
		internal bool RegisterFor3SeriesProg0()
		{
			// Any failure of Register(true) is reported as false. On the other paths, exceptions
			// from Register reach the caller.
			try
			{
				return this._httpCwsApiServer.Register(true);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Set process name
		/// </summary>
		/// <param name="processname"></param>
		public void setProcessName(string processname)
		{
			// Takes effect only if called before Register, because the program-0 check reads it
			// there.
			this.AppProcessName = processname;
		}

		/// <summary>
		/// Adds the urls for session timeout
		/// </summary>
		/// <param name="url">String</param>
		public void AddUrlsForLongPollSessionTimeout(string url)
		{
			// Unsupported platform and old firmware only log and return, dropping the URL.
			// AuthenticateAllRoutes throws in the same cases.
			if (InitialParametersClass.IsPlatformWindowsCe())
			{
				// DESC : This function is not supported for 3-series
				ErrorLog.Warn($"AddUrlsForLongPollSessionTimeout, This function is not supported on 3-series. Couldn't add the url:{ url } to the list");
				return;
			}

			// DESC : Check if firmware version is supported
			if (string.IsNullOrEmpty(InitialParametersClass.FirmwareVersion) || InitialParametersClass.m_FirmwareVersionAsVersion < RequiredMinimumFirmwareVersionForSessionTimeout)
			{
				// DESC : Log as error if firmware version doesn't supports long poll timeout
				ErrorLog.Error($" Minimum firmware version required for session Timeout support is 2.6000.00006. Couldn't add the url:{ url } to the list");
				return;
			}

			// DESC : Check if url is empty
			if (!string.IsNullOrEmpty(url))
			{
				// DESC : Passing the url after converting the url to lower case for comparison in CWS
				this._httpCwsApiServer.AddUrlsForLongPollSessionTimeout(url.ToLower());
			}
		}

		/// <summary>
		/// Unregister the HttpCwsServer from CWS
		/// </summary>
		public bool Unregister()
		{
			return this._httpCwsApiServer.Unregister();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Provide an extensible interface for clients using the CWS webserver
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void ReceivedRequestEvent_EventHandler( object sender, Crestron.WebScripting.HttpCwsApiRequestEventArgs args )
		{
			// With no subscribers the request is dropped here. All subscribers of one request
			// share a single wrapper context.
			if( null != this.m_ReceivedRequestEvent )
			{
				this.m_ReceivedRequestEvent( this, new HttpCwsRequestEventArgs( new HttpCwsContext( args.Context ) ) );
			}
		}

		/// <summary>
		/// ReceivedRequestEvent event to give the SIMPL# module a way to process the HTTP requests
		/// </summary>
		public event HttpCwsRequestEventHandler ReceivedRequestEvent 
		{ 
			// Synchronized locks on this instance, so add and remove run one at a time.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add 
			{ 
				this.m_ReceivedRequestEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove 
			{ 
				this.m_ReceivedRequestEvent -= value;
			}
		}		

		#endregion
		
		#region Implmentation of IHttpCwsRoutes

		/// <summary>
		/// Returns a container with the registered routes in the HttpCwsServer.
		/// </summary>
		public HttpCwsRouteCollection Routes
		{
			get
			{
				// Built once, on first access. While the API server has no routes this returns
				// null and retries on the next access.
				if( null == this._routes )
				{
					if( null != this._httpCwsApiServer.Routes )
					{
						this._routes = new HttpCwsRouteCollection( this._httpCwsApiServer.Routes );
					}
				}
				return this._routes;
			}
		}
		
		/// <summary>
		/// Adds a route object to the routes.
		/// </summary>
		/// <param name="route"></param>
		public void AddRoute( HttpCwsRoute route )
		{
			// Only the wrapped API route is passed on, so route must not be null.
			this._httpCwsApiServer.AddRoute( route._httpCwsApiRoute );
		}
		
		/// <summary>
		/// Removes a route object from the list of routes.
		/// </summary>
		/// <param name="route"></param>
		public void RemoveRoute( HttpCwsRoute route )
		{
			this._httpCwsApiServer.RemoveRoute( route._httpCwsApiRoute );
		}
		
		/// <summary>
		/// UrlDecode method to decode Url based string, using en.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public String UrlDecode( string s )
		{
			// Overloads without an encoding call the instance server. Those with an encoding call
			// the static HttpCwsApiServer members.
			return this._httpCwsApiServer.UrlDecode( s );
		}
		
		/// <summary>
		/// UrlDecode method to decode Url based string, using encoding.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="en"></param>
		/// <returns></returns>
		public String UrlDecode( string s, System.Text.Encoding en )
		{
			return HttpCwsApiServer.UrlDecode( s, en );
		}
		
		/// <summary>
		/// UrlEncode method to Encode Url based string, using en.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public String UrlEncode( string s )
		{
			return this._httpCwsApiServer.UrlEncode( s );
		}
		
		/// <summary>
		/// UrlEncode method to Encode Url based string, using en.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="en"></param>
		/// <returns></returns>
		public String UrlEncode( string s, System.Text.Encoding en )
		{
			return HttpCwsApiServer.UrlEncode( s, en );
		}
		
		/// <summary>
		/// Decodes an URL-encoded string and sends the result to a System.IO.TextWriter output stream.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="output"></param>
		public void UrlDecode( string s, TextWriter output )
		{
			// Writes through InternalWriter, so output is the CrestronIO TextWriter wrapper, not
			// System.IO.TextWriter.
			this._httpCwsApiServer.UrlDecode( s, output.InternalWriter );
		}
		
		/// <summary>
		/// Decodes an URL-encoded string and sends the result to a System.IO.TextWriter output stream.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="output"></param>
		/// <param name="en"></param>
		public void UrlDecode( string s, TextWriter output, System.Text.Encoding en )
		{
			HttpCwsApiServer.UrlDecode( s, output.InternalWriter, en );
		}
		
		/// <summary>
		/// Encodes a string for use in an URL and sends the result to a System.IO.TextWriter output stream.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="output"></param>
		public void UrlEncode( string s, TextWriter output )
		{
			this._httpCwsApiServer.UrlEncode( s, output.InternalWriter );
		}
		
		/// <summary>
		/// Encodes a string for use in an URL and sends the result to a System.IO.TextWriter output stream.
		/// </summary>
		/// <param name="s"></param>
		/// <param name="output"></param>
		/// <param name="en"></param>
		public void UrlEncode( string s, TextWriter output, System.Text.Encoding en )
		{
			HttpCwsApiServer.UrlEncode( s, output.InternalWriter, en );
		}
		
		/// <summary>
		/// HtmlDecode
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public String HtmlDecode( string s )
		{
			return this._httpCwsApiServer.HtmlDecode( s );
		}
		
		/// <summary>
		/// HtmlDecode
		/// </summary>
		/// <param name="s"></param>
		/// <param name="output"></param>
		public void HtmlDecode( string s, TextWriter output )
		{
			this._httpCwsApiServer.HtmlDecode( s, output.InternalWriter );
		}
		
		/// <summary>
		/// HtmlEncode
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public String HtmlEncode( string s )
		{
			return this._httpCwsApiServer.HtmlEncode( s );
		}
		
		/// <summary>
		/// HtmlEncode
		/// </summary>
		/// <param name="s"></param>
		/// <param name="output"></param>
		public void HtmlEncode( string s, TextWriter output )
		{
			this._httpCwsApiServer.HtmlEncode( s, output.InternalWriter );
		}

		#endregion
	}
}
