namespace TalraTix
{
	/// <summary>
	/// Vol with no mute
	/// </summary>
	public class Vol2 : Dim2
	{
		public Vol2(string id, UI2Dev_.CalcType_e calcType = UI2Dev_.CalcType_e.InvLog10) : base(id, calcType)
		{
			// Setting Min100 to zero stops SetVol(0) from being issued, because a zero level would
			// raise a MuteOn and this volume has no mute.
			UI2Dev.Min100 = 0;  // Disable SetVol(0) - because that will raise a MuteOn
		}
	}

	/// <summary>
	/// Adds methods to a Rest Response
	/// </summary>
	public static class ARest_e
	{
		/// <summary>
		/// Response is not null and had a successful Http request
		/// Use to check a generic response is valid
		/// </summary>
		public static bool IsOK(this ARest.resp_ resp)
		{
			// A null response counts as not OK, so callers can test any result without a separate
			// null check.
			if (resp == null) return false;

			return resp.IsSuccessful;
		}
	}
}
