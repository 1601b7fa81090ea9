/*
 * Runs one TCP control session with a mixing console for a Crestron program and routes the
 * console's text replies to registered channel modules. Initialize builds the client, Connect
 * starts an async connect and an 8000 ms keepalive timer, and the connect callback asks for the
 * run mode. A normal run mode leads to a keepalive request, and its acknowledgement triggers
 * device-info queries and a Poll of every module. Incoming bytes are cut into whole lines, and
 * Parse matches each line by substring, then hands it to the module stored under a computed key.
 * Status, versions and messages go out through the Broker, while subclasses only supply model
 * type, name and limits.
 */
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronSockets;                  // For Tcp Client

using BraveLix.Main;
using BraveLix.Modules;

using System;
using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using System.Threading;

namespace BraveLix.Types
{
    /// <summary>
    /// Holds every protocol step; subclasses override only MixerTyp, ModelName and the virtual
    /// limits below.
    /// </summary>
    public abstract class Mixer : IMixer
    {
        /// <summary>
        /// Delay in ms between keepalive cycles, kept below KeepaliveMaxTime, the 10000 ms value
        /// sent in the scpmode keepalive request, so each cycle falls inside that span.
        /// </summary>
        private const int Keepalivetimer = 8000;
        private const int KeepaliveMaxTime = 10000;
        /// <summary>
        /// Receive buffer size handed to the TCPClient constructor.
        /// </summary>
        private const int Buffersize = 65535;
        /// <summary>
        /// Taken by RunCycle with TryEnter, so a timer tick that arrives while a cycle is still
        /// running is skipped rather than queued.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Set by the connect callback and cleared by the status callback. The connect callback
        /// only starts a session while this is false, so a lost link must clear it before a
        /// reconnect can run the handshake again.
        /// </summary>
        private bool _isConnected = false;
        private bool _debug;
        /// <summary>
        /// Text after the last newline of earlier receives, prepended to the next chunk; emptied at
        /// the start of each connection.
        /// </summary>
        private string _rxBuffer = "";

        // Control System Communications
        private CTimer _timer;
        /// <summary>
        /// Target of every outward notification: messages, connection state, init feedback and the
        /// version fields.
        /// </summary>
        private Broker _broker;

        // TCP 
        private TCPClient _client;

        // Base Values 
        public virtual int MixerTyp { get { return (int)EMixerTyp.Mixer; } }
        /// <summary>
        /// The base limits are 0 and ModelName is empty until a model class overrides them.
        /// MaxNumberOfMonoInput is also passed to every stereo block lookup in Parse.
        /// </summary>
        public virtual int MaxNumberOfMonoInput { get { return 0; } }
        public virtual int MaxNumberOfStereoInput { get { return 0; } }
        public virtual int MaxNumberOfMixBus { get { return 0; } }
        public virtual int MaxNumberOfMatrixBus { get { return 0; } }
        public virtual int MaxNumberOfDca { get { return 0; } }
        public virtual int MaxNumberOfMuteGroup { get { return 0; } }
        public virtual int MaxNumberOfScene { get { return 0; } }
        public virtual string ModelName { get { return ""; } }

        // Module Dictionaries
        internal ConcurrentDictionary<int, Input> DictModuleInput = new ConcurrentDictionary<int, Input>();
        /// <summary>
        /// Module stores keyed by block index. The send stores add (second number + 1) * 100 to the
        /// block, and Master, MuteGroup and Scene feedback only uses key 1. Parse drops any line
        /// whose computed key is absent.
        /// </summary>
        internal ConcurrentDictionary<int, MixSend> DictModuleMixSend = new ConcurrentDictionary<int, MixSend>();
        internal ConcurrentDictionary<int, MatrixSend> DictModuleMatrixSend = new ConcurrentDictionary<int, MatrixSend>();
        internal ConcurrentDictionary<int, MixBus> DictModuleMixBus = new ConcurrentDictionary<int, MixBus>();
        internal ConcurrentDictionary<int, MatrixBus> DictModuleMatrixBus = new ConcurrentDictionary<int, MatrixBus>();
        internal ConcurrentDictionary<int, Master> DictModuleMaster = new ConcurrentDictionary<int, Master>();
        internal ConcurrentDictionary<int, Dca> DictModuleDca = new ConcurrentDictionary<int, Dca>();
        internal ConcurrentDictionary<int, MuteGroup> DictModuleMutegroup = new ConcurrentDictionary<int, MuteGroup>();
        internal ConcurrentDictionary<int, Scene> DictModuleScene = new ConcurrentDictionary<int, Scene>();

