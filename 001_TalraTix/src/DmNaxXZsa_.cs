/*
 * Models a multi-zone audio device whose sources share one numbering: inputs take route values 1
 * to the input count, players follow, and the next value stands for an AES67 stream from another
 * device. The constructor builds a pool of TX_ objects and hands them out in order to inputs, then
 * players, then zones. A zone routes by writing a number to its Routing signal, and each routing
 * change is pushed to its SubZones and to the zones that took it as MasterZone. Cross-device
 * routes subscribe the zone's RX_ to the remote TX_, whose subscribe and unsubscribe actions start
 * and stop the stream.
 */
using System;
using System.Text.Json.Nodes;
using System.Collections.Generic;
using System.Threading.Tasks;

using Crestron.SimplSharpPro;
using Crestron.SimplSharpProInternal;
using Crestron.SimplSharp.Reflection;

namespace TalraTix {
	public class DmNaxXZsa_ : Device2 {
		/// <summary>
		/// Route target for a stream arriving from another device; the constructor gives it the
		/// device's ROUTE_AES67Stream as RoutingNum.
		/// </summary>
		public class AES67Stream_ : IRoutable {
			public AES67Stream_(DmNaxXZsa_ parent, ushort routingNum) {
				Parent = parent;
				RoutingNum = routingNum;
			}

			public DmNaxXZsa_ Parent { get; private set; }
			public ushort RoutingNum { get; private set; }
			//TX, Beats AES67Stream Out, _is_ the Source
			public TX_ TX => null;
		}

		/// <summary>
		/// A physical input whose RoutingNum is IX + 1, so IX 0 is route value 1 and gets the ID
		/// parent ID + "I1".
		/// </summary>
		public class Input_ : IRoutable {
			public readonly string ID;
			public readonly int IX;
			public readonly Sig2SFBI Source_Name;
			public readonly Sig2D SignalFB;

			public DmNaxXZsa_ Parent { get; private set; }
			public ushort RoutingNum => (ushort)(IX + 1);

			public TX_ TX { get; private set; }

			public Input_(DmNaxXZsa_ parent, int iX, TX_ tX) {
				Parent = parent;
				IX = iX;
				TX = tX;

				ID = parent.ID + "I" + RoutingNum;
				Source_Name = new Sig2SFBI(ID + "_Source_Name");
				SignalFB = new Sig2D(ID + "_SignalFB");
			}
		}

		public class Zone_ {
			public readonly AMSubscribe<Zone_, Zone_> SubscribedZones;
			public Zone_ MasterZone;
			public readonly DmNaxXZsa_ Parent;
			//Used by Client DSP Automap 
			public object ProZone;
			public readonly int IX;
			public readonly string ID;
			public EventIds_ EventIDs;
			public readonly TX_ TX;
			public readonly Player_ Player;
			public readonly RX_ RX;
			public readonly Vol2 Volume;
			public readonly Vol2 LineVolume;
			public readonly UI2Dev_ UI = new UI2Dev_(UI2Dev_.CalcType_e.Log10);
			public readonly Sig2DI MuteOnFB;
			public Action MuteOn, MuteOff;
			/// <summary>
			/// Route value of this zone's own player: with 8 inputs, zone IX 2 gives 8 + 2 + 1 =
			/// 11, the same number as Players[2].RoutingNum.
			/// </summary>
			public int ROUTE_PLAYER => Parent.Inputs.Length + IX + 1;
			public int ROUTE_AES67Stream => Parent.ROUTE_AES67Stream;
			public readonly Sig2SFBI Zone_Name;
			public readonly Sig2SFBI Casting_Name;
			public readonly Sig2AFBI Routing;
			public readonly Sig2DFBI AirPlayEnabled;
			public readonly Sig2DFBI SpotifyConnectEnabled;
			public readonly Sig2DI CastingIsActive_fb;
			public readonly Sig2DI ZoneContainedInBusFeedback;
			public readonly Sig2AFBI OutputBus;
			public readonly Sig2AFBI OutputBusVolumeOffset;
			public bool RestoreRouteAfterCasting = true;
			public bool DoRestoreRouteAfterCasting;
			public DateTime IgnoreCasting = DateTime.MinValue;

