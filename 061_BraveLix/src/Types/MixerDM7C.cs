/*
 * DM7C model, setting every limit itself because MixerDM sets none, with 72 mono and 72 stereo
 * inputs. The mono count is the offset passed to the stereo block lookups when Parse maps stereo
 * feedback.
 */
namespace BraveLix.Types
{
    public class MixerDM7C : MixerDM
    {
        public override int MixerTyp { get { return (int)EMixerTyp.DM7c; } }
        public override string ModelName { get { return "DM7C"; } }
        public override int MaxNumberOfMonoInput { get { return 72; } }
        public override int MaxNumberOfStereoInput { get { return 72; } }
        public override int MaxNumberOfMixBus { get { return 48; } }
        public override int MaxNumberOfMatrixBus { get { return 12; } }
        public override int MaxNumberOfDca { get { return 24; } }
        public override int MaxNumberOfMuteGroup { get { return 12; } }
        public override int MaxNumberOfScene { get { return 500; } }
    }
}
