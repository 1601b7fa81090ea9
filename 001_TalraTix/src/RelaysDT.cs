/*
 * Drives a staged bank of relays, with Relays[0] as the power relay. Bind forwards each relay's
 * changes to a signal. SetStage clamps the stage to 0..Length and switches power off first. For a
 * stage above zero, it then turns off relays from the stage index up and turns on every relay
 * below it, power included. For example, with 3 relays, stage 2 turns Relays[2] off and Relays[1]
 * and Relays[0] on. Stage 0 only turns power off.
 */
using System;

namespace TalraTix
{
	public class RelaysDT
	{
		public readonly Observable4<int> Stage = new Observable4<int>();

		public readonly Observable4<bool>[] Relays;

		public Observable4<bool> RelayPower => Relays[0];

		public RelaysDT(params ISig2[] relays) : this(relays.Length)
		{ Bind(relays); }

		public RelaysDT(int stages)
		{
			// At least two relays are required: power plus one stage.
			if (stages < 2) throw new ArgumentException();

			Relays = AM.ArrayOf(() => new Observable4<bool>(), stages);
		}
		public void Bind(params ISig2[] relays)
		{
			// Signals must match the relays one to one, by position.
			if (relays.Length != Relays.Length) throw new ArgumentException();


			for (int i = 0; i < relays.Length; i++)
			{
				var rl = relays[i];
				rl.Debug = true;
				Relays[i].Changed += (v) => rl.SetVal(v, debug: true);
			}
		}
		public void SetStage(int stage)
		{
			try
			{
				stage = stage.Clamp(0, Relays.Length);


				RelayPower.SetVal(false);
				if (stage != 0)
				{
					for (int i = stage; i < Relays.Length; i++)
						Relays[i].SetVal(false);

					for (int i = stage - 1; i >= 0; i--)
						Relays[i].SetVal(true);
				}


				Stage.SetVal(stage);
			}
			catch (Exception e)
			{
				AM.Ex(e, this + ".SetStage " + stage);
			}
		}
	}

}
