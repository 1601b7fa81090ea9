/*
 * Turns messages from the auto-update side into state on the owning AutoUpdateInternal object and
 * into its change events. Each handler reads one typed struct for the current message through a
 * base-class getter, copies the value or state into the owner, and in most cases raises the
 * matching owner Trigger event unless the NoNotification bit is set in the message flags. String
 * payloads are read with an explicit length: the message length minus the fixed header size.
 * Comma-separated device name lists may arrive split across several messages, and CreateDeviceList
 * joins the parts before any event fires.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using Crestron.AutoUpdateInterface;
using Crestron.SimplSharp;
using Crestron.SimplSharp.AutoUpdate;

using Crestron.Infrastructure;
using Crestron.AutoUpdateApiInternal;

using Crestron.AutoUpdateApiCommon;


using eWeekDays = Crestron.SimplSharp.Scheduler.ScheduledEventCommon.eWeekDays;

namespace Crestron.AutoUpdateInterface
{
	/// <summary>
	/// Overrides the base parser's per-message handlers for the API side; a handler that reads a
	/// struct calls the base Get method for that message's struct type, and handlers with empty
	/// bodies leave their messages without effect.
	/// </summary>
	class AutoUpdateInterfaceAUItoAPIMessageParser : AutoUpdateInterfaceDataMessageParser
	{
		/// <summary>
		/// AutoUpdateInternal instance whose internal fields the handlers write directly and whose
		/// Trigger methods raise the change events; it is set once, in the constructor.
		/// </summary>
		private AutoUpdateInternal _owner;
        /// <summary>
		/// used to keep track of when DeviceTypeList is finished with all String Messages
		/// </summary>
        private Boolean isManifestListFinished = false;
        /// <summary>
        /// used to keep track of when DeviceList is finished with all String Messages
        /// </summary>
        private Boolean isAllListFinished = false;

        /// <summary>
        /// Stores the owner and names this app's queue pair; the queue size, message size, write
        /// timeout and thread priority go to the base unchanged.
        /// </summary>
        internal AutoUpdateInterfaceAUItoAPIMessageParser(Int32 appNumber, int maxAppMessageQSize, int maxAppMessageSize, int QueueWriteTimeout, Int32 PerAppThreadPriority, AutoUpdateInternal Owner)
            : base(appNumber, maxAppMessageQSize, maxAppMessageSize, QueueWriteTimeout, PerAppThreadPriority)
		{
            _owner = Owner;

            // Marks this parser as neither the engine nor a named app; _appName below takes the
            // numbered API form instead.
            _IsEngine = false;
            _IsNamedApp = false;
            // _appName must exist before the queue names are built from it. D2 pads to two digits,
            // so app 3 gives API_APP03 with queues AU_FROM_API_APP03_QUEUE and
            // AU_TO_API_APP03_QUEUE, while 123 keeps all three digits.
            _appName = string.Format("API_APP{0:D2}", _appNumber);

            string inboundQueueName = "AU_FROM_" + _appName + "_QUEUE";
            string outboundQueueName = "AU_TO_" + _appName + "_QUEUE";

            CreateAppSpecificQueues(outboundQueueName, inboundQueueName);
		}

		/// <summary>
		/// Convert.ToBoolean on the integer payload is true for any nonzero value, so 1 and 2 both
		/// enable and only 0 disables.
		/// </summary>
		internal override void ProcessEnable()
        {
            try
            {
                AutoUpdateIntegerValueStruct incomingStruct = GetAutoUpdateIntegerValueStruct();

                _owner._enable = Convert.ToBoolean(incomingStruct.autoUpdateValue);

                // Masking with NoNotification leaves a nonzero value only when that bit is set, so
                // the event is raised only when the sender did not ask for a silent update; the
                // same test recurs in the handlers below.
                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
				{
					_owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.Enabled);
				}

			}
			catch(Exception)
			{
				// The catch only rethrows, and a bare throw keeps the original stack trace, so
				// errors from reading the struct or from event subscribers still reach the caller;
				// the other handlers repeat this pattern.
				throw;
			}
		}

        internal override void ProcessVerifySignature()
        {
            try
            {
                AutoUpdateIntegerValueStruct incomingStruct = GetAutoUpdateIntegerValueStruct();

                _owner._verifySignature = Convert.ToBoolean(incomingStruct.autoUpdateValue);

                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                {
                    _owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.VerifySignature);
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// A nonzero payload sets _disAllowDowngrade; as with the other boolean settings, 0 is the
        /// only false value.
        /// </summary>
        internal override void ProcessAUDisAllowDowngrade()
        {
            try
            {
                AutoUpdateIntegerValueStruct incomingStruct = GetAutoUpdateIntegerValueStruct();
                
                _owner._disAllowDowngrade = Convert.ToBoolean(incomingStruct.autoUpdateValue);

                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                {
                    _owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.DisAllowDowngrade);
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Payload length is the message length minus the header size
        /// AutoUpdateMessageSize.AutoUpdateStruct, so a message of header size plus 30 bytes yields
        /// a 30-byte URL.
        /// </summary>
        internal override unsafe void ProcessManifestUrl()
        {
            try
            {
                AutoUpdateStringValueStruct incomingStruct = GetAutoUpdateStringValueStruct();
 
                _owner._manifestURL = BytePtrToString(incomingStruct.autoUpdateValue, incomingStruct.autoUpdateMessageLength - (uint)AutoUpdateMessageSize.AutoUpdateStruct);
                
                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
				{
					_owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.ManifestUrl);
				}

			}
			catch(Exception)
			{
				throw;
			}
		}

        /// <summary>
        /// Stored into _pluginCatalogURL by the same length rule as the manifest URL.
        /// </summary>
        internal override unsafe void ProcessPluginCatalogUrl()
        {
            try
            {
                AutoUpdateStringValueStruct incomingStruct = GetAutoUpdateStringValueStruct();

                _owner._pluginCatalogURL = BytePtrToString(incomingStruct.autoUpdateValue, incomingStruct.autoUpdateMessageLength - (uint)AutoUpdateMessageSize.AutoUpdateStruct);

                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                {
                    _owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.PluginCatalogUrl);
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The login name, like the other string settings, replaces the owner's stored value
        /// outright rather than appending to it.
        /// </summary>
        internal override unsafe void ProcessRemoteServerLoginName()
        {
            try
            {
                AutoUpdateStringValueStruct incomingStruct = GetAutoUpdateStringValueStruct();

                _owner._remoteServerLoginName = BytePtrToString(incomingStruct.autoUpdateValue, incomingStruct.autoUpdateMessageLength - (uint)AutoUpdateMessageSize.AutoUpdateStruct);
                
                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
				{
					_owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.RemoteServerLoginName);
				}

			}
			catch(Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// The password is stored on the owner as plain text, and the event names only the change
		/// type, so it carries no value.
		/// </summary>
		internal override unsafe void ProcessRemoteServerLoginPassword()
        {
            try
            {
                AutoUpdateStringValueStruct incomingStruct = GetAutoUpdateStringValueStruct();

                _owner._remoteServerLoginPassword = BytePtrToString(incomingStruct.autoUpdateValue, incomingStruct.autoUpdateMessageLength - (uint)AutoUpdateMessageSize.AutoUpdateStruct);

                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                {
                    _owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.RemoteServerLoginPassword);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        internal override unsafe void ProcessDeviceConnectUsername()
        {
            try
            {
                AutoUpdateStringValueStruct incomingStruct = GetAutoUpdateStringValueStruct();

                _owner._deviceConnectUsername = BytePtrToString(incomingStruct.autoUpdateValue, incomingStruct.autoUpdateMessageLength - (uint)AutoUpdateMessageSize.AutoUpdateStruct);

                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                {
                    _owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.DeviceConnectUsername);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        internal override unsafe void ProcessDeviceConnectPassword()
        {
            try
            {
                AutoUpdateStringValueStruct incomingStruct = GetAutoUpdateStringValueStruct();

                _owner._deviceConnectPassword = BytePtrToString(incomingStruct.autoUpdateValue, incomingStruct.autoUpdateMessageLength - (uint)AutoUpdateMessageSize.AutoUpdateStruct);

                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                {
                    _owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.DeviceConnectPassword);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sets only the hour and minute and leaves AuTimeDayToPerformUpdate unchanged. It raises
        /// no event whatever the flags say, and writes the same owner fields as the update-time
        /// handler.
        /// </summary>
        internal override void ProcessTimeToPerformDiscovery()
		{
			try
			{
				AutoUpdateTimeToPerformDiscoveryStruct incomingStruct = GetAutoUpdateTimeToPerformDiscoveryStruct();

				_owner.AuTimeHour = incomingStruct.autoUpdateHours;
                _owner.AuTimeMinute = incomingStruct.autoUpdateMinutes;
			}
			catch(Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// The day is cast straight from the UInt32 payload to eWeekDays, and the event arguments
		/// come from the struct rather than from the owner's fields.
		/// </summary>
		internal override void ProcessTimeToPerformUpdate()
		{
			try
			{
				AutoUpdateTimeToPerformUpdateStruct incomingStruct = GetAutoUpdateTimeToPerformUpdateStruct();

				_owner.AuTimeDayToPerformUpdate = (eWeekDays)incomingStruct.autoUpdateDayOfWeek;
				_owner.AuTimeHour = incomingStruct.autoUpdateHours;
                _owner.AuTimeMinute = incomingStruct.autoUpdateMinutes;

				if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
				{
					_owner.TriggerTimeToPerformUpdateChangeEvent((eWeekDays)incomingStruct.autoUpdateDayOfWeek, incomingStruct.autoUpdateHours, incomingStruct.autoUpdateMinutes);
				}
			}
			catch(Exception)
			{
				throw;
			}
        }

		/// <summary>
		/// The raw payload value is stored unchanged; no unit conversion happens here.
		/// </summary>
		internal override void ProcessPollIntervalTime()
        {
            try
            {
                AutoUpdateIntegerValueStruct incomingStruct = GetAutoUpdateIntegerValueStruct();

                _owner._pollIntervalTime = incomingStruct.autoUpdateValue;
                
                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
				{
					_owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.PollIntervalTime);
				}

			}
			catch(Exception)
			{
				throw;
			}
        }

        /// <summary>
        /// The state is assigned before the event is raised, so a subscriber that reads
        /// AutoUpdateState inside its handler already sees UpdateIsAvailable. The state is set even
        /// when notification is suppressed, and the state handlers below keep this order.
        /// </summary>
        internal override void ProcessUpdateIsAvailable()
		{
			try
			{
				AutoUpdateNoValueStruct incomingStruct = GetAutoUpdateNoValueStruct();

				_owner.AutoUpdateState = eAutoUpdateState.UpdateIsAvailable;
				if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
				{
					_owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.UpdateIsAvailable);
				}
			}
			catch(Exception)
			{
				throw;
			}
		}

		internal override void ProcessUpdateStartedWithNoConfirmation()
		{
			try
			{
				AutoUpdateNoValueStruct incomingStruct = GetAutoUpdateNoValueStruct();

				_owner.AutoUpdateState = eAutoUpdateState.UpdateStartedWithNoConfirmation;
                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                {
					_owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.UpdateStartedWithNoConfirmation);
                }
			}
			catch(Exception)
			{
				throw;
			}
		}

		internal override void ProcessAutoUpdateDownloadingPlugins()
		{
			try
			{
				AutoUpdateNoValueStruct incomingStruct = GetAutoUpdateNoValueStruct();

				_owner.AutoUpdateState = eAutoUpdateState.UpdateDownloadingPlugins;
				if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
				{
					_owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.UpdateDownloadingPlugins);
				}
			}
			catch(Exception)
			{
				throw;
			}
		}

		internal override void ProcessAutoUpdateRunningDiscovery()
		{
			try
			{
				AutoUpdateNoValueStruct incomingStruct = GetAutoUpdateNoValueStruct();

				_owner.AutoUpdateState = eAutoUpdateState.UpdateRunningDiscovery;
				if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
				{
					_owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.UpdateRunningDiscovery);
				}
			}
			catch(Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Besides the state, the cancellation handlers keep CancelIssued in step: both in-progress
		/// forms set it true and ProcessUpdateCancellationComplete clears it, the same rules
		/// ProcessAutoUpdateState applies.
		/// </summary>
		internal override void ProcessUpdateCancellationInProgress()
		{
			try
			{
				AutoUpdateNoValueStruct incomingStruct = GetAutoUpdateNoValueStruct();

				_owner.AutoUpdateState = eAutoUpdateState.UpdateCancellationInProgress;
                _owner.CancelIssued = true;
				if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
				{
					_owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.UpdateCancelInProgress);
				}
			}
			catch(Exception)
			{
				throw;
			}
		}

        internal override void ProcessUpdateCancellationThroughForceInProgress()
        {
            try
            {
                AutoUpdateNoValueStruct incomingStruct = GetAutoUpdateNoValueStruct();

                _owner.AutoUpdateState = eAutoUpdateState.UpdateCancellationThroughForceInProgress;
                _owner.CancelIssued = true;
                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                {
                    _owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.UpdateCancellationThroughForceInProgress);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        internal override void ProcessUpdateCancellationComplete()
		{
			try
			{
				AutoUpdateNoValueStruct incomingStruct = GetAutoUpdateNoValueStruct();

				_owner.AutoUpdateState = eAutoUpdateState.UpdateCancellationComplete;
                // Clearing the flag here ends the cancellation window that either in-progress
                // handler opened.
                _owner.CancelIssued = false;
				if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
				{
					_owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.UpdateCancelComplete);
				}
			}
			catch(Exception)
			{
				throw;
			}
		}

		internal override void ProcessUpdateStarted()
		{
			try
			{
				AutoUpdateNoValueStruct incomingStruct = GetAutoUpdateNoValueStruct();

				_owner.AutoUpdateState = eAutoUpdateState.UpdateStarted;
				if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
				{
					_owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.UpdateStarted);
				}

			}
			catch(Exception)
			{
				throw;
			}
		}

		internal override void ProcessAutoUpdateConfirmed()
		{
			try
			{
				AutoUpdateNoValueStruct incomingStruct = GetAutoUpdateNoValueStruct();

				_owner.AutoUpdateState = eAutoUpdateState.UpdateConfirmed;
				if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
				{
					_owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.UpdateConfirmed);
				}
			}
			catch(Exception)
			{
				throw;
			}
		}

		internal override void ProcessAutoUpdateDenied()
		{
			try
			{
				AutoUpdateNoValueStruct incomingStruct = GetAutoUpdateNoValueStruct();

				_owner.AutoUpdateState = eAutoUpdateState.UpdateDenied;
				if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
				{
					_owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.UpdateDenied);
				}
			}
			catch(Exception)
			{
				throw;
			}
		}

		internal override void ProcessAutoUpdateConfirmedViaTimeout()
		{
			try
			{
				AutoUpdateNoValueStruct incomingStruct = GetAutoUpdateNoValueStruct();

				_owner.AutoUpdateState = eAutoUpdateState.UpdateConfirmedViaTimeout;
				if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
				{
					_owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.UpdateConfirmedViaTimeout);
				}
			}
			catch(Exception)
			{
				throw;
			}
		}

		internal override void ProcessUpdateRunning()
		{
			try
			{
				AutoUpdateNoValueStruct incomingStruct = GetAutoUpdateNoValueStruct();

				_owner.AutoUpdateState = eAutoUpdateState.UpdateRunning;
				if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
				{
					_owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.UpdateRunning);
				}
			}
			catch(Exception)
			{
				throw;
			}
		}

		internal override void ProcessUpdateHasFinished()
		{
			try
			{
				AutoUpdateNoValueStruct incomingStruct = GetAutoUpdateNoValueStruct();

                _owner.AutoUpdateState = eAutoUpdateState.UpdateFinished;
				if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
				{
					_owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.UpdateHasFinished);
				}
			}
			catch(Exception)
			{
				throw;
			}
		}

		internal override void ProcessUpdateWaiting()
		{
			try
			{
				AutoUpdateNoValueStruct incomingStruct = GetAutoUpdateNoValueStruct();

				_owner.AutoUpdateState = eAutoUpdateState.UpdateWaiting;
				if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
				{
					_owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.UpdateWaiting);
				}
			}
			catch(Exception)
			{
				throw;
			}
		}

		internal override void ProcessPerformUpdateInResponseToEvent()
		{
            //Not used - unless it changes
		}

        /// <summary>
        /// Device names go through CreateDeviceList into InitialUpdateInformation's list and
        /// buffer. The two file counts are overwritten on every part, but the event fires only when
        /// CreateDeviceList reports the final part, and unlike most handlers this one ignores
        /// NoNotification.
        /// </summary>
        internal override unsafe void ProcessInitialInformationStruct()
        {
            try
            {
                AutoUpdateInitialInformationStruct incomingStruct = GetAutoUpdateInitialInformationStruct();

                // Passing the owner's fields by ref lets CreateDeviceList clear or replace the
                // buffer string itself, which a by-value string parameter could not do.
                bool isChange = CreateDeviceList(incomingStruct.autoUpdateMessageFlagsFromAPI, ref _owner.InitialUpdateInformation._internalDeviceNameList,
                     ref _owner.InitialUpdateInformation._internalDeviceNameBuffer, incomingStruct.DeviceNameBuffer, incomingStruct.DeviceNameBufferLength);

                _owner.InitialUpdateInformation.NumberOfFilesToGetFromRemoteServer = incomingStruct.NumberOfFilesToGetFromRemoteServer;
                _owner.InitialUpdateInformation.NumberOfFilesToSendFromControlSystemToDevices = incomingStruct.NumberOfFilesToSendFromControlSystemToDevices;

                if(isChange)
                {
                    _owner.TriggerInitialUpdateInformationChangeEvent(_owner.InitialUpdateInformation.NumberOfFilesToGetFromRemoteServer, _owner.InitialUpdateInformation.NumberOfFilesToSendFromControlSystemToDevices, _owner.InitialUpdateInformation._internalDeviceNameList);
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Adds one part of a comma-separated name list and returns true only on the final part.
        /// Example: part one, flagged InitializeDeviceListBuffer and MultiPartMessage with text
        /// DEV1,DE, clears the list, leaves the buffer at DEV1,DE and returns false. Part two, with
        /// neither flag and text V2, makes the buffer DEV1,DEV2, adds DEV1 and DEV2, empties the
        /// buffer and returns true. A first part without InitializeDeviceListBuffer appends to
        /// whatever the list already holds.
        /// </summary>
        internal unsafe bool CreateDeviceList(uint autoUpdateMessageFlagsFromAPI, ref List<string> nameList, ref string nameBuffer, byte* rawBuffer, uint rawLength)
        {
            bool isChange = false;
            try
            {
                //clear if flag is first - seeing lost messages in the buffer, but the msg is not being sent first, because of this
                if ((autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.InitializeDeviceListBuffer) != 0)
                {
                    // Both the list and the pending text are reset, so anything left from an
                    // earlier, unfinished sequence is dropped.
                    nameList.Clear();
                    nameBuffer = "";
                }

                // Parts are joined by plain concatenation, so a single name may be split at any
                // point between two messages.
                nameBuffer = nameBuffer + BytePtrToString(rawBuffer, rawLength);

                // A clear MultiPartMessage bit marks the final part; the result is true even when
                // the joined text is empty and no names are added.
                if ((autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.MultiPartMessage) == 0)
                {
                    isChange = true;

                    //More general string sent with commas separating machine names - parse to internal list - and clear character buffer
                    if (nameBuffer.Length > 0)
                    {
                        // Split keeps empty entries, so a,,b adds a, an empty name and b, and a
                        // trailing comma adds an empty last name.
                        string[] stringArray = nameBuffer.Split(',');
                        foreach (string formattedName in stringArray)
                        {
                            nameList.Add(formattedName);
                        }
                        nameBuffer = "";
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return isChange;

        }

        internal override void ProcessGenerateDeviceLists()
        {
            //Not used
        }

        /// <summary>
        /// Two lists share this message type: a clear DeviceType bit routes the part to the
        /// manifest-filtered list, and a set bit routes it to the list of all discovered devices.
        /// Each finished flag takes the result of its list's latest part, so a non-final part
        /// resets it to false. The event fires only after both final parts have arrived, for
        /// example the filtered final and then the all-devices final, and both flags are then
        /// cleared.
        /// </summary>
        internal override unsafe void ProcessGeneratedDeviceListInfo()
        {
            try
            {
                AutoUpdateStringValueStruct incomingStruct = GetAutoUpdateStringValueStruct();

                // The header size is held as an int here and cast back to uint for the payload
                // length, the same header-minus-length rule the string handlers use.
                int structSize = (int)AutoUpdateMessageSize.AutoUpdateStruct;

                //Can do it this way because it is always sent in this order...
                //this is unsafe without these flags being set - because a flag can be lost - or we are out of sync
                if ((incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.DeviceType) == 0)
                {
                    isManifestListFinished = CreateDeviceList(incomingStruct.autoUpdateMessageFlagsFromAPI, ref _owner.GeneratedDeviceLists._internalDiscoveredDevicesListFilteredByManifest,
                        ref _owner.GeneratedDeviceLists._internalDiscoveredDevicesBufferFilteredByManifest, incomingStruct.autoUpdateValue, incomingStruct.autoUpdateMessageLength - (uint)structSize);
                }
                else
                {
                    isAllListFinished = CreateDeviceList(incomingStruct.autoUpdateMessageFlagsFromAPI, ref _owner.GeneratedDeviceLists._internalAllDiscoveredDevicesList,
                        ref _owner.GeneratedDeviceLists._internalAllDiscoveredDevicesBuffer, incomingStruct.autoUpdateValue, incomingStruct.autoUpdateMessageLength - (uint)structSize);
                }

                // Both flags are reset before the notification check, so a suppressed pair still
                // starts the next round from false.
                if (isManifestListFinished && isAllListFinished)
                {
                    isManifestListFinished = false;
                    isAllListFinished = false;
                    if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                        _owner.TriggerGeneratedDeviceListsChangeEvent(_owner.GeneratedDeviceLists._internalAllDiscoveredDevicesList, _owner.GeneratedDeviceLists._internalDiscoveredDevicesListFilteredByManifest);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Only the state changes here; no list content is touched.
        /// </summary>
        internal override void ProcessGeneratingDeviceLists()
        {
            try
            {
                AutoUpdateNoValueStruct incomingStruct = GetAutoUpdateNoValueStruct();

                _owner.AutoUpdateState = eAutoUpdateState.GeneratingDeviceLists;
                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                {
                    _owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.GeneratingDeviceLists);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        internal override void ProcessGeneratingDeviceListsFinished()
        {
            try
            {
                AutoUpdateNoValueStruct incomingStruct = GetAutoUpdateNoValueStruct();

                _owner.AutoUpdateState = eAutoUpdateState.GeneratingDeviceListsFinished;
                if(!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                    _owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.GeneratingDeviceListsFinished);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Progress is not stored on the owner. When notification is suppressed the message is read
        /// and discarded; otherwise the file name is decoded only to pass it to the event.
        /// </summary>
        internal override unsafe void ProcessRemoteServerToControlSystemUpdateProgress()
        {
            try
            {
                RemoteServerToControlSystemUpdateProgressStruct incomingStruct = GetRemoteServerToControlSystemUpdateProgressStruct();

                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                {
                    //Size is Passed because string is being copied to a new location - and data not null terminated
                    string tempName = BytePtrToString(incomingStruct.CurrentFileNameBeingTransferredFromRemoteServer,
                        incomingStruct.CurrentFileNameBeingTransferredFromRemoteServerLength);

                    _owner.TriggerRemoteServerToControlSystemUpdateProgressChangeEvent(incomingStruct.CurrentFileNumberBeingTransferredFromRemoteServer,
                        incomingStruct.NumberOfFilesToGetFromRemoteServer, incomingStruct.autoUpdateStatus, tempName);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The payload text holds comma-separated fields: file name, device name, manifest device
        /// name and an optional transfer result. For a.puf,DEV1,MAN1,complete the result
        /// upper-cases to COMPLETE and maps to Complete; with only a.puf,DEV1 the manifest name
        /// stays NotApplicable and the result stays Unknown. As in the remote-server progress
        /// handler, nothing is stored on the owner.
        /// </summary>
        internal override unsafe void ProcessControlSystemToDeviceUpdateProgress()
        {
            try
            {
                ControlSystemToDeviceUpdateProgressStruct incomingStruct = GetControlSystemToDeviceUpdateProgressStruct();

                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                {
                    string tempName = BytePtrToString(incomingStruct.CurrentFileNameAndDeviceNameBuffer,
                        incomingStruct.CurrentFileNameAndDeviceNameBufferLength);

                    //If device name is filled in here by Manifest - it should be the device name that SIMPL+ has generated to do Disco
                    string[] tokensFromReceivedData = tempName.Split(',');

                    string receivedFileName = "";
                    string receivedDeviceName = "";
                    string receivedManifestDeviceName = "NotApplicable";
                    // The result is carried as the enum's UInt32 value; text that matches none of
                    // the five names below leaves it at Unknown.
                    UInt32 receivedTransferResult = (UInt32)eRemoteServer2CSFileTransferResult.Unknown;

                    if (tokensFromReceivedData.Length > 0)
                    {
                        receivedFileName = tokensFromReceivedData[0];
                    }

                    if (tokensFromReceivedData.Length > 1)
                    {
                        receivedDeviceName = tokensFromReceivedData[1];
                    }

                    if (tokensFromReceivedData.Length > 2)
                    {
                        receivedManifestDeviceName = tokensFromReceivedData[2];
                    }

                    //this is not statused to always be sent by API - but can be added
                    if (tokensFromReceivedData.Length > 3)
                    {
                        // ToUpper makes the match case-insensitive, so complete, Complete and
                        // COMPLETE all map alike; surrounding spaces are not trimmed and prevent a
                        // match.
                        string rawResult = tokensFromReceivedData[3].ToUpper();

                        if (rawResult.Equals("INPROGRESS"))
                        {
                            receivedTransferResult = (UInt32)eRemoteServer2CSFileTransferResult.InProgress;
                        }
                        else if (rawResult.Equals("COMPLETE"))
                        {
                            receivedTransferResult = (UInt32)eRemoteServer2CSFileTransferResult.Complete;
                        }
                        else if (rawResult.Equals("CONFIGURED"))
                        {
                            receivedTransferResult = (UInt32)eRemoteServer2CSFileTransferResult.Configured;
                        }
                        else if (rawResult.Equals("FAILED"))
                        {
                            receivedTransferResult = (UInt32)eRemoteServer2CSFileTransferResult.Failed;
                        }
                        else if (rawResult.Equals("ALREADYUPTODATE"))
                        {
                            receivedTransferResult = (UInt32)eRemoteServer2CSFileTransferResult.AlreadyUpToDate;
                        }
                    }

                    // Counts, sizes and status pass straight from the struct; only the names and
                    // the result come from the parsed text.
                    _owner.TriggerControlSystemToDeviceUpdateProgressChangeEvent(incomingStruct.CurrentDeviceNumberToSendTo,
                        incomingStruct.NumberOfDevicesToSendTo,
                    incomingStruct.NumberOfFilesToSendFromControlSystemToSpecificDevice,
                        incomingStruct.CurrentFileNumberBeingTransferredFromControlSystemToSpecificDevice,
                        incomingStruct.CurrentFileSizeBeingTransferredToSpecificDevice,
                        incomingStruct.autoUpdateStatus, receivedFileName, receivedDeviceName, receivedManifestDeviceName, receivedTransferResult);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Empty override: scheduling-event messages change no owner state on this side.
        /// </summary>
        internal override void ProcessEngineSchedulingEvent()
        {
        }

        /// <summary>
        /// The date and time are kept as the received text; nothing here parses them into a
        /// DateTime.
        /// </summary>
        internal override unsafe void ProcessLastManifestDownloadDateTime()
        {
            try
            {
                AutoUpdateStringValueStruct incomingStruct = GetAutoUpdateStringValueStruct();
                
                _owner.LastManifestDownloadDateTime = BytePtrToString(incomingStruct.autoUpdateValue, incomingStruct.autoUpdateMessageLength - (uint)AutoUpdateMessageSize.AutoUpdateStruct);

                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                {
                    _owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.LastManifestDownloadDateTime);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        internal override unsafe void ProcessLastManifestCheckDateTime()
        {
            try
            {
                AutoUpdateStringValueStruct incomingStruct = GetAutoUpdateStringValueStruct();
                
                _owner.LastManifestCheckDateTime = BytePtrToString(incomingStruct.autoUpdateValue, incomingStruct.autoUpdateMessageLength - (uint)AutoUpdateMessageSize.AutoUpdateStruct);

                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                {
                    _owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.LastManifestCheckDateTime);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The check status is likewise stored as raw text.
        /// </summary>
        internal override unsafe void ProcessLastManifestCheckStatus()
        {
            try
            {
                AutoUpdateStringValueStruct incomingStruct = GetAutoUpdateStringValueStruct();

                _owner.LastManifestCheckStatus = BytePtrToString(incomingStruct.autoUpdateValue, incomingStruct.autoUpdateMessageLength - (uint)AutoUpdateMessageSize.AutoUpdateStruct);

                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                {
                    _owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.LastManifestCheckStatus);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        internal override void ProcessCancelUpdate()
        {
            //Not Used
        }

        internal override void ProcessCheckNow()
        {
            //Not Used
        }

        internal override void ProcessForceUpdate()
        {
            //Not Used
        }

        internal override void ProcessInitialStateSyncForApiStart()
        {
            //Not Used
        }

        /// <summary>
        /// Signals the owner's ApiSync event to mark the end of the initial state sync; a false
        /// return from Set is only logged, and nothing is thrown.
        /// </summary>
        internal override void ProcessInitialStateSyncForApiEnd()
        {
            if (!_owner.ApiSync.Set())
            {
                Logger.Error("ProcessInitialStateSyncForApiEnd failure to Set ApiSync event.");
            }
        }

        /// <summary>
        /// C# casts accept integers outside the enum's named members, so any received value is
        /// stored as the state. The switch then keeps Initializing and CancelIssued consistent with
        /// the new state, as the dedicated handlers do, but this handler never raises an event,
        /// whatever the flags say.
        /// </summary>
        internal override void ProcessAutoUpdateState()
        {
            try
            {
                AutoUpdateIntegerValueStruct incomingStruct = GetAutoUpdateIntegerValueStruct();
                _owner.AutoUpdateState = (eAutoUpdateState)incomingStruct.autoUpdateValue;

                switch (_owner.AutoUpdateState)
                {
                    case eAutoUpdateState.UpdateInitialized:
                        _owner.Initializing = false;
                        break;

                    case eAutoUpdateState.UpdateCancellationComplete:
                        _owner.CancelIssued = false;
                        break;

                    case eAutoUpdateState.UpdateCancellationInProgress:
                    case eAutoUpdateState.UpdateCancellationThroughForceInProgress:
                        _owner.CancelIssued = true;
                        break;

                    default:
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The new error text replaces LastErrorReceived; earlier errors are not kept.
        /// </summary>
        internal override unsafe void ProcessErrorMessage()
        {
            try
            {
                AutoUpdateStringValueStruct incomingStruct = GetAutoUpdateStringValueStruct();

                _owner.LastErrorReceived = BytePtrToString(incomingStruct.autoUpdateValue, incomingStruct.autoUpdateMessageLength - (uint)AutoUpdateMessageSize.AutoUpdateStruct);

                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                {
                    _owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.ErrorMessage);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Reads no struct and raises no event; Initializing stays true until an UpdateInitialized
        /// state arrives through ProcessUpdateInitialized or ProcessAutoUpdateState.
        /// </summary>
        internal override void ProcessUpdateInitializing()
        {
            try
            {
                _owner.AutoUpdateState = eAutoUpdateState.UpdateInitializing;
                _owner.Initializing = true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Unlike ProcessUpdateInitializing, this handler reads the message struct and so can
        /// honour NoNotification before raising UpdateInitialized.
        /// </summary>
        internal override void ProcessUpdateInitialized()
        {
            try
            {
                AutoUpdateNoValueStruct incomingStruct = GetAutoUpdateNoValueStruct();
                
                _owner.AutoUpdateState = eAutoUpdateState.UpdateInitialized;
                _owner.Initializing = false;
                if (!Convert.ToBoolean(incomingStruct.autoUpdateMessageFlagsFromAPI & (uint)AutoUpdateMessageFlags.NoNotification))
                {
                    _owner.TriggerAutoUpdateChangeEvent(AutoUpdateChange.UpdateInitialized);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

    }
}
