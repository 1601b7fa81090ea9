/*
 * Builds an NSEC record whose type bitmap has one bit per listed type, most significant bit first.
 * If the largest type value is 28, the bitmap is four bytes and type 28 sets 0x08 in byte 3.
 */
using System;

namespace midaLio {
	internal sealed class NsecRecord : ResourceRecord {
		public byte[] TypeBitmap;

		public NsecRecord(byte[] name, DnsRecordType[] types)
			: base(name) {
			base.Type = DnsRecordType.RR_NSEC;
			base.Class = 32769;
			byte highest = 0;
			if (types != null) {
				foreach (DnsRecordType type in types) {
					highest = Math.Max(highest, (byte)type);
				}
			}
			TypeBitmap = new byte[highest / 8 + 1];
			if (types != null) {
				foreach (DnsRecordType type in types) {
					TypeBitmap[(byte)type / 8] |= (byte)(1 << 7 - (byte)type % 8);
				}
			}
		}
	}
}
