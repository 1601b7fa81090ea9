/*
 * Models a device event record parsed from JSON: GetXContent passes the text to AM.ParseJson,
 * which fills the nullable result, detail, type and time, the two device ids and a nested params
 * object. The JsonIgnore string properties turn the numeric codes into enum names, and ToString
 * joins them into one line.
 */
using TalraTix;
using System.Text.Json;
using System.Text.Json.Serialization;
using System;

namespace mellaZa {
	public class XContent {

		public static XContent GetXContent(string str)
		 => AM.ParseJson<XContent>(str);

		public int? result;
		public int? detail;
		[JsonIgnore]
		public string ResultStr => result.HasValue ? ((Result_e)result.Value).ToString() : "";
		[JsonIgnore]
		public string DetailStr => detail.HasValue ? ((Detail_e)detail.Value).ToString() : "";

		public override string ToString()
		 => ctlDevId + "/" + acqDevId + " " + TypeStr + " " + ResultStr + " " + DetailStr + " " + ParamStr;

		[JsonPropertyName("type")]
		public int? ctype;
		public DateTime? time;
		public string ctlDevId;
		public string acqDevId;

		[JsonIgnore]
		public string TypeStr => ctype.HasValue ? ((Type_e)ctype.Value).ToString() : "";

		[JsonPropertyName("params")]
		public prm parms;

		public class prm {
			public string userId;
			public int? fingerIndex;
		}

		[JsonIgnore]
		public string ParamStr => this.IsFinger && ((parms?.fingerIndex).HasValue) ? ((Finger_e)parms.fingerIndex.Value).ToString() : (parms?.fingerIndex).ToString();

		/// <summary>
		/// A null result compares unequal here, so IsOK is false.
		/// </summary>
		public bool IsOK
			=> result == ((int)Result_e.Match);

		public bool IsFinger
			=> ctype == ((int)Type_e.Finger);

		public enum Type_e {
			Finger = 10, DigitalInput = 20
		}

		public enum Result_e {
			Match = 10,
			FilteredMatch = 20,
			NoMatch = 30,
		}

		public enum Detail_e {
			InputDisabled = 10,
			TimeSchedule = 20,
			NoRuleFound = 30,
			NoInputFound = 40,
			InvalidInput = 50,
		}

		//indexing of fingers starts with the right pinky= -5, left pinky= 5
		public enum Finger_e {
			RightLittle = -5,
			RightRing = -4,
			RightMiddle = -3,
			RightIndex = -2,
			RightThumb = -1,
			LeftLittle = +5,
			LeftRing = +4,
			LeftMiddle = +3,
			LeftIndex = +2,
			LeftThumb = +1
		}

	}
}
