namespace TalraTix
{
    /// <summary>Base device class with an ID and a name.  Compatible with DeviceExtensions.js so you can dynamically name these
    /// devices in the control system and Crestron JS will be able to resolve them into references</summary>
    public interface IDevice : ICmdItem
    {
        /// <summary>Device ID.  Crestron JS will resolve references through this ID</summary>
        string ID { get; }

        ///<summary>Human readable short name e.g KeypadBedroom</summary>
        string Name { get; }

        ///<summary> Indicates whether the device is online or not</summary>
        Observable<bool> IsOnline { get; }
    }

    /// <summary>Base device class with an ID and a name.  Compatible with DeviceExtensions.js so you can dynamically name these
    /// devices in the control system and Crestron JS will be able to resolve them into references</summary>
    public class Device_ : IDevice
    {
        protected int _debug;
        public virtual int Debug
        {
            get => _debug;
            // The chained assignment stores the level and copies the same value to IsOnline.
            set => IsOnline.Debug = _debug = value;
        }

        /// <summary>Device ID.  Crestron JS will resolve references through this ID</summary>
        public string ID { get; private set; }

        /// <summary>Human readable short name e.g KeypadBedroom</summary>
        public string Name { get; private set; }

        /// <summary> Indicates whether the device is online or not</summary>
        public Observable<bool> IsOnline { get; private set; }

        public Device_(string iD, string name, object userObject = null)
        {
            ID = iD;
            Name = name;
            // Named "<name>_IsOnline" so it can be told apart from other observables of the same
            // device.
            IsOnline = new Observable<bool>(name + "_IsOnline", this);
            UserObject = userObject;
        }

        public object UserObject { get; set; }

        public System.Func<object, string, int> DoCmd { get => throw new System.NotImplementedException(); set => throw new System.NotImplementedException(); }
    }

    /// <summary>
    /// Base device class with an ID and a name.  Compatible with DeviceExtensions.js so you can dynamically name these
    /// devices in the control system and Crestron JS will be able to resolve them into references
    /// </summary>
    public class SigDevice : ISigDevice
    {
        /// <summary>
        /// Device ID.  Crestron JS will resolve references through this ID
        /// </summary>
        public string ID { get; private set; }

        /// <summary>
        /// Human readable short name e.g KeypadBedroom
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Indicates whether the device is online or not
        /// </summary>
        public Observable<bool> IsOnline { get; private set; }

        public ISigTrilist Inputs { get; private set; }
        public ISigTrilist Outputs { get; private set; }
        public object UserObject { get; set; }

        protected int _debug;
        public virtual int Debug
        {
            get => _debug;
            set => IsOnline.Debug = _debug = value;
        }

        /// <summary>
        /// Same ID, name and online pattern as Device_, plus an input and an output trilist.
        /// </summary>
        public SigDevice(string id, string name, object userObject = null)
        {
            ID = id;
            Name = name;
            UserObject = userObject;
            // Built from Name after it is assigned, so the observable gets the "<name>_IsOnline"
            // name.
            IsOnline = new Observable<bool>(Name + "_IsOnline", this);
            // Both trilists start as empty sorted dictionaries, so any signal numbers can be added
            // later. The flag marks which list is the input side.
            Inputs = new SigTrilist(Name + "_Inputs", true, this);
            Outputs = new SigTrilist(Name + "_Outputs", false, this);
        }

        public System.Func<object, string, int> DoCmd { get => throw new System.NotImplementedException(); set => throw new System.NotImplementedException(); }
    }
}
