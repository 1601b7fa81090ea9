/*
 * Mirrors the send on states and levels from one block of eight inputs to one matrix bus, with the
 * same mono-then-stereo numbering as Input. Initialize stores the bus and block, checks them
 * against the mixer, and registers under a key that combines both. Poll, the Parse methods and the
 * ChangeModul methods then use InCh/ToMtrx or StInCh/ToMtrx, with the zero-based bus as the second
 * index. On TF mixers registration is refused, and Poll and the ChangeModul methods send nothing.
 */
using Crestron.SimplSharp;                          	// For Basic SIMPL# Classes
using BraveLix.Main;

namespace BraveLix.Modules
{
	public class MatrixSend : Module
	{
		public DelegateDoubleUshort OnMatrixSendOn { get; set; }
		public DelegateUshortShort OnMatrixSendLevel { get; set; }

		/// <summary>
		/// One-based matrix bus number; commands send _bus-1.
		/// </summary>
		private int _bus;
		private bool initialized = false;

		internal static int ChannelsPerBlock { get { return 8; } }

		/*
		 * classinternal functions:
		 */
		internal override void addModule(int modulId)
		{
			if (_mixer.isTF ()) {
				OnMsg ("Error: MatrixSend not possible on TF series");
				return;
			}
			if (_mixer.DictModuleMatrixSend.ContainsKey (modulId)) {
				OnMsg ("Error: MixSend Modul with this Channel/Bus Combination already exists.");
				return;
			}
			_mixer.DictModuleMatrixSend.TryAdd (modulId, this);
		}

		public void Initialize(int id, int bus, int channelBlock)
		{
			// The bus and block are stored before the mixer lookup, so they are set even when
			// initialization stops early.
			_bus = bus;
			_channelBlock = channelBlock;

			Broker broker = new Broker ();
			if (broker.GetMixer (id) == null) {
				OnMsg ("Error: Mixer ID didn't exist or not initialized");
				return;
			}
			_mixer = broker.GetMixer (id) as Types.Mixer;
			// The initialized check comes after the lookup, so a repeat call has already replaced
			// _mixer, _bus and _channelBlock before it reports the error.
			if (initialized) {
				OnMsg ("Error: Modul already initialized");
				return;
			}
			if(_bus > _mixer.MaxNumberOfMatrixBus) {
				OnMsg("Error: MixBus Number too high");
				return;
			}
			// Checks only the block's first channel against MaxNumberOfStereoInput.
			if(GetChannelByModulChannel(1) > _mixer.MaxNumberOfStereoInput) {
				OnMsg("Error: Channel Number too high");
				return;
			}

			// The key is the block plus the bus times 100, e.g. bus 3 with block 2 gives 302, so
			// each bus and block pair registers once.
			addModule (_channelBlock + _bus * 100);
			OnInitComplete (1);
			initialized = true;
		}

		public void Poll()
		{
			if (!_mixer.isTF ()) {
				for (int i = GetChannelByModulChannel (1); i <= GetChannelByModulChannel (ChannelsPerBlock); i++) {
					if (i <= _mixer.MaxNumberOfMonoInput) {
						_mixer.TcpSend (string.Format ("get MIXER:Current/InCh/ToMtrx/On {0} {1}\n", i - 1, _bus - 1));
						_mixer.TcpSend (string.Format ("get MIXER:Current/InCh/ToMtrx/Level {0} {1}\n", i - 1, _bus - 1));
					} else {
						int stChannel = i - _mixer.MaxNumberOfMonoInput;
						_mixer.TcpSend (string.Format ("get MIXER:Current/StInCh/ToMtrx/On {0} {1}\n", stChannel - 1, _bus - 1));
						_mixer.TcpSend (string.Format ("get MIXER:Current/StInCh/ToMtrx/Level {0} {1}\n", stChannel - 1, _bus - 1));
					}
				}
			}
		}

		public void ParseMonoMatrixSendOn(int channel, int bus, int value)
		{
			// Maps a zero-based mono index to a block channel, e.g. index 10 gives channel 11,
			// then block channel 3.
			OnMatrixSendOn (((ushort)GetModulChannelByChannel (channel + 1)), (ushort)value);
		}

		public void ParseMonoMatrixSendLevel(int channel, int bus, int value)
		{
			OnMatrixSendLevel (((ushort)GetModulChannelByChannel (channel + 1)), (short)value);
		}

		public void ParseStereoMatrixSendOn(int channel, int bus, int value)
		{
			// Moves the stereo index past the mono inputs so it maps the same way Poll numbered
			// it.
			channel += _mixer.MaxNumberOfMonoInput;
			OnMatrixSendOn (((ushort)GetModulChannelByChannel (channel + 1)), (ushort)value);
		}

		public void ParseStereoMatrixSendLevel(int channel, int bus, int value)
		{
			channel += _mixer.MaxNumberOfMonoInput;
			OnMatrixSendLevel (((ushort)GetModulChannelByChannel (channel + 1)), (short)value);
		}

		/*
		 * functions to control the dsp software
		 */
		public void ChangeModulMatrixSendOn(int channel, int value)
		{
			if (_mixer.isTF () == false) {
				// Makes the channel absolute, e.g. block channel 2 in block 6 is 42. With 40 mono
				// inputs, that is StInCh index 1.
				channel = GetChannelByModulChannel (channel);
				if (channel > _mixer.MaxNumberOfStereoInput) {
					OnMsg.Invoke ("Error: Channelnumber too high...");
					return;
				}
				if (channel <= _mixer.MaxNumberOfMonoInput) {
					_mixer.TcpSend (string.Format ("set MIXER:Current/InCh/ToMtrx/On {0} {1} {2}\n", channel - 1, _bus-1, value));
				} else {
					channel = channel - _mixer.MaxNumberOfMonoInput;
					_mixer.TcpSend (string.Format ("set MIXER:Current/StInCh/ToMtrx/On {0} {1} {2}\n", channel - 1, _bus-1, value));
				}
			}
		}

		public void ChangeModulMatrixSendLevel(int channel, int value)
		{
			if(_mixer.isTF() == false) {
				channel = GetChannelByModulChannel (channel);
				if(channel > _mixer.MaxNumberOfStereoInput) {
					OnMsg.Invoke ("Error: Channelnumber too high...");
					return;
				}
				if (channel <= _mixer.MaxNumberOfMonoInput) {
					_mixer.TcpSend (string.Format ("set MIXER:Current/InCh/ToMtrx/Level {0} {1} {2}\n", channel - 1, _bus-1, value));
				} else {
					channel = channel - _mixer.MaxNumberOfMonoInput;
					_mixer.TcpSend (string.Format ("set MIXER:Current/StInCh/ToMtrx/Level {0} {1} {2}\n", channel - 1, _bus-1, value));
				}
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
		/// Block for a stereo reply index, with the mono inputs counted first.
		/// </summary>
		internal static int GetStereoBlockByParam0(int param, int maxNumberOfMonoInput) {
			return (param + maxNumberOfMonoInput) / ChannelsPerBlock + 1;
		}
	}
}
