/*
 * Sends an HTTPS request through the Crestron HttpsClient, with automatic redirects and host and
 * peer verification turned on, and reduces the reply to a Common.HttpResponse. PerformRequestAsync
 * wraps the caller's callback and UserState in an HttpRequestBriefcase, passes it as dispatch
 * state, and lets OnTransferResponse classify the reply and call the callback at most once.
 * PerformRequest does the same synchronously and returns the result. A transport error reported by
 * the client gives Code short.MinValue (-32768), while a thrown exception with no attached
 * response gives int.MinValue, so callers comparing against one sentinel miss the other.
 */
using System;
using System.Text.RegularExpressions;
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Net.Http;
using Crestron.SimplSharp.Net.Https;

namespace ZENLETIX.SimplSharp.Library.Web.Https
{
	/// <summary>
	/// HttpsRequestUtil
	/// </summary>
	public class HttpsRequestUtil
	{
		/// <summary>
		/// PerformRequestAsync
		/// </summary>
		/// <param name="request"></param>
		/// <param name="OnHttpResponse"></param>
		public static void PerformRequestAsync(HttpsRequest request, Common.HttpResponseHandler OnHttpResponse)
		{
			// This response is used only when dispatching throws; a reply that arrives is built in
			// OnTransferResponse instead.
			Common.HttpResponse response = new Common.HttpResponse();
			// The briefcase carries both the callback and the caller's UserState through
			// DispatchAsyncEx, because the dispatch callback receives only one state object.
			Common.HttpRequestBriefcase wrapperUserState = new Common.HttpRequestBriefcase();

			wrapperUserState.Callback = OnHttpResponse;
			wrapperUserState.UserState = request.UserState;

			// One client is made per call. It is disposed in the dispatch callback's finally block
			// or in a catch block below, and never on the normal return path.
			HttpsClient client = new HttpsClient();
			client.Timeout = 10;
			client.TimeoutEnabled = true;
			client.KeepAlive = false;
			// Redirects are followed, and the server's host name and certificate chain are both
			// checked.
			client.AllowAutoRedirect = true;
			client.HostVerification = true;
			client.PeerVerification = true;

			try
			{
				// An empty Content leaves the new stream empty; otherwise the text is written,
				// flushed out of the writer's buffer, and the stream is rewound so the body is
				// read from its start.
				request.ContentStream = new MemoryStream();
				StreamWriter writer = new StreamWriter(request.ContentStream);
				if (request.Content.Length > 0)
				{
					writer.Write(request.Content);
					writer.Flush();
					request.ContentStream.Seek(0, SeekOrigin.Begin);
				}
				// The captured client is disposed after OnTransferResponse returns, even if the
				// caller's callback throws.
				client.DispatchAsyncEx(request, (clientResponse, clientError, clientState) =>
				{
					try
					{
						OnTransferResponse(clientResponse, clientError, clientState);
					}
					finally
					{
						client.Dispose();
					}
				}, wrapperUserState);
			}
			catch (Crestron.SimplSharp.Net.Http.HttpException err)
			{
				// A synchronous dispatch failure runs the callback on the calling thread before
				// this method returns. Code comes from the exception's response when present,
				// otherwise int.MinValue.
				client.Dispose();
				response.Success = false;
				response.Code = int.MinValue;
				if (err.Response != null)
					response.Code = err.Response.Code;
				response.Data = string.Empty;
				response.ErrorMessage = "HttpsException: [ " + err.Message + " ]";
				response.UserState = wrapperUserState.UserState;
				if (OnHttpResponse != null)
					OnHttpResponse(response);
			}
			catch (Exception err)
			{
				// Other exceptions report the same failure shape, but Code stays int.MinValue.
				response.Success = false;
				response.Code = int.MinValue;
				response.Data = string.Empty;
				response.ErrorMessage = "Exception: [ " + err.Message + " ]";
				response.UserState = wrapperUserState.UserState;
				client.Dispose();
				if (OnHttpResponse != null)
					OnHttpResponse(response);
			}
		}

