/*
 * Converts between byte arrays and simple DER tag-length-value items. GetDER reads one item at an
 * index and moves the index past it. GetDersFromSequence splits an outer 0x30 sequence into a flat
 * list of its direct children. GetBytes writes a list back out inside one outer tag. Content
 * lengths up to 65535 are supported, using at most two length bytes, and errors go to AM.Ex with
 * null returned.
 */
using System;

namespace TalraTix {
	public class DER_:IEquatable<DER_> {
		public static DER_ PEM_VERSION0=new DER_(2,new byte[1]);
		public const byte PEM_INT=TAG.INTEGER;
		public readonly byte Tag;
		public readonly byte[] Value;
		public static class TAG {
			public const byte
				INTEGER=2,
				SEQUENCE_OF=0x30;
		}
		public DER_(byte tag,params byte[] value) {Tag=tag; Value=value; }
		public int Len => DerLen(Value.Length);
		/// <summary>
		/// Total encoded size is one tag byte, the length-field bytes and the content, e.g. 200
		/// gives 1+2+200=203 and 300 gives 1+3+300=304.
		/// </summary>
		public static int DerLen(int len) {
			int sz=1;//tag
			int l;
			if(len<128) l=1;
			else if(len<256) l=2;
			else if(len<65536) l=3;
			else throw new NotImplementedException("len "+len);
			return sz+l+len;
		}
		public static DER_ GetDER(byte[] buf,ref int ix0) {
			try {
				// Works on a copy so that on failure ix0 is left unchanged and null is returned.
				int ix=ix0;
				byte tag=buf[ix++];
				int len=buf.GetDERLen(ref ix);
				if(len+ix>buf.Length) throw new ArgumentException(string.Format("ix0:{0}, invalid buf.length {1} should be {2}",
					ix0,buf.Length,len+ix+ix0));
				byte[] rx=new byte[len];
				Array.Copy(buf,ix,rx,0,len);
				var r=new DER_(tag,rx);
				ix0=ix+len;
				return r;
			} catch(Exception ex) {AM.Ex(ex,"DER_.GetDER"); }
			return null;
		}
		public bool Equals(DER_ o) => Tag==o.Tag&&Value.IsEqual(o.Value);
		public override string ToString() => "0x"+Tag.ToString("X")+
			string.Format("[{0}]",Value?.Length??0)+
			((Value?.Length??0)>0?Value[0].ToString("X"):"");
	}
	public static class _DER {
		/// <summary>
		/// Short form below 0x80 is the length itself, 0x81 takes one following byte and 0x82 two
		/// big-endian bytes, e.g. 82 01 2C gives 300 with ix moved by 3.
		/// </summary>
		public static int GetDERLen(this byte[] buf,ref int ix) {
			int len=buf[ix++];
			if((len&0x80)!=0) {
				switch(len&0x7f) {
					case 1:
						len=buf[ix++];
						break;
					case 2:
						len=(buf[ix]<<8)|buf[ix+1];
						ix+=2;
						break;
					default: throw new NotImplementedException();
				}
			}
			return len;
		}
		public static System.Collections.Generic.List<DER_> GetDersFromSequence(this byte[] buf,
			byte tag=0x30) {
			try {
				int ix=0;
				var tag0=buf[ix++];
				if(tag0!=0x30) throw new ArgumentException("invalid start tag 0x"+tag0.ToString("X"));
				var len=buf.GetDERLen(ref ix);
				// The declared length must match the remaining bytes exactly, so both trailing
				// data and truncation are rejected.
				if(len!=buf.Length-ix) throw new ArgumentException(string.Format("invalid der.length {0} should be {1}",
					buf.Length,len+ix));
				var lst=new System.Collections.Generic.List<DER_>();
				// Children are read one after another, and nested sequences stay as raw values.
				while(ix<buf.Length) {
					var der=DER_.GetDER(buf,ref ix);
					if(der==null) return null;
					lst.Add(der);
				}
				return lst;
			} catch(Exception ex) {AM.Ex(ex,"_DER.GetDersFromSequence()"); }
			return null;
		}

		public static DER_ Add(this System.Collections.Generic.IList<DER_> lst,
			byte tag,params byte[] val) {
			var rx=new DER_(tag,val);
			lst.Add(rx);
			return rx;
		}

		public static byte[] GetBytes(this System.Collections.Generic.IEnumerable<DER_> lst,
			byte tag=0x30) {
			try {
				int sz=0;
				// Sizes are summed first so the buffer can be allocated at its exact final length.
				foreach(var r in lst) sz+=r.Len;
				var buf=new byte[DER_.DerLen(sz)];
				int ix=0;
				void wTag(byte t,int l) {
					buf[ix++]=t;
					if(l<128) {
						buf[ix++]=(byte)l;
					} else {
						var i=l<256?1:(l<65536?2:throw new NotImplementedException());
						buf[ix++]=(byte)(0x80|i);
						if(i==2) buf[ix++]=(byte)((l>>8)&0xff);
						buf[ix++]=(byte)(l&0xff);
					}
				}
				wTag(tag,sz);
				foreach(var r in lst) {
					wTag(r.Tag,r.Value.Length);
					r.Value.CopyTo(buf,ix);
					ix+=r.Value.Length;
				}
				// Confirms the writer filled exactly the size that DerLen predicted.
				if(ix!=buf.Length) throw new Exception(string.Format("ix:{0}, buflen:{1}",ix,buf.Length));
				return buf;
			} catch(Exception ex) {AM.Ex(ex,"_DER.GetBytes"); }
			return null;
		}
	}
}
