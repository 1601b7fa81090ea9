/*
 * Sends queued requests to a device over UDP and routes its replies to the registered components.
 * Requests go through Enqueue into the priority queue commUtil, which is paired with the explicit
 * ICommUtil members; SendMessage there stores the request as lastRequest and writes its bytes to
 * the transport. MyClient_MessageReceived parses each datagram, checks it against lastRequest, and
 * hands ordinary replies to the sending component or to every component before marking the request
 * good. Transport connect and disconnect events start or stop the queue, reset components and arm
 * reconnection, while the initialization check starts or stops a 5000 ms poll timer.
 */
using System;
using System.Collections.Generic;
using Crestron.SimplSharp;
using ZENLETIX.SimplSharp.Library.Comm.Common;
using ZENLETIX.SimplSharp.Library.Comm;
using ZENLETIX.SimplSharp.Library.Comm.Priority;
using ZENLETIX.SimplSharp.Library.Components.Common;
using ZENLETIX.SimplSharp.Library.Components.Registration;
using ZENLETIX.SimplSharp.Library.IO.Common;

using EvsaTra.Events;
using EvsaTra.Interfaces;
using EvsaTra.Protocol;
using EvsaTra.Transport;
using EvsaTra.Utilities;

using System.Timers;
using System.Linq;
using System.Threading;

/**
 This command processor is one command processor for multiple devices of the same type. Each device shares the same
 connection. The command processor gets the responses from a device and sends the responses back to the component
 that requested the response.
**/

namespace EvsaTra
{
    public class CommandProcessor : IDanteEnabledLoudspeakersProcessor
    {
        /** CONSTANTS **/
        protected const int BUFFER_SIZE = 10000;

        /** SOCKET VARIABLE **/
        private IDanteEnabledLoudspeakersProcessor me;
        /// <summary>
        /// Single transport shared by all components; Connect attaches its data handler, Disconnect
        /// removes it, and its connect and disconnect events feed UpdateCommunication.
        /// </summary>
        private UDPTransport myUDPClient;
        private ByteBuffer myBuffer;

        /** PROTOCOL VARIABLES**/
        private PriorityCommUtil<DanteEnabledLoudspeakersRequest> commUtil = null;
        /// <summary>
        /// Set in SendMessage just before the bytes go out; every incoming reply is checked against
        /// it, so only the most recently sent request can be paired with a reply.
        /// </summary>
        private DanteEnabledLoudspeakersRequest lastRequest = null;

        /** CONNECTION VARIABLES **/
        private ushort UDPPORT = 17221;
        /// <summary>
        /// Null until RegistrationFinished builds it; GetInitialized, Poll and the receive handler
        /// iterate it without a null check, so they rely on registration having finished (a
        /// NullReferenceException there is caught and logged).
        /// </summary>
        private List<IDanteEnabledLoudspeakersComponent> myComponents = null;
        private ushort commandProcessorID = 0;
        private string commandProcessorMAC = "";
        private string deviceMac = "";
        private string ipAddress = "";
        /// <summary>
        /// Last states reported through the events; UpdateCommunication and UpdateInitialize
        /// compare against these so their handlers run only when a state actually changes.
        /// </summary>
        private bool isCommunicating = false;
        private bool isInitialized = false;
        /// <summary>
        /// Set by Connect and cleared by Disconnect; decides whether a strikeout or a lost
        /// connection leads to a reconnect attempt.
        /// </summary>
        private bool autoReconnect = false;

        /** TIMING VARIABLES **/
        protected readonly ushort POLLTIMEINTERVAL = 5000;
        private System.Timers.Timer pollTimer;

        public event DigitalSigEventHandler OnCommunicationChange;
        public event DigitalSigEventHandler OnInitializationChange;
        public event EventHandler OnReady;
        public event SerialSigEventHandler OnDebugMessage;

