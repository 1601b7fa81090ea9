using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;

namespace Crestron.SimplSharp.Onvif
{
    /// <summary>
    /// Provides discovery capability.
    /// <para>
    /// Discovery can be run once or started on a periodic basis.
    /// </para>
    /// </summary>
    public static partial class OnvifDiscovery
    {
        /// <summary>
        /// Kept above the priority of the native discovery threads, which the code comment puts at
        /// 255; the same value is applied in Query and in the periodic thread.
        /// </summary>
        private const int DiscoveryThreadPriority = 254; //Discovery multi-threads are priority 255.  This one must be higher.

        /// <summary>
        /// Only set on Linux CS. The native listener keeps calling back through this delegate, so
        /// it has to live as long as the class.
        /// </summary>
        private static readonly OnvifDiscoveryReceiveMessageCallBack _onvifDiscoveryCallbackFn;
        /// <summary>
        /// Keeps the delegate alive so the native side never calls a collected callback. It is
        /// never freed, so it lives for the whole program.
        /// </summary>
        private static readonly GCHandle _onvifDiscoveryCallbackFnHandle;
        private static readonly List<OnvifDevice> _DeviceList = new List<OnvifDevice>();

        private static Thread _oDiscoveryThread;
        private static uint _period;
        private static uint _duration;
        private static string _username;
        private static string _password;

        /// <summary>
        /// Raised when periodic query detects changes.
        /// </summary>
        public static event QueryEventHandler QueryEvent;

        /// <summary>
        /// Gets the devices that were found.
        /// </summary>
        public static ReadOnlyCollection<OnvifDevice> DeviceList = new ReadOnlyCollection<OnvifDevice>(_DeviceList);

        /// <summary>
        /// Detects the platform before any listener method runs. RunningOnLinuxCs is readonly, so
        /// it can only be assigned here.
        /// </summary>
        static OnvifDiscovery()
        {
            RunningOnLinuxCs = false;

            RunningOnLinuxCs = InitialParametersClass.IsPlatformLinuxCS();
            if (RunningOnLinuxCs)
            {
                //If these callbacks are InterProcess or InterProcess64, keep them allocated using GCHandle, else CEC CPUs will encounter intermittment crashes and DK CPU models will crash consistently
                _onvifDiscoveryCallbackFn = OnvifDiscoveryCallbackFunction;
                // Allocated once for the life of the process, with no matching Free.
                _onvifDiscoveryCallbackFnHandle = GCHandle.Alloc(_onvifDiscoveryCallbackFn, GCHandleType.Normal);
            }

            //Exit Event to be used for proper shutdown
            CrestronEnvironment.ProgramStatusEventHandler += CrestronEnvironment_ProgramStatusEventHandler;
        }

        /// <summary>
        /// Called from native code on a native thread. Exceptions are caught here so none cross
        /// back into native code.
        /// </summary>
        private static void OnvifDiscoveryCallbackFunction(IntPtr buffer, int length)
        {
            try
            {
                byte[] discoveryBuffer = new byte[length];
                Marshal.Copy(buffer, discoveryBuffer, 0, length);

                // Code page 28591 maps each byte to one char, so any bytes decode without failing;
                // the trailing NUL padding is trimmed next.
                string discoveryData = Encoding.GetEncoding(28591).GetString(discoveryBuffer, 0, discoveryBuffer.Length);
                discoveryData = discoveryData.Trim('\0');
                ProcessDiscoveryData(discoveryData);
            }
            catch (Exception e)
            {
                if (InitialParametersClass.IsShowExtraDevEnabled)
                {
                    ErrorLog.Error("Error in the OnvifDiscoveryCallbackFunction function called from native code " + e);
                }
            }
        }

        /// <summary>
        /// Aborts the periodic thread on program stop so it does not keep running past shutdown.
        /// </summary>
        private static void CrestronEnvironment_ProgramStatusEventHandler(eProgramStatusEventType programEventType)
        {
            if (programEventType == eProgramStatusEventType.Stopping)
            {
                EndQuery();
            }
        }

        /// <summary>
        /// Performs a single discovery query.
        /// Discovery continually checks the network while this is running.
        /// </summary>
        /// <param name="paramTimeoutInSeconds">The period of time to check.  Valid values are 1 through 10 for a single query.</param>
        /// <returns>0 if success.</returns>
        public static eOnvifStatus Query(uint paramTimeoutInSeconds)
        {
            return Query(paramTimeoutInSeconds, string.Empty, string.Empty);
        }

