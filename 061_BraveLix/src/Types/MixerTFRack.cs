/*
 * TFRack model: adds its type, its name and 32 mono and 40 stereo inputs to the TF limits.
 */
namespace BraveLix.Types
{
    public class MixerTFRack : MixerTF
    {
        public override int MixerTyp { get { return (int)EMixerTyp.TFRack; } }
        public override string ModelName { get { return "TFRack"; } }
        public override int MaxNumberOfMonoInput { get { return 32; } }
        public override int MaxNumberOfStereoInput { get { return 40; } }
    }
}
