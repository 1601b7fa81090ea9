/*
 * CL3 model: adds its type, its name and 64 mono and 80 stereo inputs to the CL limits.
 */
namespace BraveLix.Types
{
    public class MixerCL3 : MixerCL
    {
        public override int MixerTyp { get { return (int)EMixerTyp.CL3; } }
        public override string ModelName { get { return "CL3"; } }
        public override int MaxNumberOfMonoInput { get { return 64; } }
        public override int MaxNumberOfStereoInput { get { return 80; } }
    }
}
