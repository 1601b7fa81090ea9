/*
 * Handles a response together with the request that produced it.
 */
namespace ZENLETIX.SimplSharp.Library.Components.Common
{
    public interface IResponseHandler<REQ, RESP>
    {
        void ProcessResponse(RESP response, REQ request);
    }
}
