// Test helper for the fingerprint door system (006/010/011): AM's user folder (DB file, scan log) in a temp folder,
// an EBEngine and a scanner module (006) started as the host does, the controller stand-in posting to the gateway.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using callerioBionyx;
using Crestron.Logos.SplusObjects;
using Crestron.WebScripting;
using Devices;
using mellaZa;
using TalraTix;
using UserModule_BIONYXSCANNERSP;

namespace Tests
{
    internal sealed class BionyxRig : IDisposable
    {
        static int _engineId = 100;
        public readonly EBEngine Eng;
        public readonly SplusModule Door;
        public readonly BionyxController Ctl = new BionyxController();
        readonly List<string> _outs = new List<string>();

        /// <summary>The settings make AM start on a temp folder (when AM starts here); they are taken back at once.</summary>
        public static string UserDir()
        {
            Environment.SetEnvironmentVariable("CRESTRON_APP_ROOT", Path.Combine(Path.GetTempPath(), "bionyx-" + Environment.ProcessId));
            try { return AM.DIR_USER; }
            finally { Environment.SetEnvironmentVariable("CRESTRON_APP_ROOT", null); }
        }

        public BionyxRig(bool keepDb = false, bool init = true, string token = "", ushort maxFails = 5)
        {
            var dir = Path.Combine(UserDir(), DB_.DIR);
            if (!keepDb && Directory.Exists(dir)) Directory.Delete(dir, true);
            var id = ++_engineId;
            Eng = new EBEngine { ID = id.ToString(), TokenID = token, MaxFailScans = maxFails, LogMsgPageItems = 2 };
            Door = new SplusModule(typeof(UserModuleClass_BIONYXSCANNERSP), ("ENGINEID", id), ("NAMEPRM", "Front"), ("SERIAL", "SER1"),
                ("DOORFUNNAME[1]", "Light"), ("DOORFUNNAME[2]", "Alarm"));
            var names = Door.M.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.GetValue(Door.M) is SplusSignal)
                .ToDictionary(f => f.GetValue(Door.M), f => f.Name, ReferenceEqualityComparer.Instance);
            Door.M.OutputChanged += (s, v) => { lock (_outs) _outs.Add(names[s] + "=" + v); };
            if (!init) return;
            Eng.Init();
            Door.Press("INIT");
            if (!Saw("INIT_FB=1")) throw new TimeoutException("scanner not initialised");
            Ctl.Start(HttpCwsApiServer.Port);
        }

        public EGateway Gateway => EScanner.GatewayReg.Engines[EScanner.GATEWAY_ID];

        /// <summary>Waits until the module has shown this output value ("NAME=value").</summary>
        public bool Saw(string output, int ms = 5000) => SplusModule.Until(() => { lock (_outs) return _outs.Contains(output); }, ms);
        public int Count(string output) { lock (_outs) return _outs.Count(o => o == output); }

        /// <summary>The program stops: the DB is written now (as on the stop event) and the gateway lets go of its path.</summary>
        public void Dispose()
        {
            if (EScanner.GatewayReg.Engines.TryGetValue(EScanner.GATEWAY_ID, out var gw)) { gw.DB.Save(true); gw.Dispose(); }
            Ctl.Dispose();
        }
    }
}
