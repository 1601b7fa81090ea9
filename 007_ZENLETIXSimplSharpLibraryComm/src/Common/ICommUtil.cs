namespace ZENLETIX.SimplSharp.Library.Comm.Common
{
    /// <summary>
    /// Provides necessary methods to inform a listener that a new message
    /// is ready for sending and to determine when a heartbeat is needed
    /// </summary>
    public interface ICommUtil
    {
        /// <summary>
        /// Sends the heartbeat to the attached device.
        /// </summary>
        void SendHeartbeat();

        /// <summary>
        /// retrieves the response time.
        /// </summary>
        int GetResponseTime();
        /// <summary>
        /// retrieves the heartbeat time.
        /// </summary>
        int GetHeartbeatTime();

        /// <summary>
        /// Determines whether the specified attached device is initialized.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if initialized; otherwise, <c>false</c>.
        /// </returns>
        bool IsInitialized();
        /// <summary>
        /// Gets the initialization information from the device.
        /// </summary>
        void GetInitialized();
        /// <summary>
        /// the strikeout.
        /// </summary>
        void Strikeout();
        /// <summary>
        /// Called every 15 seconds while the reconnection timer runs.
        /// </summary>
        void Reconnect();

        /// <summary>
        /// Gives a listener a path for diagnostic text.
        /// </summary>
        void SendTrace(string msg);

        /// <summary>
        /// Called on every response timeout, including the one that leads to a strikeout.
        /// </summary>
        void FailedResponse();
    }
}
