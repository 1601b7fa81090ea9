/*
 * Base DNS record, also used for plain questions; defaults to class 1 and a TTL of 120.
 */
namespace midaLio {
	internal class ResourceRecord {
		public byte[] Name;

		public DnsRecordType Type;

		public ushort Class;

		public uint Ttl;

		public ResourceRecord(byte[] name) {
			Name = name;
			Class = 1;
			Ttl = 120u;
		}
	}
}
