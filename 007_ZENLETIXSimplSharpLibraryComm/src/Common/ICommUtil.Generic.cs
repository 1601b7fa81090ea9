namespace ZENLETIX.SimplSharp.Library.Comm.Common
{
    /// <summary>
    /// Provides necessary methods to inform a listener that a new message
    /// is ready for sending and to determine when a heartbeat is needed
    /// </summary>
    public interface ICommUtil<T> : ICommUtil
    {
        /// <summary>
        /// Transmits one queued message. A reply must be reported back through GoodResponse or
        /// ReceivedErrorSendAgain, or the timeout fires.
        /// </summary>
        void SendMessage(T msg);
    }
}
