/*
 * Buffers items in a thread-safe queue and delivers them to Received. OnReceived adds a non-null
 * item, then passes a drain to Sync.Invoke, which runs it under Sync's lock and raises Received
 * for each queued item in FIFO order. Passing null only drains. If a handler throws, the drain
 * stops and the remaining items wait for the next OnReceived.
 */
using System;
using System.Collections.Concurrent;

namespace TalraTix
{
    public class Consumer<T> where T : class
    {
        public readonly ConcurrentQueue<T> Queue = new();
        public AMSafeBase Sync = new("");
        public string ID { get; set; }
        public object? UserObject;
        public Consumer(string id = "", object? userObject = null)
        {
            ID = id;
            UserObject = userObject;
        }
        public event EventHandler<T>? Received;
        public void OnReceived(T? item = null)
        {
            if (item != null)
                Queue.Enqueue(item);
            Sync.Invoke(() =>
            {
                while (Queue.TryDequeue(out var e))
                {
                    // Without a subscriber, items are still dequeued, so they are dropped after
                    // the warning.
                    if (Received != null)
                        Received(this, e);
                    else
                        AM.Warn($"{this}Received {e} not connected");
                }
            }, $"{this}OnReceived");
        }

        public override string ToString() => $"{GetType().Name}[{ID}]";

    }
}
