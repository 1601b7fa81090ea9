using System.Collections.Generic;

namespace midaLio {
	/// <summary>A text record: its key=value attributes in Attributes, set with SetAttribute(key, value).</summary>
	internal sealed class TxtRecord : ResourceRecord {
		public Dictionary<string, string> Attributes = new Dictionary<string, string>();

		public TxtRecord(byte[] name)
			: base(name) {
			base.Type = DnsRecordType.RR_TXT;
			base.Class = 32769;
		}

		public void SetAttribute(string key, string value) {
			Attributes[key] = value;
		}
	}
}
