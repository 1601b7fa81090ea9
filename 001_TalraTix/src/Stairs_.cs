/*
 * Links occupancy sensors to the loads they control. FinalizeLoads gives each distinct load a bit
 * in a uint mask and subscribes to every sensor's Raw_Occupancy. On any change, the masks of
 * occupied sensors are ORed and each load is set from its bit. FinalizeLoads must run after all
 * sensors are added.
 */
using System.Collections.Generic;
using System;

namespace TalraTix
{
	public class Stairs_
	{
		public readonly List<SensorSigs_> Sensors = [];

		public readonly List<ISig2> Loads = [];


		public void AddSensor(IGlsOccupancySensorBase sensor, string sceneKey, ISig2[] loads = null)
		{
			Sensors.Add(new SensorSigs_(sensor, sceneKey, loads));
		}

		/// <summary>Рассчитать маски нагрузок</summary>
		public void FinalizeLoads()
		{
			Loads.Clear();
			var dls = new Dictionary<ISig2, int>();
			foreach (var x in Sensors)
			{

				// Sensor A with loads L1 and L2, and sensor B with L2 and L3, give Loads L1, L2,
				// L3 and masks A = 011 and B = 110 in binary.
				uint lm = 0;
				foreach (var y in x.Loads)
					if (dls.TryGetValue(y, out int i))
						lm |= (uint)1 << i;
					else
					{
						var j = Loads.Count;
						lm |= (uint)1 << j;
						dls.Add(y, j);
						Loads.Add(y);
					}
				x.LoadsM = lm;
				x.Sensor.Raw_Occupancy.SigChanged += Sensor_OccupancySensorChange;
			}
		}

		private void Sensor_OccupancySensorChange(object sender, EventArgs e)
		{
			// With only A occupied, s is 011, so L1 and L2 are set on and L3 off; each load reads
			// the low bit, then s shifts right by one.
			uint s = 0;
			foreach (var x in Sensors)
				s |= x.Sensor.Raw_Occupancy.IsOn() ? x.LoadsM : 0;
			foreach (var x in Loads)
			{
				var b = (s & 1) != 0;
				switch (x)
				{
					case Sig2DelayOff so when so.EnableTimer: so.SetVal(b); break;
					default: x.SetVal(b); break;
				}
				s >>= 1;
			}
		}

		public class SensorSigs_
		{
			public uint LoadsM;
			public readonly IGlsOccupancySensorBase Sensor;
			public readonly string SceneKey;
			public ISig2[] Loads;

			public SensorSigs_(IGlsOccupancySensorBase sensor, string sceneKey, ISig2[] loads = null)
			{
				Sensor = sensor;
				SceneKey = sceneKey;
				// A null loads array becomes empty, so that sensor adds no bits to the mask.
				Loads = loads ?? new ISig2[0];
			}
			public override string ToString() => GetType().Name + SceneKey;
		}
	}
}
