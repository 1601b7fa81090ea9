/*
 * Processor that queues typed requests from a sender, optionally with a command or query priority.
 */
namespace ZENLETIX.SimplSharp.Library.Components.Common
{
    public interface IProcessor<REQ> : IProcessor
    {
        void Enqueue(object sender, REQ request);
        void Enqueue(object sender, REQ request, QueuePriorities priority);
    }
}
