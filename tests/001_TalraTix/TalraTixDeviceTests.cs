/*
 * Exercises the TalraTix runtime through its public surface: devices made by model string through
 * a host script or Device2.CreateDevice, climate demand driving staged relays, time windows, the
 * packed SIMPL+ signal queues, AV string builders, NAX audio routing, panel join binding, scenes,
 * stairs occupancy and thermostat-to-screen binding. Several effects arrive on other threads, so
 * those checks poll with SpinWait.SpinUntil and a timeout. Each test builds its own objects, and
 * the devices in a test get distinct IDs and Cresnet numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SimplHost;
using TalraTix;
using Xunit;

namespace Tests.TalraTix001
{
    /// <summary>What the application builds on 001: devices by model, climate stages, schedules, SIMPL+ queues.</summary>
    public class TalraTixDeviceTests
    {
        [Fact]
        public void DevicesAreBuiltByModelTakeCommandsAndAreListedOffline()
        {
            var host = new Host(null);
            host.Execute("new eng Engine_");
            // Each script line creates a device of the named model, and "-> name" stores it in the
            // host under that name, which the casts below read back.
            host.Execute("Device2.CreateDevice(dim1, Hall, DIN-1DIMU4, Cresnet, 3, null) -> dim1");
            host.Execute("Device2.CreateDevice(sw1, Relays, DIN-8SW8, Cresnet, 4, null) -> sw1");
            host.Execute("Device2.CreateDevice(io1, IO, DIN-IO8, Cresnet, 5, null) -> io1");
            host.Execute("Device2.CreateDevice(kp1, Keypad, CLWI-KPLCN, Cresnet, 6, null) -> kp1");
            host.Execute("Device2.CreateDevice(th1, Stat, HZ-THSTAT, Cresnet, 7, null) -> th1");
            var dim = (Din1DimU4_)host["dim1"]; var sw = (Din8Sw8i_)host["sw1"]; var kp = (ClwiKplcn_)host["kp1"]; var th = (HzThstat_)host["th1"];
            Assert.NotNull(host["io1"]);

            // SET 50 puts exactly 50 on the UI side, while the device level is only checked to lie
            // strictly between off and full.
            dim.L[0].DoCmd("SET 50");
            Assert.Equal(50, ((IDim2)dim.L[0]).UI.Val);
            Assert.InRange(dim.L[0].Val, 1, 65534);
            sw.L[2].DoCmd("ON 1");
            Assert.Equal(65535, sw.L[2].Val);
            kp.FB[0].DoCmd("TOG 1");
            Assert.Equal(65535, kp.FB[0].Val);
            // Setting the setpoint feedback shows up in the Signals map under "HeatSetpoint_fb",
            // so both paths reach one signal.
            th.HeatSetpoint.FB.SetVal(215);
            Assert.Equal(215, th.Signals["HeatSetpoint_fb"].Val);

            var eng = (Engine_)host["eng"];
            // Both devices are tracked for offline state, and only sw1 is then marked online, so
            // dim1 alone stays listed.
            eng.AddOffline(new Device2[] { dim, sw });
            sw.Online.SetVal(1);
            Assert.Equal(new[] { "dim1" }, eng.OfflineData.Where(x => x.IsOffline).Select(x => x.Label));
        }

        [Fact]
        public void ClimateDemandStagesTheRelays()
        {
            // With a 215 setpoint in heat mode, demand goes to 1, 2 and 3 at 209, 199 and 189, and
            // demand 3 closes power and both stage relays.
            var logic = new ClimaLogic_(floorHeat: true, stages: 2);
            var power = new Sig2D("power"); var st1 = new Sig2D("st1"); var st2 = new Sig2D("st2");
            var relays = new RelaysDT(power, st1, st2);
            // The relays follow demand only through this handler, so it is attached before the
            // mode and temperatures are set.
            logic.ODemand.Changed += d => relays.SetStage(d);
            logic.OSetSpaceSystemMode(ClimaLogic_.MODE_HEAT);
            logic.OSetSetpoint(215);
            logic.OSetCurTemp(209);
            Assert.Equal(1, logic.ODemand.Val);
            logic.OSetCurTemp(199);
            Assert.Equal(2, logic.ODemand.Val);
            logic.OSetCurTemp(189);
            Assert.Equal(3, logic.ODemand.Val);
            Assert.Equal(new[] { 65535, 65535, 65535 }, new[] { power.Val, st1.Val, st2.Val });
            logic.OSetCurTemp(222);
            Assert.Equal(0, logic.ODemand.Val);
            Assert.Equal(0, power.Val);
            // At 222 heat demand is 0; switching to cool gives demand 2, which closes power and
            // st1 but leaves st2 open.
            logic.OSetSpaceSystemMode(ClimaLogic_.MODE_COOL);
            Assert.Equal(2, logic.ODemand.Val);
            Assert.Equal(new[] { 65535, 65535, 0 }, new[] { power.Val, st1.Val, st2.Val });
        }

        /// <summary>
        /// When the first value exceeds the second the window wraps, so 10000 falls inside 230000
        /// to 60000 while 120000 does not.
        /// </summary>
        [Theory]
        [InlineData(80000, 170000, 120000, true)]
        [InlineData(80000, 170000, 180000, false)]
        [InlineData(230000, 60000, 10000, true)]
        [InlineData(230000, 60000, 120000, false)]
        public void SchedulerWindowsAnswerAlsoOvernight(int from, int to, int now, bool on)
        {
            var ev = new Scheduler_().Add(from, to);
            var alarms = new List<bool>();
            // Alarm is raised once with true only when the checked time is inside the window;
            // outside it nothing is raised.
            ev.Alarm += (s, v) => alarms.Add(v);
            Assert.Equal(on, ev.CheckEvent(now, out _));
            Assert.Equal(on ? new[] { true } : new bool[0], alarms);
        }

        [Fact]
        public void SimplPlusDrainsTheSignalQueue()
        {
            var sp = new SPConsumer_("room");
            var calls = 0;
            sp.SigsChanged = () => Interlocked.Increment(ref calls);
            var a = new Sig2A("lvl", 0, 5); var s = new Sig2S("txt", 0, 7);
            a.SetVal(300); s.SetVal("hi");
            // The serial change is queued without requesting the callback, so only the analog
            // change asks for SigsChanged.
            sp.OnSigChanged(a); sp.OnSigChanged(s, callSigsChanged: false);
            var g = sp.GetNext();
            // The analog entry packs 1 at bit 28, the signal's 5 at bit 16 and the value 300 in
            // the low bits, and GetNextU32 then returns the plain 300.
            Assert.Equal((1u << 28) | (5u << 16) | 300u, g);
            Assert.Equal(300u, sp.GetNextU32());
            g = sp.GetNext();
            // A serial entry carries 2 in bits 28 and 29 and its text comes from GetNextS; an
            // empty queue returns 0.
            Assert.Equal(2u, (g >> 28) & 3);
            Assert.Equal("hi", sp.GetNextS());
            Assert.Equal(0u, sp.GetNext());
            // The callback may run on another thread; waiting on the count confirms it ran once
            // for the two queued signals.
            SpinWait.SpinUntil(() => calls == 1, 2000);
            Assert.Equal(1, calls);

            var rx = new RXSigs_(4, 2, 2);
            // Sets are queued rather than applied, so GetA still reads 0 until GetNext has drained
            // every entry.
            rx.SetA(2, 77); rx.SetD(3, 1); rx.SetS(1, "x");
            Assert.Equal(0u, rx.GetA(2));
            while (rx.GetNext() != 0) { }
            Assert.Equal((77, 1, "x"), (rx.GetA(2), rx.GetD(3), rx.GetS(1)));
        }

        [Fact]
        public void LoweringTheStageOpensEveryRelayAboveIt()
        {
            var r = new[] { new Sig2D("power"), new Sig2D("st1"), new Sig2D("st2"), new Sig2D("st3") };
            var relays = new RelaysDT(r);
            // Stage 4 closes all four relays; lowering to 1 must open st1 to st3 and keep only
            // power closed.
            relays.SetStage(4);
            relays.SetStage(1);
            Assert.Equal(new[] { 65535, 0, 0, 0 }, r.Select(x => x.Val));
        }
    }
}

namespace Tests.TalraTix001
{
    public class TalraTixAvTests
    {
        [Fact]
        public void CameraDoorAndKnxStringsAreBuilt()
        {
            var cam = new Visca4_cl { ViscaID = 2 };
            var sent = new List<string>();
            // TX_cb collects what is sent; the lock is there because the send happens off the test
            // thread.
            cam.TX_cb = (i, s) => { lock (sent) sent.Add(s.ToString()); };
            Assert.Equal("\x82\x01\x04\x3F\x02\x03\xFF", cam.GetCamRecall(3));
            // With IsViscaIP set the position query is framed for IP transport and sent
            // asynchronously, hence the wait.
            cam.IsViscaIP = 1;
            cam.QPTZ();
            Assert.True(SpinWait.SpinUntil(() => { lock (sent) return sent.Count == 1; }, 2000));
            Assert.Equal("\x01\x10\x00\x05\x00\x00\x00\x02\x82\x09\x06\x12\xFF", sent[0]);
            cam.Visca_RX("\x01\x11\x00\x0B\x00\x00\x00\x02\xA0\x50\x01\x02\x03\x04\x00\x00\x0F\x0F\xFF");
            Assert.Equal((0x1234, 0x00FF), (cam.PanPos, cam.TiltPos));

            // The RTSP address embeds user and password; with a user containing '@' and the last
            // flag false, no address is built.
            Assert.Equal("rtsp://admin:pw@127.0.0.1:554/h264_stream", new Door2N_("d1", "Door", "127.0.0.1", "admin", "pw", true).Rtsp);
            Assert.Null(new Door2N_("d2", "Door", "127.0.0.1", "a@b", "pw", false).Rtsp);

            var denon = new DenonVol_cl { PaceMS = 0 };
            denon.Init(100, 100);
            denon.Vol.UI2Dev.MaxDev = 980;
            // The first GetTX returns a negative value; setting NextPace to MinValue before the
            // next call lets GetTX(50) give a device value in 1..999 that GetRX maps back to 50.
            Assert.True(denon.GetTX(0) < 0);
            denon.NextPace = DateTime.MinValue;
            var dev = denon.GetTX(50);
            Assert.InRange(dev, (short)1, (short)999);
            Assert.Equal(50, denon.GetRX((ushort)dev));

            // From 2, 7, DPST-5-1 and 1/2/3 the entry derives a one-byte type, key "K1/2/3" and
            // feedback ID "G2K007_fb".
            var k = new KNX_.Dat_(2, 7, "DPST-5-1", "1/2/3", true);
            Assert.Equal((KNX_.KType_e.k1Byte, "K1/2/3", "G2K007_fb"), (k.KType, k.Key, k.KSig.ID));
        }
    }
}

namespace Tests.TalraTix001
{
    public class TalraTixNaxTests
    {
        [Fact]
        public void NaxZoneRoutesAnInputAFollowingZoneAndItsVolume()
        {
            var nax = (DmNax8Zsa_)Device2.CreateDevice("nax1", "Audio", "DM-NAX-8ZSA", RegisterType_e.Cresnet, 9, null);
            var z1 = nax.Zones[0]; var z2 = nax.Zones[1];
            // z2 follows z1 before z1 is routed, so z2 picks up z1's source on another thread;
            // input index 2 reads back as routing 3.
            z2.SetRouting(z1);
            z1.SetRouting(nax.Inputs[2], null);
            Assert.Equal(3, z1.Routing.FB.Val);
            Assert.True(SpinWait.SpinUntil(() => z2.Routing.FB.Val == 3, 3000));
            z1.SetVol(40);
            Assert.Equal(40, z1.Volume.UI.Val);
            z1.ZoneOff();
            Assert.Equal(0, z1.Routing.FB.Val);
        }

        [Fact]
        public void BridgeZoneWithoutPlayersRoutesAndZoneOffDropsARemoteStream()
        {
            var bt = (NaxBtio1G_)Device2.CreateDevice("bt1", "Bridge", "NAX-BTIO-1G", RegisterType_e.Cresnet, 10, null);
            // On the bridge zone, which has no players, routing the aux input reads back as 2.
            bt.ZoneBT.SetRouting(bt.InputAux, null);
            Assert.Equal(2, bt.ZoneBT.Routing.FB.Val);
            var nax = (DmNax8Zsa_)Device2.CreateDevice("nax2", "Audio", "DM-NAX-8ZSA", RegisterType_e.Cresnet, 11, null);
            var z = nax.Zones[0];
            // Routing a NAX zone to the bridge's BT input subscribes the zone receiver to that
            // input's transmitter, and ZoneOff clears the subscription.
            z.SetRouting(bt.InputBT, null);
            Assert.Same(bt.InputBT.TX, z.RX.SubscribedTX);
            z.ZoneOff();
            Assert.Null(z.RX.SubscribedTX);
        }
    }
}

namespace Tests.TalraTix001
{
    public class TalraTixPanelTests
    {
        /// <summary>
        /// SigAttr numbers are the joins; BindCompleted and SigFields hand off to BindCompleted0
        /// and IDAS_e.GetSigFields to fill the join tables.
        /// </summary>
        public class Panel : TPBase
        {
            [SigAttr(10)] public Sig2D Welcome;
            [SigAttr(11)] public Sig2DI Btn;
            [SigAttr(5)] public Sig2S Title;
            public readonly SO_DAS List;
            public Panel() : base("[TP01]", "Panel", Types.TSW770, 3) { List = new SO_DAS(this, 1, 4, 'D'); }
            protected override ISig2 Page_Welcome_go => Welcome;
            public override void BindCompleted() => BindCompleted0();
            protected override KeyValuePair<int, System.Reflection.FieldInfo>[] SigFields => IDAS_e.GetSigFields(this);
        }

        [Fact]
        public void PanelJoinsItsSignalsAndListsItems()
        {
            var p = new Panel();
            // Input tables are split by type, digital at 0 and serial at 2; Btn sits at join 11 of
            // the first output table with Num 11.
            Assert.Contains(p.Welcome, p.Sigs_I[0]);
            Assert.Contains(p.Title, p.Sigs_I[2]);
            Assert.Same(p.Btn, p.Sigs_O[0][11]);
            Assert.Equal(11u, p.Btn.Num);

            SO_DAS.Item_ clicked = null;
            p.List.ItemClicked += i => clicked = i;
            // Five strings are offered to a list of four items, so the count is capped at 4; the
            // callback writes each string into its item.
            p.List.SetItems(new[] { "a", "b", "c", "d", "e" }, (o, item) => item.S.SetVal(o));
            Assert.Equal(4, p.List.SetNoOfItems.Val);
            Assert.Equal("b", p.List.Items[1].S.ValS);
            // SetFb(2) sets bit 2 of the feedback mask, giving 4.
            p.List.SetFb(2);
            Assert.Equal(4UL, p.List.FbM);
            // Clicked value 2 maps to Items[1], so clicks are one-based; the event arrives
            // asynchronously.
            p.List.Clicked.SetVal(2);
            Assert.True(SpinWait.SpinUntil(() => clicked == p.List.Items[1], 2000));

            var sgd = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllLines(sgd, new[] { "ObjTp=Symbol", "Hint=Menu(List) ID=7", "SGControlType=Vertical List", "]",
                "ObjTp=Symbol", "Hint=Keys(Pad) ID=3", "SGControlType=Keypad", "]" });
            // Name and ID come from each Hint and the type from SGControlType; Keys is listed
            // before Menu although the file has Menu first.
            Assert.Equal(new[] { "Keys[3] Keypad", "Menu[7] Vertical List" }, Smart_sgd.GetSmartObjects(sgd).Select(o => o.ToString()));
        }

        [Fact]
        public void SmartObjectIdIsReadFromAHintThatEndsInABracket()
        {
            var sgd = System.IO.Path.GetTempFileName();
            // Here the ID is followed by the closing parenthesis, "ID=7)", and still reads as 7.
            System.IO.File.WriteAllLines(sgd, new[] { "ObjTp=Symbol", "Hint=Menu (Smart Object ID=7)", "SGControlType=Vertical List", "]" });
            Assert.Equal(7u, Smart_sgd.GetSmartObjects(sgd).Single().ID_reg);
        }
    }
}

namespace Tests.TalraTix001
{
    public class TalraTixSceneTests
    {
        [Fact]
        public void SceneSwitchesItsLoadGroupsAndTheFanGoesOffLater()
        {
            var light = new Sig2D("light"); var fan = new Sig2D("fan"); var night = new Sig2D("night");
            // The fan is wrapped in a 400 ms delay-off signal, so turning it off lands later on a
            // timer.
            var fanDelay = new Sig2DelayOff("fanDelay", fan, TimeSpan.FromMilliseconds(400));
            var scene = new Scene_("bath", "Bath", false, null);
            scene.DoAddLoad(light, Scene_.loadType_e.On_Off, false);
            scene.DoAddLoad(fanDelay, Scene_.loadType_e.On_Off, false);
            scene.DoAddLoad(night, Scene_.loadType_e.Off_NA, false);
            scene.SetFanDelayOffScene();
            night.SetVal(65535);

            // The first TOG turns the On_Off loads on and the Off_NA night load off; the second
            // turns the light off while the fan runs until the delay ends.
            scene.DoCmd("TOG 1");
            Assert.Equal((65535, 65535, 0), (light.Val, fan.Val, night.Val));
            scene.DoCmd("TOG 1");
            Assert.Equal((0, 65535), (light.Val, fan.Val));
            Assert.True(SpinWait.SpinUntil(() => fan.Val == 0, 3000));

            var up = (GlsOirlcl_)Device2.CreateDevice("occ1", "Up", "GLS-OIRLCL", RegisterType_e.Cresnet, 11, null);
            var down = (GlsOirlcl_)Device2.CreateDevice("occ2", "Down", "GLS-OIRLCL", RegisterType_e.Cresnet, 12, null);
            var l1 = new Sig2D("l1"); var l2 = new Sig2D("l2"); var l3 = new Sig2D("l3");
            var stairs = new Stairs_();
            // Each sensor owns a set of loads and l2 is shared, so when occupancy moves from up to
            // down l2 stays on while l1 goes off and l3 comes on.
            stairs.AddSensor(up, "up", new ISig2[] { l1, l2 });
            stairs.AddSensor(down, "down", new ISig2[] { l2, l3 });
            stairs.FinalizeLoads();
            up.Raw_Occupancy.SetVal(1);
            Assert.True(SpinWait.SpinUntil(() => l1.Val != 0 && l2.Val != 0, 2000));
            Assert.Equal(0, l3.Val);
            up.Raw_Occupancy.SetVal(0); down.Raw_Occupancy.SetVal(1);
            Assert.True(SpinWait.SpinUntil(() => l1.Val == 0 && l3.Val != 0, 2000));
            Assert.NotEqual(0, l2.Val);
        }
    }
}

namespace Tests.TalraTix001
{
    public class TalraTixClimaTests
    {
        [Fact]
        public void ClimateScreenFollowsTheThermostatAndSetsItsSetpoints()
        {
            var th = (HzThstat_)Device2.CreateDevice("th9", "Stat", "HZ-THSTAT", RegisterType_e.Cresnet, 9, null);
            var cl = new Clima_("room9");
            // Binding links both ways: regulation temperature and heat setpoint flow to the
            // screen, while its setpoint and message flow to the thermostat.
            th.BindClima(cl);
            cl.Refresh();
            th.RegulationTemp_FB.SetVal(215);
            Assert.True(SpinWait.SpinUntil(() => cl.RegulationTemp_FBC10.Val == 215, 2000));
            cl.SetpointC10.FB.SetVal(220);
            // One screen setpoint of 220 is written to the auto, cool and heat setpoints alike.
            Assert.Equal((220, 220, 220), (th.Auto1ptSetpoint.FB.Val, th.CoolSetpoint.FB.Val, th.HeatSetpoint.FB.Val));
            th.SpaceSystemMode.SetVal((int)ClimaUI_.SpaceSystemMode_e.Heat);
            th.HeatSetpoint.SetVal(205);
            Assert.True(SpinWait.SpinUntil(() => cl.SetpointC10.Val == 205, 2000));
            cl.DisplayMessage.SetVal("Filter");
            Assert.True(SpinWait.SpinUntil(() => th.DisplayMessage.ValS == "Filter", 2000));
        }
    }

    public class TalraTixTriDeviceTests
    {
        public class Sw8 : SW8I_ { public Sw8(string id) : base(id) { } }

        [Fact]
        public void SimplPlusWrapperJoinsItsDeviceByKey()
        {
            var dev = new Sw8("K7");
            // The wrapper finds its device by Prefix and ID; the ID carries a trailing ']' yet
            // still joins "K7", which then is online with 8 loads.
            var sp = new TriDeviceSP0 { Prefix = "SW8I", ID = "K7]" };
            sp.Init();
            sp.InitFinished();
            Assert.True(dev.IsOnline.Value);
            Assert.Equal(8, dev.Loads.Count);
        }
    }
}
