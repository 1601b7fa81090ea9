/*
 * Builds and parses DNS wire-format messages and answers lookups over the parsed answers. ToBytes
 * writes the 12-byte header and then each section through WriteQuestion and WriteRecord. Those
 * share one list of name positions, so WriteName can replace any repeated name suffix with a
 * two-byte pointer. Decode runs the reverse path through ReadQuestion, ReadRecord and ReadName,
 * filling the four public lists, and it checks the header counts against those lists. The lookup
 * methods then search Answers by encoded name, using NamesEqual, which ignores ASCII letter case.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace midaLio {
	internal sealed class DnsPacket {
		/// <summary>
		/// Remembers where an encoded name suffix was first written, so later copies of that suffix
		/// can point back to it.
		/// </summary>
		private sealed class NameEntry {
			public byte[] Name;

			public ushort Offset;

			public NameEntry(byte[] name, ushort offset) {
				Name = name;
				Offset = offset;
			}
		}

		public ushort Id;

		public ushort Flags;

		public List<ResourceRecord> Questions = new List<ResourceRecord>();

		public List<ResourceRecord> Answers = new List<ResourceRecord>();

		public List<ResourceRecord> Authorities = new List<ResourceRecord>();

		public List<ResourceRecord> Additionals = new List<ResourceRecord>();

		/// <summary>
		/// Bit masks for the Flags header word, to be ORed together when building a message; for
		/// instance ResponseFlag | AuthoritativeFlag is 0x8400.
		/// </summary>
		public static ushort ResponseFlag = 32768;

		public static ushort AuthoritativeFlag = 1024;

		public static ushort TruncatedFlag = 512;

		public static ushort RecursionDesiredFlag = 256;

		public static ushort RecursionAvailableFlag = 128;

		public static ushort ReservedFlag = 64;

		/// <summary>
		/// Assembles the message in a 2048-byte scratch buffer and returns only the bytes written;
		/// a message that would pass that size throws an index exception. The header counts come
		/// from the list sizes, so each list must hold exactly what is written for its section.
		/// </summary>
		public byte[] ToBytes() {
			byte[] buffer = new byte[2048];
			List<NameEntry> names;
			ushort offset = 0;
			// One names list spans all sections, so a name in an additional record can be
			// compressed against one already written in an answer.
			names = new List<NameEntry>();
			WriteUInt16(buffer, ref offset, Id);
			WriteUInt16(buffer, ref offset, Flags);
			WriteUInt16(buffer, ref offset, (ushort)Questions.Count);
			WriteUInt16(buffer, ref offset, (ushort)Answers.Count);
			WriteUInt16(buffer, ref offset, (ushort)Authorities.Count);
			WriteUInt16(buffer, ref offset, (ushort)Additionals.Count);
			foreach (ResourceRecord question in Questions) {
				WriteQuestion(buffer, ref offset, question, names);
			}
			foreach (ResourceRecord answer in Answers) {
				WriteRecord(buffer, ref offset, answer, names);
			}
			foreach (ResourceRecord authority in Authorities) {
				WriteRecord(buffer, ref offset, authority, names);
			}
			foreach (ResourceRecord additional in Additionals) {
				WriteRecord(buffer, ref offset, additional, names);
			}
			// Trim to the written length; offset is now the total message size.
			byte[] result = new byte[offset];
			Array.Copy(buffer, result, offset);
			return result;
		}

		/// <summary>
		/// Every question goes out as type 12, the DNS PTR type, with class 0x8001, which is the
		/// top bit set over class 1. This holds whatever Type and Class the record carries.
		/// </summary>
		private void WriteQuestion(byte[] buffer, ref ushort offset, ResourceRecord question, List<NameEntry> names) {
			WriteName(buffer, ref offset, question.Name, names);
			WriteUInt16(buffer, ref offset, (ushort)12);
			WriteUInt16(buffer, ref offset, 32769);
		}

		/// <summary>
		/// Writes name, type, class and TTL, then reserves two bytes for the data length and fills
		/// them once the type-specific data is written. A type with no case here throws after its
		/// header fields are already in the buffer.
		/// </summary>
		private void WriteRecord(byte[] buffer, ref ushort offset, ResourceRecord record, List<NameEntry> names) {
			WriteName(buffer, ref offset, record.Name, names);
			WriteUInt16(buffer, ref offset, (ushort)record.Type);
			WriteUInt16(buffer, ref offset, record.Class);
			WriteUInt32(buffer, ref offset, record.Ttl);
			// Worked example: the A case adds 4 bytes, so the backfilled length is offset -
			// lengthOffset - 2 = 4.
			int lengthOffset = offset;
			offset = (ushort)(offset + 2);
			switch (record.Type) {
			case DnsRecordType.IPv4Address:
				WriteUInt32(buffer, ref offset, ((ARecord)record).ToUInt32());
				break;
			case DnsRecordType.IPv6Address:
				Array.Copy(((AaaaRecord)record).Address, 0, buffer, offset, 16);
				offset += 16;
				break;
			case DnsRecordType.RR_PTR: {
				PtrRecord pointer = (PtrRecord)record;
				// Uses the linked target record's name when there is one; otherwise it writes the
				// record's own name.
				byte[] target = ((pointer.TargetRecord != null && pointer.TargetRecord.Name != null) ? pointer.TargetRecord.Name : pointer.Name);
				WriteName(buffer, ref offset, target, names);
				break;
			}
			case DnsRecordType.RR_TXT:
				// Each attribute becomes one length-prefixed string "key=value". Its length byte
				// is key length + 1 + value length, so key "id" with value "ab" gives 5.
				foreach (KeyValuePair<string, string> entry in ((TxtRecord)record).Attributes) {
					buffer[offset++] = (byte)(entry.Key.Length + 1 + entry.Value.Length);
					Array.Copy(Encoding.ASCII.GetBytes(entry.Key), 0, buffer, offset, entry.Key.Length);
					offset += (byte)entry.Key.Length;
					buffer[offset++] = 61;
					Array.Copy(Encoding.ASCII.GetBytes(entry.Value), 0, buffer, offset, entry.Value.Length);
					offset += (byte)entry.Value.Length;
				}
				break;
			case DnsRecordType.Service: {
				SrvRecord srv = (SrvRecord)record;
				WriteUInt16(buffer, ref offset, srv.Priority);
				WriteUInt16(buffer, ref offset, srv.Weight);
				WriteUInt16(buffer, ref offset, srv.Port);
				WriteName(buffer, ref offset, srv.Target, names);
				break;
			}
			case DnsRecordType.RR_OPT:
				// Each option is written as a 16-bit code, a 16-bit length and then the raw data.
				foreach (EdnsOption option in ((OptRecord)record).Options) {
					WriteUInt16(buffer, ref offset, option.OptionCode);
					WriteUInt16(buffer, ref offset, (ushort)option.OptionData.Length);
					Array.Copy(option.OptionData, 0, buffer, offset, option.OptionData.Length);
					offset = (ushort)(offset + (byte)option.OptionData.Length);
				}
				break;
			case DnsRecordType.RR_NSEC:
				// The next-domain field is this record's own name. It is followed by window block
				// 0, then the bitmap length, then the bitmap bytes.
				WriteName(buffer, ref offset, record.Name, names);
				buffer[offset++] = 0;
				buffer[offset++] = (byte)((NsecRecord)record).TypeBitmap.Length;
				Array.Copy(((NsecRecord)record).TypeBitmap, 0, buffer, offset, ((NsecRecord)record).TypeBitmap.Length);
				offset = (ushort)(offset + (ushort)((NsecRecord)record).TypeBitmap.Length);
				break;
			default:
				throw new Exception("MdnsPacket: Bad RR record type! - " + record.Type);
			}
			// Backfill the data length, big-endian, into the two reserved bytes.
			buffer[lengthOffset] = (byte)(offset - lengthOffset - 2 >> 8);
			buffer[lengthOffset + 1] = (byte)(offset - lengthOffset - 2);
		}

		/// <summary>
		/// Walks the name one suffix at a time. The first suffix already in names is written as a
		/// two-byte pointer, 0xC000 | its offset, and that pointer ends the name with no zero byte.
		/// Each new suffix is recorded at its current offset before its label is copied. Example:
		/// if "\x01a\x00" was first written at offset 12, writing it again emits only 0xC00C.
		/// </summary>
		private void WriteName(byte[] buffer, ref ushort offset, byte[] name, List<NameEntry> names) {
			for (byte[] label = name; label != null; label = StripFirstLabel(label)) {
				foreach (NameEntry entry in names) {
					if (NamesEqual(entry.Name, label)) {
						WriteUInt16(buffer, ref offset, (ushort)(49152 | entry.Offset));
						return;
					}
				}
				names.Add(new NameEntry(label, offset));
				// label[0] is the label length, so copying length + 1 bytes takes the length byte
				// and the label text.
				Array.Copy(label, 0, buffer, offset, label[0] + 1);
				offset = (ushort)(offset + (ushort)(label[0] + 1));
			}
			// Reached only when no suffix matched: the root zero byte ends the name.
			buffer[offset++] = 0;
		}

		/// <summary>
		/// Big-endian, high byte first, as DNS uses.
		/// </summary>
		private void WriteUInt16(byte[] buffer, ref ushort offset, ushort value) {
			buffer[offset++] = (byte)(value >> 8);
			buffer[offset++] = (byte)value;
		}

		private void WriteUInt32(byte[] buffer, ref ushort offset, uint value) {
			buffer[offset++] = (byte)(value >> 24);
			buffer[offset++] = (byte)(value >> 16);
			buffer[offset++] = (byte)(value >> 8);
			buffer[offset++] = (byte)value;
		}

		/// <summary>
		/// Drops the first label. It returns null when only the closing zero byte would remain,
		/// which ends the loop in WriteName.
		/// </summary>
		private byte[] StripFirstLabel(byte[] name) {
			byte[] rest = new byte[name.Length - name[0] - 1];
			Array.Copy(name, name[0] + 1, rest, 0, rest.Length);
			if (rest.Length == 1) {
				return null;
			}
			return rest;
		}

		/// <summary>
		/// Parses length bytes of data into the header fields and the four lists. It returns true
		/// only when every section count matches its list size and parsing ended exactly at length.
		/// A truncated or bad record makes one of those checks fail. The lists are appended to, not
		/// cleared, so the counts can only match on a packet whose lists start empty.
		/// </summary>
		public bool Decode(byte[] data, ushort length) {
			ushort questionCount = 0;
			ushort answerCount = 0;
			ushort authorityCount = 0;
			ushort additionalCount = 0;
			ushort offset = 0;
			try {
				Id = ReadUInt16(data, ref offset);
				Flags = ReadUInt16(data, ref offset);
				questionCount = ReadUInt16(data, ref offset);
				answerCount = ReadUInt16(data, ref offset);
				authorityCount = ReadUInt16(data, ref offset);
				additionalCount = ReadUInt16(data, ref offset);
				for (int i = 0; i < questionCount; i++) {
					ReadQuestion(data, ref offset);
				}
				for (int j = 0; j < answerCount; j++) {
					ReadRecord(data, ref offset, Answers);
				}
				for (int k = 0; k < authorityCount; k++) {
					ReadRecord(data, ref offset, Authorities);
				}
				for (int l = 0; l < additionalCount; l++) {
					ReadRecord(data, ref offset, Additionals);
				}
			} catch {
				// A parse error stops the remaining sections; after logging, control falls through
				// to the count check, which then returns false.
				DebugLog.LogError("MdnsPacket", "DecodePacket", "MdnsPacket: Malformed Packet - Decode Failed");
			}
			if (questionCount == Questions.Count && answerCount == Answers.Count && authorityCount == Authorities.Count && additionalCount == Additionals.Count) {
				return length == offset;
			}
			return false;
		}

		private ushort ReadUInt16(byte[] data, ref ushort offset) {
			// C# evaluates operands left to right, so the first byte read becomes the high byte.
			return (ushort)((data[offset++] << 8) + data[offset++]);
		}

		private uint ReadUInt32(byte[] data, ref ushort offset) {
			return (uint)((data[offset++] << 24) + (data[offset++] << 16) + (data[offset++] << 8) + data[offset++]);
		}

		private void ReadQuestion(byte[] data, ref ushort offset) {
			byte[] nameBuffer = new byte[512];
			ushort nameLength = 0;
			ReadName(data, ref offset, nameBuffer, ref nameLength);
			byte[] name = new byte[nameLength];
			Array.Copy(nameBuffer, name, nameLength);
			ResourceRecord question = new ResourceRecord(name);
			// Type and class are read only to move past them, so questions keep nothing but their
			// name.
			ReadUInt16(data, ref offset);
			ReadUInt16(data, ref offset);
			Questions.Add(question);
		}

		/// <summary>
		/// Reads one record and appends it to records. Any exception is caught here, so the record
		/// is left out and the count check in Decode reports the loss. Later records are read on
		/// from wherever offset stopped.
		/// </summary>
		private void ReadRecord(byte[] data, ref ushort offset, List<ResourceRecord> records) {
			try {
				byte[] nameBuffer = new byte[512];
				ushort nameLength = 0;
				ReadName(data, ref offset, nameBuffer, ref nameLength);
				byte[] name = new byte[nameLength];
				Array.Copy(nameBuffer, name, nameLength);
				DnsRecordType type = (DnsRecordType)ReadUInt16(data, ref offset);
				ushort recordClass = ReadUInt16(data, ref offset);
				uint ttl = ReadUInt32(data, ref offset);
				// Only the TXT, OPT and default cases use dataLength; the other cases derive their
				// size from the fields they read.
				ushort dataLength = ReadUInt16(data, ref offset);
				ResourceRecord record = null;
				switch (type) {
				case DnsRecordType.IPv4Address: {
					byte[] address = new byte[4];
					Array.Copy(data, offset, address, 0, 4);
					record = new ARecord(name, address);
					offset += 4;
					break;
				}
				case DnsRecordType.IPv6Address: {
					byte[] address = new byte[16];
					Array.Copy(data, offset, address, 0, 16);
					record = new AaaaRecord(name, address);
					offset += 16;
					break;
				}
				case DnsRecordType.RR_PTR: {
					// Decoding keeps the target as a raw name in TargetName and links no target
					// record.
					record = new PtrRecord(name, null);
					byte[] targetBuffer = new byte[512];
					ushort targetLength = 0;
					ReadName(data, ref offset, targetBuffer, ref targetLength);
					byte[] target = new byte[targetLength];
					Array.Copy(targetBuffer, target, targetLength);
					((PtrRecord)record).TargetName = target;
					break;
				}
				case DnsRecordType.RR_TXT: {
					ushort consumed = 0;
					record = new TxtRecord(name);
					// Reads length-prefixed strings until dataLength bytes are consumed; strings
					// with no '=' are skipped.
					while (consumed < dataLength) {
						byte entryLength = data[offset++];
						string text = Encoding.ASCII.GetString(data, offset, entryLength);
						consumed = (ushort)(consumed + (ushort)(entryLength + 1));
						offset += entryLength;
						string[] parts = text.Split(new char[1] { '=' });
						if (parts.Length > 1) {
							((TxtRecord)record).SetAttribute(parts[0], parts[1]);
						}
					}
					break;
				}
				case DnsRecordType.Service: {
					ushort priority = ReadUInt16(data, ref offset);
					ushort weight = ReadUInt16(data, ref offset);
					ushort port = ReadUInt16(data, ref offset);
					byte[] targetBuffer = new byte[512];
					ushort targetLength = 0;
					ReadName(data, ref offset, targetBuffer, ref targetLength);
					byte[] target = new byte[targetLength];
					Array.Copy(targetBuffer, target, targetLength);
					record = new SrvRecord(name, port, target);
					((SrvRecord)record).Priority = priority;
					((SrvRecord)record).Weight = weight;
					break;
				}
				case DnsRecordType.RR_NSEC: {
					record = new NsecRecord(name, null);
					byte[] nextBuffer = new byte[512];
					ushort nextLength = 0;
					// The next-domain name is read only to move past it, and the window block byte
					// after it is skipped.
					ReadName(data, ref offset, nextBuffer, ref nextLength);
					offset++;
					byte bitmapLength = data[offset++];
					((NsecRecord)record).TypeBitmap = new byte[bitmapLength];
					Array.Copy(data, offset, ((NsecRecord)record).TypeBitmap, 0, bitmapLength);
					offset = (ushort)(offset + bitmapLength);
					break;
				}
				case DnsRecordType.RR_OPT:
					record = new OptRecord(null);
					// Each option takes 4 header bytes plus its data, so dataLength falls by 4 +
					// optionLength on each pass.
					while (dataLength > 0) {
						ushort optionCode = ReadUInt16(data, ref offset);
						ushort optionLength = ReadUInt16(data, ref offset);
						byte[] optionData = new byte[optionLength];
						Array.Copy(data, offset, optionData, 0, optionLength);
						offset = (ushort)(offset + optionLength);
						EdnsOption option = new EdnsOption(optionCode, optionData);
						((OptRecord)record).Options.Add(option);
						dataLength = (ushort)(dataLength - (ushort)(4 + optionLength));
					}
					break;
				default:
					// Unknown types are skipped by their data length, but no record is added, so
					// the count check in Decode fails for that section.
					offset = (ushort)(offset + dataLength);
					break;
				}
				// Type, class and TTL come from the wire and override whatever the constructor
				// set.
				if (record != null) {
					record.Type = type;
					record.Class = recordClass;
					record.Ttl = ttl;
					records.Add(record);
				}
			} catch {
			}
		}

		/// <summary>
		/// Appends the decoded name, meaning its labels and the final zero byte, to name starting
		/// at length, following compression pointers. Afterwards offset sits just past the name as
		/// it appears in the record; after a jump, that is just past the first pointer. Each
		/// pointer must aim before the start of the name or of the previous jump target, so every
		/// jump moves backward and a pointer loop throws FormatException. Example: "\x05local\x00"
		/// adds 7 to length.
		/// </summary>
		private void ReadName(byte[] data, ref ushort offset, byte[] name, ref ushort length) {
			ushort position = offset;
			ushort start = offset;
			bool jumped = false;
			byte labelLength;
			do {
				labelLength = data[position++];
				// Top two bits clear means a plain label. Any other value is read as a pointer
				// whose 14-bit target is this byte's low six bits followed by the next byte.
				if ((labelLength & 0xC0) == 0) {
					Array.Copy(data, position - 1, name, length, labelLength + 1);
					length = (ushort)(length + (ushort)(labelLength + 1));
					position += labelLength;
				} else {
					ushort pointer = (ushort)(((labelLength & 0x3F) << 8) + data[position++]);
					if (pointer >= start) {
						throw new FormatException("MdnsPacket: Bad name pointer");
					}
					// Only the first jump decides where reading resumes; later jumps land inside
					// data that has already been passed.
					if (!jumped) {
						offset = position;
						jumped = true;
					}
					start = pointer;
					position = pointer;
				}
			} while (labelLength != 0);
			if (!jumped) {
				offset = position;
			}
		}

		/// <summary>
		/// Returns, in answer order, the decoded targets of PTR answers whose decoded name ends
		/// with suffix. Unlike NamesEqual, this match is case-sensitive. A linked target record's
		/// name is used before TargetName. The list is empty when nothing matches.
		/// </summary>
		public List<string> FindPointerTargets(string suffix) {
			List<string> targets = new List<string>();
			foreach (ResourceRecord answer in Answers) {
				if (answer is PtrRecord { } pointer && DecodeDomainName(pointer.Name).EndsWith(suffix)) {
					if (pointer.TargetRecord != null) {
						targets.Add(DecodeDomainName(pointer.TargetRecord.Name));
					}
					else {
						targets.Add(DecodeDomainName(pointer.TargetName));
					}
				}
			}
			return targets;
		}

		/// <summary>
		/// True when any SRV answer has exactly this name; the comparison ignores letter case once
		/// the name is encoded.
		/// </summary>
		public bool HasService(string serviceName) {
			byte[] encodedName = EncodeDomainName(serviceName);
			foreach (ResourceRecord answer in Answers) {
				if (answer is SrvRecord { } srv && NamesEqual(srv.Name, encodedName)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Works in two steps: it finds the first SRV answer with this name, then the first A
		/// answer whose name equals that SRV's target. It returns null if either is missing; AAAA
		/// answers are never examined.
		/// </summary>
		public Crestron.SimplSharp.IPAddress GetAddress(string serviceName) {
			byte[] target = null;
			byte[] encodedName = EncodeDomainName(serviceName);
			foreach (ResourceRecord answer in Answers) {
				if (answer is SrvRecord { } srv && NamesEqual(srv.Name, encodedName)) {
					target = srv.Target;
					break;
				}
			}
			if (target != null) {
				foreach (ResourceRecord answer in Answers) {
					if (answer is ARecord { } addressRecord && NamesEqual(addressRecord.Name, target)) {
						return new Crestron.SimplSharp.IPAddress(addressRecord.Address);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the port of the first matching SRV answer, or 0 when there is none, so 0 cannot
		/// tell an absent service from port 0.
		/// </summary>
		public ushort GetPort(string serviceName) {
			byte[] encodedName = EncodeDomainName(serviceName);
			foreach (ResourceRecord answer in Answers) {
				if (answer is SrvRecord { } srv && NamesEqual(srv.Name, encodedName)) {
					return srv.Port;
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns the Attributes of the first TXT answer with this name, or null when none
		/// matches.
		/// </summary>
		public Dictionary<string, string> GetTextAttributes(string serviceName) {
			byte[] encodedName = EncodeDomainName(serviceName);
			foreach (ResourceRecord answer in Answers) {
				if (answer is TxtRecord { } txt && NamesEqual(txt.Name, encodedName)) {
					return txt.Attributes;
				}
			}
			return null;
		}

		/// <summary>
		/// Turns dotted text into length-prefixed labels with a closing zero byte. Each dot becomes
		/// a length byte, and a leading length byte plus the zero add two more, hence Length + 2:
		/// "a.bc" (4 chars) gives 6 bytes, 01 'a' 02 'b' 'c' 00.
		/// </summary>
		public static byte[] EncodeDomainName(string domainName) {
			int position = 0;
			byte[] encoded = new byte[domainName.Length + 2];
			string[] labels = domainName.Split(new char[1] { '.' });
			foreach (string label in labels) {
				encoded[position++] = (byte)label.Length;
				Array.Copy(Encoding.ASCII.GetBytes(label), 0, encoded, position, label.Length);
				position += label.Length;
			}
			encoded[domainName.Length + 1] = 0;
			return encoded;
		}

		/// <summary>
		/// Concatenates two encoded names, dropping the closing zero byte of first. Example:
		/// "\x01a\x00" (3 bytes) plus "\x02bc\x00" (4) gives "\x01a\x02bc\x00" (6).
		/// </summary>
		public static byte[] JoinNames(byte[] first, byte[] second) {
			byte[] joined = new byte[first.Length + second.Length - 1];
			Array.Copy(first, 0, joined, 0, first.Length);
			Array.Copy(second, 0, joined, first.Length - 1, second.Length);
			return joined;
		}

		/// <summary>
		/// Compares byte for byte with bit 0x20 cleared in every byte, length bytes included, which
		/// folds ASCII letter case. Names of different lengths never match.
		/// </summary>
		public static bool NamesEqual(byte[] first, byte[] second) {
			if (first.Length != second.Length) {
				return false;
			}
			for (int i = 0; i < first.Length; i++) {
				if ((first[i] & -33) != (second[i] & -33)) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Reads labels up to the zero byte and joins them with dots; a name that is only the zero
		/// byte gives an empty string. This reverses EncodeDomainName for plain ASCII labels.
		/// </summary>
		public static string DecodeDomainName(byte[] name) {
			string text = "";
			int position = 0;
			while (name[position] > 0) {
				byte[] label = new byte[name[position]];
				Array.Copy(name, position + 1, label, 0, name[position]);
				text += Encoding.ASCII.GetString(label, 0, label.Length);
				position += name[position] + 1;
				if (name[position] != 0) {
					text += ".";
				}
			}
			return text;
		}
	}
}
