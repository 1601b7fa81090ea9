// Stand-in for the processor's non-volatile data store (Crestron.SimplSharp.CrestronDataStore): each value is
// kept under its type and tag in a JSON file, local.json for this program and global.json for all programs, in
// the folder CRESTRON_DATASTORE_DIR (default: <temp>/crestron-datastore). Every call reads and writes the file.
// A tag that is not set gives CDS_TAG_NOT_FOUND and 0, false or "".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace Crestron.SimplSharp.CrestronDataStore
{
    public enum CDS_ERROR { CDS_SUCCESS = 0, CDS_NOT_INITIALIZED = 1, CDS_TAG_NOT_FOUND = 2, CDS_INVALID_VALUE = 3, CDS_ERROR_WRITING = 4 }

    public static class CrestronDataStoreStatic
    {
        static readonly object Lock = new object();
        static bool _initialized;

        /// <summary>Host side: the folder of the store's files.</summary>
        public static string Folder = Environment.GetEnvironmentVariable("CRESTRON_DATASTORE_DIR")
            ?? Path.Combine(Path.GetTempPath(), "crestron-datastore");

        public static CDS_ERROR InitCrestronDataStore()
        {
            try { Directory.CreateDirectory(Folder); _initialized = true; return CDS_ERROR.CDS_SUCCESS; }
            catch (Exception) { return CDS_ERROR.CDS_ERROR_WRITING; }
        }

        static Dictionary<string, string> Load(string file)
        {
            var path = Path.Combine(Folder, file);
            return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }

        static CDS_ERROR Set(bool global, string type, string tag, IConvertible value)
        {
            if (!_initialized) return CDS_ERROR.CDS_NOT_INITIALIZED;
            if (tag == null || value == null) return CDS_ERROR.CDS_INVALID_VALUE;
            var file = global ? "global.json" : "local.json";
            try
            {
                lock (Lock)
                {
                    var all = Load(file);
                    all[type + "/" + tag] = value.ToString(CultureInfo.InvariantCulture);
                    File.WriteAllText(Path.Combine(Folder, file), JsonSerializer.Serialize(all));
                }
                return CDS_ERROR.CDS_SUCCESS;
            }
            catch (Exception) { return CDS_ERROR.CDS_ERROR_WRITING; }
        }

        static CDS_ERROR Get<T>(bool global, string type, string tag, out T value)
        {
            value = typeof(T) == typeof(string) ? (T)(object)"" : default(T);
            if (!_initialized) return CDS_ERROR.CDS_NOT_INITIALIZED;
            string text;
            lock (Lock)
                if (tag == null || !Load(global ? "global.json" : "local.json").TryGetValue(type + "/" + tag, out text))
                    return CDS_ERROR.CDS_TAG_NOT_FOUND;
            value = (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            return CDS_ERROR.CDS_SUCCESS;
        }

        public static CDS_ERROR SetLocalBoolValue(string tag, bool value) { return Set(false, "Bool", tag, value); }
        public static CDS_ERROR SetLocalDoubleValue(string tag, double value) { return Set(false, "Double", tag, value); }
        public static CDS_ERROR SetLocalIntValue(string tag, int value) { return Set(false, "Int", tag, value); }
        public static CDS_ERROR SetLocalLongValue(string tag, long value) { return Set(false, "Long", tag, value); }
        public static CDS_ERROR SetLocalStringValue(string tag, string value) { return Set(false, "String", tag, value); }
        public static CDS_ERROR SetLocalUintValue(string tag, uint value) { return Set(false, "Uint", tag, value); }
        public static CDS_ERROR SetLocalULongValue(string tag, ulong value) { return Set(false, "ULong", tag, value); }
        public static CDS_ERROR SetGlobalBoolValue(string tag, bool value) { return Set(true, "Bool", tag, value); }
        public static CDS_ERROR SetGlobalDoubleValue(string tag, double value) { return Set(true, "Double", tag, value); }
        public static CDS_ERROR SetGlobalIntValue(string tag, int value) { return Set(true, "Int", tag, value); }
        public static CDS_ERROR SetGlobalLongValue(string tag, long value) { return Set(true, "Long", tag, value); }
        public static CDS_ERROR SetGlobalStringValue(string tag, string value) { return Set(true, "String", tag, value); }
        public static CDS_ERROR SetGlobalUintValue(string tag, uint value) { return Set(true, "Uint", tag, value); }
        public static CDS_ERROR SetGlobalULongValue(string tag, ulong value) { return Set(true, "ULong", tag, value); }

        public static CDS_ERROR GetLocalBoolValue(string tag, out bool value) { return Get(false, "Bool", tag, out value); }
        public static CDS_ERROR GetLocalDoubleValue(string tag, out double value) { return Get(false, "Double", tag, out value); }
        public static CDS_ERROR GetLocalIntValue(string tag, out int value) { return Get(false, "Int", tag, out value); }
        public static CDS_ERROR GetLocalLongValue(string tag, out long value) { return Get(false, "Long", tag, out value); }
        public static CDS_ERROR GetLocalStringValue(string tag, out string value) { return Get(false, "String", tag, out value); }
        public static CDS_ERROR GetLocalUintValue(string tag, out uint value) { return Get(false, "Uint", tag, out value); }
        public static CDS_ERROR GetLocalULongValue(string tag, out ulong value) { return Get(false, "ULong", tag, out value); }
        public static CDS_ERROR GetGlobalBoolValue(string tag, out bool value) { return Get(true, "Bool", tag, out value); }
        public static CDS_ERROR GetGlobalDoubleValue(string tag, out double value) { return Get(true, "Double", tag, out value); }
        public static CDS_ERROR GetGlobalIntValue(string tag, out int value) { return Get(true, "Int", tag, out value); }
        public static CDS_ERROR GetGlobalLongValue(string tag, out long value) { return Get(true, "Long", tag, out value); }
        public static CDS_ERROR GetGlobalStringValue(string tag, out string value) { return Get(true, "String", tag, out value); }
        public static CDS_ERROR GetGlobalUintValue(string tag, out uint value) { return Get(true, "Uint", tag, out value); }
        public static CDS_ERROR GetGlobalULongValue(string tag, out ulong value) { return Get(true, "ULong", tag, out value); }
    }
}
