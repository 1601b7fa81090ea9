/*
 * Declares the contract that CommUtil and PriorityCommUtil implement: callers queue messages,
 * report device replies and heartbeats, and start or stop the timers.
 */
namespace ZENLETIX.SimplSharp.Library.Comm.Common
{
    internal interface ICommManager<T>
    {
        bool AutoInitialize { get; set; }
        void Clear();
        void Dequeue();
        void Enqueue(T msg);
        void GoodResponse();
        bool Islocked();
        bool IsReady();
        void ReceivedHeartbeat();
        void Start();
        void StartHeartbeatTimer();
        void StartReconnectionTimer();
        void Stop();
        void StopHeartbeatTimer();
        void StopReconnectionTimer();
        bool ReceivedErrorSendAgain();
    }
}
