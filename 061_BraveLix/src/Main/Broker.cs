/*
 * Keeps a registry of mixer objects keyed by an ID from 1 to 9 and forwards per-ID commands to
 * them. Initialize builds the mixer for a type code and hands it the port, address and this
 * broker. Poll, Connect, Disconnect and the debug switches look the ID up and forward the call,
 * ignoring IDs that are out of range or not registered. The registry is static, so every Broker
 * object reads and writes the same mixers, not only Instance; the modules use this when they
 * create their own Broker to fetch a mixer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Crestron.SimplSharp;
using BraveLix.Types;

namespace BraveLix.Main
{
	public sealed class Broker				/* Singelton */
	{
		private bool debug = false;

		/// <summary>
		/// Static and concurrent, so it is shared by all Broker objects; TryAdd keeps the first
		/// mixer stored under an ID and never replaces it.
		/// </summary>
		private static ConcurrentDictionary<int, IMixer> _dictMixer = new ConcurrentDictionary<int, IMixer>();

		public DelegateUshort OnInitComplete { get; set; }
        public DelegateUshort OnConnectionState { get; set; }
        public DelegateString OnMsg { get; set; }
        public DelegateString OnProtokollVersion { get; set; }
        public DelegateString OnFirmwareVersion { get; set; }
        public DelegateString OnParamSetVersion { get; set; }
        public DelegateString OnModelName { get; set; }

        public static Broker Instance  /* Singelton */
        {
			get { return Nested.instance; }
		}

        private class Nested  /* Singelton */
        {
			/// <summary>
			/// The explicit static constructor delays creating the instance until Nested is first
			/// accessed.
			/// </summary>
			static Nested() { }
			internal static readonly Broker instance = new Broker();
		}

        /// <summary>
        /// Maps type codes 1 to 12 to a concrete mixer class, for example typ 7 to MixerTF3, then
        /// initializes whatever mixer is stored under the ID with the port, address and this
        /// broker.
        /// </summary>
        private void AddMixer(int id, int typ, int port, string address)
        {
            switch (typ)
            {
                case 1:
                    _dictMixer.TryAdd(id, new MixerCL1());
                    break;
                case 2:
                    _dictMixer.TryAdd(id, new MixerCL3());
                    break;
                case 3:
                    _dictMixer.TryAdd(id, new MixerCL5());
                    break;
                case 4:
                    _dictMixer.TryAdd(id, new MixerQL1());
                    break;
                case 5:
                    _dictMixer.TryAdd(id, new MixerQL5());
                    break;
                case 6:
                    _dictMixer.TryAdd(id, new MixerTF1());
                    break;
                case 7:
                    _dictMixer.TryAdd(id, new MixerTF3());
                    break;
                case 8:
                    _dictMixer.TryAdd(id, new MixerTF5());
                    break;
                case 9:
                    _dictMixer.TryAdd(id, new MixerTFRack());
                    break;
                case 10:
                    _dictMixer.TryAdd(id, new MixerDM7());
                    break;
                case 11:
                    _dictMixer.TryAdd(id, new MixerDM7C());
                    break;
                case 12:
                    _dictMixer.TryAdd(id, new MixerDM3());
                    break;
            }
            ((Mixer)(GetMixer(id))).Initialize(id, port, address, this);
        }

        private Boolean isValidId(int id)
        {
            // Accepts 1 to 9 inclusive; for example 0 and 10 are rejected.
            return !(id < 1 || id > 9);
        }

        private bool isValidMixer(int id)
        {
            return isValidId(id) && _dictMixer.ContainsKey(id);
        }
        public void Initialize(int id, int typ, int port, string address)
        {
            // Only the empty string is checked here, and it is reported as an
            // ArgumentNullException.
            if (address == "")
            {
                throw new ArgumentNullException("address");
            }

            // IDs outside 1 to 9 are dropped without any message.
            if (isValidId(id))
            {
                if (_dictMixer.ContainsKey(id))
                {
                    OnMsg((SimplSharpString)"Error: Double Mixer ID!");
                    return;
                }

                AddMixer(id, typ, port, address);
                OnMsg((SimplSharpString)string.Format("Added Mixer ID {0} with Typ {1}, Address {2}", id, typ, address));
            }
        }
        public void Poll(int id)
        {
            if (isValidMixer(id))
            {
                GetMixer(id).Poll();
            }
        }

        public void SetDebugOn(int id)
        {
            if (isValidMixer(id))
            {
                // The debug flag belongs to the broker as a whole, while Debug is sent only to the
                // mixer with this ID.
                debug = true;
                GetMixer(id).Debug(true);
            }
        }
        public void SetDebugOff(int id)
        {
            if (isValidMixer(id))
            {
                debug = false;
                GetMixer(id).Debug(false);
            }
        }

        public void Connect(int id)
        {
            if (isValidMixer(id))
            {
                GetMixer(id).Connect();
            }
        }

        public void Disconnect(int id)
        {
            if (isValidMixer(id))
            {
                GetMixer(id).Disconnect();
            }
        }

        public IMixer GetMixer(int id)
        {
            // Unlike the other entry points this skips the 1 to 9 range check; any unregistered ID
            // yields null.
            if (!_dictMixer.ContainsKey(id))
            {
                return null;
            }

            return (_dictMixer[id]);
        }
    }
}
