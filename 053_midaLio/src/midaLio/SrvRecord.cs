namespace midaLio {
	/// <summary>A service record: priority, weight, port and target host name.</summary>
	internal sealed class SrvRecord : ResourceRecord {
		public ushort Priority;

		public ushort Weight;

		public ushort Port;

		public byte[] Target;

		public SrvRecord(byte[] name, ushort port, byte[] target)
			: base(name) {
			base.Type = DnsRecordType.Service;
			base.Class = 32769;
			Port = port;
			Target = target;
		}
	}
}
