/*
 * Priority choices for enqueued requests, command or query.
 */
namespace ZENLETIX.SimplSharp.Library.Components.Common
{
    public enum QueuePriorities { Cmd, Query }
}
