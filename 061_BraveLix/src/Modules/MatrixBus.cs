/*
 * Mirrors one block of four matrix bus faders. Poll asks for the Mtrx on state and level of each
 * bus in the block. The Parse methods map a zero-based mixer index to a 1..4 block channel for
 * OnMatrixBusOn and OnMatrixBusLevel. The ChangeModul methods send set commands. The commands are
 * the same on every mixer model.
 */
using System;
using Crestron.SimplSharp;                          	// For Basic SIMPL# Classes
using BraveLix.Main;

namespace BraveLix.Modules
{
	public class MatrixBus : Module
	{
		public DelegateDoubleUshort OnMatrixBusOn { get; set; }
		public DelegateUshortShort OnMatrixBusLevel { get; set; }

		/// <summary>
		/// Four channels per block, so block 3 covers matrix buses 9..12.
		/// </summary>
		internal static int ChannelsPerBlock { get { return 4; } }

		/*
		 * classinternal functions:
		 */
		internal override void addModule(int modulId)
		{
			if (_mixer.DictModuleMatrixBus.ContainsKey (modulId)) {
				OnMsg("Error: MatrixBus Modul with this Channel Range already exists.");
				return;
			}
			_mixer.DictModuleMatrixBus.TryAdd (modulId, this);
		}

		internal void Poll()
		{
			for (int i = GetChannelByModulChannel(1); i <= GetChannelByModulChannel(ChannelsPerBlock); i++) {
				_mixer.TcpSend (string.Format ("get MIXER:Current/Mtrx/Fader/On {0} 0\n", i-1));
				_mixer.TcpSend (string.Format ("get MIXER:Current/Mtrx/Fader/Level {0} 0\n", i-1));
			}
		}

		internal void ParseMatrixBusOn(int channel, int value)
		{
			OnMatrixBusOn (((ushort)GetModulChannelByChannel (channel + 1)), (ushort)value);
		}

		internal void ParseMatrixBusLevel(int channel, int value)
		{
			OnMatrixBusLevel (((ushort)GetModulChannelByChannel (channel + 1)), (short)value);
		}

		/*
		 * functions to control the dsp software
		 */
		public void ChangeModulMatrixBusOn(int channel, int value)
		{
			channel = GetChannelByModulChannel (channel);
			// Buses above MaxNumberOfMatrixBus report an error and send nothing.
			if(channel > _mixer.MaxNumberOfMatrixBus) {
				OnMsg.Invoke ("Error: Channelnumber too high...");
				return;
			}
			_mixer.TcpSend(string.Format("set MIXER:Current/Mtrx/Fader/On {0} 0 {1}\n", channel - 1, value));
		}

		public void ChangeModulMatrixBusLevel(int channel, int value)
		{
			channel = GetChannelByModulChannel (channel);
			if(channel > _mixer.MaxNumberOfMatrixBus) {
				OnMsg.Invoke ("Error: Channelnumber too high...");
				return;
			}
			_mixer.TcpSend(string.Format("set MIXER:Current/Mtrx/Fader/Level {0} 0 {1}\n", channel - 1, value));
		}

		/// <summary>
		/// Block for a zero-based reply index: index 9 gives 9/4+1 = 3.
		/// </summary>
		internal static int GetBlockByParam0(int param) {
			return param / ChannelsPerBlock + 1;
		}

		internal int GetChannelByModulChannel(int modulChannel) {
			return modulChannel + (_channelBlock - 1) * ChannelsPerBlock;
		}

		internal int GetModulChannelByChannel(int channel) {
			// Folds an absolute bus into its block, e.g. bus 10 gives (9%4)+1 = 2.
			return ((channel - 1) % ChannelsPerBlock) + 1;
		}
	}
}
