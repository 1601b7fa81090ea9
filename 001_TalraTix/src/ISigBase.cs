namespace TalraTix;

/// <summary>
/// A numbered observable signal of one value type.
/// </summary>
public interface ISigBase<T> : IObservable<T>, ISig where T : IEquatable<T> { }
