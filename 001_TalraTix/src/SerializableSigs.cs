/*
 * Callback delegate types: no arguments, a ushort index, an index plus a ushort value, or an index
 * plus a SimplSharpString.
 */
using System.Runtime.CompilerServices;

public delegate void SP_del();
public delegate void SPDA_del(ushort ix);
public delegate void SPDA2_del(ushort ix, ushort val);
public delegate void SPS_del(ushort ix, Crestron.SimplSharp.SimplSharpString val);
