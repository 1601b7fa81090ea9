// Stand-in for Crestron.WebScripting.IHttpCwsApiHandler, the handler of a CWS request (server-wide or per route).
namespace Crestron.WebScripting
{
    public interface IHttpCwsApiHandler
    {
        void ProcessRequest(HttpCwsApiContext context);
    }
}
