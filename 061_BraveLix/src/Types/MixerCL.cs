/*
 * Sets the bus, DCA, mute-group and scene limits shared by the CL models; each CL model adds its
 * own type, name and input counts.
 */
namespace BraveLix.Types
{
    public abstract class MixerCL : Mixer
    {
        public override int MaxNumberOfMixBus { get { return 24; } }
        public override int MaxNumberOfMatrixBus { get { return 8; } }
        public override int MaxNumberOfDca { get { return 16; } }
        public override int MaxNumberOfMuteGroup { get { return 8; } }
        public override int MaxNumberOfScene { get { return 300; } }
    }
}
