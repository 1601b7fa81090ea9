using System;
using Crestron.SimplSharp;                          	// For Basic SIMPL# Classes
using BraveLix.Main;

namespace BraveLix.Modules
{
	/// <summary>
	/// Mix buses are grouped four per block.
	/// </summary>
	public class MixBus : Module
	{
		public DelegateDoubleUshort OnMixBusOn { get; set; }
		public DelegateUshortShort OnMixBusLevel { get; set; }

		internal static int ChannelsPerBlock { get { return 4; } }

		/*
		 * classinternal functions:
		 */
		internal override void addModule(int modulId)
		{
			if (_mixer.DictModuleMixBus.ContainsKey (modulId)) {
				OnMsg("Error: MixBus Modul with this Channel Range already exists.");
				return;
			}
			_mixer.DictModuleMixBus.TryAdd (modulId, this);
		}

		public void Poll()
		{
			// Block 3 polls mix buses 9 to 12, sent zero-based as 8 to 11.
			for (int i = GetChannelByModulChannel(1); i <= GetChannelByModulChannel(ChannelsPerBlock); i++) {
				_mixer.TcpSend (string.Format ("get MIXER:Current/Mix/Fader/On {0} 0\n", i-1));
				_mixer.TcpSend (string.Format ("get MIXER:Current/Mix/Fader/Level {0} 0\n", i-1));
			}
		}

		public void ParseMixBusOn(int channel, int value)
		{
			OnMixBusOn (((ushort)GetModulChannelByChannel (channel + 1)), (ushort)value);
		}

		public void ParseMixBusLevel(int channel, int value)
		{
			OnMixBusLevel (((ushort)GetModulChannelByChannel (channel + 1)), (short)value);
		}

		/*
		 * functions to control the dsp software
		 */
		public void ChangeModulMixBusOn(int channel, int value)
		{
			channel = GetChannelByModulChannel (channel);
			// The bound is checked on the absolute bus number after block offsetting.
			if(channel > _mixer.MaxNumberOfMixBus) {
				OnMsg.Invoke ("Error: Channelnumber too high...");
				return;
			}
			_mixer.TcpSend(string.Format("set MIXER:Current/Mix/Fader/On {0} 0 {1}\n", channel - 1, value));
		}

		public void ChangeModulMixBusLevel(int channel, int value)
		{
			channel = GetChannelByModulChannel (channel);
			if(channel > _mixer.MaxNumberOfMixBus) {
				OnMsg.Invoke ("Error: Channelnumber too high...");
				return;
			}
			_mixer.TcpSend(string.Format("set MIXER:Current/Mix/Fader/Level {0} 0 {1}\n", channel - 1, value));
		}

		internal static int GetBlockByParam0(int param) {
			// Zero-based index 9 / 4 + 1 gives block 3.
			return param / ChannelsPerBlock + 1;
		}

		internal int GetChannelByModulChannel(int modulChannel) {
			return modulChannel + (_channelBlock - 1) * ChannelsPerBlock;
		}

		internal int GetModulChannelByChannel(int channel) {
			return ((channel - 1) % ChannelsPerBlock) + 1;
		}
	}
}
