/*
 * Base for the fader modules. Initialize binds a module to a mixer from Broker and stores its
 * channel block. It then lets the subclass register itself through addModule and signals
 * OnInitComplete.
 */
using Crestron.SimplSharp;                          	// For Basic SIMPL# Classes
using BraveLix.Main;

namespace BraveLix.Modules
{
	public abstract class Module
	{
		// external events to communicate with simpl
		public DelegateUshort OnInitComplete { get; set; }
		public DelegateString OnMsg { get; set;}

		// internal variables
		internal Types.Mixer _mixer;
		internal int _channelBlock;
		internal bool initialized = false;

		/*
		 * classinternal functions:
		 */
		internal virtual void addModule(int modulId) {}

		public void Initialize(int id, int channelBlock)
		{
			_channelBlock = channelBlock;
			Broker broker = new Broker ();

			if (broker.GetMixer (id) == null) {
				OnMsg ("Error: Mixer ID didn't exist or not initialized");
				return;
			}
			_mixer = broker.GetMixer (id) as Types.Mixer;
			// A second call stops here, after _mixer and _channelBlock have already been
			// overwritten.
			if (initialized) {
				OnMsg ("Error: Modul already initialized");
				return;
			}
			addModule(_channelBlock);
			OnInitComplete (1);
			initialized = true;
		}

		internal int getValueInBoundaries(int value)
		{
			// Clamps a value to the short range, e.g. 40000 becomes 32767 and -40000 becomes
			// -32768.
			if (value < -32768)
				value = -32768;
			if (value > 32767)
				value = 32767;
			return value;
		}
		
	}
}
