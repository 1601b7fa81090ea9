namespace midaLio {
	/// <summary>An IPv4 address record; dh holds the four address bytes, f() gives them as one number.</summary>
	internal sealed class ARecord : ResourceRecord {
		public byte[] dh = new byte[4];

		public ARecord(byte[] name, byte[] address)
			: base(name) {
			base.Type = DnsRecordType.IPv4Address;
			base.Class = 32769;
			System.Array.Copy(address, dh, System.Math.Min(address.Length, 4));
		}

		public uint f() {
			return (uint)(dh[0] << 24 | dh[1] << 16 | dh[2] << 8 | dh[3]);
		}
	}
}
