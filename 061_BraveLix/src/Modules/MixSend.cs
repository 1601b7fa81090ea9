/*
 * Mirrors the send on states and levels from one block of eight inputs to one mix bus, with mono
 * inputs numbered first and stereo inputs after them. Initialize stores the bus and block, checks
 * them against the mixer, and registers under a combined key. Poll, the Parse methods and the
 * ChangeModul methods then address InCh/ToMix or StInCh/ToMix with the input index and _bus-1.
 * Unlike MatrixSend, it works the same on every mixer model.
 */
using Crestron.SimplSharp;                          	// For Basic SIMPL# Classes
using BraveLix.Main;

namespace BraveLix.Modules
{
	public class MixSend : Module
	{
		public DelegateDoubleUshort OnMixSendOn { get; set; }
		public DelegateUshortShort OnMixSendLevel { get; set; }

		/// <summary>
		/// One-based mix bus number, set by Initialize.
		/// </summary>
		private int _bus;
		private bool initialized = false;

		internal static int ChannelsPerBlock { get { return 8; } }

		/*
		 * classinternal functions:
		 */
		internal override void addModule(int modulId)
		{
			if (_mixer.DictModuleMixSend.ContainsKey (modulId)) {
				OnMsg ("Error: MixSend Modul with this Channel/Bus Combination already exists.");
				return;
			}
			_mixer.DictModuleMixSend.TryAdd (modulId, this);
		}

		public void Initialize(int id, int bus, int channelBlock)
		{
			_bus = bus;
			_channelBlock = channelBlock;

			Broker broker = new Broker ();
			if (broker.GetMixer (id) == null) {
				OnMsg ("Error: Mixer ID didn't exist or not initialized");
				return;
			}
			_mixer = broker.GetMixer (id) as Types.Mixer;
			// The lookup comes first, so a repeat call has already replaced _mixer, _bus and
			// _channelBlock before it reports the error.
			if (initialized) {
				OnMsg ("Error: Modul already initialized");
				return;
			}
			// A bus above MaxNumberOfMixBus stops initialization with an error, and the module
			// stays unregistered.
			if(_bus > _mixer.MaxNumberOfMixBus) {
				OnMsg("Error: MixBus Number too high");
				return;
			}
			if(GetChannelByModulChannel(1) > _mixer.MaxNumberOfStereoInput) {
				OnMsg("Error: Channel Number too high");
				return;
			}

			// Combines the block and the bus, e.g. bus 3 with block 2 gives key 302.
			addModule (_channelBlock + _bus * 100);
			OnInitComplete (1);
			initialized = true;
		}

		public void Poll()
		{
			// Polls each input of the block against the one bus. With 40 mono inputs, block 5
			// polls InCh 32..39 and block 6 polls StInCh 0..7.
			for (int i = GetChannelByModulChannel (1); i <= GetChannelByModulChannel (ChannelsPerBlock); i++) {
				if (i <= _mixer.MaxNumberOfMonoInput) {
					_mixer.TcpSend (string.Format ("get MIXER:Current/InCh/ToMix/On {0} {1}\n", i - 1, _bus - 1));
					_mixer.TcpSend (string.Format ("get MIXER:Current/InCh/ToMix/Level {0} {1}\n", i - 1, _bus - 1));
				} else {
					int stChannel = i - _mixer.MaxNumberOfMonoInput;
					_mixer.TcpSend (string.Format ("get MIXER:Current/StInCh/ToMix/On {0} {1}\n", stChannel - 1, _bus - 1));
					_mixer.TcpSend (string.Format ("get MIXER:Current/StInCh/ToMix/Level {0} {1}\n", stChannel - 1, _bus - 1));
				}
			}
		}

		public void ParseMonoMixSendOn(int channel, int bus, int value)
		{
			OnMixSendOn (((ushort)GetModulChannelByChannel (channel + 1)), (ushort)value);
		}

		public void ParseMonoMixSendLevel(int channel, int bus, int value)
		{
			OnMixSendLevel (((ushort)GetModulChannelByChannel (channel + 1)), (short)value);
		}

		public void ParseStereoMixSendOn(int channel, int bus, int value)
		{
			// Adding the mono count gives the shared index, so stereo index 0 with 40 mono inputs
			// maps to block channel 1.
			channel += _mixer.MaxNumberOfMonoInput;
			OnMixSendOn (((ushort)GetModulChannelByChannel (channel + 1)), (ushort)value);
		}

		public void ParseStereoMixSendLevel(int channel, int bus, int value)
		{
			channel += _mixer.MaxNumberOfMonoInput;
			OnMixSendLevel (((ushort)GetModulChannelByChannel (channel + 1)), (short)value);
		}

		/*
		 * functions to control the dsp software
		 */
		public void ChangeModulMixSendOn(int channel, int value)
		{
			channel = GetChannelByModulChannel (channel);
			if(channel > _mixer.MaxNumberOfStereoInput) {
				OnMsg.Invoke ("Error: Channelnumber too high...");
				return;
			}
			// Channels up to MaxNumberOfMonoInput go to InCh; higher channels are shifted to a
			// stereo number first.
			if (channel <= _mixer.MaxNumberOfMonoInput) {
				_mixer.TcpSend (string.Format ("set MIXER:Current/InCh/ToMix/On {0} {1} {2}\n", channel - 1, _bus-1, value));
			} else {
				channel = channel - _mixer.MaxNumberOfMonoInput;
				_mixer.TcpSend (string.Format ("set MIXER:Current/StInCh/ToMix/On {0} {1} {2}\n", channel - 1, _bus-1, value));
			}
		}

		public void ChangeModulMixSendLevel(int channel, int value)
		{
			channel = GetChannelByModulChannel (channel);
			if(channel > _mixer.MaxNumberOfStereoInput) {
				OnMsg.Invoke ("Error: Channelnumber too high...");
				return;
			}
			if (channel <= _mixer.MaxNumberOfMonoInput) {
				_mixer.TcpSend (string.Format ("set MIXER:Current/InCh/ToMix/Level {0} {1} {2}\n", channel - 1, _bus-1, value));
			} else {
				channel = channel - _mixer.MaxNumberOfMonoInput;
				_mixer.TcpSend (string.Format ("set MIXER:Current/StInCh/ToMix/Level {0} {1} {2}\n", channel - 1, _bus-1, value));
			}
		}


		internal static int GetBlockByParam0(int param) {
			return param / ChannelsPerBlock + 1;
		}

		internal int GetChannelByModulChannel(int modulChannel) {
			return modulChannel + (_channelBlock - 1) * ChannelsPerBlock;
		}

		internal int GetModulChannelByChannel(int channel) {
			return ((channel - 1) % ChannelsPerBlock) + 1;
		}

		/// <summary>
		/// Block for a stereo reply: stereo index 9 with 40 mono inputs gives 49/8+1 = 7.
		/// </summary>
		internal static int GetStereoBlockByParam0(int param, int maxNumberOfMonoInput) {
			return (param + maxNumberOfMonoInput) / ChannelsPerBlock + 1;
		}
	}
}
