/*
 * Holds a header name and value and formats them as one header line.
 */
namespace Independentsoft.Exchange
{
	public class InternetMessageHeader
	{
		private string name;
		private string val;

		public InternetMessageHeader()
		{	
		}

		public InternetMessageHeader(string name, string value)
		{
			this.name = name;
			this.val = value;
		}

		/// <summary>
		/// Yields "name:value" with no space after the colon. A null name gives an empty string
		/// even when a value is set, and a null value gives "name:".
		/// </summary>
		public override string ToString()
		{
			string str = "";

			if (name != null)
			{
				str = str + name + ":";
				
				if (val != null)
				{
					str += val;
				}
			}

			return str;
		}
	
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		
		public string Value
		{
			get { return val; }
			set { val = value; }
		}
	}
}
