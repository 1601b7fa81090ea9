/*
 * Command kinds with their numeric codes: 0x00 for Get and 0x01 for Set.
 */
namespace EvsaTra.Protocol
{
	public enum CommandType
	{
		Get = 0x00,
		Set = 0x01
	}
}
