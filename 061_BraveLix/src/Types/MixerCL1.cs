/*
 * CL1 model: adds its type, its name and 48 mono and 64 stereo inputs to the CL limits.
 */
namespace BraveLix.Types
{
    public class MixerCL1 : MixerCL
    {
        public override int MixerTyp { get { return (int)EMixerTyp.CL1; } }
        public override string ModelName { get { return "CL1"; } }
        public override int MaxNumberOfMonoInput { get { return 48; } }
        public override int MaxNumberOfStereoInput { get { return 64; } }
    }
}
