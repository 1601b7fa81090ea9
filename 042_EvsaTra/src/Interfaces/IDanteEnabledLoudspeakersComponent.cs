using ZENLETIX.SimplSharp.Library.Components.Common;
using EvsaTra.Protocol;

namespace EvsaTra.Interfaces
{
    /// <summary>
    /// A component of a loudspeaker that sends requests through its processor and takes the replies.
    /// </summary>
    public interface IDanteEnabledLoudspeakersComponent : IComponent<DanteEnabledLoudspeakersRequest, DanteEnabledLoudspeakersResponse>
    {
    }
}
