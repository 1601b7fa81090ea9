using System;
using System.Net;
using System.Threading.Tasks;
using Serilog;

namespace Dorrorel_Core.Interfaces.Communications
{
    /// <summary>
    /// What the .NET links (TCP, UDP, SSH) share: the three events and the state they report, the logger
    /// (tagged with the link's class) and the async sends. A status handler that throws stops neither the link nor the
    /// call that raised the status: it is logged.
    /// </summary>
    public abstract class DorrorelCommunicationBase : IDorrorelCommunication
    {
        ILogger _classLogger;

        protected DorrorelCommunicationBase() { _classLogger = Log.Logger.ForContext(GetType()); }

        public event EventHandler<StatusChangedEventArgs> StatusChanged;
        public event EventHandler<DataReceivedEventArgs> DataReceived;
        public event EventHandler<ConnectionChangedEventArgs> ConnectionChanged;

        public bool IsConnected { get; private set; }
        public StatusCodes Status { get; private set; } = StatusCodes.Disconnected;
        public string ErrorMessage { get; protected set; } = "";

        public ILogger ClassLogger
        {
            get => _classLogger;
            set => _classLogger = value?.ForContext(GetType());
        }

        public abstract void Connect();
        public abstract Task ConnectAsync();
        public abstract void Disconnect();
        public abstract Task DisconnectAsync();
        public abstract void Send(string msg);
        public abstract void Send(byte[] msg);

        public Task SendAsync(string msg) { Send(msg); return Task.CompletedTask; }

        public Task SendAsync(byte[] msg) { Send(msg); return Task.CompletedTask; }

        /// <summary>Looks the name up in the background; the address found goes to found, else the status failed is raised.</summary>
        protected void ResolveInBackground(string hostName, Func<string, Task<IPAddress>> lookup, Action<string> found, StatusCodes failed)
        {
            Task.Run(async () =>
            {
                var address = await lookup(hostName);
                if (address != null) { found(address.ToString()); return; }
                ErrorMessage = "Failed to resolve " + hostName;
                SetStatus(failed);
            });
        }

        protected void SetStatus(StatusCodes status)
        {
            Status = status;
            try { StatusChanged?.Invoke(this, new StatusChangedEventArgs { Status = status }); }
            catch (Exception ex) { ClassLogger?.Warning("A status handler failed on {Status}: {Error}", status, ex.Message); }
        }

        /// <summary>Raises ConnectionChanged when the state changes.</summary>
        protected void SetConnected(bool connected)
        {
            if (IsConnected == connected) return;
            IsConnected = connected;
            ConnectionChanged?.Invoke(this, new ConnectionChangedEventArgs { IsConnected = connected });
        }

        protected void RaiseDataReceived(string data) { DataReceived?.Invoke(this, new DataReceivedEventArgs(data)); }
    }
}