        /// <summary>
        /// Constructor for the CommandProcessor.
        /// </summary>
        public CommandProcessor()
        {
            commUtil = new PriorityCommUtil<DanteEnabledLoudspeakersRequest>(this);
            myBuffer = new ByteBuffer();
            commUtil.AutoInitialize = true;

            myUDPClient = new UDPTransport();

            myUDPClient.OnConnected += MyClient_Connected;
            myUDPClient.OnDisconnected += MyClient_Disconnected;

            // With AutoReset the timer repeats every POLLTIMEINTERVAL ms (5000) until stopped; it
            // is started only by ProcessInitialize and stopped by ProcessInitialize and
            // Disconnect.
            pollTimer = new System.Timers.Timer(POLLTIMEINTERVAL);
            pollTimer.Elapsed += PollTimerCallback;
            pollTimer.AutoReset = true;

            // Interface-typed alias of this: explicit interface members such as DebugMessage,
            // Enqueue and Poll cannot be called on this directly, so internal calls go through me.
            me = this;
        }

        /// <summary>
        /// Configure the CommandProcessor.
        /// </summary>
        public void Configure(ushort Id, string ipAddress)
        {
            try
            {
                me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "CommandProcessor.Configure.");

                this.commandProcessorID = Id;
                this.ipAddress = ipAddress;
                // Reads the MAC of Ethernet adapter 0 on the control system; both MACs are handed
                // to ProtocolUtil before any request is built.
                commandProcessorMAC = CrestronEthernetHelper.GetEthernetParameter(CrestronEthernetHelper.ETHERNET_PARAMETER_TO_GET.GET_MAC_ADDRESS, 0);
                deviceMac = "00:00:00:00:00:00";
                ProtocolUtil.SetProcessorMac(commandProcessorMAC);
                ProtocolUtil.SetDeviceMac(deviceMac);

                myUDPClient.Configure(this.ipAddress, UDPPORT);

                //Registar - query for components and register them
                Registrar.Register(this);
            }
            catch (Exception e)
            {
                ErrorLog.Exception("CommandProcessor.Configure.Exception", e);
            }

        }

        public void Connect()
        {
            try
            {
                // Set before the address check, so even a Connect with no address arms
                // auto-reconnect for later disconnect events.
                autoReconnect = true;
                // Check to make sure the client has been created and an address is configured.
                if (myUDPClient != null && !string.IsNullOrEmpty(ipAddress))
                {
                    me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "CommandProcessor.Connect | " + ipAddress);
                    myUDPClient.Connect();
                    // Any handler left from an earlier Connect is removed before it is added, so
                    // only one handler is ever attached.
                    myUDPClient.DataReceived -= MyClient_MessageReceived;
                    myUDPClient.DataReceived += MyClient_MessageReceived;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Exception("CommandProcessor.Connect.Exception", e);
            }
        }

        public void Disconnect()
        {
            try
            {
                me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "CommandProcessor.Disconnect | " + ipAddress);
                // Cleared before the listening check, so a later disconnect event does not trigger
                // reconnection even when the transport was already closed.
                autoReconnect = false;
                // Check to make sure the client has been created and is listening.
                if (myUDPClient != null && myUDPClient.IsListening)
                {
                    // Polling stops first so the timer does not keep enqueuing status requests
                    // while the transport goes down.
                    PollTimerStop();
                    myUDPClient.Disconnect();
                    myUDPClient.DataReceived -= MyClient_MessageReceived;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Exception("CommandProcessor.Disconnect.Exception", e);
            }
        }

