using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraTix
{
	/// <summary>
	/// Holds list of 16 Proc_ instances that acts as subscription manager for cross-processor pub/sub
	/// </summary>
	public partial class ProcList_
	{
		public readonly string ID;
		public readonly int ProcIX;

		public ProcList_.Proc_ this[int ix] => Procs[ix];

		/// <summary>
		/// ProcIX of -1 means no local processor, so Proc is null.
		/// </summary>
		public ProcList_.Proc_ Proc => ProcIX != -1 ? Procs[ProcIX] : null;

		public readonly List<Proc_> Procs = new List<Proc_>();

		public ProcList_(string id, int procIX)
		{
			try
			{
				ID = id;
				ProcIX = procIX;
			}
			catch (Exception e) { AM.Ex(e, $"{this}()"); }
		}

		/// <summary>
		/// A server with EISC IO but no subscribed clients is reported; every such server is logged
		/// before returning.
		/// </summary>
		public bool IsValid()
		{
			try
			{
				bool isValid = true;

				foreach (var p in Procs)
				{
					// Non-short-circuit & is used; both sides are cheap and side-effect free.
					if (p.EISC_IO.Count > 0 & p.Clients == 0)
					{
						isValid = false;
						AM.Error($"{this}IsValid: no clients for server {p.ProcIX}");
					}
				}
				return isValid;
			}
			catch (Exception e) { AM.Ex(e, $"{this}IsValid()"); }
			return false;
		}

		/// <summary>
		/// Processor index is the list position, so processors must be added in index order.
		/// </summary>
		public Proc_ Add(uint regID, object proc) { Proc_ ret = new Proc_(this, Procs.Count, regID, proc); Procs.Add(ret); return ret; }

		public override string ToString() => GetType().Name + "[" + ID + "]";

		public static void TEST()
		{
		}

		/// <summary>
		/// Subscription information for an integer IO instance on an EISC processor
		/// </summary>
		public class Proc_ : IProcIXF, IProcIX
		{
			/// <summary>
			/// On the clients, this provides EISC virtual signals to other EISC servers.
			/// </summary>
			public readonly SigIO EISC_IO = new SigIO();

			/// <summary>
			/// On the server, this just returns itself.
			/// On the clients, this provides EISC IO to other EISC servers.
			/// </summary>
			public readonly object ProcObject;

			private readonly ProcList_ ProcList;

			/// <summary>
			/// Index of the Processor
			/// </summary>
			public int ProcIX { get; set; }

			/// <summary>
			/// IsLocal compares this entry's index with the owning list's local index.
			/// </summary>
			public bool IsLocal { get { return ProcIX == LocalProcIX; } set { throw new NotImplementedException(); } }

			public int LocalProcIX { get { return ProcList.ProcIX; } set { throw new NotImplementedException(); } }

			/// <summary>
			/// Registration ID of the server
			/// </summary>
			public readonly uint RegID;

			/// <summary>
			/// 16-bit mask of clients subscribed to server
			/// </summary>
			public uint Clients = 0;

			/// <summary>
			/// Mask of the procIX for this processor index, for example 1 for proc0
			/// </summary>
			public uint M { get { return 1U << ProcIX; } }

			/// <summary>
			/// Hashset of Sig2 variables that are local to this processor
			/// </summary>
			public readonly HashSet<ISig2> I_reg = new HashSet<ISig2>();
			public readonly HashSet<ISig2> O_reg = new HashSet<ISig2>();

			public Proc_(ProcList_ procs, int ix, uint regID, object proc = null)
			{
				try
				{
					ProcList = procs;
					ProcIX = ix;
					RegID = regID;
					ProcObject = proc ?? this;
				}
				catch (Exception e) { AM.Ex(e, $"{this}()"); }
			}

			/// <summary>
			/// With -1, this processor subscribes to every other processor by setting its bit in
			/// their Clients masks.
			/// </summary>
			public void Subscribe(int srvIX = -1)
			{
				try
				{
					if (srvIX == -1)
						foreach (var p in ProcList.Procs.Where(x => x != this))
							p.Clients |= M;
					else
						if (srvIX == ProcIX) throw new ArgumentException("cannot subscibe to self");
					else
						ProcList[srvIX].Clients |= M;
				}
				catch (Exception e) { AM.Ex(e, $"{this}Subscribe({srvIX})"); }
			}

			public void Add_IO(Proc_ cl, ISig2FB sigFB, int transitProcIx = -1) => Add_IO(cl, sigFB, sigFB.FB, transitProcIx);
			public void Add_IO(Proc_ cl, ISig2 iSig, ISig2 oSig, int transitProcIx = -1)
			{
				try
				{
					if (cl == this)
						throw new ArgumentException("cannot add to self");
					// IO can only be added after at least one client has subscribed.
					if (Clients == 0)
						throw new ArgumentException("no clients");
					EISC_IO.I.TryAdd(iSig);
					EISC_IO.O.TryAdd(oSig);
				}
				catch (Exception e) { AM.Ex(e, $"{this}Add_IO({cl}, i:{iSig}, o:{oSig}, transitProcIx: {transitProcIx} )"); }
			}

			public override string ToString() => GetType().Name + $"[{ProcIX}]";
		}
	}
}