        // Base

        public void Initialize(int id, int port, string address, Broker broker)
        {
            // Must run before Connect and before any send, since those use the client and broker
            // set here.
            _broker = broker;
            _client = new TCPClient(address, port, Buffersize);
            // The status handler is attached once here, whereas the receive callback is attached
            // for each connection in TcpConnectCallback.
            _client.SocketStatusChange += TcpStatusChangedCallback;

            _broker.OnInitComplete(1);               // Provide FeedBack at ControlSystem
        }

        /// <summary>
        /// Passes the text straight to the Broker without touching the socket; TcpSend is the path
        /// to the mixer.
        /// </summary>
        public void SendMsg(SimplSharpString msg)
        {
            _broker.OnMsg(msg);
        }

        public void Debug(bool b)
        {
            // The flag gates the TcpTx/TcpRx echo and the run-mode warnings; this status line is
            // sent whatever its value.
            _debug = b;

            _broker.OnMsg(string.Format("Mixer Debug Status: {0}", b));
        }

        public void Connect()
        {
            // Returns at once; the session only starts in TcpConnectCallback after the async
            // connect completes.
            TcpConnect();

            if (_debug)
            {
                _broker.OnMsg(string.Format("Mixertype= {0}", MixerTyp));
            }
        }

        public void Disconnect()
        {
            // Stops the keepalive timer before dropping the socket, so the timer no longer drives
            // reconnects, then blanks the four version fields at the Broker.
            TcpDisconnect();

            _broker.OnProtokollVersion("");
            _broker.OnParamSetVersion("");
            _broker.OnModelName("");
            _broker.OnFirmwareVersion("");
        }

        internal bool isTF()
        {
            // Relies on the TF types forming one unbroken numeric range from TF1 to TFRack in
            // EMixerTyp.
            if ((MixerTyp >= (int)EMixerTyp.TF1) && (MixerTyp <= (int)EMixerTyp.TFRack))
                return true;
            else
                return false;
        }

        internal bool isDM()
        {
            // True for every type value at or above DM7 in EMixerTyp.
            if (MixerTyp >= (int)EMixerTyp.DM7)
                return true;
            else
                return false;
        }

        internal bool isDM3()
        {
            if (MixerTyp == (int)EMixerTyp.DM3)
                return true;
            else
                return false;
        }

        // Mixer 

        public void Poll()
        {
            // Input Moduls
            foreach (var value in DictModuleInput)
            {
                // Asks each registered module to request its current values. Groups run in this
                // order: inputs, mix sends, matrix sends, mix buses, matrix buses, master, DCA,
                // mute groups and scenes.
                DictModuleInput[value.Key].Poll();
            }

            // MixSend Moduls
            foreach (var value in DictModuleMixSend)
            {
                DictModuleMixSend[value.Key].Poll();
            }

            // MatrixSend Moduls
            foreach (var value in DictModuleMatrixSend)
            {
                DictModuleMatrixSend[value.Key].Poll();
            }

            // MixBus Moduls
            foreach (var value in DictModuleMixBus)
            {
                DictModuleMixBus[value.Key].Poll();
            }

            // MatrixBus Moduls
            foreach (var value in DictModuleMatrixBus)
            {
                DictModuleMatrixBus[value.Key].Poll();
            }

            // Master Moduls
            foreach (var value in DictModuleMaster)
            {
                DictModuleMaster[value.Key].Poll();
            }

            // Dca Moduls
            foreach (var value in DictModuleDca)
            {
                DictModuleDca[value.Key].Poll();
            }

            // Mutegroup Moduls
            foreach (var value in DictModuleMutegroup)
            {
                DictModuleMutegroup[value.Key].Poll();
            }

            // Scene Moduls
            foreach (var value in DictModuleScene)
            {
                DictModuleScene[value.Key].Poll();
            }
        }

        private void GetMixerInfo()
        {
            // Four queries are sent back to back; their replies return as OK devinfo lines and are
            // handled by ParseDevInfo.
            TcpSend("devinfo protocolver\n");
            TcpSend("devinfo paramsetver\n");
            TcpSend("devinfo productname\n");
            TcpSend("devinfo version\n");
        }

