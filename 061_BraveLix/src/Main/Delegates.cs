/*
 * Callback signatures for events raised by the broker and the modules. The channel, bus and value
 * parameters report an indexed value, and text is passed as SimplSharpString.
 */
using Crestron.SimplSharp;

namespace BraveLix.Main
{
	public delegate void DelegateDoubleShort(short channel, short value);
	public delegate void DelegateDoubleUshort(ushort channel, ushort value);
	public delegate void DelegateDoubleUshortShort(ushort channel, ushort bus, short value);
	public delegate void DelegateNoParameter();
	public delegate void DelegateShort(short value);
	public delegate void DelegateString(SimplSharpString value);
	public delegate void DelegateTripleUshort(ushort channel, ushort bus, ushort value);
	public delegate void DelegateUshort(ushort value);
	public delegate void DelegateUshortShort(ushort channel, short value);
}
