/*
 * Contract for response models that fill themselves in from a received byte buffer.
 */
using ZENLETIX.SimplSharp.Library.IO.Common;

namespace EvsaTra.Interfaces
{
	public interface IDanteEnabledLoudspeakersResponseModel
	{
		void Configure(ByteBuffer buffer);
	}
}
