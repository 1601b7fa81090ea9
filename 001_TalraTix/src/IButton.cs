/// <summary>
/// Intent for use by KeypadKeys
/// </summary>
public interface IButton
{
    /// <summary>
    /// Press is the input side of a button; FB carries the feedback shown for it.
    /// </summary>
    IObservable<int> Press { get; }

    /// <summary>
    /// Lastest feedback value
    /// </summary>
    IObservable<int> FB { get; }
}
