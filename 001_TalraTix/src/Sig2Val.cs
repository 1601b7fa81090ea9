/*
 * Holds a snapshot of a signal's type, number, value, string value and user object, taken at
 * construction, so a queued change keeps the values it had then. Only those getters work. IsInput,
 * Name, LastChanged, every setter and SetVal throw NotImplementedException.
 */
using System;
using TalraTix.Net;

namespace TalraTix
{
	/// <summary>
	/// This ISig2Base class is used in the SP_SigChanged only to capture type, num, val, valS, maybe userObject
	/// </summary>
	public class Sig2Val : ISig2Base
	{
		/// <summary>
		/// Values are copied once. The user object is held by reference, so changes inside it still
		/// show.
		/// </summary>
		public Sig2Val(ISig2Base sig)
		{
			_SigType = sig.SigType;
			_Num = sig.Num;
			_Val = sig.Val;
			_ValS = sig.ValS;
			_UserObject = sig.UserObject;
		}

		private readonly SigType_e _SigType;
		private readonly uint _Num;
		private readonly int _Val;
		private readonly string _ValS;
		private readonly object _UserObject;

		/// <summary>
		/// Code that handles a snapshot as a full signal must avoid these members; reading IsInput
		/// or Name throws.
		/// </summary>
		public bool IsInput { get => throw new NotImplementedException(); }
		public string Name { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
		public int Val { get { return _Val; } }
		public string ValS { get { return _ValS; } }
		public DateTime LastChanged { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
		public SigType_e SigType { get { return _SigType; } }
		public uint Num { get { return _Num; } set => throw new NotImplementedException(); }
		public object UserObject { get { return _UserObject; } set => throw new NotImplementedException(); }

		public void SetVal(int val, string valS = null, bool callSetValBind = true, bool callOnSigChanged = true)
			=> throw new NotImplementedException();
	}
}
