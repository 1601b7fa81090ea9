/*
 * TF5 model: adds its type, its name and 40 mono and 48 stereo inputs to the TF limits.
 */
namespace BraveLix.Types
{
    public class MixerTF5 : MixerTF
    {
        public override int MixerTyp { get { return (int)EMixerTyp.TF5; } }
        public override string ModelName { get { return "TF5"; } }
        public override int MaxNumberOfMonoInput { get { return 40; } }
        public override int MaxNumberOfStereoInput { get { return 48; } }
    }
}
