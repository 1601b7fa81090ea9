/*
 * Holds values stamped with the time they were set and confirmed. Property_txrx pairs a sent value
 * with a received one and reports the sent value for IgnoreRX after a send, then the received one.
 */
using System;
using System.Collections.Concurrent;

namespace TalraTix
{
	public class Property_txrx<T>
	{
		/// <summary>
		/// For example, with IgnoreRX at 1 s and TX set 0.4 s ago, FB is TX.Val; after 1 s, it is
		/// RX.Val.
		/// </summary>
		public T FB => TX.IsSet && TX.Elapsed < IgnoreRX ? TX.Val : RX.Val;

		public void SetRX(T val, string msg = null, bool debug = false)

		{
			RX.SetVal(val);
			if (debug) AM.Notice(msg + $" SetRX {val} LastTX: {TX.Val}" + ", elapsed secs SetTx:" + (RX.LastSet - TX.LastSet).GetElapsedSecs() + ", ConfirmTx: " + (RX.LastSet - TX.LastConfirm).GetElapsedSecs());
		}

		public Property_dt<T> RX { get; } = new Property_dt<T>();
		public Property_dt<T> TX { get; } = new Property_dt<T>();
		public TimeSpan IgnoreRX = TimeSpan.FromSeconds(1);
	}



	public class Property_dt<T>
	{
		public DateTime LastSet = DateTime.MinValue; // set to AM.Now when the value is set
		public DateTime LastConfirm = DateTime.MinValue; // set to AM.Now when gateway has been confirmed

		private T _val;

		public T Val
		{
			get => _val;
			set
			{
				_val = value;
				LastSet = AM.Now;
			}
		}

		public void SetVal(T val, string msg = null, bool debug = false)
		{
			if (debug) AM.Notice(msg + " set to " + val);
			Val = val;
		}

		public void DoConfirm(string msg = null, bool debug = false)
		{
			LastConfirm = AM.Now;
			if (debug) AM.Notice(msg + $" confirm setTime: {(LastConfirm - LastSet).GetElapsedSecs()}");
		}

		/// <summary>
		/// MinValue stands for never set.
		/// </summary>
		public bool IsSet => LastSet != DateTime.MinValue;
		/// <summary>
		/// True when the value changed after the last confirm.
		/// </summary>
		public bool ShouldConfirm => IsSet && LastConfirm < LastSet;

		public TimeSpan Elapsed => AM.Now - LastSet;
	}
}
