/*
 * Looks up Exchange Autodiscover configuration over HTTP POST for an email address, legacy DN or
 * domain. The Outlook and mobile sync lookups post a plain XML request to Url as given and parse
 * an in-memory copy of the reply. The user settings, domain settings and federation lookups
 * rewrite Url to its .svc form and wrap a SOAP envelope; they follow 301, 302 and 307 replies
 * themselves. Every request comes from one helper, which copies the instance's connection
 * settings, credentials, proxy and certificate onto a fresh HttpWebRequest. HTTP failures become
 * exceptions through ParseWebException, and errors reported inside a parsed reply become
 * AutodiscoverException. DomainResponse reads one DomainResponse element from an XmlTextReader
 * into an error code, a message, a redirect target and lists of settings and setting errors.
 */
using Crestron.SimplSharp;
using Crestron.SimplSharp.Net.Http;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.IO;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace Independentsoft.Exchange.Autodiscover
{
    /// <summary>
    /// Holds the connection settings that every request shares. A redirect in a SOAP lookup
    /// overwrites url, so later calls on the same instance go to the redirected address.
    /// </summary>
    public class AutodiscoverService
    {
        /// <summary>
        /// Defaults: chunking and automatic redirects are off, while keep-alive, pre-authentication
        /// and write buffering are on. SendRequest copies each value onto every new request.
        /// </summary>
        private bool sendChunked;
        /// <summary>
        /// With this false, HttpWebRequest hands 3xx replies back instead of following them, and
        /// the SOAP lookups test for those replies in their redirect loops.
        /// </summary>
        private bool allowAutoRedirect;
        /// <summary>
        /// In milliseconds, as HttpWebRequest.Timeout expects, so 100000 is 100 seconds.
        /// </summary>
        private int timeout = 100000;
        /// <summary>
        /// Endpoint for every request. The plain XML lookups use it as-is, the SOAP lookups rewrite
        /// a copy of it, and a redirect replaces it with the Location header.
        /// </summary>
        private string url;
        private bool keepAlive = true;
        private bool preAuthenticate = true;
        private bool allowWriteStreamBuffering = true;
        private WebProxy proxy;
        private ICredentials credentials;
        private X509Certificate clientCertificate;
        /// <summary>
        /// Turns the body into bytes, and ContentLength is that byte count. With UTF-8, a body
        /// holding one 'é' counts it as 2 bytes.
        /// </summary>
        private Encoding requestEncoding = Encoding.UTF8;
        private RequestServerVersion requestServerVersion = RequestServerVersion.Exchange2007SP1;

        /// <summary>
        /// Leaves url null, so Url must be set before any lookup. The SOAP lookups call ToLower on
        /// it, which throws NullReferenceException on null.
        /// </summary>
        public AutodiscoverService()
        {
        }

        public AutodiscoverService(string url)
            : this()
        {
            this.url = url;
        }
        /// <summary>
        /// Takes any ICredentials. On Mono or .NET, SendRequest passes them to its NTLM cache
        /// through an 'as NetworkCredential' cast, so any other kind arrives there as null.
        /// </summary>
        internal AutodiscoverService(string url, ICredentials credentials)
            : this()
        {
            this.url = url;
            this.credentials = credentials;
        }
        public AutodiscoverService(string url, string username, string password)
            : this()
        {
            this.url = url;
            this.credentials = new NetworkCredential(username, password);
        }
        /// <summary>
        /// The domain goes into the NetworkCredential together with the user name, for domain
        /// accounts.
        /// </summary>
        public AutodiscoverService(string url, string username, string password, string domain)
            : this()
        {
            this.url = url;
            this.credentials = new NetworkCredential(username, password, domain);
        }

        /// <summary>
        /// Posts a plain XML body to url unchanged and returns the whole reply copied into a
        /// MemoryStream. The caller can parse it after the HTTP response is disposed, and the
        /// caller owns and disposes the stream. Only a WebException from GetResponse passes through
        /// ParseWebException; anything thrown while the body is written propagates unchanged.
        /// </summary>
        private Stream SendRequest(string requestBody)
        {
            MemoryStream result = new MemoryStream();
            HttpWebRequest webRequest = SendRequest(url, requestBody);

            try
            {
                using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
                {
                    Stream responseStream = webResponse.GetResponseStream();

                    byte[] buffer = new byte[2048];
                    int read = 0;

                    // Copies at most 2048 bytes per pass until Read returns 0. A 5000-byte reply
                    // can arrive as 2048, 2048 and 904 bytes.
                    while ((read = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        result.Write(buffer, 0, read);
                    }

                    // Rewound so the parser starts at the first byte, not at the end just written.
                    result.Position = 0;
                }
            }
            catch (WebException webException)
            {
                throw ParseWebException(webException, requestBody);
            }

            return result;
        }

        /// <summary>
        /// Creates a POST request, configures it, writes the body and returns the request with
        /// GetResponse left to the caller. Settings are read from the fields on each call, so a
        /// property change applies to the next request.
        /// </summary>
        private HttpWebRequest SendRequest(string requestUrl, string requestBody)
        {
            HttpWebRequest webRequest = null;

            try
            {
                webRequest = (HttpWebRequest)WebRequest.Create(requestUrl);
                webRequest.Method = "POST";
                webRequest.AllowAutoRedirect = allowAutoRedirect;
                webRequest.SendChunked = sendChunked;
                webRequest.AllowWriteStreamBuffering = allowWriteStreamBuffering;
                webRequest.PreAuthenticate = preAuthenticate;
                webRequest.KeepAlive = keepAlive;
                webRequest.Timeout = timeout;
                webRequest.Credentials = credentials;
                webRequest.ContentType = "text/xml; charset=utf-8";
                webRequest.UserAgent = "Exchange Web Services .NET 3.0, www.independentsoft.example";

                // On Mono or .NET, the credentials assigned just above are replaced by a cache
                // that offers them only for NTLM at this exact URL.
                if (Crestron.SimplSharp.InitialParametersClass.IsRunningOnMonoOrDotNet())
                {
                    CredentialCache cache = new CredentialCache();
                    cache.Add(new Uri(requestUrl), "NTLM", credentials as NetworkCredential);
                    webRequest.Credentials = cache;
                }

                // A null proxy leaves the request's default proxy in place.
                if (proxy != null)
                {
                    webRequest.Proxy = proxy;
                }

                if (clientCertificate != null)
                {
                    webRequest.ClientCertificates.Add(clientCertificate);
                }

                // ContentLength must be set before GetRequestStream is called. It is the encoded
                // byte count, not the character count.
                byte[] bodyByte = requestEncoding.GetBytes(requestBody);
                webRequest.ContentLength = bodyByte.Length;

                // Disposing the request stream completes the body. The reply is read later, when
                // the caller calls GetResponse.
                using (Stream requestStream = webRequest.GetRequestStream())
                {
                    requestStream.Write(bodyByte, 0, bodyByte.Length);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return webRequest;
        }

        /// <summary>
        /// Picks the exception to throw for a failed request. A 500 reply whose Content-Type
        /// contains text/xml is read as XML into ServiceRequestException, together with the request
        /// body and the original exception. Every other case becomes HttpException carrying the
        /// server's status description, including a failure with no reply at all, such as a
        /// timeout.
        /// </summary>
        private static Exception ParseWebException(WebException webException, string requestBody)
        {
            HttpWebResponse errorWebResponse = webException.Response as HttpWebResponse;
            if (errorWebResponse != null && errorWebResponse.StatusCode == HttpStatusCode.InternalServerError && errorWebResponse.ContentType != null && errorWebResponse.ContentType.IndexOf("text/xml") > -1)
            {
                using (Stream responseStream = errorWebResponse.GetResponseStream())
                {
                    XmlTextReader reader = new XmlTextReader(responseStream);
                    return new ServiceRequestException(reader, requestBody, webException);
                }
            }
            else
            {
                string description = "Could not get the response for the request";
                // Response is null when no reply arrived, so the fixed message stays.
                HttpWebResponse errorResponse = (HttpWebResponse)webException.Response;
                if (errorResponse != null)
                {
                    description = errorResponse.StatusDescription;
                }

                return new HttpException(description, (HttpClientResponse)null);
            }
        }

        public MobileSyncProvider AutodiscoverMobileSyncProvider(string emailAddress)
        {
            return AutodiscoverMobileSyncProviderImplementation(emailAddress);
        }
        /// <summary>
        /// Sends a mobile sync request for one address and returns the parsed provider. A null
        /// address throws ArgumentNullException before any network traffic. An Error element in the
        /// reply becomes AutodiscoverException with its status, message and debug data.
        /// </summary>
        private MobileSyncProvider AutodiscoverMobileSyncProviderImplementation(string emailAddress)
        {
            if (emailAddress == null)
            {
                throw new ArgumentNullException("emailAddress");
            }

            string request = "<Autodiscover xmlns=\"http://schemas.microsoft.com/exchange/autodiscover/mobilesync/requestschema/2006\">";
            request += "<Request>";
            request += "<EMailAddress>" + Independentsoft.Exchange.Autodiscover.Util.EncodeEscapeCharacters(emailAddress) + "</EMailAddress>";
            request += "<AcceptableResponseSchema>http://schemas.microsoft.com/exchange/autodiscover/mobilesync/responseschema/2006</AcceptableResponseSchema>";
            request += "</Request>";
            request += "</Autodiscover>";

            MobileSyncProvider provider;

            try
            {
                // Goes to url as set, without the .svc rewrite that the SOAP lookups apply.
                var stream = SendRequest(request);

                using (stream)
                {
                    provider = ParseMobileSyncProvider(stream);
                }
            }
            catch (Exception)
            {
                throw;
            }

            if (provider.Error != null)
            {
                AutodiscoverException exception = new AutodiscoverException(provider.Error.Status, provider.Error.Message, provider.Error.DebugData);
                throw exception;
            }

            return provider;
        }

        /// <summary>
        /// Wraps the single address and the single setting in one-item lists and passes them to the
        /// list overload.
        /// </summary>
        public GetUserSettingsResponse GetUserSettings(string emailAddress, UserSettingName settingName)
        {
            IList<string> emailAddresses = new List<string>();
            emailAddresses.Add(emailAddress);

            IList<UserSettingName> settingNames = new List<UserSettingName>();
            settingNames.Add(settingName);

            return GetUserSettings(emailAddresses, settingNames);
        }

        /// <summary>
        /// Wraps the single address in a one-item list; the setting list is passed through
        /// unchanged.
        /// </summary>
        public GetUserSettingsResponse GetUserSettings(string emailAddress, IList<UserSettingName> settingNames)
        {
            IList<string> emailAddresses = new List<string>();
            emailAddresses.Add(emailAddress);
            return GetUserSettings(emailAddresses, settingNames);
        }

        public GetUserSettingsResponse GetUserSettings(IList<string> emailAddresses, IList<UserSettingName> settingNames)
        {
            return GetUserSettingsImplementation(emailAddresses, settingNames);
        }
        /// <summary>
        /// Builds a SOAP GetUserSettings message for all addresses and settings, posts it, follows
        /// redirects and parses the reply into GetUserSettingsResponse. A top-level ErrorCode other
        /// than NoError is thrown as AutodiscoverException, and per-user results are left to the
        /// response object.
        /// </summary>
        private GetUserSettingsResponse GetUserSettingsImplementation(IList<string> emailAddresses, IList<UserSettingName> settingNames)
        {
            string requestUrl = this.url.ToLower();
            requestUrl = requestUrl.Replace("autodiscover.xml", "autodiscover.svc");

            string soapHeader = "<soap:Header>";
            soapHeader += "<a:RequestedServerVersion>Exchange2010</a:RequestedServerVersion>";
            soapHeader += "<wsa:Action>http://schemas.microsoft.com/exchange/2010/Autodiscover/Autodiscover/GetUserSettings</wsa:Action>";
            // wsa:To carries the target URL as a WS-Addressing header, and the header names
            // Exchange2010 as the requested version.
            soapHeader += "<wsa:To>" + requestUrl + "</wsa:To>";
            soapHeader += "</soap:Header>";

            string request = "<a:GetUserSettingsRequestMessage xmlns:a=\"http://schemas.microsoft.com/exchange/2010/Autodiscover\">";
            request += "<a:Request>";

            // A null or empty list leaves out the Users element entirely. Otherwise each address
            // becomes one User/Mailbox, in list order, so two addresses give two User elements.
            if (emailAddresses != null && emailAddresses.Count > 0)
            {
                request += "<a:Users>";
                for (int i = 0; i < emailAddresses.Count; i++)
                {
                    request += "<a:User>";
                    request += "<a:Mailbox>" + Independentsoft.Exchange.Autodiscover.Util.EncodeEscapeCharacters(emailAddresses[i]) + "</a:Mailbox>";
                    request += "</a:User>";
                }
                request += "</a:Users>";
            }

            // EnumUtil.ParseUserSettingName turns each setting name into the text sent. A null or
            // empty list leaves out RequestedSettings.
            if (settingNames != null && settingNames.Count > 0)
            {
                request += "<a:RequestedSettings>";
                for (int i = 0; i < settingNames.Count; i++)
                {
                    request += "<a:Setting>" + Independentsoft.Exchange.Autodiscover.EnumUtil.ParseUserSettingName(settingNames[i]) + "</a:Setting>";
                }
                request += "</a:RequestedSettings>";
            }

            request += "</a:Request>";
            request += "</a:GetUserSettingsRequestMessage>";

            string soapBody = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
            soapBody += "<soap:Envelope xmlns:a=\"http://schemas.microsoft.com/exchange/2010/Autodiscover\" xmlns:wsa=\"http://www.w3.org/2005/08/addressing\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">";
            soapBody += soapHeader;
            soapBody += "<soap:Body>";
            soapBody += request;
            soapBody += "</soap:Body>";
            soapBody += "</soap:Envelope>";

            GetUserSettingsResponse response = null;

            try
            {
                // Each pass resends the same envelope to the current requestUrl until a reply
                // other than a redirect arrives.
                bool shouldRedirect = true;

                while (shouldRedirect)
                {
                    var webRequest = SendRequest(requestUrl, soapBody);

                    using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
                    {
                        // A 301, 302 or 307 reply moves both this.url and requestUrl to the
                        // Location header. The next pass, and later calls on this instance, use
                        // that address as given, with no .svc rewrite.
                        if (webResponse.StatusCode == HttpStatusCode.Moved ||
                            webResponse.StatusCode == HttpStatusCode.Moved ||
                            webResponse.StatusCode == HttpStatusCode.MovedPermanently ||
                            webResponse.StatusCode == HttpStatusCode.Found ||
                            webResponse.StatusCode == HttpStatusCode.RedirectKeepVerb
                            )
                        {
                            this.url = webResponse.Headers["Location"];
                            requestUrl = url;
                        }
                        else
                        {
                            // Any other status ends the loop, and the reply body is parsed while
                            // the response is still open.
                            shouldRedirect = false;
                            var stream = webResponse.GetResponseStream();

                            using (stream)
                            {
                                response = new GetUserSettingsResponse(stream);
                            }
                        }
                    }
                }

            }
            catch (WebException webException)
            {
                // Error statuses such as 401 or 500 reach this point as WebException from
                // GetResponse and are converted by ParseWebException.
                throw ParseWebException(webException, request);
            }
            catch (Exception)
            {
                throw;
            }

            // A top-level error in the reply is thrown with its code and message.
            if (response != null && response.ErrorCode != ErrorCode.NoError)
            {
                AutodiscoverException exception = new AutodiscoverException(response.ErrorCode, response.ErrorMessage);
                throw exception;
            }

            return response;
        }

        public GetDomainSettingsResponse GetDomainSettings(string domain, DomainSettingName settingName)
        {
            IList<string> domains = new List<string>();
            domains.Add(domain);

            IList<DomainSettingName> settingNames = new List<DomainSettingName>();
            settingNames.Add(settingName);

            return GetDomainSettings(domains, settingNames);
        }

        public GetDomainSettingsResponse GetDomainSettings(string domain, IList<DomainSettingName> settingNames)
        {
            IList<string> domains = new List<string>();
            domains.Add(domain);
            return GetDomainSettings(domains, settingNames);
        }

        public GetDomainSettingsResponse GetDomainSettings(IList<string> domains, IList<DomainSettingName> settingNames)
        {
            return GetDomainSettingsImplementation(domains, settingNames);
        }
        /// <summary>
        /// Uses the same request, redirect and error flow as GetUserSettingsImplementation. It
        /// differs in the GetDomainSettings action and in sending Domain elements instead of users.
        /// </summary>
        private GetDomainSettingsResponse GetDomainSettingsImplementation(IList<string> domains, IList<DomainSettingName> settingNames)
        {
            string requestUrl = this.url.ToLower();
            requestUrl = requestUrl.Replace("autodiscover.xml", "autodiscover.svc");

            string soapHeader = "<soap:Header>";
            soapHeader += "<a:RequestedServerVersion>Exchange2010</a:RequestedServerVersion>";
            soapHeader += "<wsa:Action>http://schemas.microsoft.com/exchange/2010/Autodiscover/Autodiscover/GetDomainSettings</wsa:Action>";
            soapHeader += "<wsa:To>" + requestUrl + "</wsa:To>";
            soapHeader += "</soap:Header>";

            string request = "<a:GetDomainSettingsRequestMessage xmlns:a=\"http://schemas.microsoft.com/exchange/2010/Autodiscover\">";
            request += "<a:Request>";

            // Each domain is listed in order. A null or empty list leaves out the Domains element.
            if (domains != null && domains.Count > 0)
            {
                request += "<a:Domains>";
                for (int i = 0; i < domains.Count; i++)
                {
                    request += "<a:Domain>" + Independentsoft.Exchange.Autodiscover.Util.EncodeEscapeCharacters(domains[i]) + "</a:Domain>";
                }
                request += "</a:Domains>";
            }

            if (settingNames != null && settingNames.Count > 0)
            {
                request += "<a:RequestedSettings>";
                for (int i = 0; i < settingNames.Count; i++)
                {
                    // Uses the domain setting-name mapping, not the user one.
                    request += "<a:Setting>" + Independentsoft.Exchange.Autodiscover.EnumUtil.ParseDomainSettingName(settingNames[i]) + "</a:Setting>";
                }
                request += "</a:RequestedSettings>";
            }

            request += "</a:Request>";
            request += "</a:GetDomainSettingsRequestMessage>";

            string soapBody = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
            soapBody += "<soap:Envelope xmlns:a=\"http://schemas.microsoft.com/exchange/2010/Autodiscover\" xmlns:wsa=\"http://www.w3.org/2005/08/addressing\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">";
            soapBody += soapHeader;
            soapBody += "<soap:Body>";
            soapBody += request;
            soapBody += "</soap:Body>";
            soapBody += "</soap:Envelope>";

            GetDomainSettingsResponse response = null;

            try
            {
                bool shouldRedirect = true;

                while (shouldRedirect)
                {
                    var webRequest = SendRequest(requestUrl, soapBody);

                    using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
                    {
                        if (webResponse.StatusCode == HttpStatusCode.Moved ||
                            webResponse.StatusCode == HttpStatusCode.Moved ||
                            webResponse.StatusCode == HttpStatusCode.MovedPermanently ||
                            webResponse.StatusCode == HttpStatusCode.Found ||
                            webResponse.StatusCode == HttpStatusCode.RedirectKeepVerb
                            )
                        {
                            // Redirects overwrite this.url here too, which affects every later
                            // lookup on this instance.
                            this.url = webResponse.Headers["Location"];
                            requestUrl = url;
                        }
                        else
                        {
                            shouldRedirect = false;
                            var stream = webResponse.GetResponseStream();

                            using (stream)
                            {
                                response = new GetDomainSettingsResponse(stream);
                            }
                        }
                    }
                }

            }
            catch (WebException webException)
            {
                throw ParseWebException(webException, request);
            }
            catch (Exception)
            {
                throw;
            }

            if (response != null && response.ErrorCode != ErrorCode.NoError)
            {
                AutodiscoverException exception = new AutodiscoverException(response.ErrorCode, response.ErrorMessage);
                throw exception;
            }

            return response;
        }

        public GetFederationInformationResponse GetFederationInformation(string domain)
        {
            return GetFederationInformationImplementation(domain);
        }
        /// <summary>
        /// Gets federation information for one domain through the same SOAP, redirect and error
        /// flow as the settings lookups. There is no list here, so exactly one Domain element is
        /// sent.
        /// </summary>
        private GetFederationInformationResponse GetFederationInformationImplementation(string domain)
        {
            string requestUrl = this.url.ToLower();
            requestUrl = requestUrl.Replace("autodiscover.xml", "autodiscover.svc");

            string soapHeader = "<soap:Header>";
            soapHeader += "<a:RequestedServerVersion>Exchange2010</a:RequestedServerVersion>";
            soapHeader += "<wsa:Action>http://schemas.microsoft.com/exchange/2010/Autodiscover/Autodiscover/GetFederationInformation</wsa:Action>";
            soapHeader += "<wsa:To>" + requestUrl + "</wsa:To>";
            soapHeader += "</soap:Header>";

            string request = "<a:GetFederationInformationRequestMessage xmlns:a=\"http://schemas.microsoft.com/exchange/2010/Autodiscover\">";
            request += "<a:Request>";
            request += "<a:Domain>" + Independentsoft.Exchange.Autodiscover.Util.EncodeEscapeCharacters(domain) + "</a:Domain>";
            request += "</a:Request>";
            request += "</a:GetFederationInformationRequestMessage>";

            string soapBody = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";
            soapBody += "<soap:Envelope xmlns:a=\"http://schemas.microsoft.com/exchange/2010/Autodiscover\" xmlns:wsa=\"http://www.w3.org/2005/08/addressing\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">";
            soapBody += soapHeader;
            soapBody += "<soap:Body>";
            soapBody += request;
            soapBody += "</soap:Body>";
            soapBody += "</soap:Envelope>";

            GetFederationInformationResponse response = null;

            try
            {
                bool shouldRedirect = true;

                while (shouldRedirect)
                {
                    var webRequest = SendRequest(requestUrl, soapBody);

                    using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
                    {
                        if (webResponse.StatusCode == HttpStatusCode.Moved ||
                            webResponse.StatusCode == HttpStatusCode.Moved ||
                            webResponse.StatusCode == HttpStatusCode.MovedPermanently ||
                            webResponse.StatusCode == HttpStatusCode.Found ||
                            webResponse.StatusCode == HttpStatusCode.RedirectKeepVerb
                            )
                        {
                            this.url = webResponse.Headers["Location"];
                            requestUrl = url;
                        }
                        else
                        {
                            shouldRedirect = false;
                            var stream = webResponse.GetResponseStream();

                            using (stream)
                            {
                                response = new GetFederationInformationResponse(stream);
                            }
                        }
                    }
                }

            }
            catch (WebException webException)
            {
                throw ParseWebException(webException, request);
            }
            catch (Exception)
            {
                throw;
            }

            if (response != null && response.ErrorCode != ErrorCode.NoError)
            {
                AutodiscoverException exception = new AutodiscoverException(response.ErrorCode, response.ErrorMessage);
                throw exception;
            }

            return response;
        }
        
        public OutlookProvider AutodiscoverOutlookProvider(string emailAddress)
        {
            return AutodiscoverOutlookProviderImplementation(emailAddress);
        }
        /// <summary>
        /// Sends an Outlook provider request and returns the parsed provider. A null argument
        /// throws ArgumentNullException. An Error element in the reply becomes
        /// AutodiscoverException, built from that error object.
        /// </summary>
        private OutlookProvider AutodiscoverOutlookProviderImplementation(string emailAddress)
        {
            if (emailAddress == null)
            {
                throw new ArgumentNullException("emailAddress");
            }

            string request = "<Autodiscover xmlns=\"http://schemas.microsoft.com/exchange/autodiscover/outlook/requestschema/2006\">";
            request += "<Request>";
            // Ignoring case, an argument containing both '/o' and 'cn=' is sent as a legacy DN,
            // such as '/o=Org/ou=Admin/cn=Recipients/cn=user'. An argument without '/o' is sent as
            // an email address.
            if (emailAddress.ToLower().IndexOf("/o") > -1 && emailAddress.ToLower().IndexOf("cn=") > -1)
            {
                request += "<LegacyDN>" + Independentsoft.Exchange.Autodiscover.Util.EncodeEscapeCharacters(emailAddress) + "</LegacyDN>";
            }
            else
            {
                request += "<EMailAddress>" + Independentsoft.Exchange.Autodiscover.Util.EncodeEscapeCharacters(emailAddress) + "</EMailAddress>";
            }
            // Asks for the 2006a Outlook response schema. ParseOutlookProvider then matches the
            // reply against the shared 2006 responseschema namespace.
            request += "<AcceptableResponseSchema>http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a</AcceptableResponseSchema>";
            request += "</Request>";
            request += "</Autodiscover>";

            OutlookProvider provider;

            try
            {
                var stream = SendRequest(request);

                using (stream)
                {
                    provider = ParseOutlookProvider(stream);
                }
            }
            catch (Exception)
            {
                throw;
            }

            if (provider.Error != null)
            {
                AutodiscoverException exception = new AutodiscoverException(provider.Error);
                throw exception;
            }

            return provider;
        }

        /// <summary>
        /// Scans the whole reply for Autodiscover start elements in the 2006 response namespace and
        /// builds an OutlookProvider from each one, so the last one found is kept. With none found
        /// it throws InvalidDataException. The provider constructor reads from the same reader, and
        /// scanning resumes wherever it leaves the reader.
        /// </summary>
        private static OutlookProvider ParseOutlookProvider(Stream stream)
        {
            OutlookProvider outlookProvider = null;
            var reader = new XmlTextReader(stream);

            while (reader.Read())
            {
                if (reader.IsStartElement() && reader.LocalName == "Autodiscover" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006")
                {
                    outlookProvider = new OutlookProvider(reader);
                }
            }

            if (outlookProvider == null)
            {
                throw new InvalidDataException("Missing 'Autodiscover' element from server response");
            }

            return outlookProvider;
        }

        /// <summary>
        /// Uses the same scan as ParseOutlookProvider but builds a MobileSyncProvider.
        /// </summary>
        private static MobileSyncProvider ParseMobileSyncProvider(Stream stream)
        {
            MobileSyncProvider mobileSyncProvider = null;
            var reader = new XmlTextReader(stream);

            while (reader.Read())
            {
                if (reader.IsStartElement() && reader.LocalName == "Autodiscover" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006")
                {
                    mobileSyncProvider = new MobileSyncProvider(reader);
                }
            }

            if (mobileSyncProvider == null)
            {
                throw new InvalidDataException("Missing 'Autodiscover' element from server response");
            }

            return mobileSyncProvider;
        }

        /// <summary>
        /// Copied onto each request. Setting it true lets HttpWebRequest follow redirects itself,
        /// and then the SOAP loops would no longer see the 3xx replies.
        /// </summary>
        public bool AllowAutoRedirect
        {
            get
            {
                return allowAutoRedirect;
            }
            set
            {
                allowAutoRedirect = value;
            }
        }

        /// <summary>
        /// With buffering on, the body written in SendRequest is kept in memory, so the request can
        /// be resent, for example after an authentication challenge.
        /// </summary>
        public bool AllowWriteStreamBuffering
        {
            get
            {
                return allowWriteStreamBuffering;
            }
            set
            {
                allowWriteStreamBuffering = value;
            }
        }

        /// <summary>
        /// When true, the request uses chunked transfer encoding, while ContentLength is still set
        /// from the body bytes.
        /// </summary>
        public bool SendChunked
        {
            get
            {
                return sendChunked;
            }
            set
            {
                sendChunked = value;
            }
        }

        public bool PreAuthenticate
        {
            get
            {
                return preAuthenticate;
            }
            set
            {
                preAuthenticate = value;
            }
        }

        public bool KeepAlive
        {
            get
            {
                return keepAlive;
            }
            set
            {
                keepAlive = value;
            }
        }

        /// <summary>
        /// In milliseconds. A request that takes longer fails with a WebException that has no
        /// response, and ParseWebException turns it into HttpException with the fixed message.
        /// </summary>
        public int Timeout
        {
            get
            {
                return timeout;
            }
            set
            {
                timeout = value;
            }
        }
        
        /// <summary>
        /// When set, this certificate is added to the ClientCertificates of every request.
        /// </summary>
        public X509Certificate ClientCertificate
        {
            get
            {
                return clientCertificate;
            }
            set
            {
                clientCertificate = value;
            }
        }

        /// <summary>
        /// Assigned to each request as-is. On Mono or .NET it is then replaced by an NTLM
        /// credential cache built from it.
        /// </summary>
        public ICredentials Credentials
        {
            get
            {
                return credentials;
            }
            set
            {
                credentials = value;
            }
        }

        public WebProxy Proxy
        {
            get
            {
                return proxy;
            }
            set
            {
                proxy = value;
            }
        }

        /// <summary>
        /// The SOAP lookups change this on a redirect, so reading it afterwards returns the
        /// Location target.
        /// </summary>
        public string Url
        {
            get
            {
                return url;
            }
            set
            {
                url = value;
            }
        }

        /// <summary>
        /// Used to turn the body into bytes and to compute ContentLength.
        /// </summary>
        public Encoding RequestEncoding
        {
            get
            {
                return requestEncoding;
            }
            set
            {
                requestEncoding = value;
            }
        }

        public RequestServerVersion RequestServerVersion
        {
            get
            {
                return requestServerVersion;
            }
            set
            {
                requestServerVersion = value;
            }
        }
    }

    /// <summary>
    /// Holds one DomainResponse element: the top-level error code, message and redirect target,
    /// plus the settings and setting errors listed for the domain. Both lists start empty, so a
    /// missing section reads as an empty list rather than null.
    /// </summary>
    public class DomainResponse
    {
        private ErrorCode errorCode;
        private string errorMessage;
        private string redirectTarget;

        private IList<DomainSettingError> domainSettingErrors = new List<DomainSettingError>();
        private IList<DomainSetting> domainSettings = new List<DomainSetting>();

        public DomainResponse()
        {
        }

        /// <summary>
        /// Expects the reader on the DomainResponse start element or inside it. Parsing leaves the
        /// reader on the end element, or on the element itself when it is empty.
        /// </summary>
        internal DomainResponse(XmlTextReader reader)
        {
            Parse(reader);
        }

        /// <summary>
        /// Walks the reader node by node and tests each node against the known children in the 2010
        /// Autodiscover namespace, ignoring any others, until the DomainResponse end element. Each
        /// test runs before Read, so the first node checked is the one the reader is on at entry.
        /// </summary>
        private void Parse(XmlTextReader reader)
        {
            while (true)
            {
                if (reader.IsStartElement() && reader.LocalName == "ErrorCode" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
                {
                    string textValue = reader.ReadString();

                    // An empty or missing ErrorCode leaves errorCode at its default value.
                    if (textValue != null && textValue.Length > 0)
                    {
                        errorCode = EnumUtil.ParseErrorCode(textValue);
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "ErrorMessage" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
                {
                    errorMessage = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "RedirectTarget" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
                {
                    redirectTarget = reader.ReadString();
                }
                else if (reader.IsStartElement() && reader.LocalName == "DomainSettingErrors" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
                {
                    // Collects each DomainSettingError until the DomainSettingErrors end element.
                    // Each DomainSettingError constructor reads its own element from the shared
                    // reader.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "DomainSettingError" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
                        {
                            DomainSettingError domainSettingError = new DomainSettingError(reader);
                            domainSettingErrors.Add(domainSettingError);
                        }

                        // Checked after the child test, so an empty <DomainSettingErrors/> breaks
                        // on the first pass. IsEmptyElement is true only on an element node, so on
                        // an end tag the EndElement test is the one that matches.
                        if (reader.LocalName == "DomainSettingErrors" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }
                else if (reader.IsStartElement() && reader.LocalName == "DomainSettings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
                {
                    // Same pattern as the setting-error loop: each DomainSetting is read from the
                    // shared reader until the DomainSettings end element or an empty
                    // DomainSettings element.
                    while (true)
                    {
                        if (reader.IsStartElement() && reader.LocalName == "DomainSetting" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
                        {
                            DomainSetting domainSetting = new DomainSetting(reader);
                            domainSettings.Add(domainSetting);
                        }

                        if (reader.LocalName == "DomainSettings" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover" && (reader.NodeType == XmlNodeType.EndElement || reader.IsEmptyElement))
                        {
                            break;
                        }

                        reader.Read();
                    }
                }

                // Checked after the child tests, so an end tag reached inside them is seen here.
                // An empty <DomainResponse/> returns at once, because it has no end element to
                // wait for.
                if (reader.LocalName == "DomainResponse" && reader.NamespaceURI == "http://schemas.microsoft.com/exchange/2010/Autodiscover")
                {
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.IsEmptyElement)
                    {
                        return;
                    }
                }

                reader.Read();
            }
        }

        public ErrorCode ErrorCode
        {
            get { return errorCode; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
        }

        /// <summary>
        /// Text of the RedirectTarget element, or null when the element is absent; this class only
        /// stores it.
        /// </summary>
        public string RedirectTarget
        {
            get { return redirectTarget; }
        }

        /// <summary>
        /// Returns the list itself, not a copy, so a caller's changes alter this object's contents.
        /// </summary>
        public IList<DomainSettingError> DomainSettingErrors
        {
            get
            {
                return domainSettingErrors;
            }
        }

        public IList<DomainSetting> DomainSettings
        {
            get
            {
                return domainSettings;
            }
        }
    }
}
