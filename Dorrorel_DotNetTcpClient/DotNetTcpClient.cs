/*
 * Keeps one TCP link to IpAddress:Port up in a loop. StartLink creates the cancellation source and
 * the first-attempt task under the lock and starts RunLink. RunLink connects, publishes _client
 * and _stream, reads until the remote end closes or a read fails, waits ReconnectDelay and starts
 * over. Disconnect cancels that loop and disposes the current client, and Send writes to whatever
 * _stream is published at that moment. _lock guards the four shared fields; the network calls run
 * outside it.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dorrorel_Core.Functions;
using Dorrorel_Core.Interfaces.Communications;

namespace Dorrorel_DotNetTcpClient
{
    /// <summary>
    /// A TCP client link: Connect keeps the link up (a failed or dropped link is tried again every
    /// ReconnectDelay ms) until Disconnect. Text goes out and comes in as Latin-1.
    /// Status codes raised: Connecting, Connected, Disconnected (the link dropped or was closed), Faulted (a connect
    /// failed, no address is set or the name was not resolved). A status handler that throws stops neither the link
    /// nor the call that raised the status.
    /// </summary>
    public class DotNetTcpClient : DorrorelCommunicationBase
    {
        /// <summary>
        /// Latin-1 maps byte values 0–255 one to one onto chars 0–255, so binary protocol bytes
        /// survive the string round trip in both directions.
        /// </summary>
        static readonly Encoding Latin1 = Encoding.Latin1;
        readonly object _lock = new object();
        TcpClient _client;
        NetworkStream _stream;
        /// <summary>
        /// Non-null while a loop should run. Disconnect cancels and clears it, and StartLink also
        /// uses it to tell whether a loop already exists.
        /// </summary>
        CancellationTokenSource _run;
        /// <summary>
        /// Completed by the first attempt of the current run, whether it succeeds or fails; every
        /// ConnectAsync call during that run gets this same task.
        /// </summary>
        TaskCompletionSource<bool> _firstAttempt;

        public string IpAddress { get; set; }
        public ushort Port { get; set; }
        /// <summary>Wait before another connection attempt, in ms.</summary>
        const int ReconnectDelay = 5000;

        /// <summary>Looks the name up (DNS) in the background and then sets IpAddress.</summary>
        public void ResolveHostname(string hostName)
        {
            var resolver = new FenmeVan.ResolveHostnameDriver();
            if (ClassLogger != null) resolver.ClassLogger = ClassLogger;
            ResolveInBackground(hostName, resolver.ResolveHostname, address => IpAddress = address, StatusCodes.Faulted);
        }

        public override void Connect() { StartLink(); }

        /// <summary>Completes when the first attempt has connected or failed.</summary>
        public override Task ConnectAsync() { return StartLink(); }

        Task StartLink()
        {
            lock (_lock)
            {
                // A loop is already running, so the caller gets the same first-attempt task. It
                // may have completed long ago, even if the link has dropped since.
                if (_run != null) return _firstAttempt.Task;
                _run = new CancellationTokenSource();
                // RunContinuationsAsynchronously stops an awaiting caller's continuation from
                // running inline on the link loop when TrySetResult is called.
                _firstAttempt = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                // Token and first are captured now, so a later Disconnect and Connect pair, which
                // replaces _run and _firstAttempt, cannot redirect this loop.
                var token = _run.Token;
                var first = _firstAttempt;
                Task.Run(() => RunLink(token, first));
                return first.Task;
            }
        }

        async Task RunLink(CancellationToken token, TaskCompletionSource<bool> first)
        {
            while (!token.IsCancellationRequested)
            {
                // Each attempt uses a fresh TcpClient, because a disposed one cannot connect
                // again.
                var client = new TcpClient();
                try
                {
                    // A missing address counts as a failed attempt: Faulted is raised, first
                    // completes with false, and the loop tries again after ReconnectDelay. An
                    // IpAddress set later, for example by ResolveHostname, is picked up without
                    // another Connect.
                    if (string.IsNullOrEmpty(IpAddress))
                    {
                        ErrorMessage = "No address set";
                        SetStatus(StatusCodes.Faulted);
                    }
                    else
                    {
                        SetStatus(StatusCodes.Connecting);
                        ClassLogger?.Debug("Connecting to {Address}:{Port}", IpAddress, Port);
                        await client.ConnectAsync(IpAddress, Port, token);
                        // The stream is published only once connected, so Send sees a stream only
                        // while a link is live.
                        lock (_lock) { _client = client; _stream = client.GetStream(); }
                        ErrorMessage = "";
                        SetConnected(true);
                        SetStatus(StatusCodes.Connected);
                        first.TrySetResult(true);
                        // Returns when the remote end closes; a cancellation or a read error
                        // throws into the catches below.
                        await Receive(client.GetStream(), token);
                        // Disconnect has already disposed the client and raised Disconnected, so
                        // the loop only exits.
                        if (token.IsCancellationRequested) break;
                        ClassLogger?.Warning("Connection closed by {Address}:{Port}", IpAddress, Port);
                        ErrorMessage = "Connection closed by the remote end";
                        Drop(client);
                    }
                }
                catch (Exception ex) when (!token.IsCancellationRequested)
                {
                    ClassLogger?.Error("Connection to {Address}:{Port} failed: {Error}", IpAddress, Port, ex.Message);
                    ErrorMessage = ex.Message;
                    // IsConnected tells a drop after a live link (Drop raises Disconnected) apart
                    // from a connect that never succeeded (Faulted).
                    if (IsConnected) Drop(client);
                    else { client.Dispose(); SetStatus(StatusCodes.Faulted); }
                }
                catch (Exception) { client.Dispose(); }
                // Completes the first-attempt task with false if nothing has completed it yet, for
                // example after a failed connect, a missing address or a Disconnect during the
                // first attempt; later calls do nothing.
                first.TrySetResult(false);
                // Cancellation ends the wait early, and the while condition then stops the loop.
                // Example: a device that refuses connections is tried about every 5 s plus the
                // time each attempt takes.
                try { await Task.Delay(ReconnectDelay, token); } catch (OperationCanceledException) { }
            }
        }

        async Task Receive(NetworkStream stream, CancellationToken token)
        {
            var buffer = new byte[4096];
            int n;
            // Reads up to 4096 bytes at a time; a count of 0 means the remote end closed the
            // connection.
            while ((n = await stream.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
            {
                // The copy holds exactly the n bytes received, not the rest of the reused buffer.
                var bytes = new byte[n];
                Array.Copy(buffer, bytes, n);
                ClassLogger?.Verbose("Received: [{Message}]", TextFunctions.ByteArrayToMixAscii(bytes));
                RaiseDataReceived(Latin1.GetString(bytes));
            }
        }

        void Drop(TcpClient client)
        {
            // The shared fields are cleared only if they still belong to this client, so a newer
            // link published meanwhile is left alone.
            lock (_lock) { if (_client == client) { _client = null; _stream = null; } }
            client.Dispose();
            SetConnected(false);
            SetStatus(StatusCodes.Disconnected);
        }

        public override void Disconnect()
        {
            TcpClient client;
            lock (_lock)
            {
                // Cancelling stops a pending connect, read or retry delay, and clearing _run lets
                // the next Connect start a new loop.
                _run?.Cancel();
                _run = null;
                client = _client;
                _client = null;
                _stream = null;
            }
            // With no live link (never connected, or between attempts), the loop is still stopped
            // but no Disconnected status is raised.
            if (client == null) return;
            ClassLogger?.Debug("Disconnecting from {Address}:{Port}", IpAddress, Port);
            client.Dispose();
            SetConnected(false);
            SetStatus(StatusCodes.Disconnected);
        }

        public override Task DisconnectAsync()
        {
            Disconnect();
            return Task.CompletedTask;
        }

        /// <summary>
        /// null sends nothing; a char above 255 has no Latin-1 byte and is replaced by the encoder.
        /// </summary>
        public override void Send(string msg) { Send(Latin1.GetBytes(msg ?? "")); }

        public override void Send(byte[] msg)
        {
            NetworkStream stream;
            lock (_lock) stream = _stream;
            if (stream == null)
            {
                ClassLogger?.Warning("Not connected: [{Message}] not sent", TextFunctions.ByteArrayToMixAscii(msg));
                return;
            }
            ClassLogger?.Verbose("Sending: [{Message}]", TextFunctions.ByteArrayToMixAscii(msg));
            // Writes are serialised on the stream object, so two threads sending at once cannot
            // interleave their bytes.
            try { lock (stream) stream.Write(msg, 0, msg.Length); }
            catch (Exception ex) { ErrorMessage = ex.Message; ClassLogger?.Error("Send failed: {Error}", ex.Message); }
        }
    }
}
