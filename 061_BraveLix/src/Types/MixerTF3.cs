/*
 * TF3 model: adds its type, its name and 40 mono and 48 stereo inputs to the TF limits.
 */
namespace BraveLix.Types
{
    public class MixerTF3 : MixerTF
    {
        public override int MixerTyp { get { return (int)EMixerTyp.TF3; } }
        public override string ModelName { get { return "TF3"; } }
        public override int MaxNumberOfMonoInput { get { return 40; } }
        public override int MaxNumberOfStereoInput { get { return 48; } }
    }
}
