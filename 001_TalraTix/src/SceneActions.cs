/*
 * Names a scene action and its handler, and Click runs the action at a 1-based position in a list.
 */
using System;
using System.Collections.Generic;

namespace TalraTix
{
	public class SceneAction_
	{
		public readonly string ID;
		public readonly string Name;
		public Action<bool> Act;

		public SceneAction_(string iD, string name, Action<bool> act = null)
		{
			ID = iD;
			Name = name;
			Act = act;
		}

		public override string ToString() => GetType().Name + "[" + ID + "]";
	}

	public static class SceneAction_e
	{
		public static void Click(this List<SceneAction_> lst, int num, object own, string msg)
		{
			// num is 1-based. When Get returns null, nothing runs.
			var obj = lst.Get(num - 1, own, msg);
			if (obj == null) return;

			try
			{
				// Act must be set, and any exception is logged with the owner, msg, number and
				// action name.
				obj.Act(true);
			}
			catch (Exception e)
			{
				AM.Ex(e, own + $".{msg}.Click({num}, {obj.Name})");
			}
		}
	}
}
