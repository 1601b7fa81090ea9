/*
 * Extension methods bind each item of a zone, input, player, TX or RX collection to a SigIO.
 * Device classes only choose the counts and flags they pass to the shared DmNaxXZsa_ base.
 */
using System.Collections.Generic;

namespace TalraTix
{
    public static class NaxBinds
    {
        public static void BindTXs(this IEnumerable<DmNaxXZsa_.TX_> txs, SigIO io)
        {
            foreach (var tx in txs)
                tx.Bind(io);
        }
        /// <summary>
        /// For each input, adds its SignalFB to the outputs and also adds its Source_Name signal to
        /// the IO.
        /// </summary>
        public static void BindInputs(this IEnumerable<DmNaxXZsa_.Input_> inps, SigIO io)
        {
            foreach (var i in inps)
            {
                io.O.TryAdd(i.SignalFB);
                io.TryAdd(i.Source_Name, true);
            }
        }
        public static void BindRXs(this IEnumerable<DmNaxXZsa_.RX_> rxs, SigIO io)
        {
            foreach (var rx in rxs)
                rx.Bind(io);
        }
        public static void Bind(this IEnumerable<DmNaxXZsa_.Player_> pls, SigIO io)
        {
            foreach (var pl in pls)
                pl.Bind(io);
        }
        public static void BindCrpc(this IEnumerable<DmNaxXZsa_.Player_> pls, SigIO io)
        {
            foreach (var pl in pls)
                pl.BindCrpc(io);
        }
        public static void Bind(this IEnumerable<DmNaxXZsa_.Zone_> zns, SigIO io)
        {
            foreach (var zn in zns)
                zn.Bind(io);
        }
    }
    /// <summary>
    /// Two-zone variant with no players and no zone TX. Its named properties index Zones and Inputs
    /// at 0 and 1, so both lists need at least two entries.
    /// </summary>
    public class NaxBtio1G_ : DmNaxXZsa_
    {
        public const string DTYPE = "NAX-BTIO-1G";
        public readonly Sig2AFBI[] Routing;
        public NaxBtio1G_(string id, string name, uint regID, IProcIXF proc)
            : base(id, name, regID, DTYPE, 2, 2, hasPlayers: false, hasZoneTX: false, proc)
        {
            // Two routing feedback signals, named for the BT and line zones, in that order.
            Routing = new Sig2AFBI[] {
            new Sig2AFBI(id+"_BT_Zone_Routing"),
            new Sig2AFBI(id+"_Line_Zone_Routing") };
        }
        public Zone_ ZoneBT => Zones[0];
        public Zone_ ZoneAux => Zones[1];
        public Input_ InputBT => Inputs[0];
        public Input_ InputAux => Inputs[1];
    }
    /// <summary>
    /// Passes 4 and 5 as the two counts to the base, with players and without zone TX.
    /// </summary>
    public class Nax4Zsa50 : DmNaxXZsa_
    {
        public const string DTYPE = "NAX-4ZSA-50";
        public Nax4Zsa50(string id, string name, uint regID, IProcIXF proc)
            : base(id, name, regID, DTYPE, 4, 5, true, false, proc)
        {
        }
    }
    public class DmNax4Zsp_ : DmNaxXZsa_
    {
        public const string DTYPE = "DM-NAX-4ZSP";
        public DmNax4Zsp_(string id, string name, uint regID, IProcIXF proc)
            : base(id, name, regID, DTYPE, 4, 4, true, false, proc)
        {
        }
    }
    /// <summary>
    /// The only variant here that enables both players and zone TX.
    /// </summary>
    public class DmNax8Zsa_ : DmNaxXZsa_
    {
        public const string DTYPE = "DM-NAX-8ZSA";
        public DmNax8Zsa_(string id, string name, uint regID, IProcIXF proc)
            : base(id, name, regID, DTYPE, 8, 8, hasPlayers: true, hasZoneTX: true, proc)
        {

        }
    }
}
