/*
 * Checks the ServiceEndpoint table. Only one endpoint exists at a time, so another construction
 * throws until the first is disposed, and a disposed endpoint refuses changes.
 */
using System;
using Crestron.SimplSharp.ServiceEndpoint;
using Xunit;

namespace Tests.ServiceEndpointPart
{
    /// <summary>014: the endpoint table of the ONVIF library stand-in (one endpoint at most).</summary>
    public class ServiceEndpointTests
    {
        [Fact]
        public void EndpointIsAddedChangedAndRemovedAndASecondOneIsRefused()
        {
            var uuid = Guid.NewGuid();
            var endpoint = new ServiceEndpoint(uuid, "tcp", 41794, "XiO", 1);
            endpoint.Type = "XiO-2";
            endpoint.MetadataVersion = 2;
            // The same uuid is refused, and so is a new uuid on another port.
            Assert.Throws<InvalidOperationException>(() => new ServiceEndpoint(uuid, "tcp", 41794, "XiO", 1));
            Assert.Throws<InvalidOperationException>(() => new ServiceEndpoint(Guid.NewGuid(), "tcp", 41795, "XiO", 1));

            endpoint.Dispose();
            Assert.Throws<InvalidOperationException>(() => endpoint.Type = "gone");
            new ServiceEndpoint(Guid.NewGuid(), "tcp", 41795, "XiO", 1).Dispose();
        }
    }
}
