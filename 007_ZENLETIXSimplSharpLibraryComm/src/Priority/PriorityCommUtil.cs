using System;

namespace ZENLETIX.SimplSharp.Library.Comm.Priority
{
    using Crestron.SimplSharp;
    using ZENLETIX.SimplSharp.Library.Comm.Common;
    /// <summary>
    /// Provides necessary tools to facilitate communication with third-party device.
    /// </summary>
    public class PriorityCommUtil<T> : ICommManager<T>, IDisposable
    {

        /// <summary>
        /// Milliseconds between reconnection attempts, 15 seconds.
        /// </summary>
        private const int RECONNECT_TIME = 15000;

        private PriorityQueue<T> myQueue;

        /// <summary>
        /// True while a message is out and its reply is awaited; only one message is in flight at a
        /// time.
        /// </summary>
        private bool locked;

        private CTimer responseTimer;
        private CTimer heartbeatTimer;
        private CTimer reconnectionTimer;
        private CTimer dequeuePacerTimer;

        private ICommUtil<T> listener;
        private CCriticalSection myLock;

        /// <summary>
        /// strikecount counts consecutive response timeouts and is capped at 3; retrycount counts
        /// error replies to the current message and is capped at RetryFailCount.
        /// </summary>
        private int strikecount = 0;
        private int retrycount = 0;

        /// <summary>
        /// The last message
        /// </summary>
        private T LastMessage { get; set; }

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
        /// <summary>
        /// The amount of time between dequeueing messages in
        /// the queue, used to pace the messages deqeued
        /// Minimum is 50ms
        /// </summary>
        public ushort DequeuePacerTime
        {
            get { return _pacerTime; }
            set { if (value >= 50) { _pacerTime = value; } }
        }

        private ushort _retryFailCount = 3;
        private ushort _pacerTime = 50;


        /// <summary>
        /// Initializes a new instance of the <see cref="PriorityCommUtil{T}"/> class.
        /// </summary>
        public PriorityCommUtil(ICommUtil<T> listener)
        {
            this.AutoInitialize = false;
            this.myQueue = new PriorityQueue<T>();
            this.listener = listener;
            this.locked = false;
            this.myLock = new CCriticalSection();
        }

        public PriorityCommUtil(ICommUtil<T> listener, ushort PriorityCount)
        {
            this.AutoInitialize = false;
            this.myQueue = new PriorityQueue<T>(PriorityCount);
            this.listener = listener;
            this.locked = false;
            this.myLock = new CCriticalSection();
        }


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

