using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace FenmeVan
{
    public class ResolveHostnameDriver
    {
        #region Public Variables
        private Serilog.ILogger _classLogger = Serilog.Log.Logger.ForContext<ResolveHostnameDriver>();
        #endregion
        #region Public Notifications

        public Serilog.ILogger ClassLogger
        {
            get { return _classLogger; }
            // The assigned logger is re-tagged with this class as source context so log entries
            // stay attributable.
            set { _classLogger = value.ForContext<ResolveHostnameDriver>(); }
        }
        // Raised when the lookup status changes
        public event EventHandler<StatusEventArgs> StatusChanged;
        #endregion Notifications

        #region Data

        /// <summary>
        /// Cleared at the start of each call, so a lookup that fails or finds no IPv4 address
        /// returns null, never the address of an earlier host.
        /// </summary>
        private IPAddress _ipAddress;

        #endregion
        #region Public Commands and Methods
        /// <summary>
        /// resolves a hostname
        /// </summary>
        /// <param name="hostName"></param>
        /// <returns></returns>
        public async Task<IPAddress> ResolveHostname(string hostName)
        {
            _ipAddress = null;
            try
            {
                ClassLogger.Debug("Resolving Hostname: [{Hostname}]", hostName);

                // Listeners get DnsLookup first, then exactly one of LookupSuccess or
                // LookupFailed.
                StatusChanged?.Invoke(this, new StatusEventArgs
                {
                    Status = StatusCodes.DnsLookup
                });

                var addresslist = await Dns.GetHostAddressesAsync(hostName);

                try
                {
                    // With an empty list no address is picked, yet success is still reported and
                    // null is returned.
                    if (addresslist.Length > 0)
                    {
                        //Could have multiple ip addresses, take the first IPv4 one.
                        _ipAddress = addresslist.First(a => a.AddressFamily == AddressFamily.InterNetwork);
                    }

                    ProcessDnsSuccess("DNS", hostName);
                    return _ipAddress;
                }
                catch (Exception e)
                {
                    ProcessDnsError("DNS", hostName, e.Message);
                }
            }
            catch (Exception)
            {
                // Errors from the lookup itself, such as a SocketException, are reported with a
                // fixed message rather than the exception text.
                ProcessDnsError("DNS", hostName, "DNS Failed to resolve");
            }

            return _ipAddress;
        }
        #endregion Public commands and methods

        #region Private Commands and Methods
        /// <summary>
        /// Processes a success return code from the DNS
        /// </summary>
        /// <param name="type"></param>
        /// <param name="hostName"></param>
        private void ProcessDnsSuccess(string type, string hostName)
        {
            ClassLogger.Information("Hostname [{Hostname}] resolved to: {IpAddress} through {Type}", hostName, _ipAddress, type);
            StatusChanged?.Invoke(this, new StatusEventArgs
            {
                Status = StatusCodes.LookupSuccess
            });
        }
        /// <summary>
        /// Processes an error return code from the DNS
        /// </summary>
        /// <param name="type"></param>
        /// <param name="hostName"></param>
        /// <param name="errorMessage"></param>
        private void ProcessDnsError(string type, string hostName, string errorMessage)
        {
            ClassLogger.Error("Error while trying to resolve through {Type} for Hostname: [{Hostname}]: {ErrorMessage}", type, hostName, errorMessage);

            StatusChanged?.Invoke(this, new StatusEventArgs
            {
                Status = StatusCodes.LookupFailed,
                ErrorMessage = errorMessage
            });
        }
        #endregion Private Commands and Methods
    } //end of class

    #region Helper Classes
    public class StatusEventArgs
    {
        public StatusCodes Status { get; set; }
        /// <summary>
        /// Defaults to an empty string so success events never carry a null message.
        /// </summary>
        public string ErrorMessage { get; set; } = "";
    }

    public enum StatusCodes
    {
        /// <summary>
        /// Values start at zero, so a default StatusEventArgs reports DnsLookup.
        /// </summary>
        DnsLookup = 0,
        LookupFailed,
        LookupSuccess,
    }
    #endregion
} //end of namespace
