using System.Collections.Generic;

namespace midaLio {
	/// <summary>An EDNS option record: its options in f.</summary>
	internal sealed class OptRecord : ResourceRecord {
		public List<EdnsOption> f = new List<EdnsOption>();

		public OptRecord(byte[] name)
			: base(name) {
			base.Type = DnsRecordType.RR_OPT;
		}
	}
}
