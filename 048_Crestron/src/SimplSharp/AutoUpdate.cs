/*
 * Exposes auto update control as a static facade that forwards each property, method and event
 * subscription to one shared AutoUpdateInternal instance, which the static constructor builds on
 * appliance platforms. Nearly every member first calls CreateInternalClass. That call rejects the
 * server platform and checks the credentials stored by SetAuthenticationCredentials for
 * configuration access when the program number is nonzero and authentication is on. While the
 * shared event is set, it also asks the internal object to query initial states, tagged with the
 * calling ApiCall. The value is read or written, or the handler attached, only after those checks
 * pass, so when authentication is active the credentials must be set before other members are
 * used. When the program stops, a status handler closes the internal message queues.
 */
using System;
using Crestron.Infrastructure;
using Crestron.SimplSharp;                          				// For Basic SIMPL# Classes
using Crestron.SimplSharp.Scheduler;
using Crestron.SimplSharp.CrestronAuthentication;
using Microsoft.Win32;
using Crestron.AutoUpdateApiInternal;
using Crestron.AutoUpdateApiCommon;

namespace Crestron.SimplSharp
{
    namespace AutoUpdate
    {
        /// <summary>
        /// Holds only static state, so every caller in the program shares one internal object, one
        /// stored credential pair and one pair of registry-derived paths.
        /// </summary>
        public static class AutoUpdate
        {
            #region Constants/Structures

            /// <summary>
            /// Fallback catalog address that the PluginCatalogUrl setter stores when it is given an
            /// empty value or the plain-HTTP spelling of this same address.
            /// </summary>
            private const string DefaultPluginCatalogUrl = "https://updates.example/autofwupdates/AU-Plugin-Catalog.txt";

            #endregion

            #region Event Declarations

            /// <summary>
            /// Unlike the other events, both accessors test the platform themselves before
            /// CreateInternalClass repeats the test, so on a server they throw
            /// NotSupportedException without touching the internal object.
            /// </summary>
            public static event AutoUpdateChangeEventHandler AutoUpdateChange
            {
                add
                {
                    if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
                    {
                        throw new NotSupportedException("AutoUpdate is not supported on this platform.");
                    }

                    // As with the other events, the platform and credential checks in
                    // CreateInternalClass run before the handler is attached, so a caller that
                    // fails authentication is never subscribed.
                    CreateInternalClass(ApiCall.AutoUpdateChangeAdd);
                    _autoUpdateInternal.AutoUpdateChange += value;
                }
                remove 
                {
                    if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
                    {
                        throw new NotSupportedException("AutoUpdate is not supported on this platform.");
                    }

                    // The handler is removed before CreateInternalClass runs, so it is detached
                    // even when the credential check that follows throws
                    // InvalidOperationException.
                    _autoUpdateInternal.AutoUpdateChange -= value;
                    CreateInternalClass(ApiCall.AutoUpdateChangeRemove);
                }
            }

            /// <summary>
            /// Each accessor of this and the remaining events runs CreateInternalClass before
            /// touching the internal event, so a failed platform or credential check throws and
            /// leaves the subscription list unchanged.
            /// </summary>
            public static event InitialUpdateInformationChangeEventHandler InitialUpdateInformationChange
            {
                add
                {
                    CreateInternalClass(ApiCall.InitialUpdateInformationChangeAdd);
                    _autoUpdateInternal.InitialUpdateInformationChange += value;
                }
                remove
                {
                    CreateInternalClass(ApiCall.InitialUpdateInformationChangeRemove);
                    _autoUpdateInternal.InitialUpdateInformationChange -= value;
                }
            }

            public static event RemoteServerToControlSystemUpdateProgressChangeEventHandler RemoteServerToControlSystemUpdateProgressChange
            {
                add
                {
                    CreateInternalClass(ApiCall.RemoteServerToControlSystemUpdateProgressChangeAdd);
                    _autoUpdateInternal.RemoteServerToControlSystemUpdateProgressChange += value;
                }
                remove
                {
                    CreateInternalClass(ApiCall.RemoteServerToControlSystemUpdateProgressChangeRemove);
                    _autoUpdateInternal.RemoteServerToControlSystemUpdateProgressChange -= value;
                }
            }

