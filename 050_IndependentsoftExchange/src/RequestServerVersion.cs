namespace Independentsoft.Exchange
{
	/// <summary>
	/// Schema version a request asks for; None is the oldest (Exchange 2007).
	/// </summary>
	public enum RequestServerVersion
	{
		None,
		Exchange2007SP1,
		Exchange2010,
		Exchange2010SP1,
		Exchange2010SP2,
		Exchange2013,
		Exchange2013SP1,
		Exchange2016
	}
}
