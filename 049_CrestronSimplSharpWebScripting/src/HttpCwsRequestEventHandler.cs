/*
 * Signature for HttpCwsServer.ReceivedRequestEvent subscribers; the server passes itself as
 * sender.
 */
namespace Crestron.SimplSharp.WebScripting
{
	public delegate void HttpCwsRequestEventHandler( object sender, HttpCwsRequestEventArgs args );
}