            public static event ControlSystemToDeviceUpdateProgressChangeEventHandler ControlSystemToDeviceUpdateProgressChange
            {
                add
                {
                    CreateInternalClass(ApiCall.ControlSystemToDeviceUpdateProgressChangeAdd);
                    _autoUpdateInternal.ControlSystemToDeviceUpdateProgressChange += value;
                }
                remove
                {
                    CreateInternalClass(ApiCall.ControlSystemToDeviceUpdateProgressChangeRemove);
                    _autoUpdateInternal.ControlSystemToDeviceUpdateProgressChange -= value;
                }
            }

            public static event TimeToPerformUpdateChangeEventHandler TimeToPerformUpdateChange
            {
                add
                {
                    CreateInternalClass(ApiCall.TimeToPerformUpdateChangeAdd);
                    _autoUpdateInternal.TimeToPerformUpdateChange += value;
                }
                remove
                {
                    CreateInternalClass(ApiCall.TimeToPerformUpdateChangeRemove);
                    _autoUpdateInternal.TimeToPerformUpdateChange -= value;
                }
            }

            public static event GeneratedDeviceListsChangeEventHandler GeneratedDeviceListsChange
            {
                add
                {
                    CreateInternalClass(ApiCall.GeneratedDeviceListsChangeAdd);
                    _autoUpdateInternal.GeneratedDeviceListsChange += value;
                }
                remove
                {
                    CreateInternalClass(ApiCall.GeneratedDeviceListsChangeRemove);
                    _autoUpdateInternal.GeneratedDeviceListsChange -= value;
                }
            }

            #endregion

            #region Delegate Declarations

            /// <summary>
            /// Handlers receive a single args object and no sender parameter, so subscribers must
            /// take any state they need from the args.
            /// </summary>
            public delegate void AutoUpdateChangeEventHandler(AutoUpdateEventArgs args);
            public delegate void InitialUpdateInformationChangeEventHandler(InitialUpdateInformationEventArgs args);
            public delegate void RemoteServerToControlSystemUpdateProgressChangeEventHandler(RemoteServerToControlSystemUpdateProgressEventArgs args);
            public delegate void ControlSystemToDeviceUpdateProgressChangeEventHandler(ControlSystemToDeviceUpdateProgressEventArgs args);
            public delegate void TimeToPerformUpdateChangeEventHandler(TimeToPerformUpdateEventArgs args);
            public delegate void GeneratedDeviceListsChangeEventHandler(GeneratedDeviceListsEventArgs args);

            #endregion

            #region Variables

            /// <summary>
            /// Shared internal object, assigned only by the static constructor and only on
            /// appliance platforms; the forwarding members read it after CreateInternalClass has
            /// run.
            /// </summary>
            internal static AutoUpdateInternal _autoUpdateInternal;
            /// <summary>
            /// Credential pair checked by CreateInternalClass and GenerateDeviceLists; it is
            /// replaced only through SetAuthenticationCredentials and lasts for the life of the
            /// program.
            /// </summary>
            private static string _username = "";
            private static string _password = "";
            
            static Crestron.Infrastructure.CCriticalSection _InternalClassProtection = new Crestron.Infrastructure.CCriticalSection();
            /// <summary>
            /// Because the event starts set and does not reset itself, Wait(0) in
            /// CreateInternalClass returns true immediately for as long as it stays set, so each
            /// call triggers QueryForInitialStates.
            /// </summary>
            static CEvent _InternalEvent = new CEvent(true, true);//set initial and manual

            /// <summary>
            /// Both paths are filled by ReadRegistryItems only when the registry key opens;
            /// otherwise they stay null and the getters below return null.
            /// </summary>
            static string _logFilesDirectory;
            static string _releaseNotesFile;

            #endregion

            #region Properties

            /// <summary>
            /// Stores the pair without validating it; validation happens later on each call through
            /// CreateInternalClass, where a wrong pair surfaces as InvalidOperationException.
            /// </summary>
            public static void SetAuthenticationCredentials(string username, string password)
            {
                if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
                {
                    throw new NotSupportedException("AutoUpdate is not supported on this platform.");
                }

                _username = username;
                _password = password;
            }

