/*
 * TF1 model: adds its type, its name and 32 mono and 40 stereo inputs to the TF limits.
 */
namespace BraveLix.Types
{
    public class MixerTF1 : MixerTF
    {
        public override int MixerTyp { get { return (int)EMixerTyp.TF1; } }
        public override string ModelName { get { return "TF1"; } }
        public override int MaxNumberOfMonoInput { get { return 32; } }
        public override int MaxNumberOfStereoInput { get { return 40; } }
    }
}
