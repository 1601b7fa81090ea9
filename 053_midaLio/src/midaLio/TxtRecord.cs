using System.Collections.Generic;

namespace midaLio {
	/// <summary>A text record: its key=value attributes in eb, added with f(key, value).</summary>
	internal sealed class TxtRecord : ResourceRecord {
		public Dictionary<string, string> eb = new Dictionary<string, string>();

		public TxtRecord(byte[] name)
			: base(name) {
			base.Type = DnsRecordType.RR_TXT;
			base.Class = 32769;
		}

		public void f(string key, string value) {
			eb[key] = value;
		}
	}
}
