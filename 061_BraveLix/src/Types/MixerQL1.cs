/*
 * QL1 model: adds its type, its name and 32 mono and 48 stereo inputs to the QL limits.
 */
namespace BraveLix.Types
{
    public class MixerQL1 : MixerQL
    {
        public override int MixerTyp { get { return (int)EMixerTyp.QL1; } }
        public override string ModelName { get { return "QL1"; } }
        public override int MaxNumberOfMonoInput { get { return 32; } }
        public override int MaxNumberOfStereoInput { get { return 48; } }
    }
}
