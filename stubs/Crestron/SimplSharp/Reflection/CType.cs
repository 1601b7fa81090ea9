// Stand-in for Crestron.SimplSharp.Reflection.CType, the processor's wrapper of a type, handed on to System.Type.
using System;
using System.Reflection;

namespace Crestron.SimplSharp.Reflection
{
    public class CType
    {
        readonly Type _type;
        CType(Type type) { _type = type; }
        public static explicit operator CType(Type type) { return type == null ? null : new CType(type); }
        public string FullName { get { return _type.FullName; } }
        public string Name { get { return _type.Name; } }
        public Assembly Assembly { get { return _type.Assembly; } }
    }
}
