/*
 * Sets the bus, DCA, mute-group and scene limits shared by the QL models; each QL model adds its
 * own type, name and input counts.
 */
namespace BraveLix.Types
{
    public abstract class MixerQL : Mixer
    {
        public override int MaxNumberOfMixBus { get { return 16; } }
        public override int MaxNumberOfMatrixBus { get { return 8; } }
        public override int MaxNumberOfDca { get { return 16; } }
        public override int MaxNumberOfMuteGroup { get { return 8; } }
        public override int MaxNumberOfScene { get { return 300; } }
    }
}