        private void ParseRunMode(string data)
        {
            // Only the normal mode moves the handshake on, by asking for a keepalive of
            // KeepaliveMaxTime ms. Every other mode only logs in debug, and no further request
            // follows.
            if(data.Contains("normal"))
            {
                TcpSend(string.Format("scpmode keepalive {0}\n",KeepaliveMaxTime));
            }
            else if(data.Contains("update"))
            {
                if(_debug) _broker.OnMsg("Mixer is in Update Mode !!!");
            }
            else if(data.Contains("emergency"))
            {
                if (_debug) _broker.OnMsg("Mixer is in Emergency Mode !!!");
            }
            else if(data.Contains("diagnostics"))
            {
                if (_debug) _broker.OnMsg("Mixer is in Diagnostics Mode !!!");
            }
            else if(data.Contains("booting"))
            {
                if (_debug) _broker.OnMsg("Mixer is in Boot Mode !!!");
            }
        }

        private void ParseDevInfo(string data)
        {
            // Each branch strips the echoed prefix and the quotes, so a reply such as OK devinfo
            // productname "CL5" yields CL5. The plain version test comes last because it is the
            // widest match.
            if (data.Contains("protocolver"))
            {
                _broker.OnProtokollVersion(data.Replace("OK devinfo protocolver", "").Replace("\"", "").Trim());
            }
            else if (data.Contains("paramsetver"))
            {
                _broker.OnParamSetVersion(data.Replace("OK devinfo paramsetver", "").Replace("\"", "").Trim());
            }
            else if (data.Contains("productname"))
            {
                var modelName = data.Replace("OK devinfo productname", "").Replace("\"", "").Trim();
                _broker.OnModelName(modelName);
            }
            else if (data.Contains("version"))
            {
                _broker.OnFirmwareVersion(data.Replace("OK devinfo version", "").Replace("\"", "").Trim());
            }
        }

