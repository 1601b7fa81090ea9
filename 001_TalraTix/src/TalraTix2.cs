/*
 * Holds small helpers: a debug level that follows a master, a boolean wrapper backed by a
 * delegate, and a volume converter that holds back device values until a pacing time has passed.
 */
using System;

namespace TalraTix {
	public class Debug4_:Sig2DI {
		IDebug4 _master;
		public Debug4_(string id, IDebug4 master=null):base(id,0,0) {
			Master=master;
			Debug=true;
		}

		public IDebug4 Master {
			get => _master;
			set {
				// Unhooks from the old master before hooking the new one, so only one handler
				// stays attached.
				if(_master!=null) _master.Debug4.SigChanged-=MasterDebugChanged;
				_master=value;
				if(_master!=null) _master.Debug4.SigChanged+=MasterDebugChanged;
			}
		}

		public int MaxDebug => Math.Max(Val,_master?.Debug4.MaxDebug??0);

		void MasterDebugChanged(object sender, EventArgs e) {
			// Copies the master's combined level, which already includes its own master chain.
			if(sender==_master) SetVal(_master.Debug4.MaxDebug,null);
		}
	}
	public class Debug_ {
		public Func<bool> GetDebug;
		/// <summary>
		/// A missing delegate counts as false.
		/// </summary>
		public bool Value => GetDebug?.Invoke()??false;

		public Debug_(Func<bool> getDebug=null) {
			GetDebug=getDebug;
		}
		public static implicit operator bool(Debug_ d) => d.Value;
		public static implicit operator Debug_(bool d) => new Debug_(()=>d);
		public static implicit operator Debug_(Func<bool> d) => new Debug_(d);
	}

	public class DenonVol_cl {
		public DateTime NextPace;
		public int PaceMS;
		public readonly Vol2 Vol;
		public DenonVol_cl() {
			const string xTag="DenonVol_cl";
			try {
				Vol=new Vol2(xTag,UI2Dev_.CalcType_e.InvLog10);
				PaceMS=300;
				NextPace=AM.Now.AddMilliseconds(PaceMS);
			} catch(Exception ex) {AM.Ex(ex,xTag); }
		}
		public virtual void Init(ushort maxUI,ushort maxPrc100) {
			Vol.UI2Dev.MaxUI=maxUI;
			Vol.UI2Dev.Max100=maxPrc100;
		}
		public short GetTX(ushort ui) {
			// Measures the gap to NextPace in 10 ms units, so being 50 ms early gives -5, which is
			// returned instead of a device value.
			double ms=(AM.Now-NextPace).TotalMilliseconds/10d;
			if(ms<=-1) return (short)ms;
			return (short)Vol.UI2Dev.GetDev10(ui);
		}
		public ushort GetRX(ushort dev) {
			return Vol.UI2Dev.GetUI10(dev);
		}
	}
}
