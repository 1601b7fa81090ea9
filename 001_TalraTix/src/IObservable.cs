using System;
using System.Collections.Generic;
using System.Collections;
using TalraTix;

/// <summary>
/// An IObservable which is aware which sockets are connected to it.  Intended for IO modules
/// </summary>
public interface ISig : IObservable
{
    /// <summary>
    /// The signal number within its input or output group.
    /// </summary>
    int Number { get; }

	/// <summary>
	/// False is Output
	/// </summary>
	bool IsInput { get; }

    eSigTypeA SigType { get; }
}

/// <summary>
/// Exposes IObservable capabilities unaware
/// </summary>
public interface IObservable
{
	int Debug { get; set; }

	string Name { get; }

    /// <summary>
    /// Useful for storing a caller's reference for lookups etc
    /// </summary>
    object UserObject { get; set; }
}

/// <summary>
/// Can be quering using the Crestron Signal Index methods, GetBoolAtIndex, GetUShortAtIndex or GetStringAtIndex
/// </summary>
public interface ISigTrilist
{
    /// <summary>
    /// Signals are keyed by number, one dictionary each for digital, analog and serial signals.
    /// </summary>
    IDictionary<int, SigD> SigsD { get; }
    IDictionary<int, SigA> SigsA { get; }
    IDictionary<int, SigS> SigsS { get; }

    int Debug { get; set; }

    string Name { get; }

	/// <summary>
	/// Eg trilist (output)
	/// </summary>
	bool IsInput { get; }

    object UserObject { get; set; }
}

/// <summary>
/// A device that can be recognised by a SIG type
/// </summary>
public interface ISigDevice : IDevice, TalraTix.ICmdItem
{
    ISigTrilist Inputs { get; }
    ISigTrilist Outputs { get; }
}

/// <summary>
/// An observable source of data.  
/// </summary>
/// <typeparam name="T"></typeparam>
public interface IObservable<T> : IObservable where T : IEquatable<T>
{
    /// <summary>
    /// Each time a change occurs
    /// </summary>
    event Action<object, T, T> Changed;

    T Value { get; }

    void SetValue(T value);

    /// <param name="value"></param>
    /// <param name="onlyIfChanged">True will test for a changed value and only raise an event if so.</param>
    void OnChanged(T value, bool onlyIfChanged);

}