        /// <summary>
        /// Perform a single discovery query using a valid ONVIF username and password.
        /// </summary>
        /// <param name="paramTimeoutInSeconds">The number of seconds the query will execute.  Valid values are 1 through 10 for a single query.</param>
        /// <param name="username">The username to use.</param>
        /// <param name="password">The password to use.</param>
        /// <returns></returns>
        public static eOnvifStatus Query(uint paramTimeoutInSeconds, string username, string password)
        {
            // Stays Fail for any native status the switch does not handle.
            eOnvifStatus returnStatus = eOnvifStatus.Fail;
            // Zero means the priority was never read, so the finally block skips restoring it.
            int priority = 0;
            bool grabbedMutex = false;

            try
            {
                // One mutex covers single queries, the periodic thread and StartQuery. If it is
                // held, the call returns QueryInProgress instead of blocking.
                grabbedMutex = OnvifNativeApi.GrabDiscoveryMutex();
                if (grabbedMutex)
                {
                    bool openedHoleInFirewall = false;

                    // Port 3702 is the WS-Discovery UDP port. It is only opened on the LAN side
                    // when an external interface exists, and it is closed again right after the
                    // query.
                    if (InitialParametersClass.NumberOfExternalEthernetInterfaces > Convert.ToUInt32(0))
                    {
                        openedHoleInFirewall = Crestron.Infrastructure.EthernetCommandUtilityNativeInterface.iMXPATAdd(3702, "UDP");
                        if (!openedHoleInFirewall)
                        {
                            Crestron.Infrastructure.Logger.Error(string.Format(" OnvifDiscovery.Query(): Unable to open port 3702 on the LAN side - Will work only on the CS side \r\n"));
                        }
                    }

                    if (!InitialParametersClass.IsRunningOnMonoOrDotNet())
                    {
                        priority = NativeInterop.CoreDLL.GetCurrentThreadPriority();
                        // Raised only for the span of the native query. It is restored in finally,
                        // so an exception cannot leave the caller's thread boosted.
                        NativeInterop.CoreDLL.SetCurrentThreadPriority(DiscoveryThreadPriority); //Onvif must be higher priority than native to run correctly
                    }
                    string discoveryData;
                    OnvifNativeStatus nativeReturn = OnvifNativeApi.DiscoveryQuery(paramTimeoutInSeconds, out discoveryData);

                    if (openedHoleInFirewall)
                    {
                        if (!Crestron.Infrastructure.EthernetCommandUtilityNativeInterface.iMXPATRemove(3702, "UDP"))
                        {
                            Crestron.Infrastructure.Logger.Error(string.Format(" OnvifDiscovery.Query(): Unable to close port 3702 on the LAN side \r\n"));
                        }
                    }

                    switch (nativeReturn)
                    {
                        case OnvifNativeStatus.ONVIF_OK:
                            // The credentials are stored only on success, and they are used for
                            // every device built from this result.
                            _username = username;
                            _password = password;
                            // A successful single query replaces the list instead of merging with
                            // earlier results.
                            lock (_DeviceList)
                                _DeviceList.Clear();
                            ProcessDiscoveryData(discoveryData);    
                            returnStatus = eOnvifStatus.Ok;
                            break;

                        case OnvifNativeStatus.ONVIF_QUERYINPROGRESS:
                            returnStatus = eOnvifStatus.QueryInProgress;
                            break;

                        // An empty buffer means no devices answered, so the list is cleared but
                        // the call still counts as success.
                        case OnvifNativeStatus.ONVIF_EMPTYBUFFER:
                            lock (_DeviceList)
                                _DeviceList.Clear();
                            returnStatus = eOnvifStatus.Ok;
                            break;

                        case OnvifNativeStatus.ONVIF_MEMORYERROR:
                            returnStatus = eOnvifStatus.OutOfMemory;
                            break;

                        case OnvifNativeStatus.ONVIF_BADPARAMETER:
                            returnStatus = eOnvifStatus.Fail;
                            break;

                        case OnvifNativeStatus.ONVIF_FAIL:
                            returnStatus = eOnvifStatus.Fail;
                            break;
                    }
                }
                else
                {
                    returnStatus = eOnvifStatus.QueryInProgress;
                }
            }
            catch (Exception e)
            {
                // Wraps only the message and inner exception of e; the stack trace of e is not
                // carried over.
                throw new OnvifException(e);
            }
            finally
            {
                if (!InitialParametersClass.IsRunningOnMonoOrDotNet())
                {
                    if (priority != 0)
                    {
                        NativeInterop.CoreDLL.SetCurrentThreadPriority(priority);
                    }
                }

                if (grabbedMutex)
                {
                    OnvifNativeApi.ReleaseDiscoveryMutex();
                }
            }
            return returnStatus;
        }