			public ushort Number => (ushort)(IX + 1);
			/// <summary>
			/// True only when the constructor received a zone TX, which happens when the device was
			/// built with hasZoneTX.
			/// </summary>
			public bool IsPartyZone => TX != null;
			public uint Key => (uint)(IX + 1);
			public bool IsRoutingAES => Routing.FB.Val == ROUTE_AES67Stream;
			public IRoutable LastRouting { get; private set; }

			public object UserObject;


			/// <summary>
			/// Compares the output bus feedback with MasterBus; with the default MasterBus of 0
			/// this is true while the bus feedback is 0.
			/// </summary>
			public bool IsMasterBus => OutputBus.FB.Val == MasterBus;
			public int MasterBus = 0; //Määrittää minne tämä zone on yhdistetty
			/// <summary>
			/// Zones that follow this zone's output bus; setOutputBus passes each new bus on to
			/// every one of them.
			/// </summary>
			public Zone_[] BusSlaves;

			public Zone_(DmNaxXZsa_ parent, int ix, TX_ tx, Player_ player) {
				Parent = parent;
				IX = ix;
				ID = parent.ID + "Z" + Key;
				RX = new RX_(parent, ix);
				TX = tx;
				Player = player;

				Routing = new Sig2AFBI(ID + ".Routing");
				Volume = new Vol2(ID + ".Volume", UI2Dev_.CalcType_e.Normal);
				MuteOnFB = new Sig2DI(ID + "_MuteOn_fb");
				Zone_Name = new Sig2SFBI(ID + ".Zone_Name");
				// For NaxBtio1G_ parents construction stops here, so the casting, AirPlay,
				// Spotify, line volume and bus signals and SubscribedZones stay null on such
				// zones.
				if (parent is NaxBtio1G_) return;
				CastingIsActive_fb = new Sig2DI(ID + ".CastingIsActive_fb");
				AirPlayEnabled = new Sig2DFBI(ID + ".AirPlayEnabled");
				SpotifyConnectEnabled = new Sig2DFBI(ID + ".SpotifyConnectEnabled");
				// Line volume exists only on the first four zones of a DmNax8Zsa_.
				if (ix < 4 && Parent is DmNax8Zsa_) LineVolume = new Vol2(ID + ".LineVolume", UI2Dev_.CalcType_e.Normal);
				Casting_Name = new Sig2SFBI(ID + ".Casting_Name");
				OutputBus = new Sig2AFBI(ID + ".OutputBus");
				OutputBusVolumeOffset = new Sig2AFBI(ID + ".OutputBusVolumeOffset");
				ZoneContainedInBusFeedback = new Sig2DI(ID + ".ZoneContainedInBusFeedback");

				// Subscribing a zone here sets that zone's MasterZone to this zone; the last
				// delegate gives a zone's own subscription list.
				SubscribedZones = new AMSubscribe<Zone_, Zone_>(
					ID + ".SubscribedZones", this,
					(z) => z.MasterZone,
					(tp, zn) => { tp.MasterZone = zn; },
					(z) => z.SubscribedZones
				);
				// Any change of routing feedback is forwarded to SubZones and subscribed zones.
				Routing.FB.Subscribe((_) => SetAllSubscribedZonesRouting(), false);
				SubscribedZones.SubscribedAction = SetSubscribedZoneRouting;
			}

			public void SetOutputBus(int bus) {
				Parent.Sync.DoCatch(
					new { bus },
					(o) => { setOutputBus(o.bus); }
				);
			}
			/// <summary>
			/// Bus 0 is replaced by MasterBus when one is set, e.g. MasterBus 3 turns
			/// SetOutputBus(0) into bus 3. Value and feedback are both written, each slave is sent
			/// the same bus, and when the zone returns to its master bus the routing read before
			/// the change is applied again.
			/// </summary>
			private void setOutputBus(int bus) {
				var oldRouting = Routing.FB.Val;
				if (bus == 0 && MasterBus != 0) {
					AM.Warn($"{this} SetOutputBus 0, switching to MasterBus {MasterBus}");
					bus = MasterBus;
				}
				OutputBus.SetVal(bus);
				OutputBus.FB.SetValIfDiff(bus);
				if (BusSlaves != null) {
					foreach (var zn in BusSlaves) {
						zn.SetOutputBus(bus);
					}
					if (bus == MasterBus) {
						setRouting(oldRouting);
					}
				}
			}