                // Sending is deferred to the pacer timer instead of sending inline. The timer is
                // only armed when this is the first queued item and nothing is in flight, because
                // otherwise a reply or timeout will arm it.
                if (!this.locked && this.myQueue.Count == 1)
                {
                    this.ResetDequeuePacerTimer();
                }
            }
            catch
            { }
            finally
            {
                this.myLock.Leave();
            }
        }

        public void Enqueue(T msg, ushort Priority)
        {
            try
            {
                this.myLock.Enter();
                this.myQueue.Enqueue(msg, Priority);

                if (!this.locked && this.myQueue.Count == 1)
                {
                    this.ResetDequeuePacerTimer();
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
            // Runs on the pacer timer thread. Takes no action while a reply is pending or the
            // queue is empty.
            try
            {
                this.myLock.Enter();
                if (this.locked || this.myQueue.Count == 0)
                    return;

                if (this.listener != null)
                {
                    // Locked and timer started before sending, so a reply arriving during
                    // SendMessage finds the in-flight state already set.
                    this.locked = true;
                    //start the response timer
                    this.startResponseTimer();
                    // Takes the highest-priority item available, not necessarily the one just
                    // enqueued.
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

        public void Clear(ushort Priority)
        {
            try
            {
                this.myLock.Enter();
                this.myQueue.Clear(Priority);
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

        public int QueueSize()
        {
            return this.myQueue.Count;
        }

        public int QueueSize(ushort Priority)
        {
            return this.myQueue.QueueCount(Priority);
        }

        /// <summary>
        /// Received good response from the device
        /// and will resume processing of queue
        /// </summary>
        public void GoodResponse()
        {
            // Any good reply clears both the timeout and the error counters, then schedules the
            // next send after the pacer delay.
            resetStrikeout();
            resetRetryCount();
            this.stopResponseTimer();
            this.locked = false;
            this.ResetDequeuePacerTimer();
        }

        /// <summary>
        /// Received an error message from the device
        /// </summary>
        public bool ReceivedErrorSendAgain()
        {
            // With RetryFailCount 3, the first and second errors requeue the message and the third
            // drops it, so it is sent at most three times.
            var didretry = false;
            this.myLock.Enter();
            try
            {
            resetStrikeout();
            incrementRetryCount();
            this.stopResponseTimer();
            if (getRetryCount() < this.RetryFailCount)
            {
                didretry = true;
                // The retry goes to the head of level 0, ahead of everything else, whatever
                // priority the message had originally.
                this.myQueue.EnqueueFirst(this.LastMessage);
            }

            if (!didretry)
            {
                resetRetryCount();
            }

            this.locked = false;
            this.ResetDequeuePacerTimer();
            }
            finally
            {
                this.myLock.Leave();
            }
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
        /// Called when the response timer fires. After three consecutive timeouts everything is
        /// stopped and the listener is told it struck out; until then the next message is sent, and
        /// the timed-out one is not resent.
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
                this.ResetDequeuePacerTimer();
            }
            else
            {
                // Stop clears the queue and timers, so nothing more is sent until Start is called.
                this.Stop();
                if (this.listener != null)
                    this.listener.Strikeout();
            }
        }

        private void incrementStrikeout()
        {
            if (this.strikecount < 3)
            {
                this.strikecount++;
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
                this.retrycount++;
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
            // Stop first, so a restart discards pending messages and counters before heartbeats
            // resume.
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
            this.StopDequeuePacerTimer();
            this.locked = false;
        }

        private void startResponseTimer()
        {
            if (this.responseTimer == null && this.listener != null)
            {
                // One-shot timer; it is not reset, so each send creates a new one after the
                // previous one has been disposed.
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
            // A null timer means a reply was already handled or Stop ran, so a late callback is
            // ignored.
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
                // Rearms for the next beat, making this a repeating heartbeat.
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
                // Keeps retrying every RECONNECT_TIME until StopReconnectionTimer or Start is
                // called.
                this.reconnectionTimer.Reset(RECONNECT_TIME);

                if (this.listener != null)
                {
                    this.listener.Reconnect();
                }

            }
        }

        private void StartDequeuePacerTimer()
        {
            if (this.dequeuePacerTimer == null)
            {
                // Fires once after DequeuePacerTime; every trigger goes through Reset, so sends
                // are spaced at least this far apart.
                this.dequeuePacerTimer = new CTimer(OnDequeuePacerTimeout, this.DequeuePacerTime);
            }
        }

        private void StopDequeuePacerTimer()
        {
            if (this.dequeuePacerTimer != null)
            {
                this.dequeuePacerTimer.Stop();
                this.dequeuePacerTimer.Dispose();
                this.dequeuePacerTimer = null;
            }
        }

        private void ResetDequeuePacerTimer()
        {
            this.StartDequeuePacerTimer();
            if (this.dequeuePacerTimer != null)
            {
                this.dequeuePacerTimer.Reset(this.DequeuePacerTime);
            }
        }

        private void OnDequeuePacerTimeout(object callback)
        {
            this.Dequeue();
        }

        /// <summary>
        /// Disposes the object cleanly
        /// </summary>
        public void Dispose()
        {
            // References are cleared before the timers stop, so a callback already running may
            // still see null fields.
            myQueue = null;
            listener = null;
            myLock = null;
            this.stopResponseTimer();
            this.StopHeartbeatTimer();
            this.StopReconnectionTimer();
            this.StopDequeuePacerTimer();
        }
    }
}