		/// <summary>
		/// OnTransferResponse
		/// </summary>
		/// <param name="response"></param>
		/// <param name="error"></param>
		/// <param name="UserState"></param>
		private static void OnTransferResponse(HttpsClientResponse response, HTTPS_CALLBACK_ERROR error, object UserState)
		{
			// The callback is reached only when UserState is an HttpRequestBriefcase; any other
			// state object makes every branch drop the reply.
			Common.HttpResponse httpResponse = new Common.HttpResponse();
			// The flag is set before the callback runs, so an exception thrown by the callback is
			// logged but not reported through a second callback.
			bool callbackInvoked = false;
			try
			{
				if (error == HTTPS_CALLBACK_ERROR.NO_ERROR)
				{
					#region HttpStatusCode 1xx..5xx
					// A 2xx status reads the full body into Data with Success true.
					if (response.Code >= 200 && response.Code < 300)
					{
						using (StreamReader reader = new StreamReader(response.ContentStream))
						{
							httpResponse.Success = true;
							httpResponse.Code = response.Code;
							httpResponse.Data = reader.ReadToEnd();
							httpResponse.ErrorMessage = string.Empty;

							if (UserState is Common.HttpRequestBriefcase)
							{
								Common.HttpRequestBriefcase wrapperUserState = (Common.HttpRequestBriefcase)UserState;
								httpResponse.UserState = wrapperUserState.UserState;
								callbackInvoked = true;
								if (wrapperUserState.Callback != null)
									wrapperUserState.Callback(httpResponse);
							}
						}
					}
					#endregion
					#region HttpStatusCode 100
					else if (response.Code == 100)
					{
						// For status 100 the stream holds the later response as raw text. The
						// regex reads its status code, and the body starts after the first blank
						// line: "HTTP/1.1 200 OK\r\nX: y\r\n\r\nok" gives Code 200 and Data "ok".
						using (StreamReader reader = new StreamReader(response.ContentStream))
						{
							string strResponse = reader.ReadToEnd();
							Match match = Regex.Match(strResponse, @"^HTTP\/1.1 (?<responseCode>[0-9]{3}) (?<responseDescription>.+)");
							// When the status line does not match, the reply is reported as a failure.
							if (match.Success)
							{
								// Exactly three digits are matched, so short.Parse stays in range.
								short responseCode = short.Parse(match.Groups["responseCode"].Value);

								if (responseCode >= 200 && responseCode < 300)
								{
									strResponse = strResponse.Substring(strResponse.IndexOf("\r\n\r\n") + "\r\n\r\n".Length);
									httpResponse.Success = true;
									httpResponse.Code = responseCode;
									httpResponse.Data = strResponse;
									httpResponse.ErrorMessage = string.Empty;
								}
								else
								{
									// A non-2xx inner status is cut the same way, but its body
									// becomes ErrorMessage and Data stays empty.
									strResponse = strResponse.Substring(strResponse.IndexOf("\r\n\r\n") + "\r\n\r\n".Length);
									httpResponse.Success = false;
									httpResponse.Code = responseCode;
									httpResponse.Data = string.Empty;
									httpResponse.ErrorMessage = strResponse;
								}

								if (UserState is Common.HttpRequestBriefcase)
								{
									Common.HttpRequestBriefcase wrapperUserState = (Common.HttpRequestBriefcase)UserState;
									httpResponse.UserState = wrapperUserState.UserState;
									callbackInvoked = true;
									if (wrapperUserState.Callback != null)
										wrapperUserState.Callback(httpResponse);
								}
							}
							else
							{
								// Code remains 100 because no inner status could be read.
								httpResponse.Success = false;
								httpResponse.Code = response.Code;
								httpResponse.Data = string.Empty;
								httpResponse.ErrorMessage = strResponse;

								if (UserState is Common.HttpRequestBriefcase)
								{
									Common.HttpRequestBriefcase wrapperUserState = (Common.HttpRequestBriefcase)UserState;
									httpResponse.UserState = wrapperUserState.UserState;
									callbackInvoked = true;
									if (wrapperUserState.Callback != null)
										wrapperUserState.Callback(httpResponse);
								}
							}
						}
					}
					#endregion
					#region HttpStatusCode .NET ?xx
					else
					{
						// Any other status, such as 301 or 503, is a failure whose body becomes
						// ErrorMessage.
						using (StreamReader reader = new StreamReader(response.ContentStream))
						{
							httpResponse.Success = false;
							httpResponse.Code = response.Code;
							httpResponse.Data = string.Empty;
							httpResponse.ErrorMessage = reader.ReadToEnd();

							if (UserState is Common.HttpRequestBriefcase)
							{
								Common.HttpRequestBriefcase wrapperUserState = (Common.HttpRequestBriefcase)UserState;
								httpResponse.UserState = wrapperUserState.UserState;
								callbackInvoked = true;
								if (wrapperUserState.Callback != null)
									wrapperUserState.Callback(httpResponse);
							}
						}
					}
					#endregion
				}
				else
				{
					httpResponse.Success = false;
					// Unlike the HTTP variant, a transport error does not read Code from the
					// client response.
					httpResponse.Code = short.MinValue;
					httpResponse.Data = string.Empty;
					httpResponse.ErrorMessage = string.Format("HTTPS_CALLBACK_ERROR[ {0} ]", error.ToString());

					if (UserState is Common.HttpRequestBriefcase)
					{
						Common.HttpRequestBriefcase wrapperUserState = (Common.HttpRequestBriefcase)UserState;
						httpResponse.UserState = wrapperUserState.UserState;
						callbackInvoked = true;
						if (wrapperUserState.Callback != null)
							wrapperUserState.Callback(httpResponse);
					}
				}
			}
			catch (Exception err)
			{
				// An exception inside a handler branch is logged and, unless the callback was
				// already reached, reported as a failure; Code keeps whatever value was set before
				// the exception.
				ErrorLog.Exception("OnTransferResponse.Exception", err);
				// Data and ErrorMessage are replaced, so a partly built reply is reported only as
				// this exception.
				if (!callbackInvoked && UserState is Common.HttpRequestBriefcase)
				{
					Common.HttpRequestBriefcase wrapperUserState = (Common.HttpRequestBriefcase)UserState;
					httpResponse.Success = false;
					httpResponse.Data = string.Empty;
					httpResponse.ErrorMessage = string.Format("HTTPS_CALLBACK_ERROR[ {0} ]", err.Message);
					httpResponse.UserState = wrapperUserState.UserState;
					if (wrapperUserState.Callback != null)
						wrapperUserState.Callback(httpResponse);
				}
			}
		}

