/*
 * Tests the two send queues against Link, a listener that records what is sent and counts failed
 * responses and strikeouts. The priority queue runs after Start and holds one message in flight
 * until GoodResponse. The plain queue sends its first message at once and resends it on error
 * replies.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;
using ZENLETIX.SimplSharp.Library.Comm.Common;
using ZENLETIX.SimplSharp.Library.Comm.Equality;
using ZENLETIX.SimplSharp.Library.Comm.Priority;

namespace Tests.ZenletixComm
{
    /// <summary>The send queues (007): one message in flight, replies release the next, timeouts strike out.</summary>
    public class CommUtilTests
    {
        /// <summary>A device link as the queue's listener: records what the queue sends and reports.</summary>
        class Link : ICommUtil<string>
        {
            public readonly List<string> Sent = new List<string>();
            public int Failed, Strikeouts;
            public void SendMessage(string msg) { lock (Sent) Sent.Add(msg); }
            public void SendHeartbeat() { }
            public int GetResponseTime() { return 150; }
            public int GetHeartbeatTime() { return 60000; }
            public bool IsInitialized() { return true; }
            public void GetInitialized() { }
            public void Strikeout() { Strikeouts++; }
            public void Reconnect() { }
            public void SendTrace(string msg) { }
            public void FailedResponse() { Failed++; }
            public string[] Copy() { lock (Sent) return Sent.ToArray(); }
        }

        [Fact]
        public void PriorityQueueSendsOneAtATimeLevelZeroFirstAndStrikesOutAfterThreeTimeouts()
        {
            var link = new Link();
            var queue = new PriorityCommUtil<string>(link);
            queue.Start();
            queue.Enqueue("first", 1);
            Assert.True(SplusModule.Until(() => link.Copy().Length == 1));
            queue.Enqueue("query", 1);
            queue.Enqueue("command", 0);
            // The sleep gives the queue time to send more if it would. Seeing still only one
            // message shows nothing more goes out before a reply.
            Thread.Sleep(100);
            Assert.Single(link.Copy());

            // Each good reply releases the next message, and level 0 "command" goes before the
            // earlier level 1 "query".
            queue.GoodResponse();
            Assert.True(SplusModule.Until(() => link.Copy().Length == 2));
            Assert.Equal("command", link.Copy()[1]);
            queue.GoodResponse();
            Assert.True(SplusModule.Until(() => link.Copy().Length == 3));
            Assert.Equal("query", link.Copy()[2]);

            // Enqueued with no level and never answered, a, b and c each time out. This gives
            // three failed responses, one strikeout and an empty queue.
            queue.Enqueue("a");
            queue.Enqueue("b");
            queue.Enqueue("c");
            Assert.True(SplusModule.Until(() => link.Strikeouts == 1));
            Assert.Equal(3, link.Failed);
            Assert.Equal(0, queue.QueueSize());
            queue.Stop();
        }

        [Fact]
        public void ErrorReplyResendsTheMessageUntilRetryFailCount()
        {
            var link = new Link();
            var queue = new CommUtil<string>(link);
            queue.Enqueue("set");
            queue.Enqueue("next");
            Assert.Equal(new[] { "set" }, link.Copy());
            // Each error reply resends "set". The first two calls return true and the third
            // returns false, after which "next" goes out, so "set" is sent three times in all.
            Assert.True(queue.ReceivedErrorSendAgain());
            Assert.True(queue.ReceivedErrorSendAgain());
            Assert.False(queue.ReceivedErrorSendAgain());
            Assert.Equal(new[] { "set", "set", "set", "next" }, link.Copy());
            queue.Stop();
        }
    }
}
