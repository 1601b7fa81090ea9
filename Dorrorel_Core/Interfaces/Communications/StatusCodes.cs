/*
 * Names the link states and errors the communication classes can report through Status and
 * StatusChanged; each of the TCP, UDP and SSH links raises only a few of them, as listed on each
 * class.
 */
namespace Dorrorel_Core.Interfaces.Communications
{
    /// <summary>Link states and errors that the communication classes report; each caller maps the ones it knows.</summary>
    public enum StatusCodes
    {
        /// <summary>
        /// Members are numbered from 0 in the order written, so Absent is 0 and is what an unset
        /// StatusCodes value holds, not None. Adding or moving a name renumbers every name after
        /// it, which matters wherever a code is stored or passed as a number.
        /// </summary>
        Absent, AcceptConnection, AddressDoesntExist, AddressInUse, AddressResolutionFailed, Authenticating,
        AuthenticationError, AuthenticationTransient, BadApplication, BadHost, BrokenByLocal, BrokenByRemote, Busy,
        ClientConnected, ClientConnecting, ClientDisconnected, Closed, ConfigurationIncomplete, ConnectError,
        ConnectFailed, ConnectSucceeded, ConnectTimeOut, Connected, Connecting, ConnectionError, ConnectionFailed,
        ConnectionLost, ConnectionRefused, ConnectionTransient, Disabled, Disabling, Disconnected, Disconnecting,
        Enabled, Enabling, Error, Fail, Faulted, HoldingBroken, HostUnreachable, Idle, IncompatibleProtocol,
        Indeterminate, Initialized, Initializing, InvalidAddress, LinkRejected, ListenError, Listening,
        ListeningOnPort, LogonFail, LogonSuccessful, Lost, MaintainingBroken, MaxClientConnect,
        NameResolutionFailure, NoClient, NoHost, NoSocketsAvailable, None, NotConnected, NullAddress, Online, Opening,
        Other, PasswordError, PollRequest, Ready, Reconnecting, RequestConnect, RequestLogon, Reset, ResolutionError,
        Resolving, ResolvingHost, Standby, Timeout, UnableToResolve, Unknown, Unspecified, WaitingForRetry,
        WaitingToConnect
    }
}
