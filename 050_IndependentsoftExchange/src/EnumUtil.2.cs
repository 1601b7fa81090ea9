namespace Independentsoft.Exchange
{
	internal partial class EnumUtil
	{
	}
}
