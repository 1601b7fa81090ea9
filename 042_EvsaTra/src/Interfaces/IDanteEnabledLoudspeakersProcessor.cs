using System;
using ZENLETIX.SimplSharp.Library.Comm.Common;
using ZENLETIX.SimplSharp.Library.Components.Common;
using EvsaTra.Protocol;

namespace EvsaTra.Interfaces
{
    /// <summary>
    /// A command processor: the link to one loudspeaker, shared by its components, driven by a send queue.
    /// </summary>
    public interface IDanteEnabledLoudspeakersProcessor : IProcessor<DanteEnabledLoudspeakersRequest>, ICommUtil<DanteEnabledLoudspeakersRequest>, IPollable, IDisposable
    {
    }
}