        /// <summary>
        /// Starts the Periodic Query (continual discovery).
        /// </summary>
        /// <param name="periodInMinutes">The period of time to wait before checking the network again.  Valid values are 1 to 10080 (7 days).</param>
        /// <param name="durationInMinutes">How long to check the network.  Valid values are 1 to 60.</param>
        /// <returns>0 if success.</returns>
        public static eOnvifStatus StartQuery(uint periodInMinutes, uint durationInMinutes)
        {
            return StartQuery(periodInMinutes, durationInMinutes, string.Empty, string.Empty);
        }

        /// <summary>
        /// Starts the periodic query using the given username and password.
        /// </summary>
        /// <param name="periodInMinutes">The period of time to wait before checking the network again.  Valid values are 1 to 10080 (7 days).</param>
        /// <param name="durationInMinutes">How long to check the network.  Valid values are 1 to 60.</param>
        /// <param name="username">The username to use.</param>
        /// <param name="password">The password to use.</param>
        /// <returns></returns>
        public static eOnvifStatus StartQuery(uint periodInMinutes, uint durationInMinutes, string username, string password)
        {
            // Only upper bounds are checked, so zero passes. A zero duration goes to the native
            // query as zero seconds, and a zero period loops with no sleep.
            if (periodInMinutes > 10080 || durationInMinutes > 60)
            {
                return eOnvifStatus.BadParameter;
            }

            eOnvifStatus returnValue;
            if (OnvifNativeApi.GrabDiscoveryMutex())
            {
                // Only one periodic thread at a time. A non-null field means a thread is still
                // running and clears this field when it ends.
                if (_oDiscoveryThread != null)
                {
                    OnvifNativeApi.ReleaseDiscoveryMutex();
                    return eOnvifStatus.QueryInProgress;
                }

                // Minutes are converted to seconds. For example, 10080 minutes becomes 604800 s,
                // and the sleep later multiplies that by 1000 to get 604,800,000 ms, which fits in
                // an int.
                _period = periodInMinutes * 60;
                _duration = durationInMinutes * 60;
                _username = username;
                _password = password;
                _oDiscoveryThread = new Thread(new ThreadStart(DiscoveryThreadProcess));
                // Released before Start, so the new thread can take the mutex itself and hold it
                // for its whole life.
                OnvifNativeApi.ReleaseDiscoveryMutex();

                if (_oDiscoveryThread != null)
                {
                    _oDiscoveryThread.Start();
                    returnValue = eOnvifStatus.Ok;
                }
                else
                {
                    returnValue = eOnvifStatus.OutOfMemory;
                }
            }
            else
            {
                returnValue = eOnvifStatus.QueryInProgress;
            }
            return returnValue;
        }

        /// <summary>
        /// Stops the periodic query.
        /// </summary>
        public static void EndQuery()
        {
            if(_oDiscoveryThread != null)
            {
                // Interrupt ends the thread's sleep; its finally block clears the field, releases
                // the mutex and raises QueryEnd.
                _oDiscoveryThread.Interrupt();
            }

            _username = "";
            _password = "";
        }

