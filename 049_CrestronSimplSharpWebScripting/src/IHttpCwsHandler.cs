namespace Crestron.SimplSharp.WebScripting
{
    /// <summary>
    /// Defines a method that an HttpCwsServer can implement to process HTTP requests.
    /// </summary>
    public interface IHttpCwsHandler
    {
		/// <summary>
		/// Process the HTTP request making use of the incoming context.
		/// </summary>
		/// <param name="context"></param>
		void ProcessRequest( Crestron.SimplSharp.WebScripting.HttpCwsContext context );
    }
}
