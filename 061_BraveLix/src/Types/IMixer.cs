/*
 * Contract through which the broker and the modules drive a mixer. It covers messaging, polling,
 * debug and connection control, plus the model name and the channel, bus, group and scene counts.
 */
using System.Collections.Concurrent;
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.CrestronSockets;

namespace BraveLix.Types
{
	public interface IMixer
	{
		void SendMsg(SimplSharpString msg);
		void Poll();
		void Debug(bool b);
		void Connect();
		void Disconnect();
		int MixerTyp { get; }
		int MaxNumberOfMonoInput { get; }
		int MaxNumberOfStereoInput { get; }
		int MaxNumberOfMixBus { get; }
		int MaxNumberOfMatrixBus { get; }
		int MaxNumberOfDca { get; }
		int MaxNumberOfMuteGroup { get; }
		int MaxNumberOfScene { get; }
		string ModelName { get; }
	}
}
