// SimplHost: plays the SIMPL program of the control processor. It creates SIMPL+ modules (through the runtime
// stand-in's lifecycle) and SIMPL# classes by name, sets inputs, parameters and properties, calls members, runs the
// console commands the code registers, and prints every output change and event as a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;

namespace SimplHost
{
    /// <summary>
    /// Keeps named objects, a signal map for each SIMPL+ module, and every printed line. Execute
    /// tries its line patterns in a fixed order, so a line that fits an earlier pattern never
    /// reaches a later one.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Names are matched without regard to case, and a name can hold a module, a plain object
        /// or null, since Keep stores whatever a call returned.
        /// </summary>
        readonly Dictionary<string, object> _objects = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// For each module, maps a signal name to its signal object; an array element is keyed as
        /// "name[i]". CreateModule fills it and Assign reads it.
        /// </summary>
        readonly Dictionary<object, Dictionary<string, object>> _signals = new Dictionary<object, Dictionary<string, object>>();
        /// <summary>
        /// Serves both as the record of output and as the monitor that Print pulses and WaitFor
        /// waits on.
        /// </summary>
        readonly List<string> _lines = new List<string>();
        readonly Action<string> _print;
        /// <summary>
        /// Filled once by AllTypes and shared by every Host, because the field is static.
        /// </summary>
        static List<Type> _types;

        /// <summary>Every line printed so far (tests wait on it).</summary>
        public IReadOnlyList<string> Lines { get { lock (_lines) return _lines.ToList(); } }

        /// <summary>
        /// The callback may be null, in which case lines are only recorded.
        /// </summary>
        public Host(Action<string> print) { _print = print; }

        public void Print(string line)
        {
            // The line is recorded and PulseAll is called inside the lock, so every waiting
            // WaitFor wakes and rescans the list.
            lock (_lines) { _lines.Add(line); Monitor.PulseAll(_lines); }
            // The callback runs outside the lock, so a slow printer does not hold up waiters.
            _print?.Invoke(line);
        }

