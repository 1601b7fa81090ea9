namespace midaLio {
	/// <summary>An IPv4 address record; Address holds the four address bytes, ToUInt32() gives them as one number.</summary>
	internal sealed class ARecord : ResourceRecord {
		public byte[] Address = new byte[4];

		public ARecord(byte[] name, byte[] address)
			: base(name) {
			base.Type = DnsRecordType.IPv4Address;
			base.Class = 32769;
			System.Array.Copy(address, Address, System.Math.Min(address.Length, 4));
		}

		public uint ToUInt32() {
			return (uint)(Address[0] << 24 | Address[1] << 16 | Address[2] << 8 | Address[3]);
		}
	}
}
