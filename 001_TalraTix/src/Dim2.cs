/*
 * Converts a 0..100 UI level to and from device levels through UI2Dev, and turns press and release
 * commands into timed ramps. Presses step one unit at once and then start a timer whose ticks call
 * Ramp until the target is reached or a release stops it. A release during the start delay counts
 * as a tap, which sets full on or off instead. Device feedback arrives through SetFromDevFB, and
 * ramp state is changed inside the sync wrapper.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace TalraTix
{
    public partial class Dim2 : Sig2A, IDim2
    {
        readonly AMSafeBase sync = new AMSafeBase("");
        public UI2Dev_ UI2Dev { get; private set; }

        public ISig2 UI { get; private set; }
        public bool SoftDimming;
        /// <summary>
        /// Ramp_start_ts is the first-tick delay while a press can still be a tap; Ramp_pace is the
        /// first-tick delay otherwise and the interval between all later ticks.
        /// </summary>
        public TimeSpan Ramp_start_ts = TimeSpan.FromMilliseconds(500), Ramp_pace = TimeSpan.FromMilliseconds(250);
        public Sig2A Sig_fb;
        bool lastUP;
        /// <summary>
        /// momentary is true from a delayed press until the first timer tick; lastUP is the current
        /// ramp direction and RampTo its clamped target.
        /// </summary>
        bool momentary;
        Timer Ramp_timer;
        int RampTo;
        /// <summary>
        /// Holds the UI2Dev ramp time read on the first ramp, so that a 2000 ms soft ramp does not
        /// replace it for later manual ramps.
        /// </summary>
        ushort manualRampMS;
        public Dim2(string id, UI2Dev_.CalcType_e calcType = UI2Dev_.CalcType_e.Log10) : this(null, true, id, 0, 0, null, null, calcType) { }
        public Dim2(IProcIX proc, bool isDimmable, string id = "Dim2", int ix = 0, uint num = 0, string name = null,
         object userObject = null, UI2Dev_.CalcType_e calcType = UI2Dev_.CalcType_e.Log10) : base(id, ix, num, name, userObject, proc)
        {
            UI2Dev = new UI2Dev_(calcType);
            IsDimmable = isDimmable;
            this.UI = new Sig2A(this, ID + ".UI", proc);
            // Writing UI converts the 0..100 level to a device value and sets this signal, which
            // is how every UI change reaches the device.
            UI.SetValBind = (ISig2 s) => { SetVal(UI2Dev.GetDev10((ushort)UI.Val), null, true); };
        }
        /// <summary>
        /// Stores device feedback and, unless a ramp is running, mirrors it to UI; during a ramp,
        /// UI.Val is the ramp position that GetRamp reads, so feedback must not move it.
        /// </summary>
        public void SetFromDevFB(int val)
        {
            Val = val;
            if (ramping)
                return;
            var uiv = UI2Dev.GetUI10(val);
            UI.SetVal(uiv, false);
        }
        public void BindEISC(SigIO io)
        {
            if (Sig_fb != null)
                throw new Exception("already bound");
            Sig_fb = new Sig2A(ID + FB_suffix);
            Sig_fb.SetSetValBind((int v) => { SetFromDevFB(v); });
            io.I.TryAdd(this);
            io.O.TryAdd(Sig_fb);
        }
        protected bool ramping => Ramp_timer != null;
        /// <summary>
        /// Timer callback. The first tick after a delayed press only clears momentary, restarts the
        /// UI2Dev ramp and steps one unit. Later ticks ask GetRamp for the next level and clamp an
        /// overshoot to the target: for example, ramping up to 100 with a next level of 103 sets
        /// exactly 100 and stops the timer.
        /// </summary>
        void Ramp(object a)
        {
            sync.DoCatch(() =>
            {
                try
                {
                    if (momentary)
                    {
                        momentary = false;
                        UI2Dev.StartRamp();
                        SetUI(UI.Val + (lastUP ? 1 : -1), false);
                        return;
                    }
                    var v = UI2Dev.GetRamp(lastUP, (ushort)UI.Val, false);
                    if (lastUP ? v >= RampTo : v <= RampTo)
                    {
                        SetUI(RampTo, false);
                        Ramp_stop();
                    }
                    else
                        SetUI(v, false);
                }
                catch (Exception es)
                {
                    AM.Ex(es, this + "Ramp()");
                }
            });
        }
        void Ramp_start(int rampTo, bool delayForMomentary, bool softRamp) => sync.DoCatch(new { rampTo, delayForMomentary, softRamp }, (o) => { _Ramp_start(o.rampTo, o.delayForMomentary, o.softRamp); });

        /// <summary>
        /// Stops any running ramp first. If the first one-unit step already reaches the target, no
        /// timer starts: for example, from 50 to 51 the level is set to 51 and the method returns.
        /// </summary>
        private void _Ramp_start(int rampTo, bool delayForMomentary, bool softRamp)
        {
            try
            {
                Ramp_stop();
                RampTo = rampTo.Clamp(0, 100);
                if (RampTo == UI.Val)
                {
                    SetUI(RampTo, false);
                    return;
                }
                manualRampMS = manualRampMS <= 0 ? UI2Dev.RampMS : manualRampMS;
                UI2Dev.RampMS = softRamp ? (ushort)2000 : manualRampMS;
                UI2Dev.StartRamp();
                lastUP = UI.Val < RampTo;
                if (lastUP)
                {
                    SetUI(UI.Val + 1, false);
                    if (UI.Val >= RampTo)
                        return;
                }
                else
                {
                    SetUI(UI.Val - 1, false);
                    if (UI.Val <= RampTo)
                        return;
                }
                momentary = delayForMomentary;
                // Exchange disposes any timer that is still installed. The first tick comes after
                // 500 ms for a possible tap, otherwise after 250 ms, and then every Ramp_Pace.
                Interlocked.Exchange(ref Ramp_timer,
                    new Timer(Ramp, null, delayForMomentary ? Ramp_start_ts : Ramp_pace, Ramp_pace))?.Dispose();
            }   
            catch (Exception es)
            {
                AM.Ex(es, this + "Ramp()");
            }
        }

        void Ramp_stop()
        {
            try
            {
                momentary = false;
                Interlocked.Exchange(ref Ramp_timer, null)?.Dispose();
            }
            catch (Exception es)
            {
                AM.Ex(es, this + "Ramp_stop()");
            }
        }

        /// <summary>
        /// Ignores a release in the opposite direction to the running ramp. A release while
        /// momentary is still set means the press ended before the first tick, so it sets full on
        /// (100) or off (0). Otherwise the level stays where the ramp stopped.
        /// </summary>
        void updn_release(bool up)
        {
            if (lastUP ^ up)
                return;
            var wasMomentary = momentary;//bylo to ramping, delej stop and momentary flash
            Ramp_stop();
            if (wasMomentary)
                CmdSetUI(up ? 100 : 0);
        }
        /// <summary>
        /// Nonzero val is a press that ramps toward 100; zero is a release.
        /// </summary>
        public void CmdUp(int val, bool delayForMomentary = true)
        {
            if (Debug)
                AM.Notice(this + $"CmdUp({val})");
            try
            {
                if (val == 0)//releasedTmp:
                    updn_release(true);
                else//pressed:
                    Ramp_start(100, delayForMomentary, false);
            }
            catch (Exception es)
            {
                AM.Ex(es, this + $"CmdUp {val}");
            }
        }

        /// <summary>
        /// With toMin, holding down ramps only to 1, so only a tap reaches 0.
        /// </summary>
        public void CmdDn(int val, bool delayForMomentary = true, bool toMin = true)
        {
            if (Debug)
                AM.Notice(this + $"CmdDn({val})");
            try
            {
                if (val == 0)//releasedTmp:
                    updn_release(false);
                else//pressed:
                    Ramp_start(toMin ? 1 : 0, delayForMomentary, false);
            }
            catch (Exception es)
            {
                AM.Ex(es, this + $"CmdDn {val}");
            }
        }
        /// <summary>
        /// Single-button dimming: a release always matches the current direction. A press between 1
        /// and 99 reverses the last direction, at 0 or below goes up, and at 100 or above goes down
        /// to 1. For example, at 40 after an up ramp it ramps down, and a quick tap then sets 0.
        /// </summary>
        public void CmdDim(int val)
        {
            if (Debug)
                AM.Notice(this + $"CmdDim({val})");
            try
            {
                if (val == 0)
                    updn_release(lastUP);
                else
                {
                    var uv = UI.Val;
                    var up = uv > 0 && uv < 100 ? !lastUP : uv <= 0;
                    Ramp_start(up ? 100 : 1, true, false);
                }
            }
            catch (Exception es)
            {
                AM.Ex(es, this + $"CmdDim {val}");
            }
        }

        /// <summary>
        /// With SoftDimming and a changed level, ramps without the tap delay using the 2000 ms soft
        /// ramp; otherwise sets the level at once and stops any ramp.
        /// </summary>
        public void CmdSetUI(int val)
        {
            RampTo = val = val.Clamp(0, 100);
            if (SoftDimming && UI.Val != val)
                Ramp_start(val, false, true);
            else
                SetUI(val, true);
        }
        /// <summary>
        /// Ramp ticks pass stopRamp false so their own timer keeps running; direct sets pass true.
        /// </summary>
        void SetUI(int val, bool stopRamp)
        {
            if (Debug)
                AM.Notice(this + $"SetUI({val})");
            try
            {
                if (stopRamp)
                    Ramp_stop();
                UI.SetVal(val.Clamp(0, 100), null, true, true);
            }
            catch (Exception es)
            {
                AM.Ex(es, this + "SetUI " + val);
            }
        }


        /// <summary>
        /// Up and Dn skip the tap delay, so momentary is never set and a release only stops the
        /// ramp.
        /// </summary>
        public void Up(bool press)
        {
            CmdUp(press ? 1 : 0, false);
        }
        public void Dn(bool press)
        {
            CmdDn(press ? 1 : 0, false);
        }
        public static void TEST()
        {

        }
    }
}
