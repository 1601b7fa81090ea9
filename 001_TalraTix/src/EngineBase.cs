/*
 * Serves as the base for the program engine: it registers the "debug" and "offline" console
 * commands, collects signals whose state shows whether a device is offline, and runs bind
 * completion. ControlSystem_BindCompleted fills each panel's offline list and calls BindCompleted
 * on every panel. It then calls BindCompleted on every zone and ZoneBindCompleted on every panel,
 * and finally raises BindCompleted through AM.Task.
 */
namespace TalraTix {
    public abstract class EngineBase0 : IReg, IProcIXF, IDebug2 {
        public bool HasBindCompleted;
        public abstract void ControlSystem_BindCompleted();


        public readonly CmdList Cmds = new("pro");
        public EngineBase0() {
            // This is a static assignment, so the most recently constructed engine is the one Sig2
            // uses.
            Sig2.DebugEngine = this;
            Cmds.Add("debug", "debug [0|1]",
                s => { if (byte.TryParse(s, out byte x)) Debug = x != 0; else AM.Notice("Debug: " + Debug); }
            );
            Cmds.Add("offline", "offline", _ => {
                var cnt = OfflineData.Sum(x => x.IsOffline ? 1 : 0);
                var title = $"{cnt} Offline Devices" + (cnt > 0 ? ":" : "!");
                AM.Notice(title);
                AM.Notice(title.Underline('-'));
                if (cnt > 0)
                    foreach (var x in OfflineData.Where(x => x.IsOffline)) {
                        x.Name.GetLast('.', out var lbl);
                        AM.Notice(lbl);
                    }
            });
        }

        public readonly List<OfflineData_> OfflineData = new();

        public void AddOffline(IEnumerable<Device2> devs) {
            foreach (var x in devs) OfflineData.Add(new(x.Online, x.ID));
        }
        public void AddOffline(ISig2 state, string label, string name = null, bool isStateOnline = true) {
            OfflineData.Add(new(state, label, name, isStateOnline));
        }
        public class OfflineData_ {
            public readonly ISig2 StateSig;
            public readonly string Label, Name;
            public readonly bool StateOnIsOnline;
            /// <summary>
            /// With StateOnIsOnline true, a state of 0 means offline; with it false, a state above
            /// 0 means offline.
            /// </summary>
            public bool IsOffline => StateOnIsOnline != (StateSig.Val > 0);
            public OfflineData_(ISig2 state, string label, string name = null, bool stateOnIsOnline = true) {
                StateSig = state; Label = label; Name = name ?? state.ID; StateOnIsOnline = stateOnIsOnline;
            }
        }

        public virtual string ID { get => "0"; set => throw new NotImplementedException(); }
        public virtual int LocalProcIX { get => 0; set => throw new NotImplementedException(); }
        public virtual int ProcIX { get => 0; set => throw new NotImplementedException(); }
        public virtual bool IsLocal { get => true; set => throw new NotImplementedException(); }
        public bool Debug { get; set; } = false;
        public event EventHandler BindCompleted;
        /// <summary>
        /// HasBindCompleted is set inside the task, so it stays false until that task runs, just
        /// before the event is raised.
        /// </summary>
        public void OnBindCompleted() {
            AM.Task(() => {
                HasBindCompleted = true;
                BindCompleted?.Invoke(this, EventArgs.Empty);
            });
        }
    }
    public class EngineBase<TTP, TZONE> : EngineBase0
        where TTP : TPBase, IEngineTP
        where TZONE : class, IEngineZN {
        public readonly KeyList<string, TZONE> Zones = new();
        public readonly List<TTP> TPs = new();
        public EngineBase() : base() { }

        public override void ControlSystem_BindCompleted() {
            try {
                int numOoffTPs = 0;
                foreach (var tp in TPs) {
                    var so_offline = tp.SO_offline_devs;
                    if (so_offline is not null) {
                        // The item count is set by the first panel that has an offline list and
                        // capped by each later panel's own list size.
                        if (numOoffTPs == 0) {
                            // For example, MaxItems 10 with 15 entries gives 10 and logs an error,
                            // and a later panel with MaxItems 8 shows 8. With no entries the count
                            // stays 0, so every panel repeats this check.
                            numOoffTPs = Math.Min(so_offline.MaxItems, OfflineData.Count);
                            if (numOoffTPs != OfflineData.Count || numOoffTPs==0)
                                AM.Error(this + $".SetOfflineTP OfflineData.Count {OfflineData.Count} > SO.MaxItems {so_offline.MaxItems}");
                        }
                        var numItems = Math.Min(numOoffTPs, so_offline.MaxItems);
                        so_offline.SetNumberOfItems(numItems);
                        for (int i = 0; i < numItems; i++) {
                            var Item = so_offline.Items[i];
                            var off = OfflineData[i];
                            so_offline.SetS(off.Label, i, 0);
                            // Each panel subscribes its own item, so one state change updates that
                            // row on every panel.
                            off.StateSig.Subscribe((s, v) => Item.Visible = off.IsOffline);
                        }
                    }
                    tp.BindCompleted();
                }
                foreach (var z in Zones) z.BindCompleted();
                foreach (var tp in TPs) tp.ZoneBindCompleted();
                OnBindCompleted();
            } catch (Exception ex) { AM.Ex(ex, $"{this}.ControlSystem_BindCompleted()"); }
        }
    }
}