			public void SetMute(bool val) {
				Parent.Sync.DoCatch(
					new { val },
					(o) => { setMute(o.val); }
				);
			}
			/// <summary>
			/// MuteOn and MuteOff are assigned in Bind, so Bind has to run before a mute is set.
			/// </summary>
			private void setMute(bool val) {
				MuteOnFB.SetVal(val);
				if (val) MuteOn();
				else MuteOff();
			}

			/// <summary>
			/// Adds the zone's signals to io and replaces MuteOn and MuteOff with actions that
			/// pulse newly created _MuteOn and _MuteOff input signals. The early return keeps
			/// NaxBtio1G_ zones from adding signals their constructor never created.
			/// </summary>
			public void Bind(SigIO io) {
				RX.Bind(io);
				io.TryAdd(Routing);
				Volume.BindEISC(io);
				io.O.TryAdd(MuteOnFB);
				Sig2D mon = new Sig2D(ID + "_MuteOn");
				MuteOn = () => mon.DoOS(1);
				io.I.TryAdd(mon);
				Sig2D moff = new Sig2D(ID + "_MuteOff");
				MuteOff = () => moff.DoOS(1);
				io.I.TryAdd(moff);
				io.TryAdd(Zone_Name);
				if (Parent is NaxBtio1G_) return;
				io.O.TryAdd(CastingIsActive_fb);
				io.TryAdd(AirPlayEnabled);
				io.TryAdd(SpotifyConnectEnabled);
				LineVolume?.BindEISC(io);
				io.TryAdd(Casting_Name);
				io.TryAdd(OutputBus);
				io.O.TryAdd(ZoneContainedInBusFeedback);
			}

			/// <summary>
			/// Writes through the volume's UI side; lineVol selects LineVolume, which exists only
			/// on some zones.
			/// </summary>
			public void SetVol(int val, bool lineVol = false) {
				Parent.Sync.DoCatch(
					new { val, lineVol },
					(o) => {
						((o.lineVol ? LineVolume : Volume).UI as ISig2Base).SetVal(o.val);
					}
				);
			}

			[Obsolete]
			public void SetRouting(int val, bool callSetValBind = true, bool callOnSigChanged = true) {
				setRouting(val, callSetValBind, callOnSigChanged);
			}
			/// <summary>
			/// Queues _setRouting through Parent.Sync.DoCatch with its arguments packed in an
			/// anonymous object.
			/// </summary>
			private void setRouting(int val, bool callSetValBind = true, bool callOnSigChanged = true) {
				Parent.Sync.DoCatch(
					new { val, callSetValBind, callOnSigChanged },
					(o) => { _setRouting(o.val, o.callSetValBind, o.callOnSigChanged); }
				);
			}

			/// <summary>
			/// A bound write opens a two-second window in which SetCastingIsActive_fb stores
			/// casting changes without change handling. Route 0 pauses the player. Feedback is set
			/// first without notifications, then the routing value, after which volumes are
			/// refreshed and the route is pushed to subscribed zones.
			/// </summary>
			private void _setRouting(int val, bool callSetValBind = true, bool callOnSigChanged = true) {
				if (callSetValBind) IgnoreCasting = AM.Now.AddSeconds(2);
				if (val == 0) {
					Player?.Pause();
				}
				Routing.FB.SetVal(val, false, false);
				((ISig2)Routing).SetVal(val, callSetValBind, callOnSigChanged);
				Volume.Refresh();
				LineVolume?.Refresh();
				SetAllSubscribedZonesRouting();
			}

			public void SetRouting(IRoutable src, Zone_ zone)
				=> SetRouting(src, true, true, zone);

