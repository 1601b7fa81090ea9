/*
 * Mirrors one block of eight input faders, with mono and stereo inputs sharing one numbering.
 * Channels up to MaxNumberOfMonoInput address InCh, and higher channels address StInCh after the
 * mono count is subtracted. Poll asks for the on state and level of each channel in the block. The
 * Parse methods map replies back to a 1..8 block channel for OnInputOn and OnInputLevel, and the
 * ChangeModul methods send set commands. Stereo replies carry a stereo-relative index, so their
 * Parse methods add the mono count before mapping.
 */
using System;
using Crestron.SimplSharp;
using BraveLix.Main;

namespace BraveLix.Modules
{
	public class Input : Module
	{
		// values sent to simpl
		public DelegateDoubleUshort OnInputOn { get; set; }
		public DelegateUshortShort OnInputLevel { get; set; }

		// classinternal varibles:
		internal static int ChannelsPerBlock { get { return 8; } }

		
		/*
		 * classinternal functions:
		 */
		internal override void addModule(int modulId)
		{
			if (_mixer.DictModuleInput.ContainsKey (modulId)) {
				OnMsg("Error: Input Modul with this Channel Range already exists.");
				return;
			}
			// Registers this module under its block number. A duplicate block reports an error,
			// and the module already there is kept.
			_mixer.DictModuleInput.TryAdd (modulId, this);
			OnMsg (string.Format ("Info: Added Module with id {0}\n", modulId));
		}

		internal void Poll()
		{
			for (int i = GetChannelByModulChannel(1); i <= GetChannelByModulChannel(ChannelsPerBlock); i++) {
				if (i <= _mixer.MaxNumberOfMonoInput) {
					_mixer.TcpSend (string.Format ("get MIXER:Current/InCh/Fader/On {0} 0\n", i-1));
					_mixer.TcpSend (string.Format ("get MIXER:Current/InCh/Fader/Level {0} 0\n", i-1));
				} else {
					// With MaxNumberOfMonoInput at 40, block 6 polls channels 41..48, and channel
					// 41 becomes stereo channel 1, sent as index 0.
					int stChannel = i - _mixer.MaxNumberOfMonoInput;
					_mixer.TcpSend (string.Format ("get MIXER:Current/StInCh/Fader/On {0} 0\n", stChannel-1));
					_mixer.TcpSend (string.Format ("get MIXER:Current/StInCh/Fader/Level {0} 0\n", stChannel-1));
				}
			}
		}

		internal void ParseMonoInputOn(int channel, int value)
		{
			OnInputOn (((ushort)GetModulChannelByChannel (channel+1)), (ushort)value);
		}

		internal void ParseMonoInputLevel(int channel, int value)
		{
			OnInputLevel (((ushort)GetModulChannelByChannel (channel+1)), (short)value);
		}

		internal void ParseStereoInputOn(int channel, int value)
		{
			// Moves a stereo index into the shared numbering: with 40 mono inputs, stereo index 0
			// becomes 40, then channel 41 and block channel 1.
			channel += _mixer.MaxNumberOfMonoInput;
			OnInputOn (((ushort)GetModulChannelByChannel (channel+1)), (ushort)value);
		}

		internal void ParseStereoInputLevel(int channel, int value)
		{
			channel += _mixer.MaxNumberOfMonoInput;
			OnInputLevel (((ushort)GetModulChannelByChannel (channel+1)), (short)value);
		}

		/*
		 * functions to control the dsp software
		 */
		public void ChangeModulInputOn(int channel, int value)
		{
			channel = GetChannelByModulChannel (channel);
			// Channels above MaxNumberOfStereoInput report an error and send nothing.
			if(channel > _mixer.MaxNumberOfStereoInput) {
				OnMsg.Invoke ("Error: Channelnumber too high...");
				return;
			}
			if (channel <= _mixer.MaxNumberOfMonoInput) {
				_mixer.TcpSend (string.Format ("set MIXER:Current/InCh/Fader/On {0} 0 {1}\n", channel - 1, value));
			} else {
				channel = channel - _mixer.MaxNumberOfMonoInput;
				_mixer.TcpSend (string.Format ("set MIXER:Current/StInCh/Fader/On {0} 0 {1}\n", channel - 1, value));
			}
		}

		public void ChangeModulInputLevel(int channel, int value)
		{
			channel = GetChannelByModulChannel (channel);
			if(channel > _mixer.MaxNumberOfStereoInput) {
				OnMsg.Invoke ("Error: Channelnumber too high...");
				return;
			}
			if (channel <= _mixer.MaxNumberOfMonoInput) {
				_mixer.TcpSend (string.Format ("set MIXER:Current/InCh/Fader/Level {0} 0 {1}\n", channel - 1, value));
			} else {
				channel = channel - _mixer.MaxNumberOfMonoInput;
				_mixer.TcpSend (string.Format ("set MIXER:Current/StInCh/Fader/Level {0} 0 {1}\n", channel - 1, value));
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
		/// Finds the block that holds a stereo reply: with 40 mono inputs, stereo index 2 gives
		/// (2+40)/8+1 = 6.
		/// </summary>
		internal static int GetStereoBlockByParam0(int param, int maxNumberOfMonoInput) {
			return (param + maxNumberOfMonoInput) / ChannelsPerBlock + 1;
		}

	}
}
