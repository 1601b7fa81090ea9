// Stand-in for Crestron.SimplSharp.Reflection.CType (the control system's reflection type) and its GetCType
// extension, handed on to System.Type.
using System;
using System.Reflection;

namespace Crestron.SimplSharp.Reflection
{
    public class CType
    {
        readonly Type _type;
        public CType(Type type) { _type = type; }
        public Assembly Assembly { get { return _type.Assembly; } }
        public string FullName { get { return _type.FullName; } }
        public static implicit operator CType(Type type) { return type == null ? null : new CType(type); }
    }

    public static class CTypeExtensions
    {
        public static CType GetCType(this Type type) { return type; }
    }
}
