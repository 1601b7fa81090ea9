// The event arguments SennSse raises (the bar library 043 reads them).
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace SennheiserSse.EventArguments
{
    /// <summary>The event stream opened (true) or ended (false).</summary>
    public class ConnectionEventArgs : EventArgs
    {
        public bool IsConnected { get; private set; }
        public ConnectionEventArgs(bool isConnected) { IsConnected = isConnected; }
    }

    /// <summary>The device gave the stream its session id (true), or the session was lost (false).</summary>
    public class LoggedInEventArgs : EventArgs
    {
        public bool IsLoggedIn { get; private set; }
        public LoggedInEventArgs(bool isLoggedIn) { IsLoggedIn = isLoggedIn; }
    }

    /// <summary>One data message of the stream, e.g. {"/api/device/site":{...}}.</summary>
    public class DataEventArgs : EventArgs
    {
        public JObject JsonData { get; private set; }
        public DataEventArgs(JObject jsonData) { JsonData = jsonData; }
    }

    /// <summary>The session's subscribed paths as the device reports them, each wrapped in double quotes.</summary>
    public class SubscriptionEventArgs : EventArgs
    {
        public List<string> SubscriptionList { get; private set; }
        public SubscriptionEventArgs(List<string> subscriptionList) { SubscriptionList = subscriptionList; }
    }

    /// <summary>A status or error text of the client.</summary>
    public class MessageEventArgs : EventArgs
    {
        public string Message { get; private set; }
        public MessageEventArgs(string message) { Message = message; }
    }
}
