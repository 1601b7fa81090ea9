namespace ZENLETIX.SimplSharp.Library.Comm.Equality
{
    using System.Collections.Generic;
    using Crestron.SimplSharp;
    using ZENLETIX.SimplSharp.Library.Comm.Common;
    /// <summary>
    /// Provides necessary tools to facilitate communication with third-party device.
    /// </summary>
    public class CommUtil<T> : ICommManager<T>
    {


        /// <summary>
        /// Milliseconds between reconnection attempts, 15 seconds.
        /// </summary>
        private const int RECONNECT_TIME = 15000;

        private Queue<T> myQueue;

        private bool locked;

        private CTimer responseTimer;
        private CTimer heartbeatTimer;
        private CTimer reconnectionTimer;

        private ICommUtil<T> listener;
        private CCriticalSection myLock;

        private int strikecount = 0;
        private int retrycount = 0;

        /// <summary>
        /// The last message
        /// </summary>
        private T LastMessage { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommUtil{T}"/> class.
        /// </summary>
        public CommUtil(ICommUtil<T> listener)
        {
            this.AutoInitialize = false;
            this.myQueue = new Queue<T>();
            this.listener = listener;
            this.locked = false;
            this.myLock = new CCriticalSection();
        }

        /// <summary>
        /// The amount of times the system will attempt to send a message
        /// when a response of failure is received back from a device
        /// default value is 3
        /// Cannot be set to 0
        /// </summary>
        public ushort RetryFailCount
        {
            get { return _retryFailCount; }
            set { if (value > 0) { _retryFailCount = value; } }
        }

        private ushort _retryFailCount = 3;
        /// <summary>
        /// Allows a developer to automatically initialize the
        /// remote device and resend commands noted as necessary to the
        /// initialization string
        /// </summary>

        public bool AutoInitialize { get; set; }
        /// <summary>
        /// Queues the specified message for sending across the network in order.
        /// </summary>
        /// <param name="msg">The message.</param>
        public void Enqueue(T msg)
        {
            try
            {
                this.myLock.Enter();
                this.myQueue.Enqueue(msg);

                // Sends immediately on the caller's thread when idle; there is no pacing here,
                // unlike PriorityCommUtil.
                if (!this.locked && this.myQueue.Count == 1)
                {
                    this.Dequeue();
                }
            }
            catch
            { }
            finally
            {
                this.myLock.Leave();
            }
        }

        /// <summary>
        /// Dequeues the next available message for transmission.
        /// </summary>
        public void Dequeue()
        {
            // Exits without sending while a reply is pending or the queue is empty.
            try
            {
                this.myLock.Enter();
                if (this.locked || this.myQueue.Count == 0)
                    return;

                if (this.listener != null)
                {
                    // Locked and timer started before sending, so a fast reply finds the in-flight
                    // state already set.
                    this.locked = true;
                    //start the response timer
                    this.startResponseTimer();
                    this.LastMessage = this.myQueue.Dequeue();
                    this.listener.SendMessage(this.LastMessage);
                }
            }
            catch
            {
            }
            finally
            { this.myLock.Leave(); }
        }

        /// <summary>
        /// Returns a value if the the communications is locked.
        /// </summary>
        /// <returns>true if queue is locked; otherwise false</returns>
        public bool Islocked()
        {
            return this.locked;
        }

        /// <summary>
        /// Clears the queue.
        /// </summary>
        public void Clear()
        {
            try
            {
                this.myLock.Enter();
                this.myQueue.Clear();
            }
            catch { }
            finally
            {
                this.myLock.Leave();
            }
        }

        /// <summary>
        /// Determines whether this instance is ready (not locked and queue empty).
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if the instance is ready; otherwise, <c>false</c>.
        /// </returns>
        public bool IsReady()
        {
            return (!this.locked && this.myQueue.Count == 0);
        }

        /// <summary>
        /// Rebuilds the queue so the item is at the head, because Queue&lt;T&gt; has no push-front.
        /// </summary>
        private void EnqueueFirst(T Item)
        {
            try
            {
                this.myLock.Enter();
                T[] temp = myQueue.ToArray();
                this.myQueue.Clear();
                this.myQueue.Enqueue(Item);
                foreach (T item in temp)
                {
                    myQueue.Enqueue(item);
                }
            }
            catch
            { }
            finally
            {
                this.myLock.Leave();
            }
        }

        /// <summary>
        /// Received good response from the device
        /// and will resume processing of queue
        /// </summary>
        public void GoodResponse()
        {
            resetStrikeout();
            resetRetryCount();
            this.stopResponseTimer();
            this.locked = false;
            // Sends the next message immediately when there is one.
            this.Dequeue();
        }

        /// <summary>
        /// Received an error message from the device
        /// </summary>
        public bool ReceivedErrorSendAgain()
        {
            // With RetryFailCount 3, the message is resent after the first and second error
            // replies and dropped on the third.
            var didretry = false;
            resetStrikeout();
            incrementRetryCount();
            this.stopResponseTimer();
            if (getRetryCount() < this.RetryFailCount)
            {
                didretry = true;
                // The resend jumps ahead of anything queued after it.
                EnqueueFirst(this.LastMessage);
            }

            if (!didretry)
            {
                resetRetryCount();
            }

            this.locked = false;
            this.Dequeue();
            return didretry;
        }

        /// <summary>
        /// Received heartbeat from the device
        /// Auto reinitializes the device when this message
        /// is received and set to false
        /// </summary>
        public void ReceivedHeartbeat()
        {
            if (this.listener != null)
            {
                if (!this.listener.IsInitialized() && AutoInitialize)
                {
                    this.listener.GetInitialized();
                }
            }
        }

        /// <summary>
        /// Called when the response timer fires. The third consecutive timeout stops everything and
        /// reports a strikeout; before that, the next queued message is sent and the timed-out one
        /// is not resent.
        /// </summary>
        private void FailedResponse()
        {
            incrementStrikeout();

            if (this.listener != null)
                this.listener.FailedResponse();

            if (getStrikeCount() < 3)
            {
                this.stopResponseTimer();
                this.locked = false;
                this.Dequeue();
            }
            else
            {
                this.Stop();
                if (this.listener != null)
                    this.listener.Strikeout();
            }
        }

        private void incrementStrikeout()
        {
            if (this.strikecount < 3)
            {
                this.strikecount += 1;
            }
        }
        private void resetStrikeout()
        {
            this.strikecount = 0;
        }
        private int getStrikeCount()
        {
            return this.strikecount;
        }

        private void incrementRetryCount()
        {
            if (this.retrycount < this.RetryFailCount)
            {
                this.retrycount += 1;
            }
        }
        private void resetRetryCount()
        {
            this.retrycount = 0;
        }
        private int getRetryCount()
        {
            return this.retrycount;
        }

        /// <summary>
        /// Starts the queue (heartbeat and normal communication)
        /// </summary>
        public void Start()
        {
            // Stop first, so a restart discards queued messages and counters.
            this.Stop();
            this.StopReconnectionTimer();
            this.StartHeartbeatTimer();
        }

        /// <summary>
        /// Stops the queue (no heartbeat and normal communication)
        /// </summary>
        public void Stop()
        {
            this.Clear();
            resetStrikeout();
            resetRetryCount();
            this.stopResponseTimer();
            this.StopHeartbeatTimer();
            this.StopReconnectionTimer();
            this.locked = false;
        }

        private void startResponseTimer()
        {
            if (this.responseTimer == null && this.listener != null)
            {
                this.responseTimer = new CTimer(OnResponseTimeout, this.listener.GetResponseTime());
            }
        }

        private void stopResponseTimer()
        {
            if (this.responseTimer != null)
            {
                this.responseTimer.Stop();
                this.responseTimer.Dispose();
                this.responseTimer = null;
            }
        }

        private void OnResponseTimeout(object callback)
        {
            // A null timer means the reply was already handled, so a late callback is ignored.
            if (this.responseTimer != null)
            {
                this.FailedResponse();
            }
        }


        /// <summary>
        /// Starts the heartbeat timer.
        /// </summary>
        public void StartHeartbeatTimer()
        {
            if (this.heartbeatTimer == null && this.listener != null)
            {
                this.heartbeatTimer = new CTimer(OnHeartbeatEvent, listener.GetHeartbeatTime());
                // The first heartbeat goes out immediately rather than after one interval.
                this.listener.SendHeartbeat();
            }
        }

        /// <summary>
        /// Stops the heart beat timer.
        /// </summary>
        public void StopHeartbeatTimer()
        {
            if (this.heartbeatTimer != null)
            {
                this.heartbeatTimer.Stop();
                this.heartbeatTimer.Dispose();
                this.heartbeatTimer = null;
            }
        }

        private void OnHeartbeatEvent(object callback)
        {
            if (this.heartbeatTimer != null)
            {
                // Rearms the timer, making this a repeating heartbeat.
                this.heartbeatTimer.Reset(this.listener.GetHeartbeatTime());
                if (listener != null)
                {
                    this.listener.SendHeartbeat();
                }
            }
        }

        public void StartReconnectionTimer()
        {
            if (this.reconnectionTimer == null)
            {
                this.reconnectionTimer = new CTimer(OnReconnectionTimeout, RECONNECT_TIME);
            }
        }

        public void StopReconnectionTimer()
        {
            if (this.reconnectionTimer != null)
            {
                this.reconnectionTimer.Stop();
                this.reconnectionTimer.Dispose();
                this.reconnectionTimer = null;
            }
        }

        private void OnReconnectionTimeout(object callback)
        {
            if (this.reconnectionTimer != null)
            {
                // Retries every RECONNECT_TIME until stopped.
                this.reconnectionTimer.Reset(RECONNECT_TIME);

                if (this.listener != null)
                {
                    this.listener.Reconnect();
                }

            }
        }
    }
}
