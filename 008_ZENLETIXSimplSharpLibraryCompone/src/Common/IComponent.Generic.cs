/*
 * A component tied to a request-queueing processor that also receives request responses and
 * subscription responses.
 */
namespace ZENLETIX.SimplSharp.Library.Components.Common
{
    public interface IComponent<REQ, RESP> : IResponseHandler<REQ, RESP>, IComponent
    {
        IProcessor<REQ> Processor { get; }
        void ProcessSubscription(RESP response);
    }
}
