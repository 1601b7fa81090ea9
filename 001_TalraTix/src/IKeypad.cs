using System.Collections.Generic;

/// <summary>
/// A keypad exposes its buttons, the loads they drive and any extra inputs as observable lists.
/// </summary>
public interface IKeypad : IDevice, TalraTix.ICmdItem
{
    /// <summary>
    /// Some keypads provide FB, so buttons will wait in transition state until FB is confirmed
    /// </summary>
    bool HasFB { get; }

    /// <summary>
    /// Loads are associated with some buttons and indicate when that button is pressed, such lamps, outputs, dpads etc.
    /// </summary>
    IList<IObservable<int>> Loads { get; }

    /// <summary>
    /// Buttons are press and release actions
    /// </summary>
    IList<IButton> Buttons { get; }

    /// <summary>
    /// Extra inputs on some keypads, such as the TSW-760
    /// Not sure how to define the signal
    /// </summary>
    IList<IObservable<int>> ExtraInputs { get; }
}
