/*
 * Static pass-through to Crestron's CMonitor, giving the rest of the code Enter, Exit and TryEnter
 * on a lock object.
 */
using Crestron.SimplSharp;

namespace TalraTix
{
	static public class AMCMonitor
	{
		static public void Enter(object lockingObject) => CMonitor.Enter(lockingObject);
		static public void Exit(object lockingObject) => CMonitor.Exit(lockingObject);
		static public bool TryEnter(object lockingObject) => CMonitor.TryEnter(lockingObject);
	}
}
