namespace Independentsoft.Exchange.Autodiscover
{
	/// <summary>
	/// The exception that is thrown when a service encounters an error while accessing the autodiscover service with the request.
	/// </summary>
	public class AutodiscoverException : System.Exception
	{
		/// <summary>
		/// Set only by the Error-based constructor. The other constructors leave Time at
		/// DateTime.MinValue and Id null.
		/// </summary>
		private System.DateTime time;
		private string id;
		private string code;
		private string message;
		private string debugData;		

		private AutodiscoverException()
		{
		}

		internal AutodiscoverException(Error error)
		{
			time = error.Time;
			id = error.Id;
			code = error.Code;
			message = error.Message;
			debugData = error.DebugData;
		}

		/// <summary>
		/// The enum code is stored as its string form, so Code is always a string whatever the
		/// source.
		/// </summary>
		internal AutodiscoverException(ErrorCode code, string message)
		{
			this.code = EnumUtil.ParseErrorCode(code);
			this.message = message;
		}

		internal AutodiscoverException(string code, string message, string debugData)
		{
			this.code = code;
			this.message = message;
			this.debugData = debugData;
		}

		/// <summary>
		/// Returns only the message when one is set, without the stack trace that
		/// Exception.ToString would include.
		/// </summary>
		public override string ToString()
		{
			if(message != null)
			{
				return message;
			}
			
			return base.ToString();
		}

		/// <summary>
		/// Gets the time of the error.
		/// </summary>
		public System.DateTime Time
		{
			get{return time;}
		}

		/// <summary>
		/// Gets the internally generated unique ID of the error.
		/// </summary>
		public string Id
		{
			get{return id;}
		}

		/// <summary>
		/// Gets the error code.
		/// </summary>
		public string Code
		{
			get{return code;}
		}

		/// <summary>
		/// Gets the error message.
		/// </summary>
		public override string Message
		{
			get{return message;}
		}

		/// <summary>
		/// Gets the debug data.
		/// </summary>
		public string DebugData
		{
			get{return debugData;}
		}
	}
}
