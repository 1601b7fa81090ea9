/*
 * Reads and switches a mixer's mute groups and reports their state through OnMutegroup. Initialize
 * attaches the object to a mixer by ID and registers it under key 1, so a mixer holds at most one
 * mute group module. Poll and ChangeModulMutegroup use that mixer and so must come after
 * Initialize. DM models use the MuteGrpCtrl path and other models use MuteMaster.
 */
using System;
using System.Collections.Generic;
using Crestron.SimplSharp;
using BraveLix.Main;
using BraveLix.Types;

namespace BraveLix.Modules
{
    public class MuteGroup : Module
    {
        public DelegateDoubleUshort OnMutegroup { get; set; }
        public DelegateUshortShort OnMutegroupLevel { get; set; }

		internal static int ChannelsPerBlock
		{
            get { return 8; }
        }

        internal void addModule()
        {
            if (_mixer.DictModuleMutegroup.ContainsKey(1))
            {
                OnMsg((SimplSharpString)"Error: MuteGroup Modul with this Channel Range already exists.");
                return;
            }

            _mixer.DictModuleMutegroup.TryAdd(1, this);
        }

        public void Initialize(int id)
        {
            Broker _broker = new Broker();
            if (_broker.GetMixer(id) != null)
            {
                _mixer = (Mixer)_broker.GetMixer(id);
                OnInitComplete(1);
                addModule();
                return;
            }
            OnMsg((SimplSharpString)"Error: Mixer ID didn't exist");
        }

        public void Poll()
        {
            // Queries every group; for example, with MaxNumberOfMuteGroup 8 the indices sent are 0
            // to 7.
            for (int i = 1; i <= _mixer.MaxNumberOfMuteGroup; i++)
            {
                if (_mixer.isDM())
                {
                    _mixer.TcpSend($"get MIXER:Current/MuteGrpCtrl/On {i - 1} 0\n");
                }
                else
                {
                    _mixer.TcpSend($"get MIXER:Current/MuteMaster/On {i - 1} 0\n");
                }
            }
        }
        public void ParseMutegroup(int channel, int value)
		{
            // Turns the zero-based group index from a reply into a 1-based number, so index 2 is
            // reported as group 3.
            OnMutegroup((ushort)(channel + 1), (ushort)value);
		}

        public void ChangeModulMutegroup(int group, int value)
        {
            // Groups above MaxNumberOfMuteGroup are dropped without a message; group 1 is sent as
            // index 0.
            if(group <= _mixer.MaxNumberOfMuteGroup)
            {
                if (_mixer.isDM())
                {
                    _mixer.TcpSend($"set MIXER:Current/MuteGrpCtrl/On {group - 1} 0 {value}\n");
                }
                else
                {
                    _mixer.TcpSend($"set MIXER:Current/MuteMaster/On {group - 1} 0 {value}\n");
                }
            }   
        }
    }
}