			/// <summary>
			/// LastRouting keeps src for the AES case so SetSubscribedZoneRouting can hand the same
			/// remote source to subscribers. The zone leaves its MasterZone unless that master is
			/// the caller passed as zone. Sources on this device drop any remote RX subscription
			/// and route to their RoutingNum, or 0 for null; sources on another device subscribe
			/// this zone's RX to their TX and route to ROUTE_AES67Stream.
			/// </summary>
			public void SetRouting(IRoutable src, bool callSetValBind = true, bool callOnSigChanged = true, Zone_ zone = null) {
				// Player is null when the device has no players, and StopCasting is then skipped.
				Player?.StopCasting();
				LastRouting = src;

				//Unsubscribe old
				if (zone == null || zone != MasterZone) MasterZone?.SubscribedZones.UnSubscribe(this);


				if (src == null || src.Parent == Parent) {
					//We're connecting to source in the same device

					//Audio subscriptions
					RX.SubscribedTX?.SubscribedRXs.UnSubscribe(RX);

					//Route
					setRouting(src == null ? 0 : src.RoutingNum, callSetValBind, callOnSigChanged);
				} else {
					//We're connecting to AES source on another Device
					//Audio subscriptions
					src.TX.SubscribedRXs.Subscribe(RX);

					//Route
					setRouting(ROUTE_AES67Stream, callSetValBind, callOnSigChanged);
				}

			}
			public void SetRouting(Zone_ zn, bool callSetValBind = true, bool callOnSigChanged = true) => _SetRoutingZone(zn, callSetValBind, callOnSigChanged);
			/// <summary>
			/// Makes this zone a subscriber of zn: it first drops its own subscribers and leaves
			/// its current master, then joins zn's SubscribedZones, whose SubscribedAction copies
			/// zn's route here. A null zn only detaches, and any exception routes the zone to 0.
			/// </summary>
			private void _SetRoutingZone(Zone_ zn, bool callSetValBind = true, bool callOnSigChanged = true) {
				try {
					Player?.StopCasting(); //Check that playback wont continue

					//Unsubscribe old
					SubscribedZones?.UnSubscribeAll();
					MasterZone?.SubscribedZones.UnSubscribe(this);

					//Step 2. If the source has its own output, we subscribe to that
					if (zn != null) zn.SubscribedZones.Subscribe(this);
				} catch (Exception ex) {
					AM.Ex(ex, this + $".SetRouting({zn})");
					setRouting(0);
				}
			}

			/// <summary>
			/// Detaches from any zone group, drops the remote stream subscription and routes to 0.
			/// </summary>
			public void ZoneOff() {
				_SetRoutingZone(null);
				RX.SubscribedTX?.SubscribedRXs.UnSubscribe(RX);
				setRouting(0);
			}

			/// <summary>
			/// SubZones go first with 50 ms between each, then every zone in SubscribedZones; the
			/// null check covers NaxBtio1G_ zones, which have no SubscribedZones.
			/// </summary>
			private void SetAllSubscribedZonesRouting() {
				for (int i = 0; i < SubZones.Count; i++) {
					AM.Sleep(50);
					SetSubscribedZoneRouting(SubZones[i]);
				}
				SubscribedZones?.DoAll(SetSubscribedZoneRouting);
			}

			/// <summary>
			/// Copies this zone's route to zn: 0 turns zn off, the AES value hands over LastRouting
			/// so zn subscribes to the same remote TX, and any other number is resolved through
			/// GetRoutableSource. Passing this as zone keeps zn from unsubscribing from this
			/// master.
			/// </summary>
			private void SetSubscribedZoneRouting(Zone_ zn) {
				var routing = Routing.FB.Val;
				if (routing == 0) {
					zn.setRouting(0);
				} else {
					zn.SetRouting(IsRoutingAES ? LastRouting : Parent.GetRoutableSource(routing), this);
				}
			}

			public readonly List<Zone_> SubZones = new();


			/// <summary>
			/// Activation arms DoRestoreRouteAfterCasting from RestoreRouteAfterCasting. Inside the
			/// IgnoreCasting window the value is still stored but change handling is off and a
			/// warning is logged. Deactivation schedules a delayed profile check.
			/// </summary>
			public void SetCastingIsActive_fb(bool isActive) {
				if (isActive) DoRestoreRouteAfterCasting = RestoreRouteAfterCasting;
				var ignore = AM.Now <= IgnoreCasting;
				CastingIsActive_fb.SetVal(isActive, false, !ignore);
				if (!isActive) {
					//Zone_Off on (state) won't get triggered, so we update manually after short delay
					Player?.CheckProfileDelayed();
				}
				if (ignore) AM.Warn($"{this}.SetCastingIsActive_fb({isActive}) ignored!");
			}

			public override string ToString() => $"{GetType().Name}[{ID}]";
		}


