using System.Collections.Generic;

namespace midaLio {
	/// <summary>An EDNS option record: its options in Options.</summary>
	internal sealed class OptRecord : ResourceRecord {
		public List<EdnsOption> Options = new List<EdnsOption>();

		public OptRecord(byte[] name)
			: base(name) {
			base.Type = DnsRecordType.RR_OPT;
		}
	}
}