        /// <summary>Waits until a printed line (from index 'from' on) contains text; returns it, or null on time-out.</summary>
        public string WaitFor(string text, int timeoutMs = 5000, int from = 0)
        {
            // The deadline is fixed once, so repeated wake-ups do not stretch the time-out.
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (_lines)
            {
                while (true)
                {
                    // Each pass rescans from 'from', so lines printed before the call count too;
                    // with from=3 and five lines, indexes 3 and 4 are checked.
                    for (int i = from; i < _lines.Count; i++) if (_lines[i].Contains(text)) return _lines[i];
                    var left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero) return null;
                    // Waiting releases the lock so Print can add lines, and it wakes on a pulse or
                    // when the remaining time runs out.
                    Monitor.Wait(_lines, left);
                }
            }
        }

        /// <summary>
        /// An unknown name throws KeyNotFoundException.
        /// </summary>
        public object this[string name] { get { return _objects[name]; } }

        /// <summary>Runs one command line; returns false on quit.</summary>
        public bool Execute(string line)
        {
            line = line.Trim();
            // Blank lines and lines starting with "#" are skipped without an error.
            if (line.Length == 0 || line.StartsWith("#")) return true;
            try
            {
                // words[0] always exists here, because the trimmed line is not empty.
                var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                switch (words[0].ToLowerInvariant())
                {
                    case "quit":
                        // Program status Stopping is raised before false tells the caller to stop.
                        CrestronEnvironment.RaiseProgramStatus(eProgramStatusEventType.Stopping);
                        return false;
                    case "wait":
                        Thread.Sleep(int.Parse(words[1]));
                        return true;
                    case "new":
                        // The text after the first occurrence of the type name is split into
                        // constructor arguments, with quoted text kept whole.
                        Create(words[1], words[2], Tokenize(line.Substring(line.IndexOf(words[2], StringComparison.Ordinal) + words[2].Length)));
                        return true;
                }
                // Member assignment on a nested path, e.g. "dev.Config.Port = 5" gives path
                // "dev.Config", member "Port" and value "5". The IndexOfAny check needs a '.' or
                // '[' in the path, so "dev.Port = 5" falls through to the Assign pattern below.
                var m = Regex.Match(line, @"^(\w+(?:\.\w+|\[\d+\])*)\.(\w+)\s*=\s*(.*)$");
                if (m.Success && m.Groups[1].Value.IndexOfAny(new[] { '.', '[' }) > 0 && IsPath(m.Groups[1].Value))
                {
                    var target = Resolve(m.Groups[1].Value);
                    SetMember(target, m.Groups[2].Value, m.Groups[3].Value);
                    return true;
                }
                m = Regex.Match(line, @"^(\w+(?:\.\w+|\[\d+\])*\.\w+)\[(\d+)\]\s*=\s*(.*)$");
                // Element assignment, e.g. "dev.Items[2] = 7". It is skipped when the root is a
                // module, so that "mod.in[2] = 1" reaches the signal pattern below.
                if (m.Success && IsPath(m.Groups[1].Value) && !(_objects.TryGetValue(m.Groups[1].Value.Split('.')[0], out var mod) && mod is SplusObject))
                {
                    var list = (System.Collections.IList)Resolve(m.Groups[1].Value);
                    // The element type, from an array or the first generic argument, decides how
                    // the text is converted.
                    var et = list.GetType().IsArray ? list.GetType().GetElementType() : list.GetType().GetGenericArguments().FirstOrDefault() ?? typeof(object);
                    list[int.Parse(m.Groups[2].Value)] = Convert(new[] { et }, m.Groups[3].Value);
                    return true;
                }
                // "name.member = value" or "name.sig[i] = value". '#' is allowed because Signals
                // turns "__POUND__" in field names into '#'. An index of 0 means none was given.
                m = Regex.Match(line, @"^(\w+)\.([\w#]+)\s*(?:\[(\d+)\])?\s*=\s*(.*)$");
                if (m.Success && _objects.ContainsKey(m.Groups[1].Value))
                {
                    Assign(m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0, m.Groups[4].Value);
                    return true;
                }
                // A call: path, method, optional <type arguments>, arguments in parentheses and an
                // optional "-> name" that keeps the result, e.g. "dev.Send<int>(1, \"a\") -> r".
                m = Regex.Match(line, @"^([\w.\[\]]+)\.(\w+)\s*(?:<([\w.,\s]+)>)?\s*\((.*)\)\s*(?:->\s*(\w+))?$");
                if (m.Success)
                {
                    var typeArgs = m.Groups[3].Success ? SplitArgs(m.Groups[3].Value).Select(TypeNamed).ToArray() : null;
                    Call(m.Groups[1].Value, m.Groups[2].Value, typeArgs, SplitArgs(m.Groups[4].Value), m.Groups[5].Success ? m.Groups[5].Value : null);
                    return true;
                }
                // A bare path is read and printed, or kept with "->". At least one ".member" or
                // "[i]" is needed, so a single word never matches.
                m = Regex.Match(line, @"^(\w+(?:\.\w+|\[\d+\])+)\s*(?:->\s*(\w+))?$");
                if (m.Success && IsPath(m.Groups[1].Value))
                {
                    var value = Resolve(m.Groups[1].Value);
                    if (m.Groups[2].Success) Keep(m.Groups[2].Value, value); else Print(line + " = " + Describe(value));
                    return true;
                }
                string response;
                // Any other line goes to the registered console commands, and their response is
                // printed if it is not empty.
                if (CrestronConsole.RunCommand(line, out response)) { if (!string.IsNullOrEmpty(response)) Print(response); return true; }
                Print("error: unknown command: " + line);
            }
            catch (Exception e)
            {
                // Reflection wraps what the invoked code throws in TargetInvocationException, so
                // the inner exception is shown. Errors are printed, and the method still returns
                // true.
                var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Print("error: " + inner.GetType().Name + ": " + inner.Message);
            }
            return true;
        }

        // ---- types ------------------------------------------------------------------------------------------

        static List<Type> AllTypes()
        {
            // After the first call the cached list is returned, so assemblies that appear later
            // are not seen.
            if (_types != null) return _types;
            // Every assembly beside the host (the parts it references are copied there), loaded by file.
            var list = new List<Type>();
            foreach (var file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                Assembly a;
                // Files that cannot be loaded as assemblies are skipped.
                try { a = Assembly.LoadFrom(file); } catch (Exception) { continue; }
                // When only some types load, the ones that did load (the non-null entries) are
                // kept.
                try { list.AddRange(a.GetTypes()); } catch (ReflectionTypeLoadException e) { list.AddRange(e.Types.Where(t => t != null)); }
                catch (Exception) { }
            }
            return _types = list;
        }

        public static Type FindType(string name)
        {
            var all = AllTypes();
            // Lookup order: full name, then public simple name, then any simple name, taking the
            // first match in load order. The ArgumentException is what callers catch to mean "not
            // a type".
            return all.FirstOrDefault(t => t.FullName == name) ?? all.FirstOrDefault(t => t.Name == name && t.IsPublic)
                ?? all.FirstOrDefault(t => t.Name == name) ?? throw new ArgumentException("no such type: " + name);
        }

        // ---- new ---------------------------------------------------------------------------------------------

        void Create(string name, string typeName, List<string> args)
        {
            var type = FindType(typeName);
            // SIMPL+ module types go through the module lifecycle instead of a constructor.
            if (typeof(SplusObject).IsAssignableFrom(type)) { CreateModule(name, type, args); return; }
            // Constructors with the right parameter count are tried in reflection order. Convert
            // returns null when an argument does not fit, so the first one whose arguments all
            // convert is used.
            var ctor = type.GetConstructors().Where(c => c.GetParameters().Length == args.Count)
                .Select(c => new { c, a = Convert(c.GetParameters(), args) }).FirstOrDefault(x => x.a != null)
                ?? throw new ArgumentException("no constructor of " + type.Name + " takes " + args.Count + " arguments like these");
            var obj = ctor.c.Invoke(ctor.a);
            Keep(name, obj);
        }

        void Keep(string name, object obj)
        {
            // An existing entry of the same name is replaced.
            _objects[name] = obj;
            // Modules print through their signals, and null values have nothing to hook.
            if (obj != null && !(obj is SplusObject)) Hook(name, obj);
            Print(name + " = " + Describe(obj));
        }

        void CreateModule(string name, Type type, List<string> args)
        {
            // The instance is built from two name strings and an ASCII encoding value; the
            // module's name is passed for both.
            var m = (SplusObject)Activator.CreateInstance(type, name, name, CrestronStringEncoding.eEncodingASCII);
            _objects[name] = m;
            // Module messages are printed with the module's name in front.
            m.Message += s => Print(name + ": " + s);
            // Signals are read only after this initialization step, because they are read from the
            // instance's field values and null fields are skipped.
            m.LogosSplusInitialize();
            var map = Signals(m);
            _signals[m] = map;
            // The reverse map is keyed by reference, so two signals that compare equal keep
            // separate names. A StringInput is keyed by its Signal, so a change reported on that
            // signal still finds the name.
            var reverse = map.ToDictionary(kv => kv.Value is StringInput si ? si.Signal : kv.Value, kv => kv.Key, ReferenceEqualityComparer.Instance);
            // An unnamed signal prints as "?" plus its Index, and values are escaped so control
            // characters show as \r, \n or \xHH.
            m.OutputChanged += (s, v) => Print(name + "." + (reverse.TryGetValue(s, out var n) ? n : "?" + s.Index) + " = " + Escape(v.ToString()));
            // OutputChanged is subscribed before this step and before FunctionMain, so outputs set
            // during startup are printed too.
            m.LogosSimplSharpInitialize();
            foreach (var a in args)
            {
                int eq = a.IndexOf('=');
                var pm = Regex.Match(a.Substring(0, eq), @"^([\w#]+)(?:\[(\d+)\])?$");
                // Each argument is "sig=value" or "sig[i]=value", split at the first '='; e.g.
                // "Port[2]=0x10" sets Port[2] to 16.
                SetSignal(name, map, pm.Groups[1].Value, pm.Groups[2].Success ? int.Parse(pm.Groups[2].Value) : 0, a.Substring(eq + 1));
            }
            // FunctionMain runs on a background thread, so a main that never returns neither
            // blocks the host nor keeps the process alive.
            var main = new Thread(() =>
            {
                try { m.FunctionMain(null); } catch (Exception e) { Print(name + ": FunctionMain: " + e.Message); }
            }) { IsBackground = true };
            main.Start();
            // Initialization completion is signalled from this thread after main has started.
            m.SignalInitializationComplete();
            // Waits at most ten seconds, and the "started" line follows either way.
            main.Join(10000);
            Print(name + " = " + type.Name + " started");
        }

        static Dictionary<string, object> Signals(SplusObject m)
        {
            var map = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            // Fields are read from the module's own type up to SplusObject, public and non-public
            // alike. Base types are visited later, so a base field overwrites a derived field with
            // the same name.
            for (var t = m.GetType(); t != null && t != typeof(SplusObject); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(m);
                    if (v == null) continue;
                    var n = f.Name.Replace("__POUND__", "#");
                    // Only input, output and parameter signal objects are kept; other fields are
                    // ignored.
                    if (v is SplusSignal || v is StringInput || v is StringParameter || v is UShortParameter) map[n] = v;
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(InOutArray<>))
                    {
                        // InOutArray elements are reached through its Count and its int indexer,
                        // counting from 1.
                        int count = (int)f.FieldType.GetProperty("Count").GetValue(v);
                        var idx = f.FieldType.GetProperty("Item", new[] { typeof(int) });
                        // Each non-null element gets its own key; e.g. a field "in" with Count 3
                        // gives "in[1]", "in[2]" and "in[3]".
                        for (int i = 1; i <= count; i++) { var e = idx.GetValue(v, new object[] { i }); if (e != null) map[n + "[" + i + "]"] = e; }
                    }
                }
            return map;
        }

        // ---- set --------------------------------------------------------------------------------------------

        void Assign(string name, string member, int index, string value)
        {
            var obj = _objects[name];
            // Module lines go to the module's signals, and any other object has the member set by
            // reflection.
            if (obj is SplusObject) { SetSignal(name, _signals[obj], member, index, value); return; }
            SetMember(obj, member, value);
        }

        void SetMember(object obj, string member, string value)
        {
            var type = obj.GetType();
            // A public property is tried first, then a public field; either one receives the text
            // converted to its type.
            var p = type.GetProperty(member);
            if (p != null) { p.SetValue(obj, Convert(new[] { p.PropertyType }, value)); return; }
            var f = type.GetField(member) ?? throw new ArgumentException(type.Name + " has no member " + member);
            f.SetValue(obj, Convert(new[] { f.FieldType }, value));
        }

        object Convert(Type[] t, string value)
        {
            value = value.Trim();
            // A kept object's name wins when that object fits the type, so objects can be passed
            // by name.
            if (_objects.TryGetValue(value, out var kept) && kept != null && t[0].IsInstanceOfType(kept)) return kept;
            // Quotes are removed before ConvertOne sees the text, so an assignment accepts quoted
            // text for any target type.
            return ConvertOne(t[0], Unquote(value));
        }

        /// <summary>A path starts at a kept object, or at a type's static member.</summary>
        bool IsPath(string path)
        {
            // A path is accepted when its first word is a kept name, or when it names a type and
            // has a '.' for a static member.
            var first = path.Split('.', '[')[0];
            if (_objects.ContainsKey(first)) return true;
            // FindType throws for an unknown name, which here means "not a path".
            try { return path.Contains('.') && FindType(first) != null; } catch (ArgumentException) { return false; }
        }

        void SetSignal(string name, Dictionary<string, object> map, string signal, int index, string value)
        {
            // Index 0 means the plain signal name, and a positive index selects "name[i]".
            var key = index > 0 ? signal + "[" + index + "]" : signal;
            if (!map.TryGetValue(key, out var s)) throw new ArgumentException(name + " has no signal " + key);
            // Quotes come off first and escapes are decoded after, so "\x0D" becomes a carriage
            // return.
            value = Unescape(Unquote(value));
            switch (s)
            {
                // Any nonzero number sets the digital input to 1, e.g. "5" gives 1.
                case DigitalInput d: d.SetValue((ushort)(ParseNumber(value) != 0 ? 1 : 0)); break;
                // Analog values wrap to 16 bits: 65537 gives 1 and -1 gives 65535.
                case AnalogInput a: a.SetValue(unchecked((ushort)ParseNumber(value))); break;
                case StringInput si: si.SetValue(value); break;
                case StringParameter sp: sp.SetValue(value); break;
                case UShortParameter up: up.SetValue(unchecked((ushort)ParseNumber(value))); break;
                // Outputs and any other signal kind cannot be set.
                default: throw new ArgumentException(key + " is an output");
            }
        }

        static long ParseNumber(string v)
        {
            v = v.Trim();
            // An "0x" prefix means hex, e.g. "0x1F" gives 31; otherwise the text is read as a
            // decimal integer.
            return v.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? long.Parse(v.Substring(2), NumberStyles.HexNumber) : long.Parse(v);
        }

        // ---- call -------------------------------------------------------------------------------------------

        void Call(string target, string member, Type[] typeArgs, List<string> args, string keepAs)
        {
            object obj = null; Type type;
            Type named = null;
            // When the root is not a kept name, the whole target is tried as a type name for a
            // static call.
            if (!_objects.ContainsKey(target.Split('.', '[')[0])) try { named = FindType(target); } catch (ArgumentException) { }
            if (named == null) { obj = Resolve(target); type = obj.GetType(); }
            else { type = named; HookStatic(type); }
            // A type target offers only static methods, and an object target offers both kinds.
            var flags = BindingFlags.Public | (obj == null ? BindingFlags.Static : BindingFlags.Instance | BindingFlags.Static);
            // A method fits when its parameter count equals the argument count, or is one more
            // with a trailing params array (Convert gives that array as empty). Generic methods
            // are closed first, and overloads whose arguments do not convert are dropped.
            var candidates = type.GetMethods(flags).Where(mi => mi.Name == member && (mi.GetParameters().Length == args.Count
                    || mi.GetParameters().Length == args.Count + 1 && mi.GetParameters().Last().IsDefined(typeof(ParamArrayAttribute), false)))
                .Select(mi => Close(mi, typeArgs, args)).Where(mi => mi != null)
                .Select(mi => new { mi, a = Convert(mi.GetParameters(), args) }).Where(x => x.a != null).ToList();
            // As a fallback, extension methods are searched: public static methods of static
            // classes marked as extensions, whose first parameter accepts the object. The object
            // is put before the converted arguments.
            if (candidates.Count == 0 && obj != null)
            {
                // an extension method of the object's type, as the code calls it
                var withObj = new List<string> { target }.Concat(args).ToList();
                candidates = AllTypes().Where(t => t.IsSealed && t.IsAbstract && t.IsDefined(typeof(System.Runtime.CompilerServices.ExtensionAttribute), false))
                    .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    .Where(mi => mi.Name == member && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == withObj.Count && mi.GetParameters()[0].ParameterType.IsInstanceOfType(obj))
                    .Select(mi => new { mi, a = Convert(mi.GetParameters().Skip(1).ToArray(), args) }).Where(x => x.a != null)
                    .Select(x => new { x.mi, a = new[] { obj }.Concat(x.a).ToArray() }).ToList();
            }
            if (candidates.Count == 0) throw new ArgumentException(type.Name + " has no method " + member + " taking " + args.Count + " arguments like these");
            // The first candidate in reflection order wins when several fit.
            var c = candidates[0];
            var result = c.mi.Invoke(c.mi.IsStatic ? null : obj, c.a);
            if (result is System.Threading.Tasks.Task task)
            {
                // Task results are waited for synchronously.
                task.Wait();
                var rp = task.GetType().GetProperty("Result");
                // Result is read only for a generic Task whose result type is not VoidTaskResult;
                // otherwise the value is null.
                result = rp != null && task.GetType().IsGenericType && rp.PropertyType.Name != "VoidTaskResult" ? rp.GetValue(task) : null;
            }
            // The kept result may be null.
            if (keepAs != null) { Keep(keepAs, result); return; }
            // Invoke writes ref and out values back into the argument array, so they are read from
            // there.
            var outs = c.mi.GetParameters().Where(p => p.ParameterType.IsByRef).Select(p => ", " + p.Name + "=" + Describe(c.a[p.Position]));
            // Prints e.g. "dev.TryGet -> True, value=5". A void method with out values prints
            // "dev.Get -> value=5", as Substring(2) drops the leading ", ". A void method without
            // them prints nothing.
            if (c.mi.ReturnType != typeof(void) || outs.Any()) Print(target + "." + member + " -> " + (c.mi.ReturnType == typeof(void) ? string.Concat(outs).Substring(2) : Describe(result) + string.Concat(outs)));
        }

        /// <summary>A generic method closed over the type arguments as C# writes them, else over those its arguments give.</summary>
        MethodInfo Close(MethodInfo mi, Type[] typeArgs, List<string> args)
        {
            // A non-generic method is rejected when type arguments were written.
            if (!mi.IsGenericMethodDefinition) return typeArgs == null ? mi : null;
            var ps = mi.GetParameters();
            // Each generic parameter is inferred from the first parameter whose type is exactly
            // that parameter and that has an argument, e.g. Echo<T>(T x) with "42" gives int. A
            // parameter used only inside another type, such as List<T>, stays null.
            typeArgs ??= mi.GetGenericArguments().Select(g => ps.FirstOrDefault(p => p.ParameterType == g && p.Position < args.Count) is ParameterInfo p ? TypeOfArgument(args[p.Position]) : null).ToArray();
            // A missing or wrong number of type arguments drops the method.
            if (typeArgs.Length != mi.GetGenericArguments().Length || typeArgs.Contains(null)) return null;
            // Type arguments that break the method's constraints also drop it.
            try { return mi.MakeGenericMethod(typeArgs); } catch (ArgumentException) { return null; }
        }

        /// <summary>The type C# gives an argument: a kept object's own, a literal's (42 int, 4.2 double, true bool), else string.</summary>
        Type TypeOfArgument(string text)
        {
            if (_objects.TryGetValue(text, out var kept) && kept != null) return kept.GetType();
            if (text == "true" || text == "false") return typeof(bool);
            // "42" gives int and "3000000000" gives long, since it does not fit an int.
            if (Regex.IsMatch(text, @"^-?\d+$")) return int.TryParse(text, out _) ? typeof(int) : typeof(long);
            // "-.5" and "4.2" give double; "1e3" and anything else give string.
            return Regex.IsMatch(text, @"^-?\d*\.\d+$") ? typeof(double) : typeof(string);
        }

        static readonly string[] Keywords = "bool byte sbyte char decimal double float int uint long ulong short ushort string object".Split(' ');
        /// <summary>
        /// Kept parallel to Keywords: the keyword at index i names the type at index i.
        /// </summary>
        static readonly Type[] KeywordTypes = { typeof(bool), typeof(byte), typeof(sbyte), typeof(char), typeof(decimal), typeof(double), typeof(float),
            typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(short), typeof(ushort), typeof(string), typeof(object) };

        /// <summary>A type argument as C# writes it: a keyword or a type's name.</summary>
        static Type TypeNamed(string name)
        {
            int i = Array.IndexOf(Keywords, name);
            return i >= 0 ? KeywordTypes[i] : FindType(name);
        }

        /// <summary>A kept object followed by members and indexes: name.Member[2].Other</summary>
        object Resolve(string path)
        {
            // Breaks a path into words and indexes, e.g. "dev.Items[2].Name" gives dev, Items,
            // [2], Name.
            var parts = Regex.Matches(path, @"\w+|\[\d+\]").Cast<Match>().Select(x => x.Value).ToList();
            object o;
            int start = 1;
            // When the first word is not a kept name, the path starts with a static member of the
            // type it names, so walking begins at the third part.
            if (!_objects.TryGetValue(parts[0], out o))
            {
                var type = FindType(parts[0]);
                HookStatic(type);
                o = GetMember(type, parts[1], null);
                start = 2;
            }
            foreach (var part in parts.Skip(start))
            {
                // A null value partway down stops the walk, and the exception carries the path.
                if (o == null) throw new NullReferenceException(path);
                // Members are looked up on the runtime type, property before field.
                if (part[0] != '[') { o = GetMember(o.GetType(), part, o); continue; }
                int i = int.Parse(part.Substring(1, part.Length - 2));
                // Arrays and ILists are indexed directly; other objects through an int indexer
                // named "Item".
                if (o is Array a) o = a.GetValue(i);
                else if (o is System.Collections.IList l) o = l[i];
                else o = o.GetType().GetProperty("Item", new[] { typeof(int) }).GetValue(o, new object[] { i });
            }
            return o;
        }

        /// <summary>
        /// Types whose static events are already hooked, so each handler is added only once.
        /// </summary>
        readonly HashSet<Type> _hookedTypes = new HashSet<Type>();

        /// <summary>Static events of a type print too, from its first static use on.</summary>
        void HookStatic(Type type)
        {
            if (!_hookedTypes.Add(type)) return;
            foreach (var ev in type.GetEvents(BindingFlags.Public | BindingFlags.Static))
            {
                // Events that cannot take the handler are skipped.
                try { ev.AddEventHandler(null, Printer(type.Name + "." + ev.Name, ev.EventHandlerType, null)); } catch (Exception) { }
            }
        }

        static object GetMember(Type type, string member, object obj)
        {
            var p = type.GetProperty(member);
            // With obj null this reads a static property or field.
            if (p != null) return p.GetValue(obj);
            var f = type.GetField(member) ?? throw new ArgumentException(type.Name + " has no member " + member);
            return f.GetValue(obj);
        }

        // ---- conversion from text ---------------------------------------------------------------------------

        object[] Convert(ParameterInfo[] ps, List<string> args)
        {
            var result = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                // i reaches args.Count only for the trailing params array that has no argument; it
                // gets an empty array.
                if (i == args.Count) { result[i] = Array.CreateInstance(ps[i].ParameterType.GetElementType(), 0); continue; }
                // A kept object is passed by reference when its type fits.
                if (_objects.TryGetValue(args[i], out var kept) && kept != null && ps[i].ParameterType.IsInstanceOfType(kept)) { result[i] = kept; continue; }
                // Out parameters ignore their text and start at their default, e.g. 0 for int or
                // null for a class.
                if (ps[i].IsOut) { var et = ps[i].ParameterType.GetElementType(); result[i] = et.IsValueType ? Activator.CreateInstance(et) : null; continue; }
                try { result[i] = ConvertOne(ps[i].ParameterType, args[i]); }
                catch (Exception) { return null; }
            }
            return result;
        }

        static object ConvertOne(Type t, string text)
        {
            bool quoted = text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"';
            // Quoted text has its quotes removed and its escapes decoded.
            var s = quoted ? Unescape(text.Substring(1, text.Length - 2)) : text;
            if (t.IsByRef) t = t.GetElementType();
            // The word null gives null for any reference type.
            if (text == "null" && !t.IsValueType) return null;
            if (t == typeof(string)) return s;
            if (t == typeof(SimplSharpString)) return new SimplSharpString(s);
            if (t == typeof(object)) return s;
            // Quoted text converts only to string-like types, byte[] or char. So "\"5\"" fails for
            // an int parameter, and overloads taking text are preferred for quoted arguments.
            if (quoted && t != typeof(byte[]) && t != typeof(char)) throw new FormatException();
            // Code page 28591 turns each character into one byte, e.g. "\x01A" gives {0x01, 0x41}.
            if (t == typeof(byte[])) return Encoding.GetEncoding(28591).GetBytes(s);
            if (t.IsEnum) return Enum.Parse(t, s, true);
            // "1" is accepted as true, alongside true and false text.
            if (t == typeof(bool)) return s == "1" || bool.Parse(s);
            if (t == typeof(char)) return s[0];
            if (t == typeof(Guid)) return Guid.Parse(s);
            if (t == typeof(TimeSpan)) return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
            if (t == typeof(DateTime)) return DateTime.Parse(s, CultureInfo.InvariantCulture);
            // Nullable types convert as their underlying type, with the same quoting rules.
            if (Nullable.GetUnderlyingType(t) is Type u) return ConvertOne(u, text);
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (t == typeof(ushort) || t == typeof(short) || t == typeof(int) || t == typeof(uint) || t == typeof(long) || t == typeof(byte) || t == typeof(sbyte) || t == typeof(ulong))
                    return System.Convert.ChangeType(ParseNumber(s), t, CultureInfo.InvariantCulture);
                // The invariant culture means a decimal point is always '.'.
                return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
            }
            var fromText = t.GetConstructor(new[] { typeof(string) });
            // Any type with a string constructor can be built from text.
            if (fromText != null) return fromText.Invoke(new object[] { s });
            throw new FormatException("cannot make a " + t.Name + " from text");
        }

        static string Unquote(string v)
        {
            v = v.Trim();
            // Removes only one pair of outer quotes and leaves escapes as they are.
            return v.Length >= 2 && v[0] == '"' && v[v.Length - 1] == '"' ? v.Substring(1, v.Length - 2) : v;
        }

        /// <summary>\r \n \t \\ \" and \xHH in typed text.</summary>
        static string Unescape(string s)
        {
            return Regex.Replace(s, @"\\(x[0-9A-Fa-f]{2}|[rnt\\""])", m =>
            {
                var c = m.Groups[1].Value;
                // \xHH becomes the character with that code, e.g. \x0D gives a carriage return; \\
                // and \" give the character itself.
                return c[0] == 'x' ? ((char)System.Convert.ToInt32(c.Substring(1), 16)).ToString()
                    : c == "r" ? "\r" : c == "n" ? "\n" : c == "t" ? "\t" : c;
            });
        }

        static string Escape(string s)
        {
            var sb = new StringBuilder();
            foreach (var c in s)
                sb.Append(c == '\r' ? "\\r" : c == '\n' ? "\\n" : c < ' ' || c > '~' ? "\\x" + ((int)c).ToString("X2") : c.ToString());
            return sb.ToString();
        }

        /// <summary>Splits the text after "new name Type" into words, keeping quoted text together.</summary>
        static List<string> Tokenize(string s)
        {
            // A token joins runs of non-space text with quoted pieces, so Host="a b" Port=1 gives
            // two tokens.
            return Regex.Matches(s, @"(?:[^\s""]+|""(?:\\.|[^""\\])*"")+").Cast<Match>().Select(m => m.Value).ToList();
        }

        /// <summary>Splits call arguments on commas outside quotes.</summary>
        static List<string> SplitArgs(string s)
        {
            var list = new List<string>();
            // Empty or blank text gives no arguments rather than one empty argument.
            if (s.Trim().Length == 0) return list;
            var sb = new StringBuilder(); bool q = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                // Inside quotes a backslash copies the next character, so \" does not end the
                // quoted text; the quotes stay in the argument.
                if (c == '\\' && q && i + 1 < s.Length) { sb.Append(c).Append(s[++i]); continue; }
                if (c == '"') q = !q;
                // Commas inside quotes are kept, so "a,b", 2 gives two arguments.
                if (c == ',' && !q) { list.Add(sb.ToString().Trim()); sb.Clear(); } else sb.Append(c);
            }
            list.Add(sb.ToString().Trim());
            return list;
        }

        // ---- printing ---------------------------------------------------------------------------------------

        /// <summary>A value as text; an object shows its public properties, one level.</summary>
        public static string Describe(object o)
        {
            if (o == null) return "null";
            var t = o.GetType();
            // A string is enumerable too, so it has to be handled here, before the enumerable
            // case.
            if (o is string || o is SimplSharpString || t.IsPrimitive || t.IsEnum || o is decimal || o is DateTime || o is TimeSpan || o is Guid)
                return Escape(o.ToString());
            if (o is byte[] b) return Escape(Encoding.GetEncoding(28591).GetString(b));
            if (o is System.Collections.IEnumerable e)
                return "[" + string.Join(", ", e.Cast<object>().Take(50).Select(x => x == null ? "null" : x.GetType().IsPrimitive || x is string || x.GetType().IsEnum ? Escape(x.ToString()) : x.ToString())) + "]";
            var props = t.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0).ToList();
            if (props.Count == 0) return t.Name;
            return t.Name + " {" + string.Join(", ", props.Select(p =>
            {
                object v;
                // A getter that throws shows "?".
                try { v = p.GetValue(o); } catch (Exception) { v = "?"; }
                return p.Name + "=" + (v == null ? "null" : v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is SimplSharpString ? Escape(v.ToString()) : v.ToString());
            })) + "}";
        }

        /// <summary>Hooks the object's public events and empty delegate members so that each call prints.</summary>
        void Hook(string name, object obj)
        {
            var type = obj.GetType();
            foreach (var ev in type.GetEvents(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                // Static events are hooked with a null target.
                try { ev.AddEventHandler(ev.AddMethod.IsStatic ? null : obj, Printer(name + "." + ev.Name, ev.EventHandlerType, obj)); } catch (Exception) { }
            }
            foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (typeof(Delegate).IsAssignableFrom(p.PropertyType) && p.CanRead && p.CanWrite && p.GetValue(obj) == null)
                    p.SetValue(obj, Printer(name + "." + p.Name, p.PropertyType, obj));
            foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly && f.GetValue(obj) == null)
                    f.SetValue(obj, Printer(name + "." + f.Name, f.FieldType, obj));
        }

        Delegate Printer(string prefix, Type delegateType, object self)
        {
            var invoke = delegateType.GetMethod("Invoke");
            var ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            var args = Expression.NewArrayInit(typeof(object), ps.Select(p => (Expression)Expression.Convert(p, typeof(object))));
            // Builds a delegate of the exact type whose arguments are boxed into an object array
            // and passed to PrintEvent.
            Expression body = Expression.Call(Expression.Constant(this), typeof(Host).GetMethod(nameof(PrintEvent), BindingFlags.NonPublic | BindingFlags.Instance), Expression.Constant(prefix), Expression.Constant(self, typeof(object)), args);
            // Delegates that must return a value return the default, e.g. 0, false or null.
            if (invoke.ReturnType != typeof(void)) body = Expression.Block(body, Expression.Default(invoke.ReturnType));
            return Expression.Lambda(delegateType, body, ps).Compile();
        }

        void PrintEvent(string prefix, object self, object[] args)
        {
            // The sender is left out when it is the hooked object itself, as are arguments whose
            // exact type is EventArgs. So obj.Changed raised with (obj, EventArgs.Empty) prints
            // just "dev.Changed: ".
            Print(prefix + ": " + string.Join(", ", args.Where(a => (self == null || a != self) && (a == null || a.GetType() != typeof(EventArgs))).Select(a => a == null ? "null" : Describe(a))));
        }
    }
}
