/*
 * Runs an mDNS hostname lookup on a thread-pool task and reports the outcome through an event.
 * ResolveHostname returns at once, and handlers run later on a background thread.
 */
using System;
using System.Threading.Tasks;
using EvleRa;

namespace PribeTo
{
    public class MDnsResolverDriver
    {
        private readonly ResolveMDnsHostnameDriver _resolver = new ResolveMDnsHostnameDriver();        
        public event EventHandler<ResolvedIpAddressEventArgs> MDnsHostnameResolved;
        
        public void ResolveHostname(string hostName)
        {
            // The task is not returned, so callers learn of completion only through the event.
            Task.Run(async () =>
            {
                var resolvedIp = await _resolver.ResolveMDnsHostname(hostName);
                // A null result counts as failure; IpAddress then stays empty.
                if (resolvedIp == null)
                {
                    MDnsHostnameResolved?.Invoke(this, new ResolvedIpAddressEventArgs{HostName = hostName, ErrorMessage = "Failed to resolve hostname"});
                    return;
                }
                
                MDnsHostnameResolved?.Invoke(this, new ResolvedIpAddressEventArgs{HostName = hostName, IpAddress = resolvedIp.ToString()});                
            });            
        }                            
    }
}
