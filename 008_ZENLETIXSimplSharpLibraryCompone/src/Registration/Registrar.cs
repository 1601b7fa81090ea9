/*
 * Static, lock-guarded entry point that groups processors and components by the simple name of the
 * assembly defining their runtime type, giving each assembly its own Registrants registry. Every
 * public method enters one critical section, computes the key with GetAssemblyKey, then delegates;
 * exceptions are logged (except in GetNextComponentId) and become a no-op, null or zero result.
 * Register and GetNextComponentId create a registry for an unseen assembly, while the lookups and
 * UnRegister just return null or do nothing. A component and a processor therefore pair up only
 * when their types share an assembly.
 */
using ZENLETIX.SimplSharp.Library.Components.Common;
using Crestron.SimplSharp;
using Crestron.SimplSharp.Reflection;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ZENLETIX.SimplSharp.Library.Components.Registration
{
    public class Registrar
    {
        /// <summary>
        /// One critical section shared by every public method, so registry changes and lookups are
        /// serialized across threads.
        /// </summary>
        private static CCriticalSection reglock;
        /// <summary>
        /// Maps an assembly's simple name to that assembly's registry.
        /// </summary>
        private static Dictionary<string, Registrants> Assemblies;

        static Registrar()
        {
            reglock = new CCriticalSection();
            Assemblies = new Dictionary<string, Registrants>();
        }

        public static void Register(IProcessor processor)
        {
            try
            {
                reglock.Enter();

                // Runs before the null check below, so a null processor can still leave a new
                // registry entry behind.
                var key = GetAssemblyKey(processor);

                if (!Assemblies.ContainsKey(key))
                    Assemblies.Add(key, new Registrants());

                if (processor != null)
                    Assemblies[key].Register(processor);
            }
            catch (Exception ex)
            {
                ErrorLog.Exception("Registrar.Register", ex);
            }
            finally
            {
                reglock.Leave();
            }
        }

        public static void UnRegister(IProcessor processor)
        {
            try
            {
                reglock.Enter();

                var key = GetAssemblyKey(processor);

                // An unknown assembly or a null processor is a silent no-op; removals do not
                // restart the debounce timer.
                if (Assemblies.ContainsKey(key) && processor != null)
                    Assemblies[key].UnRegister(processor);
            }
            catch (Exception ex)
            {
                ErrorLog.Exception("Registrar.UnRegister", ex);
            }
            finally
            {
                reglock.Leave();
            }
        }

        public static void Register(IComponent component)
        {
            try
            {
                reglock.Enter();

                var key = GetAssemblyKey(component);

                if (!Assemblies.ContainsKey(key))
                    Assemblies.Add(key, new Registrants());

                if (component != null)
                    Assemblies[key].Register(component);
            }
            catch (Exception ex)
            {
                ErrorLog.Exception("Registrar.Register", ex);
            }
            finally
            {
                reglock.Leave();
            }
        }

        public static void UnRegister(IComponent component)
        {
            try
            {
                reglock.Enter();

                var key = GetAssemblyKey(component);

                if (Assemblies.ContainsKey(key) && component != null)
                    Assemblies[key].UnRegister(component);
            }
            catch (Exception ex)
            {
                ErrorLog.Exception("Registrar.UnRegister", ex);
            }
            finally
            {
                reglock.Leave();
            }
        }

        public static List<IComponent> GetMyComponents(IProcessor processor)
        {
            try
            {
                reglock.Enter();
                var key = GetAssemblyKey(processor);

                // Null, not an empty list, when this assembly has no registry yet, so callers must
                // handle both.
                if (Assemblies.ContainsKey(key))
                    return Assemblies[key].GetMyComponents(processor);
                else
                    return null; ;
            }
            catch (Exception ex)
            {
                ErrorLog.Exception("Registrar.GetMyComponents", ex);
                return null;
            }
            finally
            {
                reglock.Leave();
            }
        }

        public static IProcessor GetMyProcessor(IComponent component)
        {
            try
            {
                reglock.Enter();

                var key = GetAssemblyKey(component);

                // Null when the assembly has no registry or no processor matches the component's
                // CommandProcessorId.
                if (Assemblies.ContainsKey(key))
                    return Assemblies[key].GetMyProcessor(component);
                else
                    return null;
            }
            catch (Exception ex)
            {
                ErrorLog.Exception("Registrar.GetMyProcessor", ex);
                return null;
            }
            finally
            {
                reglock.Leave();
            }
        }

        public static UInt16 GetNextComponentId(object requester)
        {
            try
            {
                reglock.Enter();

                // The registry is created on demand so ids can be handed out before anything
                // registers; counters are per assembly, so components in different assemblies can
                // get the same id.
                var key = GetAssemblyKey(requester);

                if (!Assemblies.ContainsKey(key))
                    Assemblies.Add(key, new Registrants());

                return Assemblies[key].GetNextComponentId();
            }
            catch (Exception)
            {
                // Failures return 0 without being logged.
                return 0;
            }
            finally
            {
                reglock.Leave();
            }
        }

        private static string GetAssemblyKey(object item)
        {
            try
            {
                if (item != null)
                {
                    // Takes the text before the first comma of the assembly's full name, e.g.
                    // "MyLib, Culture=neutral" gives "MyLib"; GetCType converts to Crestron's
                    // reflection type to reach the Assembly.
                    var m = Regex.Match(item.GetType().GetCType().Assembly.FullName, @"(?<assembly>[^,]+)(?:.+)");

                    if (m.Success)
                        return m.Groups["assembly"].Value;
                }
            }
            catch
            {
            }

            // Null items, failed matches and exceptions all fall back to string.Empty.
            return string.Empty;
        }
    }
}
