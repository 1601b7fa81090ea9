/*
 * Decides a heating or cooling demand level from a mode, a setpoint and the latest temperature,
 * and publishes it in ODemand. Each setter stores its value and then calls CalcStates.
 * OSetSpaceSystemMode also swaps the CheckOff and CheckOn delegates, so one calculation serves
 * both heating and cooling. Each stage's threshold is its own buffer plus an offset that
 * SetOffsets stacks from the lower stages.
 */
namespace TalraTix {
    public class ClimaLogic_ {
        public const int
            MODE_OFF = 5,
            MODE_AUTO = 4,
            MODE_HEAT = 1,
            MODE_COOL = 3;

        public string ID = "";
        public Observable4<int> OSpaceSystemModeF = new();
        public readonly Observable4<int> ODemand = new();
        public Observable4<int> OSetPointC10 = new();
        public int LastTempC10 { get; private set; }



        #region Stages
        public readonly Stage_[] Stages;
        public Stage_ Floor => Stages[0];
        public Stage_ Stage1 => Stages[1];
        public class Stage_ {
            /// <summary>
            /// dTemp is the temperature minus the setpoint, so heating starts only below minus the
            /// buffer and offset: with buffer 5 and offset 10, below -15.
            /// </summary>
            public bool HeatOn(int dTemp) => dTemp < (-BufferC10 - OffsetHeatC10);
            public bool CoolOn(int dTemp) => dTemp > (BufferC10 + OffsetCoolC10);
            public int BufferC10 = 5;
            internal int OffsetHeatC10;
            internal int OffsetCoolC10;
        }
        public ClimaLogic_(bool floorHeat = false, int stages = 1) {
            // Index 0 is the floor stage and stays null without floor heat; there are always at
            // least two entries, so Stage1 exists.
            Stages = new Stage_[Math.Max(2, stages + 1)];
            if (floorHeat) Stages[0] = new Stage_();
            for (var i = 1; i < Stages.Length; i++) Stages[i] = new();
            SetOffsets();
        }
        /// <summary>
        /// Must be called again after any BufferC10 change, because the offsets are derived from
        /// the buffers. With a floor and all buffers 5, Stage1 gets heat offset 10, and Stage2 gets
        /// heat offset 20 and cool offset 10.
        /// </summary>
        public void SetOffsets() {
            Stage1.OffsetCoolC10 = 0;
            if (Floor == null) Stage1.OffsetHeatC10 = 0;
            else {
                Floor.OffsetHeatC10 = 0;
                Stage1.OffsetHeatC10 = Floor.BufferC10 * 2;
            }
            var prv = Stages[1];
            for (var i = 2; i < Stages.Length; i++) {
                var cur = Stages[i];
                cur.OffsetCoolC10 = prv.OffsetCoolC10 + prv.BufferC10 * 2;
                cur.OffsetHeatC10 = prv.OffsetHeatC10 + prv.BufferC10 * 2;
                prv = cur;
            }
        }
        #endregion

        protected readonly AMSafeBase Sync = new("");
        private Func<int, bool> CheckOff = _ => true;
        private Func<Stage_, int, bool> CheckOn = (s, _) => false;

        public ClimaUI_.SpaceSystemMode_e OSpaceSystemMode => (ClimaUI_.SpaceSystemMode_e)OSpaceSystemModeF.Val;

        /// <summary>
        /// A value of 0 counts as unset, so a temperature or setpoint of exactly 0 keeps demand at
        /// 0.
        /// </summary>
        public bool NotInit => OSpaceSystemModeF.Val == 0 || LastTempC10 == 0 || OSetPointC10.Val == 0;
        public void CalcStates() {
            Sync.DoCatch(() => {
                try {
                    var dt = LastTempC10 - OSetPointC10.Val;
                    if (!(OSpaceSystemModeF.Val == 3 || OSpaceSystemModeF.Val == 1) || CheckOff(dt) || NotInit) {
                        ODemand.SetValIfDif(0);
                        return;
                    }
                    var ix = Floor != null && OSpaceSystemModeF.Val == 1 ? 0 : 1;
                    // The highest stage is checked first, so the strongest matching stage wins and
                    // demand is its index plus 1. If no stage matches and CheckOff is false,
                    // demand keeps its previous value: heating with buffer 5 and no floor, dt -3
                    // leaves it, dt -6 gives 2 and dt 5 gives 0.
                    for (var i = Stages.Length - 1; i >= ix; i--) {
                        if (CheckOn(Stages[i], dt)) {
                            ODemand.SetValIfDif(i + 1);
                            return;
                        }
                    }
                } catch (Exception ex) { AM.Ex(ex, this + ".CalcStates()"); }
            });
        }

        public void OSetSpaceSystemMode(int mode) {
            OSpaceSystemModeF.SetVal(mode);
            switch (mode) {
                case MODE_HEAT:
                    CheckOff = dt => dt >= Stage1.BufferC10;
                    CheckOn = (st, dt) => st.HeatOn(dt);
                    break;
                case MODE_COOL:
                    CheckOff = dt => dt <= -Stage1.BufferC10;
                    CheckOn = (st, dt) => st.CoolOn(dt);
                    break;
                case MODE_OFF:
                    CheckOff = _ => true;
                    CheckOn = (s, _) => false;

                    break;
                // Any other mode, MODE_AUTO included, throws here after the mode value has already
                // been stored.
                default: throw new NotImplementedException("OSetSpaceSystemMode " + mode);
            }
            CalcStates();
        }
        public void OSetSetpoint(int spC10) {
            OSetPointC10.SetVal(spC10);
            CalcStates();
        }
        public void OSetCurTemp(int tempC10) {
            AM.Notice(this + "OSetCurTemp " + tempC10);
            LastTempC10 = tempC10;
            // The temperature is stored even while the mode is off, so it is current when a mode
            // is set later.
            if (OSpaceSystemModeF.Val != MODE_OFF) CalcStates();
        }
        public override string ToString() => GetType().Name + $"[{ID}]";
    }

}
