/*
 * Holds the device registry and the base device type. The static constructor maps each type string
 * to a DevInfo that holds a factory and the signal and bus accessors GetSig2Info collects for that
 * class. CreateDevice looks up the DevInfo, runs the factory, then calls AddFields to fill Signals
 * and Buses by running those accessors on the new instance. The extension methods work only
 * through those two dictionaries and Online, to set debug flags, fetch buses by name and refresh
 * values. The Device2 constructor reads DevInfos, so a type string has to be registered before a
 * device of that type is built.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace TalraTix {
    public static class IDevice2_ext{

        public static void SetDebug(this IDevice2 dev, bool debug)
        {
            // Dim2 signals are set through their concrete type rather than through ISig2.
            foreach(var p in dev.Signals.Values)
            {
                if (p is Dim2 dim2) dim2.Debug = debug;
                else p.Debug = debug;
            }

            foreach(var bus in dev.Buses.Values)
            {
                foreach(var p in bus)
                {
                    if (p is Dim2 dim2) dim2.Debug = debug;
                    else p.Debug = debug;
                }
            }
        }

        /// <summary>
        /// return empty if not found
        /// </summary>
        /// <param name="dev"></param>
        /// <param name="busName"></param>
        /// <returns></returns>
        public static ISig2[] GetBus(this IDevice2 dev, string busName) => dev.Buses.TryGetValue(busName, out var rv) ? rv : Sig2.ZeroBus;
        public static ISig2[] GetInputs(this IDevice2 dev) => dev.GetBus(Device2.BusInputs);
        public static ISig2[] GetLoads(this IDevice2 dev) => dev.GetBus(Device2.BusLoads);
        public static ISig2[] GetFBs(this IDevice2 dev) => dev.GetBus(Device2.BusFBs);

        /// <summary>
        /// Pulls a fresh value through GetValBind when one is set, and otherwise re-raises the
        /// change with the current value. Returns whether a pull binding existed.
        /// </summary>
        public static bool Refresh(this ISig2 sig, bool debug = false)
        {
            var rv = sig.GetValBind != null;
            if (rv) sig.GetValBind(sig);
            else sig.OnSigChanged();
            if (debug) AM.Notice($"***debug {sig.GetIDVal(false)}");
            return rv;
        }

        public static bool Refresh(this IDevice2 dev)
        {
            // Online is refreshed first, and an offline device skips all other signals and returns
            // false.
            dev.Online.Refresh();
            if (dev.Online.Val == 0) return false; // device is not online
            foreach (var p in dev.Signals.Values) p.Refresh();
            foreach (var bus in dev.Buses.Values) foreach (var p in bus) p.Refresh();
            return true;
        }

        /// <summary>
        /// Looks up a field or property with this exact name by reflection and stores its value in
        /// dic under that name. Other member kinds are skipped. A value that is null or not a T
        /// throws "not initialized", and a name already in dic makes Add throw. Every failure is
        /// logged and returns null.
        /// </summary>
        public static T Add<T>(this IDevice2 dev, string name, IDictionary<string, T> dic)
            where T : class
        {
            try
            {
                T rv = null;
                foreach (var p in dev.GetType().GetMember(name))
                {
                    switch (p.MemberType)
                    {
                        case MemberTypes.Field: rv = ((FieldInfo)p).GetValue(dev) as T; break;
                        case MemberTypes.Property: rv = ((PropertyInfo)p).GetValue(dev, null) as T; break;
                        default: continue;
                    }
                    if (rv == null) throw new Exception("field is not initialized");
                    dic.Add(name, rv);
                    return rv;
                }

                // Reached only when no field or property matched the name.
                if (rv == null) throw new Exception("field not found");
            }
            catch (Exception ex)
            {
                AM.Ex(ex, $"{dev}Add({name}, {typeof(T).Name})");
            }
            return default(T);
        }
    }

    /// <summary>
    /// D, A and S are three separate lists keyed by uint, and DAS holds those same instances in
    /// that order so callers can walk them by index.
    /// </summary>
    public class DAS2 : IDAS2
    {
        public string ID { get; private set; }

        readonly SortedList<uint, ISig2> _d;
        readonly SortedList<uint, ISig2> _a;
        readonly SortedList<uint, ISig2> _s;
        public SortedList<uint, ISig2> D => _d;
        public SortedList<uint, ISig2> A => _a;
        public SortedList<uint, ISig2> S => _s;

        public SortedList<uint, ISig2>[] DAS { get; private set; }

        public DAS2(string id)
        {
            ID = id;
            _d = new SortedList<uint, ISig2>();
            _a = new SortedList<uint, ISig2>();
            _s = new SortedList<uint, ISig2>();
            DAS = new[] { _d, _a, _s };
        }
    }

    public class Device2 : IDevice2, IDebug2
    {
        public const string BusInputs = "I";
        public const string BusFBs = "FB";
        public const string BusLoads = "L";
        /// <summary>
        /// Keyed by type string. A key can be present with a null DevInfo.
        /// </summary>
        public static readonly SortedDictionary<string, DevInfo> DevInfos = new SortedDictionary<string, DevInfo>();

        public readonly DevInfo devInfo;

        public bool Debug { get; set; }
        public string ID
        {
            get;
            set;
        }

        /// <summary>
        /// special for to be childs of device like wiredoor profiles and nat 104 code FB_in arrays etc
        /// </summary>
        public IDevice2 MasterDevice
        {
            get;
            set;
        }
    


        public RegisterType_e RegisterType
        {
            get;
            set;
        }

        public uint RegisterID
        {
            get;
            set;
        }

        public Func<bool> BindRegister
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string DType
        {
            get;
            set;
        }

        public string DType_pro
        {
            get;
            set;
        }

        public object Pro
        {
            get;
            set;
        }

        public Sig2Online Online
        {
            get;
            set;
        }

    

        public bool BindFinished
        {
            get;
            set;
        }
        

        public readonly AMSafeBase Sync = new AMSafeBase();


   
        public object BindDevice
        {
            get;
            set;
        }

    

        public uint BranchID { get; set; } = 1;
        public object UserObject { get; set; }

    

        public IProcIXF Proc { get; set; }

        public IDictionary<string, ISig2> Signals { get; private set; } = new SortedDictionary<string, ISig2>();
        public IDictionary<string, ISig2[]> Buses { get; private set; } = new SortedDictionary<string, ISig2[]>();
        public bool IsLocal => Proc?.IsLocal ?? true;

        public string IPAddress = "";

   
        public Device2(string id, string name, string dType, RegisterType_e regType, uint regID, IProcIXF proc, string dType_pro = null)
        {
            ID = id;
            // An empty or null name falls back to the id.
            Name = string.IsNullOrEmpty(name) ? id : name;
            DType = dType;
            RegisterType = regType;
            RegisterID = regID;
            this.DType_pro = dType_pro ?? dType;
            Online = new Sig2Online(this);
            // Runs against the runtime type, so subclasses implementing IDAS skip the lookup. An
            // unregistered type is logged and leaves devInfo null, which makes AddFields do
            // nothing.
            if (this is not IDAS && !DevInfos.TryGetValue(DType, out devInfo))
            {
                AM.Error($"{this}() devinfo not found for {DType}");
            }
            Proc = proc;
		}

  

        public void CheckRegType(RegisterType_e rType)
        {
            // Throws unless the registration kind matches and a nonzero ID has been assigned.
            if (RegisterType != rType || this.RegisterID == 0) throw new ArgumentException("register Type/ID");
        }


        /// <summary>
        /// The first call adds Online to io.O and records io. Calling again with the same io does
        /// nothing, and a different io is logged as "Already bound".
        /// </summary>
        public void BindOnline(SigIO io)
        {
            try
            {
                if (BindDevice == null)
                {
                    io.O.TryAdd(Online);
                    this.BindDevice = io;
                    this.BindFinished = true;
                }
                else if (io != BindDevice)
                {
                    throw new Exception("Already bound");
                }
            }
            catch (Exception ex)
            {
                AM.Ex(ex, $"{this}.Bind()");
            }
        }


        /// <summary>
        /// Each accessor is invoked with this device. A failure is logged per entry and does not
        /// stop the remaining entries.
        /// </summary>
        public void AddFields()
        {
            if (devInfo == null) return;
            foreach (var p in devInfo.SigInfo)
            {
                try { this.Signals.TryAddWithErrorMessage(p.Key, p.Value(this), "Signals"); }
                catch (Exception ex) { AM.Ex(ex, $"{this}" + string.Format("AddFields.Signals({0})", p)); }
            }

            foreach (var p in devInfo.BusInfo)
            {
                try { this.Buses.TryAddWithErrorMessage(p.Key, p.Value(this), "Buses"); }
                catch (Exception ex) { AM.Ex(ex, $"{this}" + string.Format("AddFields.Buses({0})", p)); }
            }
        }

        /// <summary>
        /// AddFields runs only after the factory returns, because arrays such as L are assigned in
        /// the derived constructor, after the base constructor has finished. An unknown dType is
        /// logged and returns null.
        /// </summary>
        public static Device2 CreateDevice(string id, string name, string dType, RegisterType_e regType, uint regID, IProcIXF proc)
        {
            try
            {
                if (DevInfos.TryGetValue(dType, out var devInfo))
                {
                    var rv = devInfo.Create(id, name, dType, regType, regID, proc);
                    rv.AddFields();
                    return rv;
                }
                throw new NotImplementedException("dType[" + dType + "] not found");
            }
            catch (Exception ex)
            {
                AM.Ex(ex, $"Device2.CreateDevice({dType}[{id}]");
            }
            return null;
        }

        /// <summary>
        /// DevInfos.Add throws on a duplicate name. The exception is caught and logged, so the
        /// first registration stays.
        /// </summary>
        internal static void addDev(string devName, Type dType, Func<string, string, string, RegisterType_e, uint, IProcIXF, Device2> create)
        {
            try
            {
                var inf = new DevInfo(devName, dType, create);
                ISig2_ext.GetSig2Info(dType, inf.SigInfo, inf.BusInfo);
                DevInfos.Add(devName, inf);
            }
            catch (Exception ex)
            {
                AM.Ex(ex, $"{nameof(Device2)}.{nameof(addDev)}({devName})");
            }
        }


        static readonly Type _ISig2 = typeof(ISig2);
        static readonly Type _ISig2FB = typeof(ISig2FB);
        static readonly Type _ISig2Arr = typeof(ISig2[]);

        static Device2()
        {
            // These types have null DevInfo entries, so the constructor finds them and logs no
            // error, AddFields returns early, and CreateDevice can't build them.
            DevInfos.Add("EISC", null);
            DevInfos.Add("EISCServer", null);
            DevInfos.Add("EISCClient", null);

            // Each key must equal the dType the class passes to Device2, or its constructor logs
            // "devinfo not found". For example, "RH-KPD" here matches the string RhKPD_ passes.
            addDev(DinCenCn2Poe_.DTYPE, typeof(DinCenCn2Poe_), (id, name, dType, regType, regID, proc) => new DinCenCn2Poe_(id, name, regID, proc));

            addDev("DIN-1DIMU4", typeof(Din1DimU4_), (id, name, dType, regType, regID, proc) => new Din1DimU4_(id, name, regID, proc));
            addDev("DIN-4DIMFLV4", typeof(Din4Dimflv4_), (id, name, dType, regType, regID, proc) => new Din4Dimflv4_(id, name, regID, proc));

            addDev("DIN-DALI-2", typeof(DinDali2_), (id, name, dType, regType, regID, proc) => new DinDali2_(id, name, regID, proc));

            addDev("DIN-8SW8", typeof(Din8Sw8i_), (id, name, dType, regType, regID, proc) => new Din8Sw8i_(id, name, regID, proc));
            addDev("C2N-UNI8IO", typeof(C2nUni8Io_), (id, name, dType, regType, regID, proc) => new C2nUni8Io_(id, name, regID, proc));
            addDev("DIN-IO8", typeof(DinIO8_), (id, name, dType, regType, regID, proc) => new DinIO8_(id, name, regID, proc));

            addDev("CLWI-KPLCN", typeof(ClwiKplcn_), (id, name, dType, regType, regID, proc) => new ClwiKplcn_(id, name, regID, proc));
            addDev("GLS-OIRLCL", typeof(GlsOirlcl_), (id, name, dType, regType, regID, proc) => new GlsOirlcl_(id, name, regID, proc));
            addDev("NAX-BTIO-1G", typeof(NaxBtio1G_), (id, name, dType, regType, regID, proc) => new NaxBtio1G_(id, name, regID, proc));
            addDev("NAX-4ZSA-50", typeof(Nax4Zsa50), (id, name, dType, regType, regID, proc) => new Nax4Zsa50(id, name, regID, proc));
            addDev("DM-NAX-4ZSP", typeof(DmNax4Zsp_), (id, name, dType, regType, regID, proc) => new DmNax4Zsp_(id, name, regID, proc));
            addDev("DM-NAX-8ZSA", typeof(DmNax8Zsa_), (id, name, dType, regType, regID, proc) => new DmNax8Zsa_(id, name, regID, proc));

            addDev("C2N-RTHS", typeof(C2nRths_), (id, name, dType, regType, regID, proc) => new C2nRths_(id, name, regID, proc));

            addDev("HZ-THSTAT", typeof(HzThstat_), (id, name, dType, regType, regID, proc) => new HzThstat_(id, name, regID, proc));
            addDev("CHV-TSAT-FCU", typeof(ChvTstatFcu_), (id, name, dType, regType, regID, proc) => new ChvTstatFcu_(id, name, regID, proc));
            addDev("DIN-TSTAT-FCU", typeof(DinTstatFcu_), (id, name, dType, regType, regID, proc) => new DinTstatFcu_(id, name, regID, proc));

            addDev("RH-KPD", typeof(RhKPD_), (id, name, dType, regType, regID, proc) => new RhKPD_(id, name, regID, proc));

            // These two classes add their own registry entries.
            CenIoIr104_.addDev();
            CenIoRy104_.addDev();
        }


        public override string ToString() => $"{GetType().Name}[{ID}]";

        public class DevInfo
        {
            public readonly string Name;
            /// <summary>
            /// Maps a signal name to an accessor that takes the device as object and returns that
            /// signal. BusInfo does the same for arrays.
            /// </summary>
            public readonly SortedDictionary<string, Func<object, ISig2>> SigInfo = new SortedDictionary<string, Func<object, ISig2>>();
            public readonly SortedDictionary<string, Func<object, ISig2[]>> BusInfo = new SortedDictionary<string, Func<object, ISig2[]>>();
            public readonly Type DType;
            public readonly Func<string, string, string, RegisterType_e, uint, IProcIXF, Device2> Create;


            public DevInfo(string name, Type dType, Func<string, string, string, RegisterType_e, uint, IProcIXF, Device2> create)
            {
                Name = name;
                DType = dType;
                Create = create;
            }
        }


    }
}
