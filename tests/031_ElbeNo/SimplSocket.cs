using System;
using System.Reflection;
using Dorrorel_DotNetTcpClient;

namespace Tests
{
    /// <summary>
    /// Plays the SIMPL program's TCP client symbol for a wrapper whose socket is on the SIMPL side: connect requests
    /// and text to send go to the device, the device's text and the connection state come back, through the
    /// wrapper's own members (names given, as the SIMPL program wires them).
    /// </summary>
    public sealed class SimplSocket : IDisposable
    {
        readonly DotNetTcpClient _tcp = new DotNetTcpClient { IpAddress = "127.0.0.1" };

        public SimplSocket(object wrapper, int port, string connectEvent, string transmitEvent, string feedback, string received)
        {
            _tcp.Port = (ushort)port;
            var type = wrapper.GetType();
            var value = (Func<object, object>)(args => args.GetType().GetProperty("Value")?.GetValue(args) ?? args);
            Hook(wrapper, type.GetEvent(connectEvent), a => { if (Convert.ToUInt16(value(a)) != 0) _tcp.Connect(); else _tcp.Disconnect(); });
            Hook(wrapper, type.GetEvent(transmitEvent), a => _tcp.Send((string)value(a)));
            var feedbackMethod = type.GetMethod(feedback);
            var receivedMethod = type.GetMethod(received);
            _tcp.ConnectionChanged += (s, e) => feedbackMethod.Invoke(wrapper, new object[] { (ushort)(e.IsConnected ? 1 : 0) });
            _tcp.DataReceived += (s, e) => receivedMethod.Invoke(wrapper, new object[] { e.String });
        }

        static void Hook(object target, EventInfo ev, Action<object> action)
        {
            var argType = ev.EventHandlerType.GetMethod("Invoke").GetParameters()[1].ParameterType;
            var method = typeof(SimplSocket).GetMethod(nameof(Handler), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(argType);
            ev.AddEventHandler(target, Delegate.CreateDelegate(ev.EventHandlerType, action, method));
        }

        static void Handler<T>(Action<object> action, object sender, T args) { action(args); }

        /// <summary>Connects as the program does when its connect signal is held high.</summary>
        public void Connect() { _tcp.Connect(); }

        public void Dispose() { _tcp.Disconnect(); }
    }
}
