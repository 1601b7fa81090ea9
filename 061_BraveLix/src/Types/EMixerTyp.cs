namespace BraveLix.Types
{
    /// <summary>
    /// Mixer models by the Broker's type code. TF1..TFRack are contiguous and the DM models are the highest,
    /// as isTF and isDM compare ranges.
    /// </summary>
    public enum EMixerTyp
    {
        Mixer = 0, CL1, CL3, CL5, QL1, QL5, TF1, TF3, TF5, TFRack, DM7, DM7c, DM3
    }
}
