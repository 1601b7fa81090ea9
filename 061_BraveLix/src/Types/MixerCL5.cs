/*
 * CL5 model: adds its type, its name and 72 mono and 88 stereo inputs to the CL limits.
 */
namespace BraveLix.Types
{
    public class MixerCL5 : MixerCL
    {
        public override int MixerTyp { get { return (int)EMixerTyp.CL5; } }
        public override string ModelName { get { return "CL5"; } }
        public override int MaxNumberOfMonoInput { get { return 72; } }
        public override int MaxNumberOfStereoInput { get { return 88; } }
    }
}