		/// <summary>
		/// Built-in media player of one zone; its route value follows the inputs, e.g. with 8
		/// inputs player IX 0 is route 9.
		/// </summary>
		public class Player_ : IRoutable {
			public readonly int IX;
			public readonly string ID;
			public EventIds_ EventIDs;
			public readonly Sig2SFBI Crpc;
			public readonly Sig2S DirectConnectInfoFeedback;
			public readonly Sig2AFBI Profile;
			public Action Play, Pause, Stop, PreviousTrack, NextTrack;
			public readonly Sig2D Rewind, FastForward;
			public readonly Sig2DI PlayFB, PauseFB;

			public ushort RoutingNum => (ushort)(Parent.Inputs.Length + IX + 1);

			public DmNaxXZsa_ Parent { get; private set; }
			public TX_ TX { get; private set; }
			public uint Key => (uint)(IX + 1);
			/// <summary>
			/// Players are created one per zone with matching IX, so this is the zone that owns the
			/// player.
			/// </summary>
			public Zone_ Zone => Parent.Zones[IX];

			private readonly AMSafeBase checkProfile_sync = new AMSafeBase();
			/// <summary>
			/// Last non-zero profile reported through SetProfileFB; starts at 1 and is sent back
			/// whenever the profile feedback drops to 0.
			/// </summary>
			public int LastProfile { get; private set; } = 1;

			public Player_(DmNaxXZsa_ parent, int ix, TX_ tx) {
				Parent = parent;
				IX = ix;
				ID = parent.ID + "P" + (Key);

				Crpc = new Sig2SFBI(ID + ".Crpc");
				DirectConnectInfoFeedback = new Sig2S(ID + ".DirectConnectInfoFeedback");
				Profile = new Sig2AFBI(ID + ".Profile");
				Profile.Debug = true;

				Play = AM.DefaultAction("Play");
				Pause = AM.DefaultAction("Pause");
				PlayFB = new Sig2DI(ID + ".PlayFB");
				PauseFB = new Sig2DI(ID + ".PauseFB");

				Stop = AM.DefaultAction("Stop");
				Rewind = new Sig2D(ID + ".Rewind");
				FastForward = new Sig2D(ID + ".FastForward");
				PreviousTrack = AM.DefaultAction("PreviousTrack");
				NextTrack = AM.DefaultAction("NextTrack");
				TX = tx;
			}

			public void BindCrpc(SigIO io) {
				io.TryAdd(Crpc);
				io.I.TryAdd(DirectConnectInfoFeedback);
			}

			/// <summary>
			/// Replaces the AM.DefaultAction play and pause actions with actions that pulse new
			/// input signals added to io.
			/// </summary>
			public void Bind(SigIO io) {
				io.TryAdd(Profile);
				Sig2DI playSig = new Sig2DI(ID + ".Play");
				Play = () => playSig.DoOS(1);
				io.I.TryAdd(playSig);
				io.O.TryAdd(PlayFB);
				Sig2DI pauseSig = new Sig2DI(ID + ".Pause");
				Pause = () => pauseSig.DoOS(1);
				io.I.TryAdd(pauseSig);
				io.O.TryAdd(PauseFB);
			}

			private Task _checkProfileTask = null;
			/// <summary>
			/// Delayed version of <c>CheckProfile()</c>, to avoid unintended trigger when casting info should be received but isn't yet for some reason
			/// </summary>
			public void CheckProfileDelayed() {
				_checkProfileTask?.Wait();
				_checkProfileTask = Task.Factory.StartNew(() => {
					Task.Delay(500).Wait();
					CheckProfile();
					_checkProfileTask = null;
				});
			}
			/// <summary>
			/// Restores LastProfile only when the zone shows no active casting and the profile
			/// feedback is 0, under checkProfile_sync.
			/// </summary>
			public void CheckProfile() {
				checkProfile_sync.DoCatch(
					() => {
						if (Zone.CastingIsActive_fb.Val == 0 && Profile.FB.Val == 0) Profile.SetVal(LastProfile);
					}
				);
			}

			/// <summary>
			/// A 0 is stored as feedback but never becomes LastProfile, so the profile to restore
			/// survives a drop to 0.
			/// </summary>
			public void SetProfileFB(int val) {
				if (val != 0) LastProfile = val;

				Profile.FB.SetVal(val);
			}

