/*
 * Queues changed signals for a consumer to drain. OnSigChanged enqueues a signal or a snapshot of
 * it, then hands SigsChanged to AM.Task. The consumer calls GetNext until it returns 0 and reads
 * the string or 32-bit value of the last dequeued signal through GetNextS and GetNextU32. Queue
 * access goes through the sync object, which may be shared. TestSP is a sample drain that decodes
 * and logs each packed value.
 */
using System;
using System.Collections.Generic;
using static TalraTix.Sig2Helpers.Str3;
namespace TalraTix
{
	public class SPConsumer_
	{
		public readonly object Owner;
		private readonly AMSafeBase sync;
		private ISig2Base LastSig;
		private readonly Queue<ISig2Base> SigQueue = new Queue<ISig2Base>();
		public SP_del SigsChanged { get; set; }

		public SPConsumer_(object owner, AMSafeBase sync = null)
		{
			Owner = owner;
			this.sync = sync ?? new AMSafeBase("");
			// Until it is replaced, SigsChanged only logs a warning.
			SigsChanged = () => AM.Warn($"{this}SP_SigsChanged not connected");
		}

		public void Clear() => sync.DoCatch(() => SigQueue.Clear(), this + "Clear");

		/// <param name="sig">Add the sig that raised the gate</param>
		/// <param name="os">make a clone of the sig</param>
		/// <param name="callSigsChanged">Call SigsChangeds if being used within a DoCatch or a lock(){}</param>
		public void OnSigChanged(ISig2Base sig = null, bool os = false, bool callSigsChanged = true)
			=> sync.DoCatch((sig, os, callSigsChanged), (o) =>
			{
				if (o.sig != null)
					SigQueue.Enqueue(o.os ? new Sig2Val(o.sig) : o.sig);
				if (o.callSigsChanged)
				{
					Action call = () => { SigsChanged(); };
					// One request can cover several queued signals, so handlers loop until GetNext
					// returns 0 rather than reading once per request.
					AM.Task(call, this + "SigsChanged");
				}
			}, "OnSigChanged");

		public uint GetNext() => sync.GetCatch(() => 
			{
				LastSig = SigQueue.Count > 0 ? SigQueue.Dequeue() : null;
				// An empty queue sets LastSig to null and returns 0, the drain loop's stop value.
				// GetNextS and GetNextU32 then give "" and 0.
				return LastSig?.GetSigSP32(LastSig is Sig2Val) ?? 0;
			}, this + "GetNext");

		public string GetNextS() => LastSig?.ValS ?? "";

		/// <summary>
		/// Reads the signal last returned by GetNext, so call it after that. The int is
		/// reinterpreted in the default unchecked context, e.g. -1 gives 0xFFFFFFFF.
		/// </summary>
		public uint GetNextU32()
		{
			var sig = LastSig;
			return sig == null ? 0U : (uint)sig.Val;
		}

		public override string ToString() => GetType().Name + $"[{Owner}]";

		public class TestSP
		{
			public readonly SPConsumer_ SP;

			public TestSP(SPConsumer_ sp)
			{
				SP = sp;
				sp.SigsChanged = FnSigsChanged;
			}

			private readonly AMSafeBase sync = new AMSafeBase("");

			private void FnSigsChanged()
				=> sync.Invoke(() =>
			{
				AM.Notice($"{this}SigsChangedCB");
				uint gate;
				while ((gate = SP.GetNext()) != 0)
				{
					// Unpacks the gate. Bit 30 is the OS flag, bits 28-29 pick a letter of "DASU",
					// bits 16-27 give the number and the low 16 bits the value. For example,
					// 0x10050007 gives A[5]:7.
					ushort os = (ushort)((gate >> 30) & 1);
					ushort dasu = (ushort)((gate >> 28) & 3);
					ushort sp = (ushort)((gate >> 16) & 4095);
					ushort val = (ushort)(gate);
					string s = "DASU"[dasu] + $"[{sp}]" + (os != 0 ? "[OS]:" : ":");
					switch (dasu)
					{
						// String and U32 entries take their value from the last signal instead of
						// the low 16 bits.
						case (dasuS):
							string str = SP.GetNextS();
							AM.Notice(s + str);
							break;
						case (dasuU32):
							uint u32 = SP.GetNextU32();
							AM.Notice(s + "0x" + u32.ToString("X"));
							break;
						default:
							AM.Notice(s + $"{val}");
							break;
					}
				}
			}, $"{this}SigsChangedCB");

			public override string ToString() => GetType().Name + $"[{SP.Owner}]";
		}
	}
}
