/*
 * Groups records under one name, taking that name from the first record.
 */
using System.Collections.Generic;

namespace midaLio {
	internal sealed class RecordGroup {
		public byte[] Name;

		public List<ResourceRecord> Records;

		public RecordGroup(ResourceRecord record) {
			Name = record.Name;
			Records = new List<ResourceRecord>();
			Records.Add(record);
		}
	}
}
