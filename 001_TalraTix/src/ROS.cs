/*
 * Provides a retriggerable on-timer: Trig sets an expiry of Time from now and starts a background
 * loop unless one is running. The loop sets OnFB to 1, polls until the expiry passes, then sets
 * OnFB to 0. Each Trig while running only pushes the expiry later. Reset cancels the loop's wait,
 * which ends the loop and turns OnFB off. Shared fields are read and written inside the Sync
 * object.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TalraTix
{
	public class ROS
	{
		public readonly Sig2DI OnFB;

		public TimeSpan Time;

		private DateTime OnExpires;
		private readonly AMSafeBase Sync = new AMSafeBase();
		private Task onTask;

		private CancellationTokenSource cts;

		public ROS(double seconds) : this(TimeSpan.FromSeconds(seconds)) { }

		public ROS(TimeSpan time)
		{
			Time = time;
			OnFB = new Sig2DI("OnFB");
		}

		public void Trig()
		{
			Sync.DoCatch(() =>
			{
				// Time is held to at least 10 ms.
				if (Time < TimeSpan.FromMilliseconds(10)) Time = TimeSpan.FromMilliseconds(10);
				OnExpires = AM.Now.Add(Time);

				// A running loop just picks up the new expiry.
				if (cts != null) return;


				cts = new CancellationTokenSource();

				onTask = Task.Factory.StartNew(loop);

			});
		}

		public void Reset()
		{
			Sync.DoCatch(() =>
			{
				cts?.Cancel();
			});
		}

		private void loop()
		{
			try
			{
				OnFB.SetVal(1, debug: true);
				while (true)
				{

					double ms = 1;
					CancellationTokenSource ct = null;

					Sync.DoCatch(() =>
					{

						// Once expiry is within 1 ms, ye clears cts, so the loop exits below.
						ms = (OnExpires - AM.Now).TotalMilliseconds;
						if (ms <= 1)
						{
							ye();
						}
						ct = cts;
					});

					if (ct == null) return;

					// For example, 500 ms remaining sleeps 50 ms and more than 10 s sleeps 1000
					// ms. At 100 ms or less, the loop sleeps the whole remainder.
					if (ms > 100)
					{
						if (ms > 10000)
							ms = 1000;
						else
							ms = ms / 10;
					}
					Task.Delay((int)ms).Wait(ct.Token);

				}
			}
			catch (OperationCanceledException)
			{
				// ignore
			}
			catch (Exception e)
			{
				AM.Ex(e, this + ".loop()");
			}
			finally
			{
				// After a Reset, onTask is still set, so ye turns OnFB off. After a normal expiry,
				// ye has already cleared onTask and is not called again.
				if (onTask != null) ye();
			}
		}

		public static void TEST()
		{

		}

		private void ye()
		{
			cts = null;
			onTask = null;

			OnFB.SetVal(0, debug: true);
		}
	}

}
