namespace TalraTix;

/// <summary>
/// Marks an output signal that owns its input feedback.
/// </summary>
public interface ISig2FBI : ISig2FB { }
