/*
 * Runs one SSH shell session at a time with a password login. ConnectAsync starts a worker that
 * claims _client under the lock, logs in, opens a shell stream and then starts a background reader
 * thread that raises DataReceived for each chunk of output. _client and _shell, guarded by _lock,
 * are the shared state. Disconnect and LinkLost each take the client out of _client under the
 * lock, and LinkLost does nothing once its client has been removed or replaced, so a dropped link
 * is reported once. Send reads _shell under the lock and writes outside it.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dorrorel_Core.Functions;
using Dorrorel_Core.Interfaces.Communications;
using DorrorelRemoteDeviceConfiguration;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace Dorrorel_DotNetSshClient
{
    /// <summary>
    /// An SSH shell link (SSH.NET, password login): text sent goes to the shell as typed, the shell's output comes
    /// back through DataReceived. Status codes raised: Connecting, Connected, Disconnecting, Disconnected, Lost,
    /// Timeout, NoHost, Fail.
    /// </summary>
    public class DotNetSshClient : DorrorelCommunicationBase
    {
        /// <summary>
        /// Guards _client and _shell; the SSH calls themselves (login, disconnect, read, write) are
        /// made with it released.
        /// </summary>
        readonly object _lock = new object();
        readonly NetworkConfiguration _configuration;
        SshClient _client;
        ShellStream _shell;

        /// <summary>
        /// A null configuration is replaced with an empty one, so the accessors below never
        /// dereference null; Port then starts at 22.
        /// </summary>
        public DotNetSshClient(NetworkConfiguration configuration) { _configuration = configuration ?? new NetworkConfiguration(); }

        /// <summary>
        /// The accessors read and write the configuration object passed in, so a change made
        /// through either one is seen by both.
        /// </summary>
        public string IpAddress { get => _configuration.IpAddress; set => _configuration.IpAddress = value; }
        public ushort Port { get => _configuration.Port; set => _configuration.Port = value; }
        public string Username { get => _configuration.Username; set => _configuration.Username = value; }
        public string Password { get => _configuration.Password; set => _configuration.Password = value; }

        /// <summary>Looks the name up (DNS) in the background and then sets IpAddress.</summary>
        public void ResolveHostname(string hostName)
        {
            var resolver = new FenmeVan.ResolveHostnameDriver();
            if (ClassLogger != null) resolver.ClassLogger = ClassLogger;
            ResolveInBackground(hostName, resolver.ResolveHostname, address => IpAddress = address, StatusCodes.NoHost);
        }

        /// <summary>Starts the login in the background.</summary>
        public override void Connect() { _ = ConnectAsync(); }

        /// <summary>Logs in and opens the shell; completes when connected or failed.</summary>
        public override Task ConnectAsync()
        {
            // A running session, or a login still in progress, already holds _client, so a second
            // call returns a completed task at once without waiting for that login.
            lock (_lock) if (_client != null) return Task.CompletedTask;
            return Task.Run(ConnectNow);
        }

        void ConnectNow()
        {
            SshClient client;
            lock (_lock)
            {
                // Checked again here because two ConnectAsync calls can both pass the first check
                // before either worker runs.
                if (_client != null) return;
                if (string.IsNullOrEmpty(IpAddress))
                {
                    ErrorMessage = "No address set";
                    SetStatus(StatusCodes.NoHost);
                    return;
                }
                // _client is claimed before the slow login so that Connect and Disconnect calls
                // made meanwhile see the session. A null username or password is sent as empty.
                _client = client = new SshClient(IpAddress, Port, Username ?? "", Password ?? "");
            }
            SetStatus(StatusCodes.Connecting);
            try
            {
                // Limits the login wait to 10 s; a SshOperationTimeoutException is reported as
                // Timeout by the catch below.
                client.ConnectionInfo.Timeout = TimeSpan.FromSeconds(10);
                // Errors the library raises later go to LinkLost, which ignores them once this
                // client is no longer current.
                client.ErrorOccurred += (s, e) => LinkLost(client, e.Exception.Message);
                client.Connect();
                // CreateShellStream arguments: terminal name "dumb", 80 columns, 24 rows, 800x600
                // pixels, 4096-byte buffer.
                var shell = client.CreateShellStream("dumb", 80, 24, 800, 600, 4096);
                lock (_lock)
                {
                    // Disconnect ran during the login and took _client away, so this session is
                    // dropped without raising Connected.
                    if (_client != client) { client.Dispose(); return; }
                    _shell = shell;
                }
                ErrorMessage = "";
                SetConnected(true);
                SetStatus(StatusCodes.Connected);
                // Each session gets its own reader thread. It is handed its own client and shell,
                // so a late failure on it cannot end a newer session.
                new Thread(() => Receive(client, shell)) { IsBackground = true }.Start();
            }
            catch (Exception ex)
            {
                ClassLogger?.Error("SSH login to {Address}:{Port} failed: {Error}", IpAddress, Port, ex.Message);
                ErrorMessage = ex.Message;
                // Releases the claim only if Disconnect has not already cleared it, so a later
                // Connect can try again.
                lock (_lock) if (_client == client) _client = null;
                client.Dispose();
                // Example: an unknown host name gives a SocketException with HostNotFound, which
                // is reported as NoHost. Every failure other than a timeout or an unknown host is
                // reported as Fail.
                SetStatus(ex is SshOperationTimeoutException ? StatusCodes.Timeout
                    : ex is SocketException se && se.SocketErrorCode == SocketError.HostNotFound ? StatusCodes.NoHost
                    : StatusCodes.Fail);
            }
        }

        void Receive(SshClient client, ShellStream shell)
        {
            var buffer = new byte[4096];
            try
            {
                int n;
                // A read count of 0 ends the loop and is reported as a lost link.
                while ((n = shell.Read(buffer, 0, buffer.Length)) > 0)
                {
                    // Each read is raised as its own DataReceived text, so one device reply may
                    // arrive in several pieces that a handler must join.
                    var text = Encoding.UTF8.GetString(buffer, 0, n);
                    ClassLogger?.Verbose("Received: [{Message}]", TextFunctions.ByteArrayToMixAscii(Encoding.UTF8.GetBytes(text)));
                    RaiseDataReceived(text);
                }
                LinkLost(client, "Shell closed");
            }
            catch (Exception ex) { LinkLost(client, ex.Message); }
        }

        /// <summary>The link went down without Disconnect.</summary>
        void LinkLost(SshClient client, string reason)
        {
            lock (_lock)
            {
                // A stale client from a session that has already ended or been replaced is
                // ignored.
                if (_client != client) return;
                _client = null;
                _shell = null;
            }
            ClassLogger?.Warning("SSH link lost: {Reason}", reason);
            ErrorMessage = reason;
            client.Dispose();
            SetConnected(false);
            SetStatus(StatusCodes.Lost);
        }

        public override void Disconnect()
        {
            SshClient client;
            lock (_lock)
            {
                client = _client;
                _client = null;
                _shell = null;
            }
            // When no session exists, nothing happens and no status is raised, so repeated calls
            // raise Disconnected once.
            if (client == null) return;
            SetStatus(StatusCodes.Disconnecting);
            // Errors from closing a link that is already broken are ignored; the client is
            // disposed either way.
            try { client.Disconnect(); } catch (Exception) { }
            client.Dispose();
            SetConnected(false);
            SetStatus(StatusCodes.Disconnected);
        }

        /// <summary>
        /// Runs the blocking Disconnect on the thread pool.
        /// </summary>
        public override Task DisconnectAsync() { return Task.Run(Disconnect); }

        public override void Send(string msg)
        {
            ShellStream shell;
            lock (_lock) shell = _shell;
            if (shell == null)
            {
                ClassLogger?.Warning("Not connected: [{Message}] not sent", msg);
                return;
            }
            ClassLogger?.Verbose("Sending: [{Message}]", msg);
            // Text goes to the shell exactly as given, with no line ending added, so a command
            // must carry its own terminator; null writes nothing.
            try { shell.Write(msg ?? ""); shell.Flush(); }
            catch (Exception ex) { ErrorMessage = ex.Message; ClassLogger?.Error("Send failed: {Error}", ex.Message); }
        }

        /// <summary>
        /// Latin-1 maps each byte to one char before the text path above is used.
        /// </summary>
        public override void Send(byte[] msg) { Send(Encoding.Latin1.GetString(msg)); }
    }
}
