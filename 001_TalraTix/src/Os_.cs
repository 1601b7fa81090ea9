/*
 * Runs a one-shot timer on a background task. After an optional start delay it calls CB with State
 * started, waits until the expiry time, then calls CB with State ended, or with State cancelled if
 * anything in that run throws. Set supplies CB, Duration and DelayStart and must come before
 * Start. Reset sets the expiry to Duration from now, so while the wait runs it extends the timer.
 */
using System;
using System.Threading.Tasks;
using System.Threading;

namespace TalraTix
{
	public class Os_
	{
		readonly AMSafeBase sync = new AMSafeBase("");
		public TimeSpan DelayStart { get; private set; } = TimeSpan.Zero;
		public object UserObject;
		readonly object runSync = new object();

		public enum State_enum { none, delayStart, started, ended, cancelled }
		public State_enum State { get; private set; }
		public TimeSpan Duration { get; private set; }
		public Action<Os_> CB { get; private set; }
		DateTime _starts, _expires;

		CancellationTokenSource _cts;
		Task _task;

		public void Set(Action<Os_> cb, TimeSpan duration, TimeSpan delayStart)
		{
			sync.DoCatch(() =>
			{
				CB = cb;
				Duration = duration;
				DelayStart = delayStart;

				sync.SyncWait.Set();

			}, $"{this}Set");
		}
		public void Reset()
		{
			sync.DoCatch(() =>
			{
				_expires = AM.Now.Add(Duration);

				sync.SyncWait.Set();

			}, $"{this}Reset");
		}

		public bool Start(Action<Os_> cb = null)
		{
			var rc = false;
			try
			{
				rc = AMCMonitor.TryEnter(runSync);
				if (rc)
				{
					_cts = new CancellationTokenSource();
					_task = AM.Task(cThread, $"{this}cThread", _cts.Token);
				}
				return rc;
			}
			catch (Exception ex)
			{
				AM.Ex(ex, $"{this}.Start");
			}
			finally
			{
				if (rc)
					AMCMonitor.Exit(runSync);
				sync.SyncWait.Set();
			}
			return rc;
		}

		void cThread()
		{
			bool lo = false;
			try
			{
				State = State_enum.none;

				lo = AMCMonitor.TryEnter(runSync);
				if (!lo)
					throw new Exception("could not enter task");

				if (DelayStart.TotalMilliseconds >= 1)
				{
					State = State_enum.delayStart;
					// Waits for the configured DelayStart before starting.
					Task.Delay((int)DelayStart.TotalMilliseconds, _cts.Token).Wait();
				}

				State = State_enum.started;
				_expires = AM.Now.Add(Duration);

				try
				{
					CB.Invoke(this);
				}
				catch (Exception ex)
				{
					AM.Ex(ex, $"{this}cThread.started");
				}

				// Waiting in chunks of at most 10 s, with _expires re-read after each, lets a
				// Reset during the wait extend the run: with Duration 30 s and a Reset 25 s after
				// start, the end comes about 55 s after start.
				var miliSec = (_expires - AM.Now).TotalMilliseconds;
				while (miliSec >= 1)
				{
					Task.Delay((int)Math.Min(miliSec, 10000), _cts.Token).Wait();
					miliSec = (_expires - AM.Now).TotalMilliseconds;
				}

				State = State_enum.ended;
				try
				{
					CB.Invoke(this);
				}
				catch (Exception ex)
				{
					AM.Ex(ex, $"{this}cThread.ended");
				}
			}
			catch (Exception ex)
			{
				// A cancelled token makes a Wait above throw, which lands here: State becomes
				// cancelled and CB is called one last time.
				AM.Ex(ex, $"{this}cThread");
				State = State_enum.cancelled;
				try
				{
					CB.Invoke(this);
				}
				catch (Exception ex1)
				{
					AM.Ex(ex1, $"{this}cThread.cancelled");
				}
			}
			finally
			{
				if (lo)
					AMCMonitor.Exit(runSync);
			}
		}

		public override string ToString()
		{
			return GetType().Name + "[]";
		}
	}
}