        /// <summary>
        /// Holds the discovery mutex for as long as it runs, so single queries return
        /// QueryInProgress during the sleep as well. The list is never cleared here; devices only
        /// accumulate.
        /// </summary>
        private static void DiscoveryThreadProcess()
        {
            bool notDone = true;
            bool grabbedMutex = false;
            // As in Query, the native priority call is made only when not running on Mono/.NET.
            if (!InitialParametersClass.IsRunningOnMonoOrDotNet())
            {
                NativeInterop.CoreDLL.SetCurrentThreadPriority(DiscoveryThreadPriority); //Onvif must be higher priority than native to run correctly
            }
            try
            {
                grabbedMutex = OnvifNativeApi.GrabDiscoveryMutex();
                if (grabbedMutex)
                {
                    OnQueryEvent(new QueryEventArgs(eOnvifStatus.QueryStart, "Periodic query has started."));
                    while (notDone)
                    {
                        string discoveryData;
                        OnvifNativeStatus nativeReturn = OnvifNativeApi.DiscoveryQuery(_duration, out discoveryData);

                        if (nativeReturn == OnvifNativeStatus.ONVIF_OK)
                        {
                            ProcessDiscoveryData(discoveryData);

                            // Sleeps the full period after each scan that lasts for the duration.
                            // Interrupt during the sleep ends the loop.
                            Thread.Sleep((int)_period * 1000);
                        }
                        else
                        {
                            notDone = false;
                            OnQueryEvent(new QueryEventArgs(eOnvifStatus.Fail, "Periodic query detected a failure."));
                            Crestron.Infrastructure.Logger.Error("Error in OnvifDiscovery.  Query has ended.");
                        }
                    }
                }
            }
            catch (ThreadInterruptedException)
            {
            }
            finally
            {
                // Cleared before the mutex is released, so a StartQuery that gets the mutex next
                // sees no running thread.
                _oDiscoveryThread = null;

                if (grabbedMutex)
                {
                    OnvifNativeApi.ReleaseDiscoveryMutex();
                }

                OnQueryEvent(new QueryEventArgs(eOnvifStatus.QueryEnd, "Periodic query has ended."));
            }
        }

        /// <summary>
        /// Input is one address per line, separated by newlines. Only lines containing
        /// "/device_service" are kept, and a line is skipped if its text exactly matches an
        /// existing device's original URI string.
        /// </summary>
        private static void ProcessDiscoveryData(string discoveryData)
        {
            if(string.IsNullOrEmpty(discoveryData))
            {
                return;
            }
            
            string[] discoveredDevices = discoveryData.Split('\n');

            foreach(string discoveredDevice in discoveredDevices)
            {
                if(!string.IsNullOrEmpty(discoveredDevice) && discoveredDevice.Contains("/device_service"))
                {
                    string thisDevice = discoveredDevice;
                    // The listener and the queries add from different threads; the lock keeps the
                    // check and the add together, so a device is never added twice.
                    lock (_DeviceList)
                    {
                        if (_DeviceList.All(device => device.DeviceUri.OriginalString != thisDevice))
                        {
                            // The device is built with whatever credentials were stored last.
                            OnvifDevice newDevice = new OnvifDevice(discoveredDevice, _username, _password);
                            _DeviceList.Add(newDevice);

                            OnQueryEvent(new QueryEventArgs(eOnvifStatus.DeviceAdded, "A device has been added.", newDevice));
                        }
                    }
                }
            }
        }

        private static void OnQueryEvent(QueryEventArgs args)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot cause a null call.
            QueryEventHandler handler = QueryEvent;

            if (handler != null)
            {
                handler(args);
            }
        }

        #region Device Listener

        private static readonly bool RunningOnLinuxCs; //Whether the console is running Linux (MC3, TSW750, TSW560, etc...) or one of the other OS's

        // Support for DeviceListener for linuxCS -- list of devices and call to the CrestronOnvif library entry points
        private static bool _listenForDevices;  


        public static bool ListenForDevices
        {
            get
            {
                return _listenForDevices;

            }
            set
            {
                // Setting true twice is a no-op. Setting false always calls into the platform stop
                // code.
                if (value)
                    StartDeviceListener();
                else
                    StopDeviceListener();
            }
        }

        private static void StartDeviceListener()
        {
            if (_listenForDevices)
                return;

            _listenForDevices = true;

            if (RunningOnLinuxCs)
            {
                StartDeviceListenerLinuxCs();
            }
            else
            {
                StartDeviceListenerCeVc4();
            }
        }

        /// <summary>
        /// Passes the delegate kept alive by the handle; on Linux CS the native library delivers
        /// announcements through it.
        /// </summary>
        private static void StartDeviceListenerLinuxCs()
        {
            OnvifNativeStatus status = OnvifNativeApi.StartDeviceListener(_onvifDiscoveryCallbackFn);
            if (status == OnvifNativeStatus.ONVIF_BADPARAMETER)
            {
                // The flag is reset before throwing, so a later call can try to start again.
                _listenForDevices = false;
                throw new OnvifException(string.Format("Could not start the Device Listener, bad parameter passed"));
            }

            if (status != OnvifNativeStatus.ONVIF_OK)
            {
                _listenForDevices = false;
                throw new OnvifException(string.Format("Could not start the Device Listener, error code {0}", status));
            }
        }

        private static void StopDeviceListener()
        {
            if (RunningOnLinuxCs)
            {
                StopDeviceListenerLinuxCs();
            }
            else
            {
                StopDeviceListenerCeVc4();
            }
        }

