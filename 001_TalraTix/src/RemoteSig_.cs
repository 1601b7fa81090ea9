/*
 * Wraps a signal as a ".R" string signal published through a SigIO. A local wrapper forwards each
 * set string to the wrapped signal as a command. A non-local one instead, after BindRemote, lends
 * its command table to the wrapped signal.
 */
using System;

namespace TalraTix
{
	public class RemoteSig_ : Sig2S
	{
		public readonly ISig2 LocalSig;

		public RemoteSig_(ISig2 localSig) : base(localSig, localSig.ID + ".R", localSig)
		{
			LocalSig = localSig;
			if (IsLocal)
				SetValBind = (c) => localSig.DoCmd(c.ValS);
			else
				SetValBind = null;
		}

		public void BindRemote(SigIO io)
		{
			LocalSig.GetUI();
			// For a dimmable the UI level, not the raw value, is the published input.
			if (LocalSig.IsDimmable && (LocalSig is IDim2 d))
				io.I.TryAdd(d.UI);
			else
				io.I.TryAdd(LocalSig);
			io.O.S.TryAdd(this);
			if (IsLocal)
				return;
			Sig2GetDoCmds.SetRemoteCmds(this);
			LocalSig.DoCmds = DoCmds;
			if (LocalSig is Scene_ s && (s.LoadsCount > 0))
				throw new NotImplementedException($"Scene {s} has {s.LoadsCount} loads");
		}

		public override string ToString() => GetType().Name + "[" + ID + "]";
	}
}
