/*
 * Creates each resolver driver in the host by type name and calls it through host commands,
 * reading the results from the host's printed lines. The DNS driver reports through StatusChanged
 * and prints each call's return value; the mDNS driver is pointed at a local responder and reports
 * through MDnsHostnameResolved.
 */
using Devices;
using SimplHost;
using Xunit;

namespace Tests.FenmeVan
{
    /// <summary>020's DNS resolver and 025's mDNS resolver (019 on the Zeroconf stand-in) as the host calls them.</summary>
    public class ResolveTests
    {
        [Fact]
        public void DnsResolvesLocalhostAndReportsAnUnknownName()
        {
            var host = new Host(null);
            host.Execute("new r FenmeVan.ResolveHostnameDriver");
            host.Execute("r.ResolveHostname(localhost)");
            // Each status change prints as one event line, so the check matches the whole
            // formatted StatusEventArgs.
            Assert.Contains("r.StatusChanged: StatusEventArgs {Status=LookupSuccess, ErrorMessage=}", host.Lines);
            host.Execute("r.ResolveHostname(no-such-host.invalid)");
            Assert.Contains("r.StatusChanged: StatusEventArgs {Status=LookupFailed, ErrorMessage=DNS Failed to resolve}", host.Lines);
            // A failed or IPv6-only lookup after a good one returns no address, not the earlier host's.
            Assert.Equal("r.ResolveHostname -> null", host.Lines[^1]);
            host.Execute("r.ResolveHostname(::1)");
            Assert.Equal("r.ResolveHostname -> null", host.Lines[^1]);
        }

        [Fact]
        public void MdnsResolvesAnAdvertisedNameAndReportsAnUnknownOne()
        {
            using var device = new MdnsDevice();
            device.Start(0);
            // Queries go to the responder's port on loopback, which is why the device is started
            // first.
            Zeroconf.ZeroconfResolver.QueryEndPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, device.Port);
            var host = new Host(null);
            host.Execute("new m PribeTo.MDnsResolverDriver");
            host.Execute("m.ResolveHostname(simpl-device)");
            // Resolution is reported by event, so the test waits up to 10 s for the line rather
            // than reading the call's result.
            Assert.NotNull(host.WaitFor("m.MDnsHostnameResolved: ResolvedIpAddressEventArgs {HostName=simpl-device, IpAddress=127.0.0.1, ErrorMessage=}", 10000));
            host.Execute("m.ResolveHostname(unknown-device)");
            Assert.NotNull(host.WaitFor("m.MDnsHostnameResolved: ResolvedIpAddressEventArgs {HostName=unknown-device, IpAddress=, ErrorMessage=Failed to resolve hostname}", 10000));
        }
    }
}
