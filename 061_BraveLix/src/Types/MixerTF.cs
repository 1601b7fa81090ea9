/*
 * Sets the bus, DCA, mute-group and scene limits shared by the TF models; each TF model adds its
 * own type, name and input counts.
 */
namespace BraveLix.Types
{
    public abstract class MixerTF : Mixer
    {
        public override int MaxNumberOfMixBus { get { return 20; } }
        public override int MaxNumberOfMatrixBus { get { return 4; } }
        public override int MaxNumberOfDca { get { return 8; } }
        public override int MaxNumberOfMuteGroup { get { return 6; } }
        public override int MaxNumberOfScene { get { return 99; } }
    }
}
