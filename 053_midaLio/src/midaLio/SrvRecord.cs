namespace midaLio {
	/// <summary>A service record: priority f, weight R, port L and target host name M.</summary>
	internal sealed class SrvRecord : ResourceRecord {
		public ushort f;

		public ushort R;

		public ushort L;

		public byte[] M;

		public SrvRecord(byte[] name, ushort port, byte[] target)
			: base(name) {
			base.Type = DnsRecordType.Service;
			base.Class = 32769;
			L = port;
			M = target;
		}
	}
}