			/// <summary>
			/// With ifProfile0 the last profile is re-sent only while the profile feedback is 0;
			/// false always re-sends it. A 100 ms pause follows the send, then the zone with the
			/// same index, if any, refreshes its casting feedback.
			/// </summary>
			public void StopCasting(bool ifProfile0 = true) {
				if (!ifProfile0 || Profile.FB.Val == 0) {
					Profile.SetVal(LastProfile);
					AM.Sleep(100);
				}
				if (IX < Parent.Zones.Length) Parent.Zones[IX].CastingIsActive_fb.Refresh();
			}

			public override string ToString() => $"{GetType().Name}[{ID}]";
		}

		/// <summary>
		/// Transmit endpoint whose subscribers are RX_ objects; subscribing sets the RX's
		/// SubscribedTX to this TX.
		/// </summary>
		public class TX_ : TxRx_ {
			public readonly AMSubscribe<TX_, RX_> SubscribedRXs;

			public TX_(DmNaxXZsa_ parent, int ix) : base(parent, ix, true) {
				//Set SubscribedRXs to subscribe correct TX.SessionName_FB to RX.SubscribedTX_SessionName_FB
				SubscribedRXs = new AMSubscribe<TX_, RX_>(
					ID + ".SubscribedRXs", this,
					(rx) => rx.SubscribedTX,
					(rx, tx) => { rx.SubscribedTX = tx; },
					(tx) => tx.SubscribedRXs
				);

				//TX also has (hidden) subscribers, so we need to take them into account to send StartStream/StopStream
				SubscribedRXs.SubscribedAction = (rx) => {
					// Each new subscriber disables automatic initiation and starts the stream;
					// removing one stops the stream only once no subscriber is left.
					AutomaticInitiationDisable.DoOS();
					StartStream.DoOS();
				};
				SubscribedRXs.UnSubscribedAction = (rx) => {
					AutomaticInitiationDisable.DoOS();
					if (SubscribedRXs.Subscribed.Count == 0) StopStream.DoOS();
				};

				//Subscribe RX changes
				SubscribedRXs.BindSig(Port.FB, (rx) => rx.Port);
				// Session name and multicast address feedback are bound to each subscribed RX the
				// same way as the port feedback.
				SubscribedRXs.BindSigS(SessionName.FB, (rx) => rx.SessionName);
				SubscribedRXs.BindSigS(MulticastAddress.FB, (rx) => rx.MulticastAddress);
			}
		}

		/// <summary>
		/// Receive endpoint; SubscribedTX is the TX it currently takes audio from, kept by
		/// TX_.SubscribedRXs.
		/// </summary>
		public class RX_ : TxRx_ {
			public TX_ SubscribedTX;

			public RX_(DmNaxXZsa_ parent, int ix) : base(parent, ix, false) { }
		}

		/// <summary>
		/// Signals shared by both stream ends; the ID adds TX or RX and Key, e.g. parent ID "D1"
		/// gives "D1TX1" for IX 0.
		/// </summary>
		public class TxRx_ {
			public readonly int IX;
			public readonly string ID;
			public readonly bool IsTX;

			public DmNaxXZsa_ Parent { get; private set; }
			public uint Key => (uint)(IX + 1);
			public EventIds_ EventIDs;

			public readonly Sig2AFBI Port;
			public readonly Sig2SFBI SessionName, MulticastAddress;

			public readonly Sig2D AutomaticInitiationDisable, AutomaticInitiationEnable, StartStream, StopStream;
			public readonly Sig2AI StreamStatusFeedback;
			public readonly Sig2DI AutomaticInitiationEnabledFeedback, AutomaticInitiationDisabledFeedback;


			public TxRx_(DmNaxXZsa_ parent, int ix, bool isTX) {
				Parent = parent;
				IX = ix;
				IsTX = isTX;
				ID = parent.ID + (IsTX ? "TX" : "RX") + Key;

				Port = new Sig2AFBI(ID + ".Port");
				SessionName = new Sig2SFBI(ID + ".SessionName");
				MulticastAddress = new(ID + ".MulticastAddress");

				StreamStatusFeedback = new Sig2AI(ID + ".StreamStatusFeedback");
				AutomaticInitiationEnabledFeedback = new Sig2DI(ID + ".AutomaticInitiationEnabledFeedback");
				AutomaticInitiationDisabledFeedback = new Sig2DI(ID + ".AutomaticInitiationDisabledFeedback");

				AutomaticInitiationEnable = new Sig2D(ID + ".AutomaticInitiationEnable");
				AutomaticInitiationDisable = new Sig2D(ID + ".AutomaticInitiationDisable");
				StartStream = new Sig2D(ID + ".StartStream");
				StopStream = new Sig2D(ID + ".StopStream");
			}

