// SimplHost: the SIMPL program's TCP/IP client and UDP symbols, for a wrapper whose socket is on the SIMPL side.
using System;
using System.Reflection;
using Dorrorel_Core.Interfaces.Communications;
using Dorrorel_DotNetTcpClient;
using Dorrorel_DotNetUdpClient;

namespace SimplHost
{
    /// <summary>
    /// Plays the SIMPL program's TCP/IP client or UDP symbol for a wrapper whose socket is on the SIMPL side: connect
    /// requests and text to send go to the device, the device's text and the connection state come back, through the
    /// wrapper's own members (names given, as the SIMPL program wires them). In a script:
    /// new s SimplSocket wrapper TCP|UDP address port connectEvent transmitEvent connectFeedback received
    /// </summary>
    public sealed class SimplSocket : IDisposable
    {
        readonly IDorrorelCommunication _socket;

        public SimplSocket(object wrapper, string protocol, string address, ushort port, string connectEvent, string transmitEvent, string feedback, string received)
        {
            if (protocol.Equals("UDP", StringComparison.OrdinalIgnoreCase)) _socket = new DotNetUdpClient { IpAddress = address, Port = port };
            else if (protocol.Equals("TCP", StringComparison.OrdinalIgnoreCase)) _socket = new DotNetTcpClient { IpAddress = address, Port = port };
            else throw new ArgumentException("protocol is TCP or UDP, not " + protocol);
            var type = wrapper.GetType();
            var value = (Func<object, object>)(args => args.GetType().GetProperty("Value")?.GetValue(args) ?? args);
            Hook(wrapper, type.GetEvent(connectEvent), a => { if (Convert.ToUInt16(value(a)) != 0) _socket.Connect(); else _socket.Disconnect(); });
            Hook(wrapper, type.GetEvent(transmitEvent), a => _socket.Send((string)value(a)));
            var feedbackMethod = type.GetMethod(feedback);
            var receivedMethod = type.GetMethod(received);
            _socket.ConnectionChanged += (s, e) => feedbackMethod.Invoke(wrapper, new object[] { (ushort)(e.IsConnected ? 1 : 0) });
            _socket.DataReceived += (s, e) => receivedMethod.Invoke(wrapper, new object[] { e.String });
        }

        static void Hook(object target, EventInfo ev, Action<object> action)
        {
            var argType = ev.EventHandlerType.GetMethod("Invoke").GetParameters()[1].ParameterType;
            var method = typeof(SimplSocket).GetMethod(nameof(Handler), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(argType);
            ev.AddEventHandler(target, Delegate.CreateDelegate(ev.EventHandlerType, action, method));
        }

        static void Handler<T>(Action<object> action, object sender, T args) { action(args); }

        /// <summary>Connects as the program does when its connect signal is held high.</summary>
        public void Connect() { _socket.Connect(); }

        public void Dispose() { _socket.Disconnect(); }
    }
}
