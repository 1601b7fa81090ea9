/*
 * QL5 model: adds its type, its name and 64 mono and 80 stereo inputs to the QL limits.
 */
namespace BraveLix.Types
{
    public class MixerQL5 : MixerQL
    {
        public override int MixerTyp { get { return (int)EMixerTyp.QL5; } }
        public override string ModelName { get { return "QL5"; } }
        public override int MaxNumberOfMonoInput { get { return 64; } }
        public override int MaxNumberOfStereoInput { get { return 80; } }
    }
}
