/*
 * Wraps one port of a Device2 as an IO signal plus hardware fields, given a one-based number and
 * an ID derived from the owner. SetConfiguration chooses whether writes to IO drive the digital
 * output. VersiportChange copies analog, digital-in and digital-out changes from the fields into
 * IO.
 */
using System;

namespace TalraTix
{
    public class VersiPort_
    {
        public readonly Device2 Owner;
        public IProcIXF Proc => Owner.Proc;
        public readonly string ID;
        /// <summary>
        /// One-based number from the zero-based index: IX 0 gives Num 1 and, for an owner with ID
        /// "X", the ID "XV1".
        /// </summary>
        public ushort Num => (ushort)(IX + 1);
        public readonly int IX;

        public Sig2A IO;
        public UShortField AnalogIn;
        public FieldBase<eVersiportConfiguration_> VersiportConfiguration;
        public BoolField DigitalIn;
        public BoolField DigitalOut;
        public BoolField DisablePullUpResistor;
        public ProDevice_ Pro;

        public VersiPort_(Device2 owner, int iX)
        {
            Owner = owner;
            IX = iX;
            ID = owner.ID + "V" + Num.ToString();
            IO = new Sig2A(this, ID, Proc);

            AnalogIn = new UShortField(this);
            VersiportConfiguration = new FieldBase<eVersiportConfiguration_>(this);
            DigitalIn = new BoolField(this);
            DigitalOut = new BoolField(this);
            DisablePullUpResistor = new BoolField(this);
        }
        /// <summary>
        /// Only a digital-output port on a local owner gets a bind that drives DigitalOut, with any
        /// nonzero IO value meaning on. Every other case clears the bind, so writes to IO reach no
        /// hardware. A non-local owner returns before the configuration field is set.
        /// </summary>
        public void SetConfiguration(eVersiportConfiguration_ e)
        {
            try
            {
                if (e == eVersiportConfiguration_.DigitalOutput && Owner.IsLocal)
                {
                    IO.SetValBind = (ISig2 s) =>
                    {
                        DigitalOut.Set(s.Val != 0);
                    };
                }
                else
                {
                    IO.SetValBind = null;
                }
                if (!Owner.IsLocal)
                    return;
                VersiportConfiguration.Set(e);
            }
            catch (Exception ex)
            {
                AM.Ex(ex, this + $"SetConfiguration {e.ToString()}");
            }
        }
        public override string ToString() => GetType().Name + "[" + ID + "]";
        /// <summary>
        /// Copies the changed field into IO; the three changes call SetVal with different argument
        /// forms. Pull-up and configuration events fall to the warning branch.
        /// </summary>
        public void VersiportChange(eVersiportEvent_ e)
        {
            try
            {
                if (Owner.Debug)
                    AM.Notice(this + "VersiportChange event " + e.ToString());
                switch (e)
                {
                    case eVersiportEvent_.AnalogInChange:
                        IO.SetVal(AnalogIn.Get(), null, true);
                        break;
                    case eVersiportEvent_.DigitalInChange:
                        IO.SetVal(DigitalIn.Get(), true);
                        break;

                    case eVersiportEvent_.DigitalOutChange:
                        IO.SetVal(DigitalOut.Get(), false);
                        break;
                    default:
                        AM.Warn(this + $"VersiportChange Unhandled event {e.ToString()}");
                        break;
                }
            }
            catch (Exception ex)
            {
                AM.Ex(ex, this + $"VersiportChange {e.ToString()}");
            }

        }
        /// <summary>
        /// Explicit uint values, with NotSet as zero.
        /// </summary>
        public enum eVersiportConfiguration_ : uint
        {
            NotSet = 0x00,
            DigitalInput = 0x01,
            DigitalOutput = 0x02,
            AnalogInput = 0x03
        }
        public enum eVersiportEvent_
        {
            NA,
            DigitalInChange,
            DisablePullUpResistorChange,
            DigitalOutChange,
            AnalogInChange,
            AnalogMinChangeChange,
            VersiportConfigurationChange
        }
    }
}
