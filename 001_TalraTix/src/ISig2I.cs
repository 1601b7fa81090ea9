namespace TalraTix;

/// <summary>
/// Marks an input signal (one the device or panel sets).
/// </summary>
public interface ISig2I : ISig2 { }