            /// <summary>
            /// Reads the state after CreateInternalClass, so the initial-state query tagged
            /// AutoUpdateStateGet runs before the value is returned.
            /// </summary>
            public static eAutoUpdateState AutoUpdateState
            {
                get
                {
                    CreateInternalClass(ApiCall.AutoUpdateStateGet);

                    return _autoUpdateInternal.AutoUpdateState;
                }
            }

            /// <summary>
            /// Allows the program to determine whether auto update is installed and enabled
            /// </summary>
            public static bool Enabled
            {
                get 
                {
                    // The catch blocks in these accessors rethrow the caught exception unchanged,
                    // with its stack trace, so callers see the same NotSupportedException,
                    // InvalidOperationException or internal error that was raised.
                    try
                    {
                        CreateInternalClass(ApiCall.EnabledGet);
                        return _autoUpdateInternal.Enable;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                set
                {
                    try
                    {
                        CreateInternalClass(ApiCall.EnabledSet);
                        _autoUpdateInternal.Enable = value;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }

            public static string ManifestUrl
            {
                get
                {
                    try
                    {
                        CreateInternalClass(ApiCall.ManifestUrlGet);
                        return _autoUpdateInternal.ManifestURL;
                    }
                    catch (Exception)
                    {
                        throw;
                    }

                }
                set
                {
                    try
                    {
                        CreateInternalClass(ApiCall.ManifestUrlSet);
                        _autoUpdateInternal.ManifestURL = value;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }

            public static string PluginCatalogUrl
            {
                get
                {
                    try
                    {
                        CreateInternalClass(ApiCall.PluginCatalogUrlGet);
                        return _autoUpdateInternal.PluginCatalogURL;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                set
                {
                    try
                    {
                        CreateInternalClass(ApiCall.PluginCatalogUrlSet);
                        // An empty string stores the default. Otherwise both sides are uppercased
                        // and the default's HTTPS scheme is rewritten to HTTP before comparing, so
                        // only the default written with http, in any letter case, is swapped for
                        // the HTTPS default. Any other value, including the HTTPS default itself,
                        // is stored as given.
                        if (value.Length > 0)
                        {
                            // Example: the default address typed with http in lowercase uppercases
                            // to the same text as the rewritten default, CompareTo returns 0, and
                            // the HTTPS default is stored in its place.
                            if (value.ToUpper().CompareTo(DefaultPluginCatalogUrl.ToUpper().Replace("HTTPS", "HTTP")) == 0)
                            {
                                _autoUpdateInternal.PluginCatalogURL = DefaultPluginCatalogUrl;
                            }
                            else
                            {
                                _autoUpdateInternal.PluginCatalogURL = value;
                            }
                        }
                        else
                        {
                            _autoUpdateInternal.PluginCatalogURL = DefaultPluginCatalogUrl;
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }

            /// <summary>
            /// No range check is done here; the value goes to the internal object exactly as given,
            /// after the usual platform and credential checks.
            /// </summary>
            public static uint PollIntervalTime
            {
                get
                {
                    try
                    {
                        CreateInternalClass(ApiCall.PollIntervalTimeGet);
                        return _autoUpdateInternal.PollIntervalTime;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                set
                {
                    try
                    {
                        CreateInternalClass(ApiCall.PollIntervalTimeSet);
                        _autoUpdateInternal.PollIntervalTime = value;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }

            /// <summary>
            /// Maps the current state to a boolean. The six states listed count as idle and return
            /// false, and every other eAutoUpdateState value returns true, so a state with no case
            /// of its own is reported as an update in progress.
            /// </summary>
            public static bool UpdateInProgress
            {
                get
                {
                    CreateInternalClass(ApiCall.UpdateInProgressGet);

                    bool status = true;

                    switch (_autoUpdateInternal.AutoUpdateState)
                    {
                        case eAutoUpdateState.UpdateCancellationComplete:
                        case eAutoUpdateState.UpdateFinished:
                        case eAutoUpdateState.UpdateDenied:
                        case eAutoUpdateState.UpdateStateNone:
                        case eAutoUpdateState.GeneratingDeviceListsFinished:
                        case eAutoUpdateState.UpdateInitialized:
                            status = false;
                            break;
                        default:
                            status = true;
                            break;
                    }

                    return status;
                }
            }

            public static string RemoteServerLoginName
            {
                get
                {
                    try
                    {
                        CreateInternalClass(ApiCall.RemoteServerLoginNameGet);
                        return _autoUpdateInternal.RemoteServerLoginName;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                set
                {
                    try
                    {
                        CreateInternalClass(ApiCall.RemoteServerLoginNameSet);
                        _autoUpdateInternal.RemoteServerLoginName = value;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }

            /// <summary>
            /// The getter never returns the stored secret: it reports SET when the stored password
            /// is non-empty and NOT SET when it is empty, while the setter writes the real value.
            /// </summary>
            public static string RemoteServerLoginPassword
            {
                get
                {
                    try
                    {
                        string status = "";

                        CreateInternalClass(ApiCall.RemoteServerLoginPasswordGet);

                        if (_autoUpdateInternal.RemoteServerLoginPassword.Length > 0)
                        {
                            status = "SET";
                        }
                        else
                        {
                            status = "NOT SET";
                        }

                        return status;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                set
                {
                    try
                    {
                        CreateInternalClass(ApiCall.RemoteServerLoginPasswordSet);
                        _autoUpdateInternal.RemoteServerLoginPassword = value;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }

            public static string DeviceConnectLoginName
            {
                get
                {
                    try
                    {
                        CreateInternalClass(ApiCall.DeviceConnectLoginNameGet);
                        return _autoUpdateInternal.DeviceConnectUsername;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                set
                {
                    try
                    {
                        CreateInternalClass(ApiCall.DeviceConnectLoginNameSet);
                        _autoUpdateInternal.DeviceConnectUsername = value;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }

            /// <summary>
            /// Same masking as RemoteServerLoginPassword: the getter only reports whether a device
            /// password is stored, never its text.
            /// </summary>
            public static string DeviceConnectLoginPassword
            {
                get
                {
                    try
                    {
                        string status = "";

                        CreateInternalClass(ApiCall.DeviceConnectLoginPasswordGet);

                        if (_autoUpdateInternal.DeviceConnectPassword.Length > 0)
                        {
                            status = "SET";
                        }
                        else
                        {
                            status = "NOT SET";
                        }

                        return status;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                set
                {
                    try
                    {
                        CreateInternalClass(ApiCall.DeviceConnectLoginPasswordSet);
                        _autoUpdateInternal.DeviceConnectPassword = value;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }

            /// <summary>
            /// These date and status strings are returned exactly as the internal object formats
            /// them; nothing is parsed or converted here.
            /// </summary>
            public static string LastManifestDownloadDateTime
            {
                get
                {
                    try
                    {
                        CreateInternalClass(ApiCall.LastManifestDownloadDateTimeGet);
                        return _autoUpdateInternal.LastManifestDownloadDateTime;
                    }
                    catch (Exception)
                    {
                        throw;
                    }

                }
            }

            public static string LastErrorReceived
            {
                get
                {
                    try
                    {
                        CreateInternalClass(ApiCall.LastErrorReceivedGet);
                        return _autoUpdateInternal.LastErrorReceived;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }

            public static string LastManifestCheckDateTime
            {
                get
                {
                    try
                    {
                        CreateInternalClass(ApiCall.LastManifestCheckDateTimeGet);
                        return _autoUpdateInternal.LastManifestCheckDateTime;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }

            public static string LastManifestCheckStatus
            {
                get
                {
                    try
                    {
                        CreateInternalClass(ApiCall.LastManifestCheckStatusGet);
                        return _autoUpdateInternal.LastManifestCheckStatus;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }

            /// <summary>
            /// Runs the platform and credential checks before returning the registry-derived path,
            /// so a caller that fails authentication gets InvalidOperationException rather than the
            /// path.
            /// </summary>
            internal static string LogFilesDirectory
            {
                get
                {
                    CreateInternalClass(ApiCall.LogFilesDirectoryGet);
                    return _logFilesDirectory;
                }
            }

            private static string ReleaseNotesFile
            {
                get
                {
                    CreateInternalClass(ApiCall.ReleaseNotesFileGet);
                    return _releaseNotesFile;
                }
            }


            #endregion

            #region Methods

            /// <summary>
            /// Forwards to SetTimeToPerformUpdate, so it gets the same checks and the same range
            /// limits.
            /// </summary>
            [Obsolete("Use the SetTimeToPerformUpdate method instead.", false)]
            public static void TimeToPerformUpdate(ScheduledEventCommon.eWeekDays scheduledDay, uint hours, uint minutes)
            {
                SetTimeToPerformUpdate(scheduledDay, hours, minutes);
            }

            public static void SetTimeToPerformUpdate(ScheduledEventCommon.eWeekDays scheduledDay, uint hours, uint minutes)
            {
                try
                {
                    // The credential check runs before the range checks, so an unauthenticated
                    // call with bad times reports the authentication error first.
                    CreateInternalClass(ApiCall.SetTimeToPerformUpdate);

                    // The hour and minute limits apply only to specific weekdays; for Daily and
                    // Onetime the values reach ChangeTimeToPerformUpdate unchecked. Example: a
                    // weekday with hours 24 throws ArgumentOutOfRangeException for hours, while
                    // Daily with hours 24 is passed through. Hours are tested first, so 24 and 60
                    // together report hours.
                    if ((scheduledDay != ScheduledEventCommon.eWeekDays.Daily) && (scheduledDay != ScheduledEventCommon.eWeekDays.Onetime))
                    {
                        if (hours > 23)
                        {
                            throw new ArgumentOutOfRangeException("hours", "Hours must be between 0 and 23");
                        }

                        if (minutes > 59)
                        {
                            throw new ArgumentOutOfRangeException("minutes", "Minutes must be between 0 and 59");
                        }
                    }

                    _autoUpdateInternal.ChangeTimeToPerformUpdate(scheduledDay, hours, minutes);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            /// <summary>
            /// Fills all three out values from the internal object once the usual platform and
            /// credential checks pass.
            /// </summary>
            public static void GetTimeToPerformUpdate(out ScheduledEventCommon.eWeekDays scheduledDay, out uint hours, out uint minutes)
            {
                try
                {
                    CreateInternalClass(ApiCall.GetTimeToPerformUpdate);
                    _autoUpdateInternal.GetTimeToPerformUpdate(out scheduledDay, out hours, out minutes);
                }
                catch (Exception)
                {
                    throw;
                }
            }

            /// <summary>
            /// Checks the remote server for new updates
            /// </summary>
            public static void CheckNow()
            {
                try
                {
                    CreateInternalClass(ApiCall.CheckNow);
                    _autoUpdateInternal.CheckNow();
                }
                catch (Exception)
                {
                    throw;
                }

            }

            /// <summary>
            /// Forces an update to occur now.
            /// </summary>
            public static void ForceUpdateNow()
            {
                try
                {
                    CreateInternalClass(ApiCall.ForceUpdateNow);
                    _autoUpdateInternal.ForceUpdateNow();
                }
                catch (Exception)
                {
                    throw;
                }
            }

            /// <summary>
            /// Passes the caller's yes or no answer to the internal object. There is no try block
            /// here, but the CreateInternalClass checks still run first.
            /// </summary>
            public static void PerformUpdateInResponseToEvent(bool performUpdate)
            {
                CreateInternalClass(ApiCall.PerformUpdateInResponseToEvent);
                _autoUpdateInternal.PerformUpdateInResponseToEvent(performUpdate);
            }

            /// <summary>
            /// Cancels an update if one is downloading or uploading
            /// </summary>
            public static void CancelUpdate()
            {
                try
                {
                    CreateInternalClass(ApiCall.CancelUpdate);
                    _autoUpdateInternal.CancelUpdate();
                }
                catch (Exception)
                {
                    throw;
                }
            }

            /// <summary>
            /// Generates device lists
            /// </summary>
            public static void GenerateDeviceLists()
            {
                try
                {
                    // This repeats the platform test and the credential check itself and does not
                    // call CreateInternalClass. As a result, GenerateDeviceLists skips the
                    // initial-state query.
                    if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
                    {
                        throw new NotSupportedException("AutoUpdate is not supported on this platform.");
                    }

                    // As in CreateInternalClass, an application number of zero or disabled
                    // authentication skips the credential test. Otherwise the token for the stored
                    // pair must reach at least ConfigurationAccess.
                    if ((InitialParametersClass.ApplicationNumber != 0) && (Authentication.Enabled))
                    {
                        if (Authentication.GetAuthenticationToken(_username, _password).Access < Authentication.AuthorizationLevel.ConfigurationAccess)
                        {
                            throw new InvalidOperationException("User credentials cannot be authenticated.");
                        }
                    }

                    _autoUpdateInternal.GenerateDeviceLists();
                }
                catch (Exception)
                {
                    throw;
                }
            }

            #endregion

            #region Private methods

            /// <summary>
            /// Checks platform and credentials, then queries the initial states for the given API call
            /// </summary>
            private static void CreateInternalClass(ApiCall fromWhichApiCall)
            {
                // The steps run in a fixed order: platform test, credential test, then the
                // initial-state query. The query runs only after both tests pass, so a rejected
                // caller never reaches the internal object.
                if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
                {
                    throw new NotSupportedException("AutoUpdate is not supported on this platform.");
                }

                // Skipped when ApplicationNumber is 0 or authentication is off. Otherwise a token
                // is requested on every call, and any access level below ConfigurationAccess
                // throws.
                if ((InitialParametersClass.ApplicationNumber != 0) && (Authentication.Enabled))
                {
                    if (Authentication.GetAuthenticationToken(_username, _password).Access < Authentication.AuthorizationLevel.ConfigurationAccess)
                    {
                        throw new InvalidOperationException("User credentials cannot be authenticated.");
                    }
                }

                // Wait with a zero timeout polls the event without blocking: it returns true while
                // the event is set, so the query runs, and false if it has been reset, so control
                // returns straight to the caller's operation.
                if (_InternalEvent.Wait(0))
                {
                    _autoUpdateInternal.QueryForInitialStates(fromWhichApiCall);
                }
            }

            /// <summary>
            /// On appliance platforms the stop handler is registered and the registry paths are
            /// read before the internal object is built. On any other platform nothing is set up
            /// and _autoUpdateInternal stays null. An exception here propagates as a
            /// TypeInitializationException, and the class cannot be used for the rest of the
            /// program.
            /// </summary>
            static AutoUpdate()
            {
                try
                {
                    if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Appliance)
                    {
                        CrestronEnvironment.ProgramStatusEventHandler += new ProgramStatusEventHandler(CrestronEnvironment_ProgramStatusEventHandler);

                        ReadRegistryItems();

                        _autoUpdateInternal = new Crestron.AutoUpdateApiInternal.AutoUpdateInternal();
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }

            /// <summary>
            /// Returns early on a server. Otherwise only the Stopping event acts, logging the
            /// program number and closing the internal message parser's queues; every other status
            /// event is ignored.
            /// </summary>
            private static void CrestronEnvironment_ProgramStatusEventHandler(eProgramStatusEventType programEventType)
            {
                if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
                {
                    return;
                }
                
                // Close the queues when program is stopping 
                if (programEventType == eProgramStatusEventType.Stopping)
                {
                    Logger.Info(string.Format("Program {0} Stopping - Closing Queues.", InitialParametersClass.ApplicationNumber));
                    _autoUpdateInternal.msgParser.CloseQueues();
                }
            }

            private static void ReadRegistryItems()
            {
                if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
                {
                    return;
                }

                RegistryKey rKey = null;	// Make a place for our 'AutoUpdate' key to 'hang'
                try
                {

                    //	Open the registry key for read-only-access.
                    rKey = Registry.LocalMachine?.OpenSubKey("Crestron\\Start\\AutoUpdateInterface\\", false);
                    // If LocalMachine or the subkey is unavailable, rKey is null and both paths
                    // stay unset.
                    if (rKey != null)
                    {
                        // Extract the Log File Directory from the registry key.
                        _logFilesDirectory = Convert.ToString(rKey.GetValue("LogFilesDirectory", "\\AutoUpdateLogs\\"));
                        // Guarantees the trailing separator, so the file name appended next forms
                        // a path inside the directory instead of joining onto the directory's last
                        // name.
                        if (!(_logFilesDirectory.EndsWith("\\")))
                        {
                            _logFilesDirectory += "\\";
                        }

                        // Build the Release Notes file path in the log directory.
                        _releaseNotesFile = _logFilesDirectory + "AutoUpdateReleaseNotes.txt";

                    }
                }
                catch (Exception)
                {
                    throw;

                }
                finally
                {
                    // The finally block closes the key on both the normal path and the exception
                    // path.
                    if (rKey != null)
                        rKey.Close();
                }
            }

            #endregion
        }
    }
}
