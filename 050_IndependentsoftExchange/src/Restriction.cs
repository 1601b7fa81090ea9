/*
 * Empty abstract base type; only derived types can be created.
 */
namespace Independentsoft.Exchange
{
    public abstract class Restriction
	{
		protected Restriction()
		{
		}
	}
}