        public void Parse(string data)
        {
            char[] delimiterChars = { '\n' };
            // A single receive may hold several lines; TcpReceiveCallback holds back a partial
            // line until its newline arrives.
            var feedbacks = data.Split(delimiterChars);

            foreach (string s in feedbacks)
            {
                // Each line goes to the first branch whose substring it contains, so test order
                // matters where patterns overlap. The ERROR check at the end is separate and can
                // fire alongside a branch. Empty pieces from the split match nothing.
                if (s.Contains("OK devstatus runmode"))
                {
                    ParseRunMode(s);
                }
                else if(s.Contains("OK scpmode keepalive"))
                {
                    // The keepalive acknowledgement ends the handshake, so the version queries and
                    // a full poll follow it on each new connection.
                    GetMixerInfo();
                    Poll();
                }
                else if(s.Contains("OK devinfo"))
                {
                    ParseDevInfo(s);
                }
                
                else if(s.Contains("/InCh/Fader/Level"))
                {
                    // AnalyzeParams returns the line's integers in order. With the numbers 5, 0
                    // and -1000 it gives [5, 0, -1000]: the first selects the block and the third
                    // is the value. Each branch therefore needs at least three integers in the
                    // line.
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = Input.GetBlockByParam0(paramValues[0]);

                    if(DictModuleInput.ContainsKey(moduleIndex))
                    {
                        DictModuleInput[moduleIndex].ParseMonoInputLevel(paramValues[0], realdata);
                    }
                }
                else if (s.Contains("/InCh/Fader/On"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = Input.GetBlockByParam0(paramValues[0]);

                    if (DictModuleInput.ContainsKey(moduleIndex))
                    {
                        DictModuleInput[moduleIndex].ParseMonoInputOn(paramValues[0], realdata);
                    }
                }

                /* Input Stereo */

                else if (s.Contains("/StInCh/Fader/Level"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    // Stereo lookups also take the mono input count of the concrete model.
                    var moduleIndex = Input.GetStereoBlockByParam0(paramValues[0], this.MaxNumberOfMonoInput);

                    if (DictModuleInput.ContainsKey(moduleIndex))
                    {
                        DictModuleInput[moduleIndex].ParseStereoInputLevel(paramValues[0], realdata);
                    }
                }
                else if (s.Contains("/StInCh/Fader/On"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = Input.GetStereoBlockByParam0(paramValues[0], this.MaxNumberOfMonoInput);

                    if (DictModuleInput.ContainsKey(moduleIndex))
                    {
                        DictModuleInput[moduleIndex].ParseStereoInputOn(paramValues[0], realdata);
                    }
                }

                /* DCA */

                else if ((s.Contains("DCA/Fader/Level")) || (s.Contains("DcaCh/Fader/Level")))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = Dca.GetBlockByParam0(paramValues[0]);

                    if (DictModuleDca.ContainsKey(moduleIndex))
                    {
                        DictModuleDca[moduleIndex].ParseDcaLevel(paramValues[0], realdata);
                    }
                }
                else if ((s.Contains("DCA/Fader/On")) || (s.Contains("DcaCh/Fader/On")))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = Dca.GetBlockByParam0(paramValues[0]);

                    if (DictModuleDca.ContainsKey(moduleIndex))
                    {
                        DictModuleDca[moduleIndex].ParseDcaOn(paramValues[0], realdata);
                    }
                }

                /* MixBus */

                else if (s.Contains("Mix/Fader/Level"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = MixBus.GetBlockByParam0(paramValues[0]);

                    if (DictModuleMixBus.ContainsKey(moduleIndex))
                    {
                        DictModuleMixBus[moduleIndex].ParseMixBusLevel(paramValues[0], realdata);
                    }
                }
                else if (s.Contains("Mix/Fader/On"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = MixBus.GetBlockByParam0(paramValues[0]);

                    if (DictModuleMixBus.ContainsKey(moduleIndex))
                    {
                        DictModuleMixBus[moduleIndex].ParseMixBusOn(paramValues[0], realdata);
                    }
                }

                /* Mix Send Mono */

                else if (s.Contains("/InCh/ToMix/Level"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    // Key = block + (second number + 1) * 100. A block of 3 with second number 0
                    // gives 103, and with second number 2 gives 303; sends are stored under keys
                    // built the same way.
                    var moduleIndex = MixSend.GetBlockByParam0(paramValues[0]) + ((paramValues[1]) + 1) * 100;

                    if (DictModuleMixSend.ContainsKey(moduleIndex))
                    {
                        DictModuleMixSend[moduleIndex].ParseMonoMixSendLevel(paramValues[0], paramValues[1], realdata);
                    }
                }
                else if (s.Contains("/InCh/ToMix/On"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = MixSend.GetBlockByParam0(paramValues[0]) + ((paramValues[1]) + 1) * 100;

                    if (DictModuleMixSend.ContainsKey(moduleIndex))
                    {
                        DictModuleMixSend[moduleIndex].ParseMonoMixSendOn(paramValues[0], paramValues[1], realdata);
                    }
                }

                /* Mix Send Stereo */

                else if (s.Contains("/StInCh/ToMix/Level"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = MixSend.GetStereoBlockByParam0(paramValues[0], this.MaxNumberOfMonoInput) + ((paramValues[1]) + 1) * 100;

                    if (DictModuleMixSend.ContainsKey(moduleIndex))
                    {
                        DictModuleMixSend[moduleIndex].ParseStereoMixSendLevel(paramValues[0], paramValues[1], realdata);
                    }
                }
                else if (s.Contains("/StInCh/ToMix/On"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = MixSend.GetStereoBlockByParam0(paramValues[0], this.MaxNumberOfMonoInput) + ((paramValues[1]) + 1) * 100;

                    if (DictModuleMixSend.ContainsKey(moduleIndex))
                    {
                        DictModuleMixSend[moduleIndex].ParseStereoMixSendOn(paramValues[0], paramValues[1], realdata);
                    }
                }

                /* MatrixBus */

                else if (s.Contains("Mtrx/Fader/Level"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = MatrixBus.GetBlockByParam0(paramValues[0]);

                    if (DictModuleMatrixBus.ContainsKey(moduleIndex))
                    {
                        DictModuleMatrixBus[moduleIndex].ParseMatrixBusLevel(paramValues[0], realdata);
                    }
                }
                else if (s.Contains("Mtrx/Fader/On"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = MatrixBus.GetBlockByParam0(paramValues[0]);

                    if (DictModuleMatrixBus.ContainsKey(moduleIndex))
                    {
                        DictModuleMatrixBus[moduleIndex].ParseMatrixBusOn(paramValues[0], realdata);
                    }
                }

                /* Matrix Send Mono */

                else if (s.Contains("/InCh/ToMtrx/Level"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = MatrixSend.GetBlockByParam0(paramValues[0]) + ((paramValues[1]) + 1) * 100;

                    if (DictModuleMatrixSend.ContainsKey(moduleIndex))
                    {
                        DictModuleMatrixSend[moduleIndex].ParseMonoMatrixSendLevel(paramValues[0], paramValues[1], realdata);
                    }
                }
                else if (s.Contains("/InCh/ToMtrx/On"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = MatrixSend.GetBlockByParam0(paramValues[0]) + ((paramValues[1]) + 1) * 100;

                    if (DictModuleMatrixSend.ContainsKey(moduleIndex))
                    {
                        DictModuleMatrixSend[moduleIndex].ParseMonoMatrixSendOn(paramValues[0], paramValues[1], realdata);
                    }
                }

                /* Matrix Send Stereo */

                else if (s.Contains("/StInCh/ToMtrx/Level"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = MatrixSend.GetStereoBlockByParam0(paramValues[0], this.MaxNumberOfMonoInput) + ((paramValues[1]) + 1) * 100;

                    if (DictModuleMatrixSend.ContainsKey(moduleIndex))
                    {
                        DictModuleMatrixSend[moduleIndex].ParseStereoMatrixSendLevel(paramValues[0], paramValues[1], realdata);
                    }
                }
                else if (s.Contains("/StInCh/ToMtrx/On"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = MatrixSend.GetStereoBlockByParam0(paramValues[0], this.MaxNumberOfMonoInput) + ((paramValues[1]) + 1) * 100;

                    if (DictModuleMatrixSend.ContainsKey(moduleIndex))
                    {
                        DictModuleMatrixSend[moduleIndex].ParseStereoMatrixSendOn(paramValues[0], paramValues[1], realdata);
                    }
                }

                /* Master */

                else if (s.Contains("St/Fader/Level"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    // Master feedback always goes to the module under key 1, whatever numbers the
                    // line holds.
                    var moduleIndex = 1;

                    if (DictModuleMaster.ContainsKey(moduleIndex))
                    {
                        DictModuleMaster[moduleIndex].ParseStereoMasterLevel(paramValues[0], realdata);
                    }
                }
                else if (s.Contains("St/Fader/On"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = 1;

                    if (DictModuleMaster.ContainsKey(moduleIndex))
                    {
                        DictModuleMaster[moduleIndex].ParseStereoMasterOn(paramValues[0], realdata);
                    }
                }
                else if (s.Contains("Mono/Fader/Level"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = 1;

                    if (DictModuleMaster.ContainsKey(moduleIndex))
                    {
                        DictModuleMaster[moduleIndex].ParseMonoMasterLevel(moduleIndex, realdata);
                    }
                }
                else if (s.Contains("Mono/Fader/On"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    var moduleIndex = 1;

                    if (DictModuleMaster.ContainsKey(moduleIndex))
                    {
                        DictModuleMaster[moduleIndex].ParseMonoMasterOn(moduleIndex, realdata);
                    }
                }

                /* Mutegroup */

                else if (s.Contains("MuteMaster/On") || s.Contains("MuteGrpCtrl/On"))
                {
                    var paramValues = AnalyzeParams(s);
                    var realdata = paramValues[2];
                    // Both mute-group message forms feed the single module under key 1.
                    var moduleIndex = 1;

                    if (DictModuleMutegroup.ContainsKey(moduleIndex))
                    {
                        DictModuleMutegroup[moduleIndex].ParseMutegroup(paramValues[0], realdata);
                    }
                }

                /* Scene */

                else if (s.Contains("NOTIFY sscurrent_ex MIXER:Lib/Scene") || s.Contains("NOTIFY sscurrent_ex scene_a"))
                {
                    var paramValues = AnalyzeParams(s);
                    // Skips the scene update if no scene module is registered under key 1.
                    // A scene change notification also re-polls everything, since all values may
                    // have changed.
                    Scene scene;
                    if (DictModuleScene.TryGetValue(1, out scene)) scene.ParseScene(paramValues[0]);
                    Poll();
                }
                else if (s.Contains("OK sscurrent_ex MIXER:Lib/Scene") || s.Contains("OK sscurrent_ex scene_a"))
                {
                    var paramValues = AnalyzeParams(s);
                    Scene scene;
                    // The OK reply only updates the scene value; unlike the NOTIFY form, it does
                    // not trigger a Poll.
                    if (DictModuleScene.TryGetValue(1, out scene)) scene.ParseScene(paramValues[0]);
                }

                // Any line containing ERROR is reported, even when a branch above has already
                // handled it.
                if(s.Contains("ERROR"))
                {
                    _broker.OnMsg("Mixer Error: " + s);
                }
                
            }
        }

        public int[] AnalyzeParams(string data)
        {
            // Collects every optionally signed integer in the line, in order, including any digits
            // inside the path itself.
            MatchCollection rValue = Regex.Matches(data, @"-?\d+");
            var dataValue = new int[rValue.Count];

            int i = 0;

            foreach (var item in rValue)
            {
                if (!string.IsNullOrEmpty(rValue[i].Value))
                {
                    dataValue[i] = int.Parse(rValue[i].Value);
                }
                else
                {
                    dataValue[i] = 0;
                }

                i++;
            }

            return dataValue;
        }

        // Tcp Functions 

        public void TcpConnect()
        {
            // Connects asynchronously and arms the one-shot keepalive timer; a later call resets
            // the existing timer instead of creating a second one.
            _client.ConnectToServerAsync(TcpConnectCallback);

            if (_timer != null)
            {
                _timer.Reset(Keepalivetimer);
            }
            else
            {
                _timer = new CTimer(RunCycle, Keepalivetimer);
            }
        }

        public void TcpDisconnect()
        {
            if (_timer != null)
            {
                _timer.Stop();
            }

            _client.DisconnectFromServer();
        }

        public void TcpSend(string data)
        {
            if (_debug)
            {
                _broker.OnMsg("TcpTx: " + data);
            }

            // Encoded as ASCII; the caller supplies the trailing newline of each command.
            byte[] tx = System.Text.Encoding.ASCII.GetBytes(data);
            _client.SendData(tx, tx.Length);
        }

        public void TcpReceive(string data)
        {
            if (_debug)
            {
                _broker.OnMsg("TcpRx: " + data);
            }

            // Only complete lines arrive here, already cut at newlines by TcpReceiveCallback.
            Parse(data);
        }

        private void RunCycle(object o)
        {
            // Returns straight away if a previous cycle still holds the lock.
            if (!Monitor.TryEnter(_lock)) return;

            try
            {
                if (_client != null)
                {
                    KeepAlive();
                }
            }
            finally
            {
                Monitor.Exit(_lock);
            }
        }

        private void KeepAlive()
        {
            try
            {
                // A bare newline serves as the keepalive traffic.
                TcpSend("\n");
            }
            finally
            {
                // If client get disconnected by some reason on the Mixer Side, this will help us to reconnect
                if (_client.ClientStatus != SocketStatus.SOCKET_STATUS_CONNECTED)
                {
                    TcpConnect();
                }
                else
                {
                    // The timer is re-armed on both paths, here directly and otherwise through
                    // TcpConnect, so the cycle keeps running after a lost link.
                    _timer.Reset(Keepalivetimer);
                }
            }

        }

        public void TcpStatusChangedCallback(TCPClient tcpClient, SocketStatus status)
        {
            // Every status change is forwarded to the Broker as its numeric SocketStatus value.
            _broker.OnConnectionState((ushort)status);

            if (status != SocketStatus.SOCKET_STATUS_CONNECTED)
            {
                if (_isConnected)
                {
                    _isConnected = false;
                    _client.DisconnectFromServer();      // If we got here, it means we got disconnected, but our variable still tells us otherwise, so disconnect ourselves for retry
                }
            }
        }

        private void TcpReceiveCallback(TCPClient tcpClient, int rxSize)
        {
            // A receive of zero or fewer bytes does not re-arm ReceiveDataAsync, so reading stops
            // until the next connect callback starts it again.
            if (rxSize > 0 )
            {
                var rx = _rxBuffer + System.Text.Encoding.Default.GetString(tcpClient.IncomingDataBuffer, 0, rxSize);
                // With nothing held and the chunk OK a\nOK b, lastNewline is 4, so OK a\n is
                // parsed and OK b is held. With no newline at all, lastNewline is -1, so the whole
                // text is held and nothing is parsed. Incoming bytes are decoded with
                // Encoding.Default, while TcpSend encodes with ASCII.
                var lastNewline = rx.LastIndexOf('\n');
                _rxBuffer = rx.Substring(lastNewline + 1);
                if (lastNewline >= 0) TcpReceive(rx.Substring(0, lastNewline + 1));
                _client.ReceiveDataAsync(TcpReceiveCallback);     // Kick Off next RxCall so it doesn't become a tight Async loop  	
            }
        }

        private void TcpConnectCallback(TCPClient tcpClient)
        {
            // The flag check stops a repeated callback from starting a second receive loop or
            // handshake on the same connection.
            if(tcpClient.ClientStatus == SocketStatus.SOCKET_STATUS_CONNECTED && !_isConnected)
            {
                _isConnected = true;
                // Drops any partial line left over from the previous session.
                _rxBuffer = "";
                _client.ReceiveDataAsync(TcpReceiveCallback);
                TcpSend("devstatus runmode \n");            // Check if it is in normal mode
            }
        }
    }
}
