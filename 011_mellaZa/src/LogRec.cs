using System;
using TalraTix;

namespace mellaZa {
	/// <summary>
	/// One scan in the gateway's daily CSV log. Field 0 is the time of the scan, so F1..F7 keep
	/// their numbers as the indexes of GetObjects and of the log line format.
	/// </summary>
	public class LogRec : CsvRec {
		public DateTime F0_Time = DateTime.Now;
		public string F1_ScanId = "", F2_ScanName = "", F3_UserId = "", F4_UserName = "";
		public int F5_FingerIx, F6_MatchId;
		public string F7_MatchText = "";

		public static readonly Field[] _Fields = {
			new Field("Time"), new Field("ScanId"), new Field("ScanName"), new Field("UserId"),
			new Field("UserName"), new Field("FingerIx"), new Field("MatchId"), new Field("MatchText") };
		public override Field[] Fields => _Fields;

		public LogRec() { }

		/// <summary>Reads a record back from its log line; missing or bad numbers stay 0.</summary>
		public LogRec(AMLog0.FileRec_ rec) {
			var f = rec.GetFields(_Fields.Length);
			string s(int i) => i < f.Length ? f[i] : "";
			F0_Time = rec.Date;
			F1_ScanId = s(1); F2_ScanName = s(2); F3_UserId = s(3); F4_UserName = s(4);
			int.TryParse(s(5), out F5_FingerIx);
			int.TryParse(s(6), out F6_MatchId);
			F7_MatchText = s(7);
		}

		public override object[] GetObjects() => new object[] {
			F0_Time.ToString("HH:mm:ss"), F1_ScanId, F2_ScanName, F3_UserId, F4_UserName, F5_FingerIx, F6_MatchId, F7_MatchText };
	}
}
