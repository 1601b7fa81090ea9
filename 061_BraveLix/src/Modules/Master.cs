/*
 * Mirrors the master faders as a single module registered under key 1. Initialize looks up the
 * mixer and registers the module, and Poll asks for the master on states and levels. The Parse
 * methods report values as master channel 1 or 2, and the ChangeModul methods send set commands.
 * On TF mixers channel 2 is the Mono fader, while on other models it is stereo index 2.
 */
using System;
using Crestron.SimplSharp;                          	// For Basic SIMPL# Classes
using BraveLix.Main;

namespace BraveLix.Modules
{
	public class Master : Module
	{
		public DelegateDoubleUshort OnMasterOn { get; set; }
		public DelegateUshortShort OnMasterLevel { get; set; }
		internal void addModule()
		{
			// The key is always 1, so only one Master module can register per mixer, and a second
			// one reports an error.
			if (_mixer.DictModuleMaster.ContainsKey (1)) {
				OnMsg("Error: Master Modul with this Channel Range already exists.");
				return;
			}
			_mixer.DictModuleMaster.TryAdd (1, this);
		}

		public void Initialize(int id)
		{
			// Takes no channel block, and fires OnInitComplete before addModule registers the
			// module.
			Broker broker = new Broker ();
			if (broker.GetMixer (id) != null) {
				_mixer = broker.GetMixer (id) as Types.Mixer;
				OnInitComplete (1);
				addModule ();
				return;
			}
			OnMsg ("Error: Mixer ID didn't exist");
		}

		internal void Poll()
		{
			// TF and DM3 mixers poll stereo indices 0 and 1, and TF also polls Mono 0. Other
			// models poll stereo indices 0..2.
			if (_mixer.isTF () || _mixer.isDM3()) {
				for (int i = 1; i <= 2; i++) {
					_mixer.TcpSend (string.Format ("get MIXER:Current/St/Fader/On {0} 0\n", i-1));
					_mixer.TcpSend (string.Format ("get MIXER:Current/St/Fader/Level {0} 0\n", i-1));
				}
				if (_mixer.isTF ()) {
					_mixer.TcpSend (string.Format ("get MIXER:Current/Mono/Fader/On {0} 0\n", 0));
					_mixer.TcpSend (string.Format ("get MIXER:Current/Mono/Fader/Level {0} 0\n", 0));
				}
			} else {
				for (int i = 1; i <= 3; i++) {
					_mixer.TcpSend (string.Format ("get MIXER:Current/St/Fader/On {0} 0\n", i-1));
					_mixer.TcpSend (string.Format ("get MIXER:Current/St/Fader/Level {0} 0\n", i-1));
				}
			}
		}

		public void ParseStereoMasterOn(int channel, int value)
		{
			// Maps stereo index 0 or 1 to master channel 1 and any higher index to channel 2, e.g.
			// index 2 gives 2.
			channel = ((channel > 1) ? 1 : 0);
			OnMasterOn (((ushort)(channel + 1)), (ushort)value);
		}

		public void ParseStereoMasterLevel(int channel, int value)
		{
			channel = ((channel > 1) ? 1 : 0);
			OnMasterLevel (((ushort)(channel + 1)), (short)value);
		}

		public void ParseMonoMasterOn(int channel, int value)
		{
			// Reports mono index n as master channel n+1, so mono index 0 becomes channel 1.
			OnMasterOn (((ushort)(channel + 1)), (ushort)value);
		}

		public void ParseMonoMasterLevel(int channel, int value)
		{
			OnMasterLevel (((ushort)(channel + 1)), (short)value);
		}

		public void ChangeModulMasterOn(int channel, int value)
		{
			// Channel 1 is always stereo index 0. Channel 2 is Mono 0 on TF and stereo index 2
			// elsewhere. Any other channel sends nothing.
			if (_mixer.isTF ()) {
				if (channel == 1) {
					_mixer.TcpSend (string.Format ("set MIXER:Current/St/Fader/On 0 0 {0}\n", value));
				}
				if(channel == 2) {
					_mixer.TcpSend (string.Format ("set MIXER:Current/Mono/Fader/On 0 0 {0}\n", value));
				}
			} else {
				if (channel == 1) {
					_mixer.TcpSend (string.Format ("set MIXER:Current/St/Fader/On 0 0 {0}\n", value));
				}
				if(channel == 2) {
					_mixer.TcpSend (string.Format ("set MIXER:Current/St/Fader/On 2 0 {0}\n", value));
				}
			}
		}

		public void ChangeModulMasterLevel(int channel, int value)
		{
			if (_mixer.isTF()) {
				if (channel == 1) {
					_mixer.TcpSend (string.Format ("set MIXER:Current/St/Fader/Level 0 0 {0}\n", value));
				}
				if(channel == 2) {
					_mixer.TcpSend (string.Format ("set MIXER:Current/Mono/Fader/Level 0 0 {0}\n", value));
				}
			} else {
				if (channel == 1) {
					_mixer.TcpSend (string.Format ("set MIXER:Current/St/Fader/Level 0 0 {0}\n", value));
				}
				if(channel == 2) {
					_mixer.TcpSend (string.Format ("set MIXER:Current/St/Fader/Level 2 0 {0}\n", value));
				}
			}
		}
	}
}
