/*
 * DM7 model, setting every limit itself because MixerDM sets none, with 120 mono and 120 stereo
 * inputs. The mono count is the offset passed to the stereo block lookups when Parse maps stereo
 * feedback.
 */
namespace BraveLix.Types
{
    public class MixerDM7 : MixerDM
    {
        public override int MixerTyp { get { return (int)EMixerTyp.DM7; } }
        public override string ModelName { get { return "DM7"; } }
        public override int MaxNumberOfMonoInput { get { return 120; } }
        public override int MaxNumberOfStereoInput { get { return 120; } }
        public override int MaxNumberOfMixBus { get { return 48; } }
        public override int MaxNumberOfMatrixBus { get { return 12; } }
        public override int MaxNumberOfDca { get { return 24; } }
        public override int MaxNumberOfMuteGroup { get { return 12; } }
        public override int MaxNumberOfScene { get { return 500; } }
    }
}
