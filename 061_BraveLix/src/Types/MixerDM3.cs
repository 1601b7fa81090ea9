/*
 * DM3 model, setting every limit itself because MixerDM sets none, with a DCA count of 0. Its 16
 * mono inputs are the offset passed to the stereo block lookups when Parse maps stereo feedback.
 */
namespace BraveLix.Types
{
    public class MixerDM3 : MixerDM
    {
        public override int MixerTyp { get { return (int)EMixerTyp.DM3; } }
        public override string ModelName { get { return "DM3"; } }
        public override int MaxNumberOfMonoInput { get { return 16; } }
        public override int MaxNumberOfStereoInput { get { return 18; } }
        public override int MaxNumberOfMixBus { get { return 6; } }
        public override int MaxNumberOfMatrixBus { get { return 2; } }
        public override int MaxNumberOfDca { get { return 0; } }
        public override int MaxNumberOfMuteGroup { get { return 6; } }
        public override int MaxNumberOfScene { get { return 100; } }
    }
}
