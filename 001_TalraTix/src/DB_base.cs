/*
 * Keeps one object per id as a JSON file under the user directory and writes it back on a delay.
 * Load reads and deserializes the file, or returns a fresh instance when the file is missing, and
 * LoadIds does this for several ids at once. Save starts a one-shot timer, and each new call
 * replaces the old timer, so bursts of changes collapse into one write. All timer and write work
 * runs through the instance's Sync object. The ID setter derives the file path, so ID must be set
 * before a save can write anywhere.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using static TalraTix.AMSafeBase;

namespace TalraTix
{
    public class DB_base<T> : IReg
        where T : DB_base<T>, new()
    {
        [JsonIgnore]
        string FullName;
        [JsonIgnore]
        Timer? nextSave;
        [JsonIgnore]
        public bool Changed;

        public static Dictionary<string, T> LoadIds(params string[] ids)
        {
            var rv = new Dictionary<string, T>();
            foreach (var ID in ids)
            {
                // A leading DIR_USER plus one separator character is removed. For example, if
                // DIR_USER were "U", then "U/a" would become "a".
                var id = ID.StartsWith(AM.DIR_USER) ? ID.Substring(AM.DIR_USER.Length + 1) : ID;
                var act = DB_base<T>.Load(id);
                if (act == null) continue;
                act.ID = id;
                // Dictionary.Add throws on a duplicate id, so one repeated id aborts the whole
                // load. A failed Load returns null, and that id is left out of the result.
                rv.Add(id, act);
            }
            return rv;
        }

        /// <summary>
        /// IncludeFields makes public fields serialize as well as properties, so the [JsonIgnore]
        /// marks are what keep runtime state such as the timer and Sync out of the file.
        /// </summary>
        private static readonly JsonSerializerOptions jsonSerializerOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
        };
        /// <summary>
        /// DIR_USER stripped ID
        /// </summary>
        public string ID
        {
            get { return _id; }
            set {
                // FullName is the write target for _save, so every ID change moves where the next
                // save goes.
                _id = value;
                FullName = AM.PathCombine(AM.DIR_USER, value);
            }
        }
        string _id;

        [JsonIgnore]
        public readonly AMSafeBase Sync = new AMSafeBase();
        [JsonIgnore]
        public TimeSpan SaveFrequency = TimeSpan.FromMinutes(1);

        public DB_base()
        {
            // Each instance, including ones created by the deserializer through new(), registers a
            // forced save for shutdown.
            AM.Stopping += (s, e) =>
            {
                this.Save(true);
            };
        }

        public override string ToString()
        {
            return $"{GetType().Name}[{this.ID}]";
        }

        public void Save(bool forceNow = false)
        {
            Sync.DoCatch(() =>
            {
                // Disposing the pending timer restarts the countdown. With the one-minute default,
                // calls at 0s and 40s produce a single write at about 100s.
                if (nextSave != null)
                {
                    Bit_.DisposeNull(nextSave, ref nextSave);
                }
                if (forceNow)
                {
                    _save(null);
                    return;
                }
                // An infinite period makes this timer fire once and not repeat.
                nextSave = new Timer(_save, null, SaveFrequency, Timeout.InfiniteTimeSpan);
            }, $"{this}Save()");
        }

        /// <summary>
        /// updates value without triggering save, and adds value listener which will save changed value
        /// </summary>
        /// <param name="sig"></param>
        /// <param name="val"></param>
        /// <param name="saveVal"></param>
        public void UpdateAndSubscribe(ISig2 sig, int val, Action<int> saveVal)
        {
            // The listener is attached after this initial set, so loading the stored value can't
            // call saveVal or schedule a save.
            sig.SetVal(val, null, true, true);
            sig.SigChanged += (s, e) =>
            {
                saveVal(sig.Val);
                this.Save();
            };
        }

        void _save(object a)
        {
            Sync.DoCatch(() =>
            {
                try
                {
                    // The reference is cleared inside the lock so that a Save arriving after this
                    // point starts a fresh timer.
                    Bit_.DisposeNull(nextSave, ref nextSave);
                    AM.FileExist(FullName, true);
                    // Serializing as T writes the derived type's members rather than only
                    // DB_base's.
                    var txt = JsonSerializer.Serialize((T)this, jsonSerializerOptions);
                    AM.Notice($"{this}Saving... {FullName}");
                    AM.FileWrite(FullName, txt);
                    // Changed stays set if any step above throws.
                    Changed = false;
                }
                catch (Exception ex)
                {
                    AM.Ex(ex, $"{this}._save()");
                }
            }, $"{this}_save");
        }

        /// <summary>
        /// Returns a new T when the file is missing and null when reading or parsing throws. With
        /// backupIfErr, the bad file is moved aside, so the next Load finds no file and starts from
        /// a fresh instance.
        /// </summary>
        public static T Load(string id, bool backupIfErr = false)
        {
            var fullName = AM.PathCombine(AM.DIR_USER, id);
            var existed = AM.FileExist(fullName, true);
            try
            {
                T db;
                if (existed)
                {
                    AM.Notice($"{typeof(T).Name} Loading... {fullName}");
                    var txt = AM.FileRead(fullName);
                    // A file whose content is JSON null yields null here. The ID assignment then
                    // throws, and the method returns null.
                    db = JsonSerializer.Deserialize<T>(txt, jsonSerializerOptions);
                }
                else
                {
                    AM.Warn($"{typeof(T).Name}File not found {fullName}");
                    db = new T();
                }
                db.ID = id;
                return db;
            }
            catch (Exception ex)
            {
                AM.Ex(ex, $"{typeof(T).Name}.Load({id})");
            }

            if (existed && backupIfErr)
            {
                var bak = fullName + "_" + DateTime.Now.ToString("yyddMMHHmmss") + ".err";
                AM.Warn("Backing up file to " + bak);
                AM.FileMove(fullName, bak);
            }
            return null;
        }

        /// <summary>
        /// Only sets Changed; it does not schedule a save, so callers must call Save themselves.
        /// Returns true only when the value actually differed.
        /// </summary>
        public bool UpdateProperty<TP>(ref TP original, TP newValue)
            where TP : IComparable<TP>
        {
            // This flag makes sure Exit runs only when Enter succeeded.
            var entered = false;
            try
            {
                AMCMonitor.Enter(Sync.SyncRoot);
                entered = true;

                // A null reference-type original throws here, is reported, and makes the method
                // return false.
                if (original.Equals(newValue)) return false;

                original = newValue;
                return Changed = true;
            }
            catch (Exception ex)
            {
                AM.Ex(ex, $"{this}UpdateProperty {original}");
                return false;
            }
            finally
            {
                if (entered)
                {
                    AMCMonitor.Exit(Sync.SyncRoot);
                }
            }
        }
    }
}