		/// <summary>
		/// PerformRequest
		/// </summary>
		/// <param name="request"></param>
		/// <returns></returns>
		public static Common.HttpResponse PerformRequest(HttpsRequest request)
		{
			// The settings and body handling match the asynchronous path; the using blocks dispose
			// the client, the ContentStream and the writer on return.
			Common.HttpResponse response = new Common.HttpResponse();
			using (HttpsClient httpClient = new HttpsClient())
			{
				httpClient.Timeout = 10;
				httpClient.TimeoutEnabled = true;
				httpClient.KeepAlive = false;
				httpClient.AllowAutoRedirect = true;
				httpClient.HostVerification = true;
				httpClient.PeerVerification = true;

				try
				{
					using (request.ContentStream = new MemoryStream())
					using (StreamWriter writer = new StreamWriter(request.ContentStream))
					{
						if (request.Content.Length > 0)
						{
							writer.Write(request.Content);
							writer.Flush();
							request.ContentStream.Seek(0, SeekOrigin.Begin);
						}
						// Dispatch waits for the reply, and anything it throws becomes a failed
						// response in the catch blocks.
						HttpsClientResponse httpResponse = httpClient.Dispatch(request);
						// Status 100 gets no special parsing here and is reported as a failure
						// with its body in ErrorMessage.
						if (httpResponse.Code >= 200 && httpResponse.Code < 300)
						{
							using (StreamReader reader = new StreamReader(httpResponse.ContentStream))
							{
								response.Success = true;
								response.Code = httpResponse.Code;
								response.Data = reader.ReadToEnd();
								response.ErrorMessage = string.Empty;
								return response;
							}
						}
						else
						{
							using (StreamReader reader = new StreamReader(httpResponse.ContentStream))
							{
								response.Success = false;
								response.Code = httpResponse.Code;
								response.Data = string.Empty;
								response.ErrorMessage = reader.ReadToEnd();
								return response;
							}
						}
					}
				}
				catch (Crestron.SimplSharp.Net.Http.HttpException err)
				{
					// Code uses the attached response's status if there is one, else int.MinValue.
					response.Success = false;
					response.Code = int.MinValue;
					if (err.Response != null)
						response.Code = err.Response.Code;
					response.Data = string.Empty;
					response.ErrorMessage = "HttpsException: [ " + err.Message + " ]";
					return response;
				}
				catch (Exception err)
				{
					// With no response available, Code stays int.MinValue.
					response.Success = false;
					response.Code = int.MinValue;
					response.Data = string.Empty;
					response.ErrorMessage = "Exception: [ " + err.Message + " ]";
					return response;
				}
			}
		}
	}
}
