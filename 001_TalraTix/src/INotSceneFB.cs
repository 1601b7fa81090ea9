namespace TalraTix;

/// <summary>
/// Marks a signal that does not count as scene feedback.
/// </summary>
public interface INotSceneFB { }