        private void ClientDisconnect()
        {
            try
            {
                me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "CommandProcessor.ClientDisconnect | " + ipAddress);
                // Example: a strikeout after Connect finds autoReconnect true, so Reconnect runs
                // Disconnect then Connect; after an explicit Disconnect it is false and nothing
                // happens.
                if (autoReconnect)
                    me.Reconnect();
            }
            catch (Exception e)
            {
                ErrorLog.Exception("CommandProcessor.ClientDisconnect.Exception", e);
            }
        }

        /*
        Any response that this command processor can recognize is handled here.
        It is important that only a single command processor is created for each IP address.
        If two command processors are created to handle the same IP address then the responses will be received by both processors.
        */
        void MyClient_MessageReceived(object sender, byte[] data)
        {
            try
            {
                me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "CommandProcessor.MyClient_MessageReceived | " + data.ToAsciiHexString());

                // Each datagram is parsed on its own as one whole response.
                DanteEnabledLoudspeakersResponse response = new DanteEnabledLoudspeakersResponse(data);
                DanteEnabledLoudspeakersRequest request = lastRequest;

                if (response == null)
                {
                    return;
                }

                // A reply that does not match lastRequest gets only a debug line, and the queue is
                // not told of a good response.
                if (response.IsResponse(request))
                {
                    // Heartbeat replies refresh the queue's heartbeat tracking; they are also
                    // shown to every component, but only while the processor is not initialized.
                    if (response.IsHeartbeat())
                    {
                        commUtil.ReceivedHeartbeat();

                        if (!isInitialized)
                        {
                            foreach (var component in myComponents)
                            {
                                component.ProcessResponse(response, request);
                            }
                        }
                    }
                    else if (response.IsError())
                    {
                        // The device rejected the request; the sent message is logged and the
                        // reply still counts as good below.
                        me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "Command Not Recognized: " + request.RHMessage.ToAsciiHexString());
                    }
                    else
                    {

                        // A request carrying its sender goes back to that sender only; a request
                        // without one goes to every component and to this processor's own handler.
                        if (request.sender != null)
                        {
                            request.sender.ProcessResponse(response, request);
                        }
                        else
                        {
                            foreach (var component in myComponents)
                            {
                                component.ProcessResponse(response, request);
                            }
                            ProccessResponse(response, request);
                        }
                    }

                    me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "Good Response.");
                    // Any matching reply, including heartbeats and errors, completes the current
                    // request in the queue.
                    commUtil.GoodResponse();

                    if (!isInitialized && commUtil.QueueSize() == 0 && lastRequest.IsLastInitRequest())
                    {
                    }
                }
                else
                {
                    me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "");
                }

                myBuffer.Clear();
            }
            catch (Exception e)
            {
                ErrorLog.Exception("CommandProcessor.MyClient_MessageReceived.Exception", e);
            }
        }

        private void MyClient_Disconnected()
        {
            me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "CommandProcessor.ClientDisconnected.");
            UpdateCommunication(false);
        }

        private void MyClient_Connected()
        {
            me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "CommandProcessor.ClientConnected.");
            UpdateCommunication(true);
        }

        private void UpdateCommunication(bool state)
        {
            // Repeated connected or disconnected events with the same state do nothing, so the
            // queue is not restarted or stopped twice.
            if (isCommunicating != state)
            {
                isCommunicating = state;
                ProcessCommunication(state);
            }
        }

        private void UpdateInitialize(bool state)
        {
            // Same change filter for initialization; ProcessInitialize and its event run only when
            // the state flips.
            if (isInitialized != state)
            {
                isInitialized = state;
                ProcessInitialize(state);
            }
        }

        private void ProcessCommunication(bool state)
        {
            try
            {
                // Subscribers hear about the change before the queue is started or stopped.
                OnCommunicationChange?.Invoke(this, new DigitalSigEventArgs(state));
                if (state)
                {
                    commUtil.Start();
                }
                else
                {
                    // On loss the queue stops, every component resets and initialization drops to
                    // false, which also stops the poll timer; the reconnection timer is armed only
                    // while auto-reconnect is on.
                    commUtil.Stop();
                    Reinitialize();
                    if (autoReconnect)
                    {
                        commUtil.StartReconnectionTimer();
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLog.Exception("CommandProcessor.ProcessCommunication.Exception", e);
            }
        }

        private void ProcessInitialize(bool state)
        {
            if (state)
            {
                PollTimerStart();
            }
            else 
            { 
                PollTimerStop();
            }

            OnInitializationChange?.Invoke(this, new DigitalSigEventArgs(state));
        }

        private void Reinitialize()
        {
            try
            {
                // A null list means registration has not finished, so there are no components to
                // reset.
                if (myComponents != null)
                {
                    foreach (IDanteEnabledLoudspeakersComponent component in myComponents)
                    {
                        component.Reinitialize();
                    }
                }
                // Reports uninitialized, which stops the poll timer if it was running and raises
                // OnInitializationChange once.
                UpdateInitialize(false);
            }
            catch (Exception e)
            {
                ErrorLog.Exception("CommandProcessor.Reinitialize", e);
            }
        }

        private void ProccessResponse(DanteEnabledLoudspeakersResponse response, DanteEnabledLoudspeakersRequest request)
        {
        }

        private void PollTimerStart()
        {
            pollTimer?.Start();
        }

        private void PollTimerStop()
        {
            pollTimer?.Stop();
        }

        private void PollTimerCallback(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread because System.Timers.Timer raises Elapsed there, so
            // Poll and its enqueues happen off the caller's thread.
            me.Poll();
        }

        void IProcessor.DebugMessage(DebugTypes Type, string msg)
        {
            // Example: Id 3, ERROR and "timeout" give "[ EvsaTra 3 | ERROR | timeout ]"; only
            // ERROR messages reach the error log, other types are formatted and dropped.
            string debugString = ($"[ EvsaTra {me.Id} | {Type.ToString()} | {msg} ]");
            if (Type == DebugTypes.ERROR)
            {
                ErrorLog.Error(debugString);
            }
        }

        void IProcessor.DebugMessage(DebugTypes Type, string format, params object[] args)
        {
            // Formats first, then reuses the single-string overload, so the same ERROR-only rule
            // applies.
            me.DebugMessage(Type, String.Format(format, args));
        }

        //IProcessor implementation
        ushort IProcessor.Id
        {
            get
            {
                return commandProcessorID;
            }
        }

        void IProcessor.RegistrationFinished()
        {
            try
            {
                // A fresh list on each call, so a repeated registration replaces the components
                // instead of appending to them.
                myComponents = new List<IDanteEnabledLoudspeakersComponent>();
                List<IComponent> temp = Registrar.GetMyComponents(this);
                if (temp != null)
                {
                    foreach (IComponent c in temp)
                    {
                        // Only components of the loudspeaker type are kept and told this is their
                        // main process; others get a warning and are left out.
                        if (c is IDanteEnabledLoudspeakersComponent)
                        {
                            myComponents.Add(c as IDanteEnabledLoudspeakersComponent);
                            c.UpdateMainProcess(this);
                        }
                        else
                        {
                            me.DebugMessage(DebugTypes.DEBUG_STATEMENT, String.Format("CommandProcessor.RegistrationFinished | WARNING: Component is not type {0}", typeof(IDanteEnabledLoudspeakersComponent)));
                        }
                    }
                }

                // OnReady fires once the list is complete, even when Registrar returned null and
                // the list is empty.
                OnReady?.Invoke(this, new EventArgs());

                me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "Registration Finished. Component Count: {0}.", myComponents.Count);
            }
            catch (Exception e)
            {
                ErrorLog.Exception("CommandProcessor.RegistrationFinished", e);
            }
        }

        void IProcessor<DanteEnabledLoudspeakersRequest>.Enqueue(object sender, DanteEnabledLoudspeakersRequest request)
        {
            me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "CommandProcessor.Enqueue | [ " + request.Message.FullMessage.ToHexString() + " ]");

            // Default-priority path; the overload below passes the priority as its numeric ushort
            // value.
            commUtil.Enqueue(request);
        }

        void IProcessor<DanteEnabledLoudspeakersRequest>.Enqueue(object sender, DanteEnabledLoudspeakersRequest request, QueuePriorities priority)
        {
            me.DebugMessage(DebugTypes.DEBUG_STATEMENT, String.Format("CommandProcessor.Enqueue | Priority[{0}] | [ {1} ]", (ushort)priority, request.Message));
            commUtil.Enqueue(request, (ushort)priority);
        }

        // Methods pertaining to ICommUtil:

        void ICommUtil<DanteEnabledLoudspeakersRequest>.SendMessage(DanteEnabledLoudspeakersRequest msg)
        {
            me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "CommandProcessor.SendMessage | [ " + msg.MessageBytes.ToAsciiHexString() + " ]");
            // Recorded before sending so a reply that arrives immediately is already matched
            // against this request.
            lastRequest = msg;
            myUDPClient.SendMessage(msg.MessageBytes);

            // Requests that expect no reply are completed at once, since no incoming reply will
            // call GoodResponse for them.
            if (!msg.ExpectsResponse)
            {
                me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "Good Response.");
                commUtil.GoodResponse();
            }
        }

        void ICommUtil.SendHeartbeat()
        {
            me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "CommandProcessor.SendHeartbeat.");
            // The heartbeat goes through the normal queue like any request; its reply is
            // recognized in the receive handler by IsHeartbeat.
            me.Enqueue(this, ProtocolUtil.GetHeartBeat(this));
        }

        int ICommUtil.GetResponseTime()
        {
            // Reuses the 5000 poll interval as the response time.
            return POLLTIMEINTERVAL;
        }

        int ICommUtil.GetHeartbeatTime()
        {
            // Heartbeat period of 30000, six times the response time.
            return 30000;
        }

        bool ICommUtil.IsInitialized()
        {
            try
            {
                me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "CommandProcessor.IsInitialized");
                // Starts true, so with no registered components the processor reports initialized;
                // the first uninitialized component makes it false and ends the scan.
                bool isInit = true;
                if (myComponents != null)
                {
                    foreach (IDanteEnabledLoudspeakersComponent component in myComponents)
                    {
                        if (!component.IsInitialized())
                        {
                            me.DebugMessage(DebugTypes.DEBUG_STATEMENT, String.Format("Component Not Initialized: {0}", component.GetType()));
                            isInit = false;
                            break;
                        }
                    }
                }
                // The result also drives UpdateInitialize, so this check is what starts or stops
                // polling.
                UpdateInitialize(isInit);
                return isInit;
            }
            catch (Exception e)
            {
                ErrorLog.Exception("CommandProcessor.IsInitialized", e);
                // An exception counts as not initialized and stops polling.
                UpdateInitialize(false);
                return false;
            }
        }

        void ICommUtil.GetInitialized()
        {
            // initializing this command process.
            try
            {
                me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "CommandProcessor.GetInitialized");

                // The processor queues its own device status and firmware version requests before
                // each component queues its own.
                me.Enqueue(this, ProtocolUtil.GetDeviceStatus(this));
                me.Enqueue(this, ProtocolUtil.GetMCUFWVersion(this, (byte)LED.White));

                foreach (IDanteEnabledLoudspeakersComponent component in myComponents)
                {
                    component.GetInitialized();
                }
            }
            catch (Exception e)
            {
                ErrorLog.Exception("CommandProcessor.GetInitialized", e);
            }
        }

        void ICommUtil.Strikeout()
        {
            me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "CommandProcessor.Strikeout.");
            // A strikeout is handled like a lost client: reconnect only if auto-reconnect is on.
            ClientDisconnect();
        }

        void ICommUtil.Reconnect()
        {
            // Disconnect clears autoReconnect and Connect sets it again, so this order leaves
            // auto-reconnect on; Disconnect leaves the transport alone unless it is listening.
            Disconnect();
            Connect();
        }

        void ICommUtil.SendTrace(string msg)
        {
        }

        void ICommUtil.FailedResponse()
        {
            me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "CommandProcessor.FailedResponse");
        }

        // IPollable implementation
        void IPollable.Poll()
        {
            me.DebugMessage(DebugTypes.DEBUG_STATEMENT, "CommandProcessor.Poll");
            // Device status is queued first, then each component that also implements IPollable
            // polls itself; others are skipped.
            me.Enqueue(this, ProtocolUtil.GetDeviceStatus(this));

            //send poll to all components
            foreach (IDanteEnabledLoudspeakersComponent component in myComponents)
            {
                if (component is IPollable)
                    (component as IPollable).Poll();
            }
        }

        void IDisposable.Dispose()
        {
            // The transport is closed if still listening, unhooked, disposed and nulled, so
            // Connect and Disconnect skip it afterwards.
            if (myUDPClient != null)
            {
                if (myUDPClient.IsListening)
                {
                    myUDPClient.Disconnect();
                }
                myUDPClient.OnConnected -= MyClient_Connected;
                myUDPClient.OnDisconnected -= MyClient_Disconnected;
                myUDPClient.Dispose();
                myUDPClient = null;
            }

            // Unhooking the callback keeps a still-running timer from calling Poll after disposal.
            if (pollTimer != null)
                pollTimer.Elapsed -= PollTimerCallback;
        }
    }
}
