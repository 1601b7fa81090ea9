/*
 * Groups the DM models; it overrides nothing, so each DM class sets every limit itself.
 */
namespace BraveLix.Types
{
    public abstract class MixerDM : Mixer
    {
    }
}
