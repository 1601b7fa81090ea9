/*
 * Models a VoIP device as named signals plus callbacks. The constructor creates six digital
 * feedback signals, a dial-string signal and three string feedback signals, each named after the
 * instance. Dialing and call-control operations are Action fields that outside code assigns.
 * IsStateActive combines four of the feedbacks, and CallStateChanged reaches listeners only when
 * OnCallStateChanged is called.
 */
using System;

namespace TalraTix
{
    /// <summary>
    /// Driver for the Crestron VoIP
    /// https://sdkcon78221.s3.amazonaws.com/SIMPLSHARPHELP/Content/Classes/CrestronDeviceTypes/Voip/Introduction.htm
    /// </summary>
    public class Voip_
    {
        readonly string ID;

        public readonly Sig2DI BusyFeedback;
        public readonly Sig2DI DialingFeedback;
        public readonly Sig2DI CallActiveFeedback;
        public readonly Sig2DI RingingFeedback;
        public readonly Sig2DI IncomingCallDetectedFeedback;
        public readonly Sig2DI ConnectedFeedback;

        public readonly Sig2S DialString;

        public readonly Sig2SI IncomingDisplayNameFeedback;
        public readonly Sig2SI MyURIFeedback;
        public readonly Sig2SI IncomingCallerInformationFeedback;

        /// <summary>
        /// allow for storage of a Crestron Simpl Pro User object when CreateUserObject is pressed
        /// </summary>
        public object ProEventObject;

        /// <summary>
        /// With an ID of "A" on a Voip_, this returns "Voip_[A]", and that string prefixes every
        /// signal name.
        /// </summary>
        public override string ToString() => GetType().Name + "[" + ID + "]";


        /// <summary>
        /// Returns true if in a state where the DialString will be blocked
        /// </summary>
        public bool IsStateActive => (DialingFeedback.IsOn() | CallActiveFeedback.IsOn() | RingingFeedback.IsOn() | IncomingCallDetectedFeedback.IsOn());

        #region Call State
        public event EventHandler CallStateChanged;
        public void OnCallStateChanged()
        {
            // Sends this as the sender with EventArgs.Empty, and does nothing when no handler is
            // attached.
            CallStateChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion
        /// <summary>
        /// The constructor leaves these null, so each stays unset until outside code assigns it.
        /// </summary>
        public System.Action Answer;
        public System.Action Backspace;
        public System.Action Clear;
        public System.Action Dial0;
        public System.Action Dial1;
        public System.Action Dial2;
        public System.Action Dial3;
        public System.Action Dial4;
        public System.Action Dial5;
        public System.Action Dial6;
        public System.Action Dial7;
        public System.Action Dial8;
        public System.Action Dial9;
        public System.Action DialAsterisk;
        public System.Action DialCurrentNumber;
        public System.Action DialPound;
        public System.Action DoNotDisturb;
        public System.Action Hangup;
        public System.Action Reject;

        /// <summary>
        /// ID must be assigned before any signal is created, because the names come from ToString,
        /// which reads ID. Setting it later would give names like "Voip_[].DialingFeedback".
        /// </summary>
        public Voip_(string id)
        {
            ID = id;

            DialingFeedback = new Sig2DI(this + ".DialingFeedback");
            BusyFeedback = new Sig2DI(this + ".BusyFeedback");
            CallActiveFeedback = new Sig2DI(this + ".CallActiveFeedback");
            RingingFeedback = new Sig2DI(this + ".RingingFeedback");
            IncomingCallDetectedFeedback = new Sig2DI(this + ".IncomingCallDetectedFeedback");
            ConnectedFeedback = new Sig2DI(this + ".ConnectedFeedback");

            DialString = new Sig2S(this + ".DialString");

            IncomingDisplayNameFeedback = new Sig2SI(this + ".IncomingDisplayNameFeedback");
            MyURIFeedback = new Sig2SI(this + ".MyURIFeedback");
            IncomingCallerInformationFeedback = new Sig2SI(this + ".IncomingCallerInformationFeedback");
        }
    }
}
