using System.Collections.Generic;

/// <summary>
/// A list of bools that can also be read bit by bit as ushort values.
/// </summary>
public interface IBitState : IList<bool>
{
	int Bits { get; }

	ushort GetBit(int bit);

	ushort GetSetBit(int bit, ushort val);

	/// <summary>
	/// Gets 1st bit
	/// </summary>
	ushort GetFirst();

	/// <summary>
	/// Gets 1st bit, then resets it
	/// </summary>
	ushort GetResetFirst();

	/// <summary>
	/// Gets the value of bit. False = 1, so bit is reset
	/// </summary>
	ushort GetReset(int bit);

	/// <summary>
	/// Set all bits back to zero
	/// </summary>
	void ReSetAll();

	void SetAll();

	/// <summary>
	/// Copies this state into another IBitState, starting at arrayIndex, which defaults to the
	/// first position.
	/// </summary>
	void CopyTo(IBitState states, int arrayIndex = 0);
}
