/*
 * Stores and reads typed values in the Crestron data store under the MD5 hash of the caller's key,
 * so any key string becomes a fixed 32-character hex key. Set and Get each initialise the store
 * first. They then branch on DataStoreType to pick the local or global family of
 * CrestronDataStoreStatic calls, and on the exact type of T to pick the typed call. Both hash keys
 * through MD5Util the same way, so Get reads back what Set wrote when given the same
 * DataStoreType, key and T. Errors are printed to the console and never rethrown.
 */
using System;

using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronDataStore;

namespace ZENLETIX.SimplSharp.Library.File.Utilities
{
    /// <summary>
    /// Picks the call family used by Set and Get: Local uses the SetLocal/GetLocal methods, Global
    /// the SetGlobal/GetGlobal ones.
    /// </summary>
    public enum DataStoreType
    {
        Local,
        Global
    }

    public static class DataStoreUtil
    {
        /// <summary>
        /// Writes value under the hashed key, with T choosing the typed store call. T is inferred
        /// from the argument, so Set(type, key, 5) goes through the int call and Set(type, key, 5L)
        /// through the long call. Only bool, double, int, long, string, uint and ulong are handled;
        /// for any other T nothing is stored and nothing is reported.
        /// </summary>
        public static void Set<T>(DataStoreType type, string key, T value)
        {
            try
            {
                // A null value stores nothing and skips initialisation; non-nullable value types
                // always pass this test.
                if (value != null)
                {
                    // Called on every Set and Get, so the store is initialised whichever method
                    // runs first.
                    CrestronDataStoreStatic.InitCrestronDataStore();

                    Type t = typeof(T);

                    switch (type)
                    {
                        case DataStoreType.Local:
                            {
                                // Each branch compares typeof(T) exactly, so Convert only converts
                                // to the type the value already has. For example,
                                // Set<int>(DataStoreType.Local, "count", 42) reaches
                                // SetLocalIntValue with the hash of "count" and 42.
                                if (t == typeof(bool))
                                    CrestronDataStoreStatic.SetLocalBoolValue(MD5Util.MD5Hash(key), Convert.ToBoolean(value));
                                else if (t == typeof(double))
                                    CrestronDataStoreStatic.SetLocalDoubleValue(MD5Util.MD5Hash(key), Convert.ToDouble(value));
                                else if (t == typeof(int))
                                    CrestronDataStoreStatic.SetLocalIntValue(MD5Util.MD5Hash(key), Convert.ToInt32(value));
                                else if (t == typeof(long))
                                    CrestronDataStoreStatic.SetLocalLongValue(MD5Util.MD5Hash(key), Convert.ToInt64(value));
                                else if (t == typeof(string))
                                    CrestronDataStoreStatic.SetLocalStringValue(MD5Util.MD5Hash(key), Convert.ToString(value));
                                else if (t == typeof(uint))
                                    CrestronDataStoreStatic.SetLocalUintValue(MD5Util.MD5Hash(key), Convert.ToUInt32(value));
                                else if (t == typeof(ulong))
                                    CrestronDataStoreStatic.SetLocalULongValue(MD5Util.MD5Hash(key), Convert.ToUInt64(value));

                                break;
                            }
                        // Mirrors the local branch type for type, calling the SetGlobal methods
                        // instead.
                        case DataStoreType.Global:
                            {
                                if (t == typeof(bool))
                                    CrestronDataStoreStatic.SetGlobalBoolValue(MD5Util.MD5Hash(key), Convert.ToBoolean(value));
                                else if (t == typeof(double))
                                    CrestronDataStoreStatic.SetGlobalDoubleValue(MD5Util.MD5Hash(key), Convert.ToDouble(value));
                                else if (t == typeof(int))
                                    CrestronDataStoreStatic.SetGlobalIntValue(MD5Util.MD5Hash(key), Convert.ToInt32(value));
                                else if (t == typeof(long))
                                    CrestronDataStoreStatic.SetGlobalLongValue(MD5Util.MD5Hash(key), Convert.ToInt64(value));
                                else if (t == typeof(string))
                                    CrestronDataStoreStatic.SetGlobalStringValue(MD5Util.MD5Hash(key), Convert.ToString(value));
                                else if (t == typeof(uint))
                                    CrestronDataStoreStatic.SetGlobalUintValue(MD5Util.MD5Hash(key), Convert.ToUInt32(value));
                                else if (t == typeof(ulong))
                                    CrestronDataStoreStatic.SetGlobalULongValue(MD5Util.MD5Hash(key), Convert.ToUInt64(value));

                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from hashing, initialisation or the store call lands here,
                // including a null key rejected by Encoding.UTF8.GetBytes; it is only printed, so
                // the caller cannot tell that the write did not happen.
                CrestronConsole.PrintLine("ZENLETIX_Library.DataStoreUtil.Set.Exception[{0}]", ex.Message);
            }
        }

        /// <summary>
        /// Reads the value under the hashed key through the typed call chosen by T. It returns
        /// default(T) when T is not one of the seven handled types, when type matches neither case,
        /// or when an exception is thrown. For example, Get&lt;float&gt; returns 0 without calling
        /// any typed getter.
        /// </summary>
        public static T Get<T>(DataStoreType type, string key)
        {
            try
            {
                CrestronDataStoreStatic.InitCrestronDataStore();

                Type t = typeof(T);

                switch (type)
                {
                    case DataStoreType.Local:
                        {
                            if (t == typeof(bool))
                            {
                                // The store call's result is not inspected; val holds whatever the
                                // call writes to its out parameter and is returned as is.
                                bool val = false;

                                CrestronDataStoreStatic.GetLocalBoolValue(MD5Util.MD5Hash(key), out val);

                                // The cast goes through object because C# cannot convert bool to a
                                // generic T directly; since t equals typeof(T), the unboxing cast
                                // always succeeds.
                                return (T)(object)val;
                            }
                            if (t == typeof(double))
                            {
                                double val = 0;

                                CrestronDataStoreStatic.GetLocalDoubleValue(MD5Util.MD5Hash(key), out val);

                                return (T)(object)val;
                            }
                            if (t == typeof(int))
                            {
                                int val = 0;

                                CrestronDataStoreStatic.GetLocalIntValue(MD5Util.MD5Hash(key), out val);

                                return (T)(object)val;
                            }
                            if (t == typeof(long))
                            {
                                long val = 0;

                                CrestronDataStoreStatic.GetLocalLongValue(MD5Util.MD5Hash(key), out val);

                                return (T)(object)val;
                            }
                            if (t == typeof(string))
                            {
                                string val = string.Empty;

                                CrestronDataStoreStatic.GetLocalStringValue(MD5Util.MD5Hash(key), out val);

                                return (T)(object)val;
                            }
                            if (t == typeof(uint))
                            {
                                uint val = 0;

                                CrestronDataStoreStatic.GetLocalUintValue(MD5Util.MD5Hash(key), out val);

                                return (T)(object)val;
                            }
                            if (t == typeof(ulong))
                            {
                                ulong val = 0;

                                CrestronDataStoreStatic.GetLocalULongValue(MD5Util.MD5Hash(key), out val);

                                return (T)(object)val;
                            }

                            // Reached only when T is none of the handled types; control then falls
                            // through to the default(T) return below.
                            break;
                        }
                    case DataStoreType.Global:
                        {
                            // Global counterpart of the local reads, with the same types in the
                            // same order and the same cast through object.
                            if (t == typeof(bool))
                            {
                                bool val = false;

                                CrestronDataStoreStatic.GetGlobalBoolValue(MD5Util.MD5Hash(key), out val);

                                return (T)(object)val;
                            }
                            if (t == typeof(double))
                            {
                                double val = 0;

                                CrestronDataStoreStatic.GetGlobalDoubleValue(MD5Util.MD5Hash(key), out val);

                                return (T)(object)val;
                            }
                            if (t == typeof(int))
                            {
                                int val = 0;

                                CrestronDataStoreStatic.GetGlobalIntValue(MD5Util.MD5Hash(key), out val);

                                return (T)(object)val;
                            }
                            if (t == typeof(long))
                            {
                                long val = 0;

                                CrestronDataStoreStatic.GetGlobalLongValue(MD5Util.MD5Hash(key), out val);

                                return (T)(object)val;
                            }
                            if (t == typeof(string))
                            {
                                string val = string.Empty;

                                CrestronDataStoreStatic.GetGlobalStringValue(MD5Util.MD5Hash(key), out val);

                                return (T)(object)val;
                            }
                            if (t == typeof(uint))
                            {
                                uint val = 0;

                                CrestronDataStoreStatic.GetGlobalUintValue(MD5Util.MD5Hash(key), out val);

                                return (T)(object)val;
                            }
                            if (t == typeof(ulong))
                            {
                                ulong val = 0;

                                CrestronDataStoreStatic.GetGlobalULongValue(MD5Util.MD5Hash(key), out val);

                                return (T)(object)val;
                            }

                            break;
                        }
                }                

                // Covers an unsupported T and enum values outside Local and Global.
                return default(T);
            }
            catch (Exception ex)
            {
                // A failure is printed and answered with default(T), so a caller cannot tell an
                // error from a stored 0 or false.
                CrestronConsole.PrintLine("ZENLETIX_Library.DataStoreUtil.Get.Exception[{0}]", ex.Message);

                return default(T);
            }
        }
    }
}