			/// <summary>
			/// Adds port, session name and multicast address both ways and the four stream commands
			/// as inputs; status and initiation feedback are not added here.
			/// </summary>
			public void Bind(SigIO io) {
				io.TryAdd(Port);
				io.TryAdd(SessionName);
				io.TryAdd(MulticastAddress);

				io.I.TryAdd(AutomaticInitiationEnable);
				io.I.TryAdd(AutomaticInitiationDisable);
				io.I.TryAdd(StartStream);
				io.I.TryAdd(StopStream);
			}


			public override string ToString() => $"{GetType().Name}[{ID}]";
		}

		/// <summary>
		/// A route source: RoutingNum is the value written to a zone's Routing, Parent tells local
		/// from remote, and TX is what remote zones subscribe to.
		/// </summary>
		public interface IRoutable {
			DmNaxXZsa_ Parent { get; }
			ushort RoutingNum { get; }
			TX_ TX { get; }
		}

		public readonly ushort ROUTE_AES67Stream;

		public readonly AES67Stream_ AES67Stream;
		public readonly Input_[] Inputs;
		public readonly Player_[] Players;
		public readonly Zone_[] Zones;
		public readonly TX_[] TXs;

		public int IX = 0;
		/// <summary>
		/// Sizes the TX pool for inputs, players (one per zone with hasPlayers) and zone TXs, e.g.
		/// 8 inputs and 8 zones with players but no zone TXs give 16 TXs and ROUTE_AES67Stream 17.
		/// The shared counter ix hands out TXs in build order, so inputs come before players and
		/// players before zones. Errors are logged and leave the rest unset.
		/// </summary>
		public DmNaxXZsa_(string id, string name, uint regID, string DTYPE, int inputs, int zones, bool hasPlayers, bool hasZoneTX, IProcIXF proc)
			: base(id, name, DTYPE, RegisterType_e.Cresnet, regID, proc, null) {
			try {
				Sync.PaceMS = 30;
				ROUTE_AES67Stream = (ushort)(inputs + (hasPlayers ? zones : 0) + 1);
				var c = inputs + (hasPlayers ? zones : 0) + (hasZoneTX ? zones : 0);
				int ix = 0;
				TXs = AM.ArrayOf(x => new TX_(this, x), c);
				AES67Stream = new AES67Stream_(this, ROUTE_AES67Stream);
				Inputs = AM.ArrayOf(x => new Input_(this, x, TXs[ix++]), inputs);
				Players = AM.ArrayOf(x => new Player_(this, x, TXs[ix++]), hasPlayers ? zones : 0);
				Zones = AM.ArrayOf(x => new Zone_(this, x, hasZoneTX ? TXs[ix++] : null, hasPlayers ? Players[x] : null), zones);
			}
			catch (Exception ex) {
				AM.Ex(ex, this + "()");
			}
		}

		/// <summary>
		/// Maps a route value back to its source: 1 to the input count give an input, 0 gives null,
		/// values from ROUTE_AES67Stream up throw, and the rest index Players, e.g. 9 with 8 inputs
		/// gives Players[0].
		/// </summary>
		public IRoutable GetRoutableSource(int val) => val switch {
			> 0 when val <= Inputs.Length => Inputs[val - 1],
			0 => null,
			_ when val >= ROUTE_AES67Stream => throw new ArgumentOutOfRangeException("GetRoutableSource " + val),
			_ => Players[val - Inputs.Length - 1],
		};

		public void SetTXMulticast(int ipComp1 = 0, int ipComp0 = 239, int ipComp2 = 0, int ipComp3 = 1) {
			string ip = $"{ipComp0}.{ipComp1 + RegisterID}.{ipComp2}.";
			for (int i = 0; i < TXs.Length; i++) {
				var s = TXs[i].MulticastAddress;
				var val = ip + (ipComp3 + i);
				//Ensure the backend vals match the UI
				s.FB.SetValIfDiff(val);
				s.SetValIfDiff(val);
			}
		}

		public override string ToString() => $"{GetType().Name}[{ID}]";
	}
}
