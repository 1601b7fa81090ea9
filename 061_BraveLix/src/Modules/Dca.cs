/*
 * Mirrors one block of eight DCA faders between the mixer and SIMPL. Poll asks for the on state
 * and level of each channel in the block. The Parse methods turn a reply's zero-based mixer index
 * into a 1..8 block channel for OnDcaOn and OnDcaLevel. The ChangeModul methods turn a block
 * channel into a set command. The path depends on the model: TF mixers use DcaCh, DM3 mixers get
 * nothing, and all others use DCA. Module.Initialize must run first, since every method reads
 * _mixer and _channelBlock.
 */
using System;
using Crestron.SimplSharp;                          	// For Basic SIMPL# Classes
using BraveLix.Main;

namespace BraveLix.Modules
{
	public class Dca : Module
	{
		public DelegateDoubleUshort OnDcaOn { get; set; }
		public DelegateUshortShort OnDcaLevel { get; set; }
		
		/// <summary>
		/// Block size used by every channel conversion here, so block 1 covers mixer DCAs 1..8 and
		/// block 2 covers 9..16.
		/// </summary>
		internal static int ChannelsPerBlock { get { return 8; } }

		/*
		 * classinternal functions:
		 */
		internal override void addModule(int modulId)
		{
			if (_mixer.DictModuleDca.ContainsKey (modulId)) {
				OnMsg("Error: DCA Modul with this Channel Range already exists.");
				return;
			}
			_mixer.DictModuleDca.TryAdd (modulId, this);
		}

		public void Poll()
		{
			// Walks the block's absolute channels, e.g. 9..16 for block 2, and sends i-1 because
			// the mixer counts from zero.
			for (int i = GetChannelByModulChannel(1); i <= GetChannelByModulChannel(ChannelsPerBlock); i++) {
				if (_mixer.isTF()) {
					_mixer.TcpSend (string.Format ("get MIXER:Current/DcaCh/Fader/On {0} 0\n", i-1));
					_mixer.TcpSend (string.Format ("get MIXER:Current/DcaCh/Fader/Level {0} 0\n", i-1));
				} else if(!_mixer.isDM3()) {
					_mixer.TcpSend (string.Format ("get MIXER:Current/DCA/Fader/On {0} 0\n", i-1));
					_mixer.TcpSend (string.Format ("get MIXER:Current/DCA/Fader/Level {0} 0\n", i-1));
				}
			}
		}

		public void ParseDcaOn(int channel, int value)
		{
			// The reply index is zero-based, so +1 makes it absolute before folding: index 10
			// becomes channel 11, then block channel 3.
			OnDcaOn (((ushort)GetModulChannelByChannel (channel + 1)), (ushort)value);
		}

		public void ParseDcaLevel(int channel, int value)
		{
			OnDcaLevel (((ushort)GetModulChannelByChannel (channel + 1)), (short)value);
		}

		/*
		 * functions to control the dsp software
		 */
		public void ChangeModulDcaOn(int channel, int value)
		{
			channel = GetChannelByModulChannel (channel);
			// A channel past MaxNumberOfDca reports an error and sends nothing.
			if(channel > _mixer.MaxNumberOfDca) {
				OnMsg.Invoke ("Error: Channelnumber too high...");
				return;
			}
			if (_mixer.isTF ()) {
				_mixer.TcpSend(string.Format("set MIXER:Current/DcaCh/Fader/On {0} 0 {1}\n", channel - 1, value));
			} else if (!_mixer.isDM3()) {
				_mixer.TcpSend(string.Format("set MIXER:Current/DCA/Fader/On {0} 0 {1}\n", channel - 1, value));
			}
		}

		public void ChangeModulDcaLevel(int channel, int value)
		{
			channel = GetChannelByModulChannel (channel);
			if(channel > _mixer.MaxNumberOfDca) {
				OnMsg.Invoke ("Error: Channelnumber too high...");
				return;
			}
			if (_mixer.isTF ()) {
				_mixer.TcpSend(string.Format("set MIXER:Current/DcaCh/Fader/Level {0} 0 {1}\n", channel - 1, value));
			} else if (!_mixer.isDM3()){
				_mixer.TcpSend(string.Format("set MIXER:Current/DCA/Fader/Level {0} 0 {1}\n", channel - 1, value));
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

	}
}
