/*
 * Digital signal that drives a load with a delayed switch-off. A nonzero value switches the load
 * on at once, while a zero with the load still on starts a one-shot timer that switches it off
 * only when it fires. Both SetVal and the timer callback run through sync.DoCatch.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace TalraTix
{
	public class Sig2DelayOff : Sig2, INotSceneFB
	{
		Timer DOff;

		/// <summary>Задержка перед выключением</summary>
		public TimeSpan Delay;

		public readonly ISig2 Load;

		public bool EnableTimer;

		private readonly AMSafeBase sync;

		public Sig2DelayOff(string id, ISig2 load, TimeSpan delay) : base(SigType_e.D, true, id)
		{
			// A delay of zero or less disables the timer, which makes every change immediate.
			Load = load; Delay = delay; EnableTimer = delay > TimeSpan.Zero; sync = new AMSafeBase(id);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void CancelTimer()
		{
			// Swaps DOff to null atomically before disposing it, so a callback that checks DOff
			// afterwards sees no pending timer.
			System.Threading.Interlocked.Exchange(ref DOff, null)?.Dispose();


		}

		public override void SetVal(int val, string valS = null, bool callSetValBind = true, bool callOnSigChanged = true)
			=> sync.DoCatch(new setValArgs(val, callSetValBind, callOnSigChanged), o => _SetVal(false, o), "SetVal");

		private void _SetVal(bool doNow, setValArgs o)
		{
			var v = o.val;

			// Takes the immediate path when the timer is disabled, the change is forced, the value
			// is nonzero, or the load is already off. Any pending off-timer is dropped, so a new
			// on cancels a delayed off.
			if (!EnableTimer || doNow || v != 0 || (v == 0 && Load.Val == 0))
			{//без задержки
				CancelTimer();
				base.SetVal(v, null, o.callSetValBind, o.callOnSigChanged);
				Load.DoCmd(v == 0 ? "OFF 1" : "ON 1");
			}
			else
			{
				// A repeated zero while a timer is pending does not restart it, so the delay
				// counts from the first zero.
				if (DOff == null)
				{
					DOff = AM.newTimer(Delay, o, o1 => sync.DoCatch(() =>
					{//повторная проверка
						// Returns if CancelTimer ran after this timer was created, for example
						// when an on value arrived during the delay.
						if (DOff == null)
							return;
						CancelTimer();
						base.SetVal(0, null, o1.callSetValBind, o1.callOnSigChanged);
						Load.DoCmd("OFF 1");
					}, ""));
				}
			}
		}

		private class setValArgs
		{
			public readonly int val;
			public readonly bool callSetValBind;
			public readonly bool callOnSigChanged;

			public setValArgs(int val, bool callSetValBind, bool callOnSigChanged)
			{
				this.val = val;
				this.callSetValBind = callSetValBind;
				this.callOnSigChanged = callOnSigChanged;
			}
		}


		public static void TEST()
		{
		}
	}
}
