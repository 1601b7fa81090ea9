// Stand-in for the firmware's named message queues (Crestron.Infrastructure CresMsgQ, CresMsgQP2P, CresMsgQMessage):
// point-to-point byte queues found by name, here within this process. A reader's DataOnQueueChanged is raised on
// the queue's own event thread whenever messages arrive; the handler reads them until the queue is empty.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Crestron.Infrastructure
{
    public enum CresMsgQReadWriteResult { Success = 0, WouldBlock, QueueFull, Closed }

    public class CresMsgQMessage
    {
        public byte[] MessageBytes;
    }

    public abstract class CresMsgQ
    {
        protected class Channel
        {
            public BlockingCollection<byte[]> Messages;
            public int Readers;
            public readonly AutoResetEvent Arrived = new AutoResetEvent(false);
        }

        protected static readonly Dictionary<string, Channel> Channels = new Dictionary<string, Channel>();
        protected Channel _channel;
        protected int _maxMsgSize;
        protected bool _isReader, _closed;

        public string QueueName { get; protected set; }
        public event EventHandler DataOnQueueChanged;
        public int CurrentReaders { get { return _channel.Readers; } }

        protected void RaiseDataOnQueueChanged() { DataOnQueueChanged?.Invoke(this, EventArgs.Empty); }

        public CresMsgQReadWriteResult Send(byte[] message, int timeoutMs)
        {
            if (_closed) return CresMsgQReadWriteResult.Closed;
            if (!_channel.Messages.TryAdd((byte[])message.Clone(), timeoutMs)) return CresMsgQReadWriteResult.QueueFull;
            _channel.Arrived.Set();
            return CresMsgQReadWriteResult.Success;
        }

        /// <summary>Takes one message without waiting; WouldBlock when the queue is empty.</summary>
        public CresMsgQReadWriteResult ReceiveForNonReentrantCaller(CresMsgQMessage message, out int bytesRead)
        {
            bytesRead = 0;
            if (_closed) return CresMsgQReadWriteResult.Closed;
            if (!_channel.Messages.TryTake(out var bytes)) return CresMsgQReadWriteResult.WouldBlock;
            if (message.MessageBytes == null || message.MessageBytes.Length < bytes.Length) message.MessageBytes = new byte[Math.Max(_maxMsgSize, bytes.Length)];
            Buffer.BlockCopy(bytes, 0, message.MessageBytes, 0, bytes.Length);
            bytesRead = bytes.Length;
            return CresMsgQReadWriteResult.Success;
        }

        public void Close()
        {
            if (_closed) return;
            _closed = true;
            if (_isReader) { Interlocked.Decrement(ref _channel.Readers); _channel.Arrived.Set(); }
        }
    }

    public class CresMsgQP2P : CresMsgQ
    {
        public CresMsgQP2P(bool isReader, string queueName, object owner, int maxMsgSize, int maxMsgs)
        {
            QueueName = queueName; _isReader = isReader; _maxMsgSize = maxMsgSize;
            lock (Channels)
            {
                if (!Channels.TryGetValue(queueName, out _channel))
                    Channels[queueName] = _channel = new Channel { Messages = new BlockingCollection<byte[]>(maxMsgs) };
                if (isReader) _channel.Readers++;
            }
            if (isReader) new Thread(EventThread) { IsBackground = true, Name = queueName }.Start();
        }

        void EventThread()
        {
            while (true)
            {
                _channel.Arrived.WaitOne();
                if (_closed) return;
                try { RaiseDataOnQueueChanged(); } catch (Exception e) { Logger.Exception("CresMsgQ " + QueueName, e); }
            }
        }
    }
}
