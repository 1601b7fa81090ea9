/*
 * Holds a fixed set of named event IDs to which actions can be attached, then run by ID or all
 * together. Lookup goes through GetItem, which is backed by an array when IDs are dense and by a
 * sorted dictionary otherwise. TRACE is a marker action that DoAct recognizes by reference and
 * only reports.
 */
namespace TalraTix {
    public class EventIds_ {
        public readonly string ID;
        public readonly int MaxID;
        public readonly Item[] Items;
        public readonly SortedDictionary<int, Item> Dictionary;
        public readonly Func<int, Item> GetItem;

        public override string ToString() => GetType().Name + $"[{ID}]";
        public readonly List<Item> ActiveItems = new();

        public static readonly Action
            NOP = () => { },
            TRACE= () => { };

        public EventIds_(string id, int maxID, KeyValuePair<int, string>[] kvs) {
            ID = id;
            MaxID = maxID;
            // Uses an array when MaxID is below twice the item count: maxID 10 with 6 items gives
            // an 11-slot array, while maxID 100 with 6 items uses the dictionary. In array mode
            // every key must lie between 0 and MaxID.
            if (MaxID < kvs.Length * 2) {
                Items = new Item[MaxID + 1];
                foreach (var kv in kvs) Items[kv.Key] = new(kv);
                GetItem = x => x < Items.Length ? Items[x] : null;
            } else {
                Dictionary = new();
                foreach (var kv in kvs)  Dictionary.Add(kv.Key, new(kv));
                GetItem = x => Dictionary.TryGetValue(x, out var v) ? v : null;
            }
        }


        public void DoAll() {
            foreach (var x in ActiveItems) x?.Act?.Invoke();
        }

        public Action SetAction(int eventID, Action act) {
            var item = GetItem(eventID);
            if (item == null) AM.Error(this + string.Format(".SetItem({0}) EventID not found!!!", eventID));
            else { 
                item.Act = act;
                // Each call appends, so setting the same ID twice makes DoAll run its current
                // action twice.
                ActiveItems.Add(item);
            }
            return act;
        }
        /// <summary>
        /// Passing false stores null, so the item stays in ActiveItems but does nothing.
        /// </summary>
        public void SetTrace(int eventID, bool trace = true) => SetAction(eventID, trace ? TRACE : null);

        public bool DoAct(int eventID, bool trace=false, bool notify= false) {
            var item = GetItem(eventID);
            var lbl = this + ".DoAct " + (item != null ? "item " + item : $"eventID[{eventID}]");
            try {
                var act = item?.Act;
                if ((act == null) || (act == TRACE)) {
                    if (item == null) AM.Error(lbl + " not found!!!");
                    else if (trace && act == TRACE) AM.Notice(lbl + " traced only !!!");
                } else {
                    if (notify) AM.Notice(lbl + " !!!");
                    act();
                }
            } catch (Exception ex) { AM.Ex(ex, lbl); }
            // True means the ID exists, not that an action ran.
            return item != null;
        }

        public class Item {
            public readonly int ID;
            public readonly string Name;
            public Action Act;

            public Item(KeyValuePair<int, string> kv, Action act = null) {
                ID = kv.Key;
                Name = kv.Value;
                Act = act;
            }
            public override string ToString() => Name + $"[{ID}]";
        }

    }
}
