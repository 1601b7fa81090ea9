/*
 * Maps integer event IDs to handlers and runs the handler whose ID is taken from each event's
 * arguments. DoEvent gets the ID through GetEventIdFromArgs and passes it to DoAct. DoAct looks up
 * the handler, logs according to the Debug flags and catches any exception the handler throws.
 */
using Crestron.SimplSharp;

namespace TalraTix {
    public class EventActions {
        [Flags]
        public enum Debug_enum { none = 0, notFound = 1, found = 2, all = 3 }
        public Debug_enum Debug = Debug_enum.none;
    }

    public class EventActions<TSender, TArgs> : EventActions {
        public readonly SortedDictionary<int, Action<TSender, TArgs>> Actions;
        public Func<TArgs, int> GetEventIdFromArgs;
        public readonly IDevice2 Dev2;
        public EventActions(IDevice2 dev2, Func<TArgs, int> getEventIdFromArgs, params KeyValuePair<int, Action<TSender, TArgs>>[] actions) {
            Dev2 = dev2;
            GetEventIdFromArgs = getEventIdFromArgs;
            Actions = new();
            // A duplicate key throws from SortedDictionary.Add.
            foreach (var kv in actions) Actions.Add(kv.Key, kv.Value);
        }
        public EventActions(Func<TArgs, int> getEventIdFromArgs, SortedDictionary<int, Action<TSender, TArgs>> actions) {
            GetEventIdFromArgs = getEventIdFromArgs;
            // The given dictionary is used as is, not copied, and Dev2 stays null, which keeps
            // DoEvent's debug logging off.
            Actions = actions;
        }

        public void AddAction(int eventID, Action<TSender, TArgs> action) => Actions.Add(eventID, action);
        public void DoAct(int key, TSender sender, TArgs args) {
            try {
                if (Actions.TryGetValue(key, out var act)) {
                    if (Debug.HasFlag(Debug_enum.found)) AM.Notice(this + $" key found: DoAct({key}, {sender}, {args})");
                    act(sender, args);
                    
                } else if (Debug.HasFlag(Debug_enum.notFound)) AM.Warn(this + $" key not found: DoAct({key}, {sender}, {args})");
            } catch (Exception ex) { AM.Ex(ex, this + $"DoAct({key}, {sender}, {args})"); }

        }
        public void DoEvent(TSender sender, TArgs args) {
            var key = GetEventIdFromArgs(args);
            if (Dev2?.Debug == true) AM.Notice(this + "DoEvent " + key);
            try {
                DoAct(key, sender, args);
            } catch (Exception ex) { AM.Ex(ex, this + $"DoEvent({sender}, {args})"); }
        }
        public override string ToString() => this.GetType().Name + "." + Dev2?.ToString();
    }
}
