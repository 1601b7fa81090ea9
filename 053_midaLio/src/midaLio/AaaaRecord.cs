/*
 * Holds an IPv6 address record. The constructor copies at most 16 bytes and zero-pads shorter
 * input.
 */
using System;

namespace midaLio {
	internal sealed class AaaaRecord : ResourceRecord {
		public byte[] Address = new byte[16];

		public AaaaRecord(byte[] name, byte[] address)
			: base(name) {
			base.Type = DnsRecordType.IPv6Address;
			base.Class = 32769;
			Array.Copy(address, Address, Math.Min(address.Length, 16));
		}
	}
}
