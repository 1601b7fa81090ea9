/*
 * Resolves a hostname to an IP address over mDNS by browsing all Zeroconf domains, resolving them,
 * and taking the first response whose display name matches. Callers follow progress through
 * StatusChanged: a lookup-started event, then one success or failure event. Any failure, including
 * an exception, is logged and returns null instead of throwing.
 */
using System.Linq;

namespace EvleRa
{
    public enum StatusCodes
    {
        /// <summary>
        /// Raised before any network work begins.
        /// </summary>
        MdnsLookup = 0,
        LookupFailed = 1,
        LookupSuccess = 2,
    }

    public class ResolveMDnsHostnameDriver
    {
        private Serilog.ILogger _classLogger = Serilog.Log.Logger.ForContext<ResolveMDnsHostnameDriver>();
        private System.Net.IPAddress _ipAddress;

        public Serilog.ILogger ClassLogger
        {
            get => _classLogger;
            // Re-applies the class context so a logger supplied by a caller still tags entries
            // with this type.
            set => _classLogger = value.ForContext<ResolveMDnsHostnameDriver>();
        }

        public event System.EventHandler<StatusEventArgs> StatusChanged;

        public async System.Threading.Tasks.Task<System.Net.IPAddress> ResolveMDnsHostname(string hostName)
        {
            try
            {
                StatusChanged?.Invoke(this, new StatusEventArgs { Status = StatusCodes.MdnsLookup });
                // The inner call gathers domain names, and ResolveAsync then queries all of them
                // in one pass.
                var responses = await Zeroconf.ZeroconfResolver.ResolveAsync(
                    (await Zeroconf.ZeroconfResolver.BrowseDomainsAsync()).Select(g => g.Key));
                // Matching is exact and case-sensitive; if several responses share the name, the
                // first wins.
                var zeroconfHost = responses?.FirstOrDefault(r => r.DisplayName == hostName);

                if (zeroconfHost == null || string.IsNullOrEmpty(zeroconfHost.IPAddress))
                {
                    ProcessDnsError("mDNS", hostName, "mDNS Failed to resolve");
                    return null;
                }

                // A malformed address makes Parse throw, which ends in the catch block as a
                // failure. The field must be set before ProcessDnsSuccess, which logs it.
                _ipAddress = System.Net.IPAddress.Parse(zeroconfHost.IPAddress);
                ProcessDnsSuccess("mDNS", hostName);
                return _ipAddress;
            }
            catch (System.Exception ex)
            {
                ProcessDnsError("mDNS", hostName, ex.Message);
                // Returns null, the same as when no matching device is found.
                return null;
            }
        }

        private void ProcessDnsSuccess(string type, string hostName)
        {
            ClassLogger.Information("Hostname [{Hostname}] resolved to: {IpAddress} through {Type}",
                hostName, _ipAddress, type);
            StatusChanged?.Invoke(this, new StatusEventArgs { Status = StatusCodes.LookupSuccess });
        }

        private void ProcessDnsError(string type, string hostName, string errorMessage)
        {
            ClassLogger.Error("Error while trying to resolve through {Type} for Hostname: [{Hostname}]: {ErrorMessage}",
                type, hostName, errorMessage);
            StatusChanged?.Invoke(this, new StatusEventArgs
                { Status = StatusCodes.LookupFailed, ErrorMessage = errorMessage });
        }
    }

    public class StatusEventArgs
    {
        public StatusCodes Status { get; set; }
        /// <summary>
        /// Stays empty for lookup-started and success events; only failures fill it.
        /// </summary>
        public string ErrorMessage { get; set; } = "";
    }
}

namespace System.Diagnostics.CodeAnalysis
{
    [global::System.AttributeUsage(global::System.AttributeTargets.Method, Inherited = false)]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    internal sealed class DoesNotReturnAttribute : global::System.Attribute
    {
        public DoesNotReturnAttribute()
        {
        }
    }
}