        private static void StopDeviceListenerLinuxCs()
        {
            OnvifNativeStatus status = OnvifNativeApi.StopDeviceListener();
            if (status != OnvifNativeStatus.ONVIF_OK)
            {
                throw new OnvifException(string.Format("Could not stop the Device Listener, error code is {0}", status));
            }
            // Only cleared on success, so after a failed stop the property still reports
            // listening.
            _listenForDevices = false;
        }


        #region Device Listener for CE and VC-4 platforms

    
        private static Thread oDeviceListenerThread;
        private static UdpClient DeviceListenerClient;
        
        private static void StopDeviceListenerCeVc4()
        {
            // Closing the client ends the blocking Receive in DeviceListenerProcess, which then
            // exits through its finally block.
            if (DeviceListenerClient != null)
            {
                DeviceListenerClient.Close();
            }
        }


        private static void DeviceListenerProcess()
        {
            // The WS-Discovery multicast group. Devices send Hello messages here on port 3702.
            IPAddress onvifMulticastAddress = IPAddress.Parse("239.255.255.250");
            byte[] rawData = new byte[0];
            
            try
            {
                IPEndPoint remoteEp = new IPEndPoint(onvifMulticastAddress, 3702);
                if (DeviceListenerClient != null)
                {
                    DeviceListenerClient.JoinMulticastGroup(onvifMulticastAddress);

                    XmlDocument discoveryMessage = new XmlDocument();
                    // Turns off resolving external entities and DTDs while parsing datagrams.
                    discoveryMessage.XmlResolver = null;
                    
                    while(_listenForDevices)
                    {
                        rawData = DeviceListenerClient.Receive(ref remoteEp);

                        // A zero-length datagram is skipped; the listener keeps running.
                        if (rawData.Length <= 0)
                        {
                            continue;
                        }
                        
                        String thisMsg = Encoding.UTF8.GetString(rawData, 0, rawData.Length);
                        // A datagram that is not XML is skipped as well, so one bad packet cannot stop the listener.
                        try
                        {
                            discoveryMessage.LoadXml(thisMsg);
                        }
                        catch (XmlException)
                        {
                            continue;
                        }

                        // Only Hello messages whose Types mention NetworkVideoTransmitter are
                        // used. The first XAddrs text is passed on as the device address list.
                        XmlNodeList actionList = discoveryMessage.GetElementsByTagName("Action", "http://schemas.xmlsoap.org/ws/2004/08/addressing");
                        if (actionList.Count > 0)
                        {
                            XmlNode actionNode = actionList[0];
                            if (actionNode != null && actionNode.InnerXml.Contains("http://schemas.xmlsoap.org/ws/2005/04/discovery/Hello"))
                            {
                                XmlNodeList typeNodeList = discoveryMessage.GetElementsByTagName("Types", "http://schemas.xmlsoap.org/ws/2005/04/discovery");
                                if (typeNodeList.Count > 0)
                                {
                                    XmlNode typeNode = typeNodeList[0];
                                    if (typeNode != null && typeNode.InnerXml.Contains("NetworkVideoTransmitter"))
                                    {
                                        XmlNodeList xAddrsNodeList = discoveryMessage.GetElementsByTagName("XAddrs", "http://schemas.xmlsoap.org/ws/2005/04/discovery");
                                        if (xAddrsNodeList.Count > 0)
                                        {
                                            XmlNode xAddrsNode = xAddrsNodeList[0];
                                            if (xAddrsNode != null)
                                            {
                                                ProcessDiscoveryData(xAddrsNode.InnerXml);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        Thread.Sleep(10);
                    }
                }
            }
            catch(Exception e)
            {
                // These exceptions come from closing the socket or aborting the thread during a
                // normal stop, so they are not logged.
                if(!(e is ThreadStateException || e is ThreadAbortException || e is ObjectDisposedException || e is SocketException))
                {
                    Crestron.Infrastructure.Logger.Exception("Onvif DeviceListenerProcess", e);
                }
            }
            finally
            {
                if (DeviceListenerClient != null)
                {
                    DeviceListenerClient.Close();
                }
                oDeviceListenerThread = null;
                // Cleared in every exit path, so the ListenForDevices property reflects that the
                // listener has stopped.
                _listenForDevices = false;
            }
        }
    }

    #endregion
    // -- end of Device Listener for CE and VC-4

    #endregion
}
