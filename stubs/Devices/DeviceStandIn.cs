// Stand-ins for the devices and servers that the drivers speak to: each one listens on 127.0.0.1 only, keeps the
// device's state, answers from it and reports what it receives. This file holds the common base classes.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Devices
{
    /// <summary>A device stand-in: started on a port of this machine, stopped by Dispose.</summary>
    public abstract class DeviceStandIn : IDisposable
    {
        /// <summary>Each line received or sent, for the console and the tests.</summary>
        public event Action<string> Log;
        public int Port { get; protected set; }
        /// <summary>Starts listening on 127.0.0.1; port 0 takes a free one (see Port).</summary>
        public abstract void Start(int port);
        /// <summary>Started from the console: the arguments after the port go to stand-ins that take more (NanoleafPanel).</summary>
        public virtual void Start(int port, string[] more) { Start(port); }
        public abstract void Dispose();
        protected void Report(string line) { Log?.Invoke(line); }
        /// <summary>A line typed at the stand-in's console (e.g. a change made on the device's own panel).</summary>
        public virtual void Command(string line) { Report("unknown command: " + line); }

        /// <summary>Runs an action on a background thread.</summary>
        protected static void Run(Action action) { new Thread(() => action()) { IsBackground = true }.Start(); }

        /// <summary>Serves each connection that accept gives on its own thread, until accept throws (the listener stopped).</summary>
        protected static void AcceptEach<T>(Func<T> accept, Action<T> serve)
        {
            Run(() =>
            {
                try { while (true) { var c = accept(); Run(() => serve(c)); } }
                catch (Exception) { }
            });
        }

        /// <summary>Listens for TCP connections on 127.0.0.1 (port 0: a free one, see Port) and serves each with serve.</summary>
        protected TcpListener Listen(int port, Action<TcpClient> serve)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            AcceptEach(listener.AcceptTcpClient, serve);
            return listener;
        }
    }

    /// <summary>A TCP device: each client is served by Converse on its own thread.</summary>
    public abstract class TcpDevice : DeviceStandIn
    {
        TcpListener _listener;
        readonly List<NetworkStream> _clients = new List<NetworkStream>();

        public override void Start(int port) { _listener = Listen(port, Serve); }

        void Serve(TcpClient client)
        {
            var stream = client.GetStream();
            lock (_clients) _clients.Add(stream);
            try { Converse(stream); }
            catch (Exception) { }
            lock (_clients) _clients.Remove(stream);
            client.Close();
        }

        /// <summary>Reads and answers one client until it goes.</summary>
        protected abstract void Converse(NetworkStream client);

        /// <summary>The clients connected now.</summary>
        protected NetworkStream[] Clients { get { lock (_clients) return _clients.ToArray(); } }

        /// <summary>Writes bytes to one client, reported as shown.</summary>
        protected void Write(NetworkStream client, byte[] bytes, string shown)
        {
            Report(">> " + shown);
            lock (client) client.Write(bytes, 0, bytes.Length);
        }

        /// <summary>Sends to every connected client (unsolicited notifications); a client that fails is passed over.</summary>
        protected void ToEachClient(Action<NetworkStream> send)
        {
            foreach (var c in Clients) { try { send(c); } catch (Exception) { } }
        }

        public override void Dispose()
        {
            _listener?.Stop();
            lock (_clients) foreach (var c in _clients) c.Close();
        }
    }

    /// <summary>A TCP device that speaks in text lines: each complete line goes to Handle, which writes replies.</summary>
    public abstract class TcpLineDevice : TcpDevice
    {
        protected virtual string NewLine { get { return "\n"; } }

        protected override void Converse(NetworkStream stream)
        {
            OnConnected(stream);
            var pending = new StringBuilder();
            var buf = new byte[4096];
            int n;
            while ((n = stream.Read(buf, 0, buf.Length)) > 0)
            {
                pending.Append(Encoding.ASCII.GetString(buf, 0, n));
                string text = pending.ToString();
                int pos;
                while ((pos = text.IndexOf(NewLine, StringComparison.Ordinal)) >= 0)
                {
                    var line = text.Substring(0, pos).TrimEnd('\r');
                    text = text.Substring(pos + NewLine.Length);
                    if (line.Length == 0) continue;
                    Report("<< " + line);
                    Handle(stream, line);
                }
                pending.Clear().Append(text);
            }
        }

        protected virtual void OnConnected(NetworkStream client) { }

        /// <summary>Answers one line on the client that sent it.</summary>
        protected abstract void Handle(NetworkStream client, string line);

        /// <summary>Writes one whole line to one client.</summary>
        protected void Send(NetworkStream client, string line) { Write(client, Encoding.ASCII.GetBytes(line + NewLine), line); }

        /// <summary>Writes one whole line to every connected client (unsolicited notifications).</summary>
        public void Broadcast(string line) { ToEachClient(c => Send(c, line)); }
    }
}
