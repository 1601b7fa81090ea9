/*
 * Connects one app and the auto-update side through two point-to-point message queues: one carries
 * messages in from the app, the other carries messages out to it. Incoming traffic raises the
 * inbound queue's DataOnQueueChanged event. Its handler calls msgHandler, which drains the queue,
 * reads each message's type word and calls the matching abstract Process method that a derived
 * class supplies. Those methods read the current message through the Get...Struct helpers, which
 * copy from one reused receive buffer, so they must do this before msgHandler receives the next
 * message. Outgoing messages are built as fixed-layout structs on the stack, with the byte length
 * set by hand, and passed to SendStructureToQueue. CreateAppSpecificQueues must run before
 * anything can be sent or received.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using Crestron.SimplSharp;                          				// For Basic SIMPL# Classes

using Crestron.AutoUpdateApiCommon;
using System.Runtime.InteropServices;
using Crestron.Infrastructure;
using Crestron.SimplSharp.Scheduler;
using Crestron.Infrastructure.Linux;
using System.Threading;

namespace Crestron.AutoUpdateInterface
{
	/// <summary>
	/// Holds the per-app queue state, the send helpers and the dispatch loop. The constructor
	/// leaves _appName, _IsNamedApp and _IsEngine at their defaults, so any values they need must
	/// be set from elsewhere.
	/// </summary>
	public abstract class AutoUpdateInterfaceDataMessageParser
	{
		/// <summary>
		/// _fromAppMsgQ is read by msgHandler and _toAppMsgQ is written by SendStructureToQueue.
		/// Both stay null until CreateAppSpecificQueues builds them, and msgHandler refuses to run
		/// while either is null.
		/// </summary>
		internal CresMsgQ _fromAppMsgQ;
		internal CresMsgQ _toAppMsgQ;
		/// <summary>
		/// Both limits are passed unchanged to each CresMsgQP2P constructor in
		/// CreateAppSpecificQueues.
		/// </summary>
		internal int _maxAppMessageQSize;
		internal int _maxAppMessageSize;
		/// <summary>
		/// Written into the app number field of every struct built by the CreateAndSend methods,
		/// and shown in log text.
		/// </summary>
		internal int _appNumber;
		internal string _appName;
		internal bool _IsEngine;
		/// <summary>
		/// Chooses whether a send-failure log names the app by _appName or by a two-digit App
		/// label.
		/// </summary>
		internal bool _IsNamedApp;
		/// <summary>
		/// Passed to every Send call made by SendStructureToQueue.
		/// </summary>
		internal int _queueWriteTimeout;
		/// <summary>
		/// Applied to the calling thread at the start of every msgHandler call.
		/// </summary>
		internal int _perAppThreadPriority;
		/// <summary>
		/// The one receive buffer, reused for every incoming message. msgHandler fills it and the
		/// Get...Struct helpers copy out of it, so its contents are valid only for the message
		/// being dispatched at that moment.
		/// </summary>
		internal CresMsgQMessage _receivedMessage;
		/// <summary>
		/// Counts the messages received in the current msgHandler call and is reset to zero when
		/// each call starts.
		/// </summary>
		internal uint _receivedMessageCount;
		/// <summary>
		/// Smallest message msgHandler accepts. Eight bytes cover the first two 32-bit words, so
		/// reading the type word at offset 4 stays inside the received data.
		/// </summary>
		internal uint _minMessageSize = 8;

		//Derived classes must implement these functions.

		//AutoUpdate Native SIMPL Commands
		internal abstract void ProcessEnable();
        /// <summary>
        /// msgHandler's switch calls each of these for exactly one message type, while that message
        /// sits in _receivedMessage. An implementation reads it with the Get...Struct helper that
        /// matches its layout.
        /// </summary>
        internal abstract void ProcessManifestUrl();
        internal abstract void ProcessPollIntervalTime();
        internal abstract void ProcessRemoteServerLoginName();
        internal abstract void ProcessRemoteServerLoginPassword();
		internal abstract void ProcessUpdateIsAvailable();
		internal abstract void ProcessUpdateCancellationComplete();
		internal abstract void ProcessUpdateStarted();
		internal abstract void ProcessUpdateRunning();
		internal abstract void ProcessUpdateHasFinished();
		internal abstract void ProcessCancelUpdate();
        internal abstract void ProcessPluginCatalogUrl();
        internal abstract void ProcessDeviceConnectUsername();
        internal abstract void ProcessDeviceConnectPassword();
        internal abstract void ProcessCheckNow();
		internal abstract void ProcessPerformUpdateInResponseToEvent();
        internal abstract void ProcessUpdateWaiting();
        internal abstract void ProcessInitialInformationStruct();
		internal abstract void ProcessRemoteServerToControlSystemUpdateProgress();
		internal abstract void ProcessControlSystemToDeviceUpdateProgress();
		internal abstract void ProcessEngineSchedulingEvent();
		internal abstract void ProcessTimeToPerformUpdate();
		internal abstract void ProcessTimeToPerformDiscovery();
		internal abstract void ProcessLastManifestDownloadDateTime();
        internal abstract void ProcessLastManifestCheckDateTime();
        internal abstract void ProcessLastManifestCheckStatus();
		internal abstract void ProcessInitialStateSyncForApiStart();
		internal abstract void ProcessInitialStateSyncForApiEnd();
        internal abstract void ProcessAutoUpdateState();
        internal abstract void ProcessAutoUpdateConfirmed();
        internal abstract void ProcessAutoUpdateDenied();
        internal abstract void ProcessAutoUpdateConfirmedViaTimeout();
        internal abstract void ProcessAutoUpdateDownloadingPlugins();
        internal abstract void ProcessAutoUpdateRunningDiscovery();
		internal abstract void ProcessUpdateCancellationInProgress();
		internal abstract void ProcessUpdateStartedWithNoConfirmation();
		internal abstract void ProcessUpdateCancellationThroughForceInProgress();
		internal abstract void ProcessForceUpdate();
		internal abstract void ProcessErrorMessage();
		internal abstract void ProcessGenerateDeviceLists();
		internal abstract void ProcessGeneratingDeviceLists();
		internal abstract void ProcessGeneratingDeviceListsFinished();
		internal abstract void ProcessGeneratedDeviceListInfo();
		internal abstract void ProcessUpdateInitializing();
		internal abstract void ProcessUpdateInitialized();
		internal abstract void ProcessVerifySignature();
		internal abstract void ProcessAUDisAllowDowngrade();


		/// <summary>
		/// Stores the sizes, timeout and priority only. The receive buffer is allocated here once,
		/// but no queue is created, so CreateAppSpecificQueues must follow before any send or
		/// receive.
		/// </summary>
		internal AutoUpdateInterfaceDataMessageParser(int appNumber, int maxAppMessageQSize, int maxAppMessageSize, int QueueWriteTimeout, int PerAppThreadPriority)
		{
			this._appNumber = appNumber;
			this._maxAppMessageQSize = maxAppMessageQSize;
			this._maxAppMessageSize = maxAppMessageSize;
			//We are initializing the received message structure so that we can minimize the heap fragmentation
			//But we need to remember that no one else is to do this 
			this._receivedMessage = new CresMsgQMessage();
		    _queueWriteTimeout = QueueWriteTimeout;
		    _perAppThreadPriority = PerAppThreadPriority;
		}


        /// <summary>
        /// Builds the inbound and outbound queues from the given names and passes this parser and
        /// the stored size limits to each. The handler is attached only after both constructors
        /// return. If either throws, the exception is logged and not rethrown, so the caller sees
        /// no failure and one or both queue fields may stay null, which msgHandler later reports.
        /// </summary>
        internal void CreateAppSpecificQueues(string fromAppQName, string toAppQName)
		{
			try
			{
				this._fromAppMsgQ = new CresMsgQP2P(true, fromAppQName, this, this._maxAppMessageSize, this._maxAppMessageQSize);
				this._toAppMsgQ = new CresMsgQP2P(false, toAppQName, this, this._maxAppMessageSize, this._maxAppMessageQSize);

				//Register the event handler after the queues are formed
				this._fromAppMsgQ.DataOnQueueChanged += new EventHandler(this._fromAppMsgQ_DataOnQueueChanged);
			}
			catch (Exception e)
			{
				Logger.Error(string.Format("Exception in CreatingAppSpecificQueues {0} and {1}: {2}", fromAppQName, toAppQName, e.ToString()));
			}
		}

		/// <summary>
		/// Closes both queues. If a queue was never created, the resulting exception is caught and
		/// logged rather than thrown to the caller.
		/// </summary>
		internal void CloseQueues()
		{
			try
			{
				this._fromAppMsgQ.Close();
				this._toAppMsgQ.Close();
			}
			catch (Exception e)
			{
			    Logger.Error(string.Format("Exception in CloseQueues {0} and {1}: {2}", this._fromAppMsgQ, this._toAppMsgQ, e.ToString()));
			}
		}


		/// <summary>
		/// Copies Length bytes from unmanaged memory and decodes them with code page 28591
		/// (ISO-8859-1), one char per byte. A Length of zero returns an empty string without
		/// touching ptr. Any exception, including running out of memory for a very large Length, is
		/// logged and also yields an empty string.
		/// </summary>
		internal unsafe string BytePtrToString(byte* ptr, uint Length)
		{
			string retVal = "";
			try
			{
				if (Length > 0)
				{	
					byte[] bufferBytes = new byte[Length];
					System.Runtime.InteropServices.Marshal.Copy((System.IntPtr)ptr,bufferBytes, 0, (int)Length);
					retVal = System.Text.Encoding.GetEncoding(28591).GetString(bufferBytes, 0, (int)Length);
				}
			}
			catch(OutOfMemoryException OOM)
			{
				Logger.Error(string.Format("OutOfMemoryException {0} in BytePtrToString [Len: {1}]", OOM.ToString(), Length));
			}
			catch(Exception e)
			{
				Logger.Error(string.Format("Exception {0} in BytePtrToString", e.ToString()));
			}
			return retVal;
		}

		//This is the handler for AutoUpdateInterface
		internal void _fromAppMsgQ_DataOnQueueChanged(object sender, EventArgs e)
		{
			//We don't use the event args. Instead we process the message queue and read all the messages off it until we get
			//a WOULD_BLOCK. Waiting for the previous handler to complete before processing the next message is fine and saves 
			//us all the synchronization headaches we had because the queue would send us a bunch of events. 
		    try
		    {
                // msgHandler drains every pending message, so one event may process several
                // messages, and a later event may find the queue already empty.
                this.msgHandler();
		    }
			catch (Exception exception)
			{
                // Exceptions from msgHandler, such as a message that is too short or a failing
                // Process method, stop here as a log entry and do not reach the queue's event
                // source.
                Logger.Error(string.Format("_fromAppMsgQ_DataOnQueueChanged [{0}] Exception {1}", this._fromAppMsgQ.QueueName, exception.ToString()));
			}
		}

		/// <summary>
		/// Copies Length bytes from ptr into a new managed array and sends it to the app with the
		/// configured write timeout. It returns false only when Send reports something other than
		/// Success.
		/// </summary>
		public bool SendStructureToQueue(AutoUpdateMessageTypes messageType, IntPtr ptr, uint Length, string Label)
		{
			bool result = true;
			try
			{
                // With no reader on the outbound queue, the copy and the send are both skipped and
                // result stays true, so true does not by itself mean the app received the message.
                if (this._toAppMsgQ.CurrentReaders > 0)
                {
				    // Send takes a managed byte array, while the caller's struct lives on the
				    // caller's stack, so its bytes are copied across first.
				    byte[] ManagedArray = new byte[Length];
                    System.Runtime.InteropServices.Marshal.Copy(ptr, ManagedArray, 0, (int)Length);

					CresMsgQReadWriteResult sendResult = this._toAppMsgQ.Send(ManagedArray, _queueWriteTimeout);

					if (sendResult != CresMsgQReadWriteResult.Success)
					{
						result = false;
						string appName;

						if (this._IsNamedApp)
						{
							appName = this._appName;
						}
						else
						{
							// Unnamed apps get a zero-padded two-digit label: app 5 logs as App05
							// and app 12 as App12.
							appName = string.Format("App{0:d2}", this._appNumber);
						}

						Logger.Error(string.Format("AutoUpdateInterface({0}): Could not send message type {1} for {2}, response {3}", Label, messageType, appName, sendResult.ToString()));
					}
                }
			}
			catch (Exception e)
			{
				Logger.Error(string.Format("Exception: SendStructureToQueue(): MsgType {0} to Queue {1}: {2}", messageType.ToString(), this._toAppMsgQ.QueueName, e.ToString()));
			}

			return result;
		}

		/// <summary>
		/// Sends a header-only message whose flags word is 1 when isQuery is true and 0 otherwise.
		/// The length is fixed at 16 and must match the struct's layout, because
		/// SendStructureToQueue copies exactly that many bytes from the struct's address.
		/// </summary>
		public unsafe bool CreateAndSendNoValueStruct(AutoUpdateMessageTypes messageType, bool isQuery)
		{
			bool retVal = false;

			try
			{
				AutoUpdateNoValueStruct retValue = new AutoUpdateNoValueStruct()
				{
					autoUpdateMessageLength = 16,// sizeof(AutoUpdateNoValueStruct),
					autoUpdateMessageType = (uint)messageType,
					autoUpdateAppNumber = (uint)this._appNumber,
					autoUpdateMessageFlagsFromAPI = (uint)(isQuery ? 1 : 0)
				};

				// Taking &retValue needs no fixed statement because retValue is a stack local. The
				// pointer is used only during the synchronous copy inside SendStructureToQueue.
				retVal = SendStructureToQueue(messageType, (IntPtr)(&retValue), retValue.autoUpdateMessageLength, "CreateAndSendNoValueStructEx");
			}
			catch (Exception)
			{
				// Exceptions thrown while the struct is built are rethrown unchanged to the
				// caller. Failures inside SendStructureToQueue are already logged there and come
				// back as its return value.
				throw;
			}
			return retVal;
		}

		/// <summary>
		/// Same header as the no-value message plus one uint value, which gives the fixed length 20
		/// (16 + 4).
		/// </summary>
		public unsafe bool CreateAndSendIntegerStruct(AutoUpdateMessageTypes messageType, uint value, bool isQuery)
		{
			bool retVal = false;
			try
			{
				AutoUpdateIntegerValueStruct retValue = new AutoUpdateIntegerValueStruct()
				{
					autoUpdateMessageLength = 20, // sizeof(AutoUpdateIntegerValueStruct),
					autoUpdateMessageType = (uint)messageType,
					autoUpdateMessageFlagsFromAPI = (uint)(isQuery ? 1 : 0),
					autoUpdateAppNumber = (uint)this._appNumber,
					autoUpdateValue = value
				};

				retVal = SendStructureToQueue(messageType, (IntPtr)(&retValue), retValue.autoUpdateMessageLength, "CreateAndSendIntegerStructEx");
			}
			catch (Exception)
			{
				throw;
			}
			return retVal;
		}

		/// <summary>
		/// Turns isQuery into the flags word 1 or 0. The uint overload below lets a caller pass any
		/// other flags value directly.
		/// </summary>
		public bool CreateAndSendStringStruct(AutoUpdateMessageTypes messageType, string value, bool isQuery)
		{
            return CreateAndSendStringStruct(messageType, value, (uint)(isQuery ? 1 : 0));
		}

		/// <summary>
		/// Builds a variable-length message: the 16-byte header followed by at most 512 bytes of
		/// ISO-8859-1 text. Only the used bytes are sent and no terminator is added, so the
		/// receiver must rely on the length field. For example, "abc" is sent with length 16 + 3 =
		/// 19.
		/// </summary>
		public unsafe bool CreateAndSendStringStruct(AutoUpdateMessageTypes messageType, string value, uint flags)
		{
			bool retVal = false;
			try
			{
				AutoUpdateStringValueStruct retValue = new AutoUpdateStringValueStruct()
				{
					autoUpdateMessageLength = 0, // set below once the string length is known
					autoUpdateMessageType = (uint)messageType,
					autoUpdateMessageFlagsFromAPI = flags,
					autoUpdateAppNumber = (uint)this._appNumber,
				};

				// value must not be null, because Length is read first and the resulting exception
				// is rethrown by the catch below. An empty string sends the bare 16-byte header.
				if (value.Length > 0)
				{
					byte[] bytePointer = System.Text.Encoding.GetEncoding(28591).GetBytes(value);
					// Longer text is cut off: a 600-character string sends its first 512 bytes
					// with a length of 16 + 512 = 528.
					int copyLength = (bytePointer.Length > 512) ? 512 : bytePointer.Length;

					// autoUpdateValue is the struct's inline value storage. Casting it to IntPtr
					// gives its address inside the stack-held retValue, so the bytes are written
					// straight into the struct that is sent.
					System.Runtime.InteropServices.Marshal.Copy(bytePointer, 0, (IntPtr)retValue.autoUpdateValue, copyLength);

					retValue.autoUpdateMessageLength = (uint)(16 /*Size of the struct -512*/ + copyLength);
				}
				else
				{
					retValue.autoUpdateMessageLength = 16;
				}

				retVal = SendStructureToQueue(messageType, (IntPtr)(&retValue), retValue.autoUpdateMessageLength, "CreateAndSendStringStructEx");
			}
			catch (Exception)
			{
				throw;
			}
			return retVal;
		}

		/// <summary>
		/// Sends the scheduled update time as the header plus day, hour and minute words, with a
		/// fixed length of 28 (16 + 3 × 4). The day, hours and minutes are cast to uint without any
		/// range check.
		/// </summary>
		internal unsafe bool CreateAndSendTimeToPerformUpdateStruct(ScheduledEventCommon.eWeekDays DayOfWeek, int Hours, int Minutes, bool isQuery)
		{
		    bool retval = false;

            try
            {
                AutoUpdateTimeToPerformUpdateStruct retValue = new AutoUpdateTimeToPerformUpdateStruct()
                {
                    autoUpdateMessageLength = 28, // sizeof(AutoUpdateTimeToPerformUpdateStruct),
                    autoUpdateMessageType = (uint)AutoUpdateMessageTypes.TimeToPerformUpdate,
                    autoUpdateMessageFlagsFromAPI = (uint)(isQuery ? 1 : 0),
                    autoUpdateAppNumber = (uint)this._appNumber,
                    autoUpdateDayOfWeek = (uint)DayOfWeek,
                    autoUpdateHours = (uint)Hours,
                    autoUpdateMinutes = (uint)Minutes
                };

                retval = SendStructureToQueue(AutoUpdateMessageTypes.TimeToPerformUpdate, (IntPtr)(&retValue), retValue.autoUpdateMessageLength, "CreateAndSendTimeToPerformUpdateStruct");
            }
            catch (Exception)
            {
                throw;
            }
            return retval;
        }

		/// <summary>
		/// Maps System.DayOfWeek through ScheduledEventCommon.SystemDayOfWeekToWeekDays and
		/// forwards the result to the eWeekDays overload. A day missing from that map is logged,
		/// nothing is sent, and false is returned.
		/// </summary>
		internal bool CreateAndSendTimeToPerformUpdateStruct(DayOfWeek dOfWeek, int Hours, int Minutes, bool isQuery)
		{
			bool retVal = false;
			ScheduledEventCommon.eWeekDays dayOfWeek;

			try
			{
				if (ScheduledEventCommon.SystemDayOfWeekToWeekDays.TryGetValue(dOfWeek, out dayOfWeek))
				{
					retVal = CreateAndSendTimeToPerformUpdateStruct(dayOfWeek, Hours, Minutes, isQuery);
				}

				else
				{
					Logger.Error(string.Format("Invalid day of week trying to send time to perform update back to apps: {0}", dOfWeek));
				}
			}
			catch (Exception)
			{
				throw;
			}
			return retVal;
		}

		/// <summary>
		/// Sends the discovery schedule as the header plus interval, hour and minute words, with
		/// the same fixed length of 28 as the update-time message.
		/// </summary>
		internal unsafe bool CreateAndSendTimeToPerformDiscoveryStruct(int Hours, int Minutes, int Interval, bool isQuery)
		{
            bool retval = false;

            try
            {
                AutoUpdateTimeToPerformDiscoveryStruct retValue = new AutoUpdateTimeToPerformDiscoveryStruct()
                {
                    autoUpdateMessageLength = 28, // sizeof(AutoUpdateTimeToPerformDiscoveryStruct),
                    autoUpdateMessageType = (uint)AutoUpdateMessageTypes.TimeToPerformDiscovery,
                    autoUpdateMessageFlagsFromAPI = (uint)(isQuery ? 1 : 0),
                    autoUpdateAppNumber = (uint)this._appNumber,
                    autoUpdateInterval = (uint)Interval,
                    autoUpdateHours = (uint)Hours,
                    autoUpdateMinutes = (uint)Minutes
                };

                retval = SendStructureToQueue(AutoUpdateMessageTypes.TimeToPerformDiscovery, (IntPtr)(&retValue), retValue.autoUpdateMessageLength, "CreateAndSendTimeToPerformUpdateStruct");
            }
            catch (Exception)
            {
                throw;
            }
            return retval;
        }

		/// <summary>
		/// Sets the thread priority and checks the queues, then receives messages one at a time
		/// until the receive result is anything other than Success, dispatching each by its type
		/// word. Each Process call finishes before the next receive, so within one call the
		/// handlers run one after another and can read _receivedMessage without interference.
		/// </summary>
		internal void msgHandler()
		{
		    // The priority is set again on every call, through a different native call under Mono
		    // than on other runtimes.
		    if (MonoSupport.IsRunningOnMono())
                NativeInterop.CoreDLL.SetCurrentThreadsPriority(this._perAppThreadPriority);
		    else
                NativeInterop.CoreDLL.SetThreadPriority(Thread.CurrentThread, _perAppThreadPriority);

            // Covers the case where CreateAppSpecificQueues failed or has not run yet. Past this
            // point both queues are dereferenced.
            if (this._fromAppMsgQ == null || this._toAppMsgQ == null)
            {
                Logger.Error("AutoUpdateInterface Message Parser: Message Queues not created for App " + this._appNumber + ".");
                return;
            }

            int bytesRead;

            CresMsgQReadWriteResult readResult;

			// This starting value is never dispatched, because each loop pass overwrites it before
			// the switch.
			AutoUpdateMessageTypes messageType = AutoUpdateMessageTypes.Enable;
            _receivedMessageCount = 0;

			try
			{
		        //Loop until would block comes from receive
				//we don't want to wait for the conditional variable cause we are in a nonreentrant 
				//function and we will block our event system
				//we want to keep going

				//We need to reinterpret each message as a structure to parse each message.
				//We dont know which message it is until we have parsed it	

                while ((readResult = this._fromAppMsgQ.ReceiveForNonReentrantCaller(_receivedMessage, out bytesRead)) == CresMsgQReadWriteResult.Success)
                {
                    _receivedMessageCount++;
                    
					//shortest message size that we do the marshalling on
					if (bytesRead < _minMessageSize)
					{
						// A message that is too short ends the whole drain by throwing. Later
						// messages stay queued until the next event triggers another call.
						throw new ArgumentOutOfRangeException("_receivedMessage.MessageBytes.Length",string.Format("AutoUpdateInterface: Message queue {0} received too few bytes {1}", this._fromAppMsgQ.QueueName, _receivedMessage.MessageBytes.Length.ToString()));
					}

                    // Zeroing the tail clears leftovers from a longer earlier message in the
                    // shared buffer. A struct copied by a Get helper then sees zeros, not stale
                    // bytes, in fields the short message did not carry. For example, a 20-byte
                    // message that follows a 528-byte one clears everything from byte 20 to the
                    // end of the buffer.
                    if (bytesRead < _receivedMessage.MessageBytes.Length)
                    {
                        Array.Clear(_receivedMessage.MessageBytes, bytesRead, _receivedMessage.MessageBytes.Length - bytesRead);
                    }

                    // The type is the 32-bit word in bytes 4 to 7, read in the machine's byte
                    // order by BitConverter.
                    messageType = (AutoUpdateMessageTypes)BitConverter.ToUInt32(_receivedMessage.MessageBytes, 4);

                    // Each listed type calls exactly one Process method. Every case breaks, so one
                    // message never reaches two handlers.
                    switch (messageType)
					{
							//---------- Native Simpl Auto Update ----------
						case AutoUpdateMessageTypes.Enable:
							{
								ProcessEnable();
								break;
							}
                        case AutoUpdateMessageTypes.VerifySignature:
                            {
								ProcessVerifySignature();
                                break;
                            }
                        case AutoUpdateMessageTypes.DisAllowDowngrade:
                            {
								ProcessAUDisAllowDowngrade();
                                break;
                            }
                        case AutoUpdateMessageTypes.ManifestUrl:
                            {
                                ProcessManifestUrl();
                                break;
                            }
                        case AutoUpdateMessageTypes.PollIntervalTime:
                            {
                                ProcessPollIntervalTime();
                                break;
                            }
                        case AutoUpdateMessageTypes.RemoteServerLoginName:
                            {
                                ProcessRemoteServerLoginName();
                                break;
                            }
                        case AutoUpdateMessageTypes.RemoteServerLoginPassword:
                            {
                                ProcessRemoteServerLoginPassword();
                                break;
                            }
                        case AutoUpdateMessageTypes.UpdateIsAvailable:
                            {
                                ProcessUpdateIsAvailable();
                                break;
                            }
                        case AutoUpdateMessageTypes.UpdateCancellationComplete:
                            {
                                ProcessUpdateCancellationComplete();
                                break;
                            }
                        case AutoUpdateMessageTypes.UpdateStarted:
                            {
                                ProcessUpdateStarted();
                                break;
                            }
                        case AutoUpdateMessageTypes.UpdateRunning:
                            {
                                ProcessUpdateRunning();
                                break;
                            }
                        case AutoUpdateMessageTypes.UpdateWaiting:
                            {
                                ProcessUpdateWaiting();
                                break;
                            }
                        case AutoUpdateMessageTypes.UpdateFinished:
                            {
                                ProcessUpdateHasFinished();
                                break;
                            }
                        case AutoUpdateMessageTypes.CancelUpdate:
                            {
                                ProcessCancelUpdate();
                                break;
                            }
                        case AutoUpdateMessageTypes.PluginCatalogUrl:
                            {
                                ProcessPluginCatalogUrl();
                                break;
                            }
                        case AutoUpdateMessageTypes.DeviceConnectUsername:
                            {
                                ProcessDeviceConnectUsername();
                                break;
                            }
                        case AutoUpdateMessageTypes.DeviceConnectPassword:
                            {
                                ProcessDeviceConnectPassword();
                                break;
                            }
                        case AutoUpdateMessageTypes.CheckNow:
                            {
                                ProcessCheckNow();
                                break;
                            }
						case AutoUpdateMessageTypes.PerformUpdateInResponseToEvent:
							{								
								ProcessPerformUpdateInResponseToEvent();
								break;
							}
                        case AutoUpdateMessageTypes.InitialInformationStruct:
                            {
                                ProcessInitialInformationStruct();
                                break;
                            }
						case AutoUpdateMessageTypes.RemoteServerToControlSystemUpdateProgress:
							{
								ProcessRemoteServerToControlSystemUpdateProgress();
								break;
							}
						case AutoUpdateMessageTypes.ControlSystemToDeviceUpdateProgress:
							{
								ProcessControlSystemToDeviceUpdateProgress();
								break;
							}
						case AutoUpdateMessageTypes.EngineSchedulingEvent:
							{
								ProcessEngineSchedulingEvent();
								break;
							}
						case AutoUpdateMessageTypes.TimeToPerformUpdate:
							{
								ProcessTimeToPerformUpdate();
								break;
							}
						case AutoUpdateMessageTypes.LastManifestDownloadDateTime:
							{ 
								ProcessLastManifestDownloadDateTime();
								break;
							}
                        case AutoUpdateMessageTypes.LastManifestCheckDateTime:
                        {
                            ProcessLastManifestCheckDateTime();
                            break;
                        }
                        case AutoUpdateMessageTypes.LastManifestCheckStatus:
                        {
                            ProcessLastManifestCheckStatus();
                            break;
                        }
                        case AutoUpdateMessageTypes.InitialStateSyncForApiStart:
                            {
                                ProcessInitialStateSyncForApiStart();
                                break;
                            }
                        case AutoUpdateMessageTypes.InitialStateSyncForApiEnd:
                            {
                                ProcessInitialStateSyncForApiEnd();
                                break;
                            }
                        case AutoUpdateMessageTypes.AutoUpdateState:
                            {
                                ProcessAutoUpdateState();
                                break;
                            }
                        case AutoUpdateMessageTypes.UpdateConfirmed:
                            {
                                ProcessAutoUpdateConfirmed();
                                break;
                            }
                        case AutoUpdateMessageTypes.UpdateDenied:
                            {
                                ProcessAutoUpdateDenied();
                                break;
                            }
                        case AutoUpdateMessageTypes.UpdateConfirmedViaTimeout:
                            {
                                ProcessAutoUpdateConfirmedViaTimeout();
                                break;
                            }
                        case AutoUpdateMessageTypes.UpdateDownloadingPlugins:
                            {
                                ProcessAutoUpdateDownloadingPlugins();
                                break;
                            }
                        case AutoUpdateMessageTypes.UpdateRunningDiscovery:
                            {
                                ProcessAutoUpdateRunningDiscovery();
                                break;
                            }
						case AutoUpdateMessageTypes.UpdateCancellationInProgress:
							{
								ProcessUpdateCancellationInProgress();
								break;
							}
						case AutoUpdateMessageTypes.UpdateStartedWithNoConfirmation:
							{
								ProcessUpdateStartedWithNoConfirmation();
								break;
							}
						case AutoUpdateMessageTypes.UpdateCancellationThroughForceInProgress:
							{
								ProcessUpdateCancellationThroughForceInProgress();
								break;
							}
						case AutoUpdateMessageTypes.ForceUpdate:
							{
								ProcessForceUpdate();
								break;
							}
						case AutoUpdateMessageTypes.ErrorMessage:
							{
								ProcessErrorMessage();
								break;
							}
						case AutoUpdateMessageTypes.GenerateDeviceLists:
							{
								ProcessGenerateDeviceLists();
								break;
							}
						case AutoUpdateMessageTypes.GeneratingDeviceLists:
							{
								ProcessGeneratingDeviceLists();
								break;
							}
						case AutoUpdateMessageTypes.GeneratingDeviceListsFinished:
							{
								ProcessGeneratingDeviceListsFinished();
								break;
							}
						case AutoUpdateMessageTypes.GeneratedDeviceListInfo:
							{
								ProcessGeneratedDeviceListInfo();
								break;
							}
						case AutoUpdateMessageTypes.UpdateInitializing:
							{
								ProcessUpdateInitializing();
								break;
							}
						case AutoUpdateMessageTypes.UpdateInitialized:
							{
								ProcessUpdateInitialized();
								break;
							}
						case AutoUpdateMessageTypes.TimeToPerformDiscovery:
							{
								ProcessTimeToPerformDiscovery();
								break;
							}
						// These two types are grouped with unknown values: the message is logged
						// and the loop goes on to the next message instead of stopping.
						case AutoUpdateMessageTypes.UpdateStateNone:
						case AutoUpdateMessageTypes.UpdateStateError:
						default:
							{
								Logger.Error(string.Format("AutoUpdateInterface:  Unknown Msg Type {0} from Rx Queue {1}", messageType, this._fromAppMsgQ.QueueName));
								break;
							}
					}
				}
			}
			catch (Exception)
			{
				// Rethrown exceptions reach _fromAppMsgQ_DataOnQueueChanged, which logs them.
				throw;
			}
		}


		/// <summary>
		/// Performs the same ISO-8859-1 conversion as BytePtrToString but has no zero-length branch
		/// and no logging. A Length of 0 still yields an empty string, and any failure is rethrown
		/// to the caller.
		/// </summary>
		internal unsafe string GetStringFromPointer(byte* pString, uint Length)
		{
			String stringBeingRetrieved = "";
			try
			{
				byte[] bufferBytes = new byte[Length];
				
				System.Runtime.InteropServices.Marshal.Copy((IntPtr)pString, bufferBytes, 0, (int)Length);

				stringBeingRetrieved = System.Text.Encoding.GetEncoding(28591).GetString(bufferBytes, 0, (int)Length);
			}
			catch (Exception)
			{
				throw;
			}

			return stringBeingRetrieved;
		}

		//---------------------- P2P Message Parsers ----------------------

		private unsafe void CopyReceivedMessage(byte* destination, int size)
		{
			// Copies at most the receive buffer's length, so a struct larger than the buffer is
			// only partly filled and its remaining bytes keep the zeros from new. Bytes between
			// bytesRead and the end of the buffer were already zeroed by msgHandler.
			int count = Math.Min(size, _receivedMessage.MessageBytes.Length);
			System.Runtime.InteropServices.Marshal.Copy(_receivedMessage.MessageBytes, 0, (IntPtr)destination, count);
		}

		/// <summary>
		/// Each Get helper zero-initialises a struct and lays the current received message over it
		/// byte for byte. It must be called from the Process method handling that message, before
		/// the next receive overwrites the buffer.
		/// </summary>
		internal unsafe AutoUpdateNoValueStruct GetAutoUpdateNoValueStruct()
		{
			AutoUpdateNoValueStruct result = new AutoUpdateNoValueStruct();
			CopyReceivedMessage((byte*)&result, sizeof(AutoUpdateNoValueStruct));
			return result;
		}

		internal unsafe AutoUpdateIntegerValueStruct GetAutoUpdateIntegerValueStruct()
		{
			AutoUpdateIntegerValueStruct result = new AutoUpdateIntegerValueStruct();
			CopyReceivedMessage((byte*)&result, sizeof(AutoUpdateIntegerValueStruct));
			return result;
		}

		/// <summary>
		/// The copy includes the whole text area, but only the number of value bytes implied by the
		/// sender's length field is real text. The bytes after them are zero when the message was
		/// shorter than the buffer.
		/// </summary>
		internal unsafe AutoUpdateStringValueStruct GetAutoUpdateStringValueStruct()
		{
			AutoUpdateStringValueStruct result = new AutoUpdateStringValueStruct();
			CopyReceivedMessage((byte*)&result, sizeof(AutoUpdateStringValueStruct));
			return result;
		}

        internal unsafe AutoUpdateInitialInformationStruct GetAutoUpdateInitialInformationStruct()
        {
            AutoUpdateInitialInformationStruct result = new AutoUpdateInitialInformationStruct();
            CopyReceivedMessage((byte*)&result, sizeof(AutoUpdateInitialInformationStruct));
            return result;
        }
        

		internal unsafe RemoteServerToControlSystemUpdateProgressStruct GetRemoteServerToControlSystemUpdateProgressStruct()
		{
			RemoteServerToControlSystemUpdateProgressStruct result = new RemoteServerToControlSystemUpdateProgressStruct();
			CopyReceivedMessage((byte*)&result, sizeof(RemoteServerToControlSystemUpdateProgressStruct));
			return result;
		}

		internal unsafe ControlSystemToDeviceUpdateProgressStruct GetControlSystemToDeviceUpdateProgressStruct()
		{
			ControlSystemToDeviceUpdateProgressStruct result = new ControlSystemToDeviceUpdateProgressStruct();
			CopyReceivedMessage((byte*)&result, sizeof(ControlSystemToDeviceUpdateProgressStruct));
			return result;
		}

		internal unsafe AutoUpdateEngineSchedulingEventStruct GetAutoUpdateEngineSchedulingEventStruct()
		{
			AutoUpdateEngineSchedulingEventStruct result = new AutoUpdateEngineSchedulingEventStruct();
			CopyReceivedMessage((byte*)&result, sizeof(AutoUpdateEngineSchedulingEventStruct));
			return result;
		}

		/// <summary>
		/// Reads the same struct type that CreateAndSendTimeToPerformUpdateStruct fills, so the two
		/// stay in step only while that layout is shared.
		/// </summary>
		internal unsafe AutoUpdateTimeToPerformUpdateStruct GetAutoUpdateTimeToPerformUpdateStruct()
		{
			AutoUpdateTimeToPerformUpdateStruct result = new AutoUpdateTimeToPerformUpdateStruct();
			CopyReceivedMessage((byte*)&result, sizeof(AutoUpdateTimeToPerformUpdateStruct));
			return result;
		}

		/// <summary>
		/// Reads the same struct type that CreateAndSendTimeToPerformDiscoveryStruct fills and
		/// sends.
		/// </summary>
		internal unsafe AutoUpdateTimeToPerformDiscoveryStruct GetAutoUpdateTimeToPerformDiscoveryStruct()
		{
			AutoUpdateTimeToPerformDiscoveryStruct result = new AutoUpdateTimeToPerformDiscoveryStruct();
			CopyReceivedMessage((byte*)&result, sizeof(AutoUpdateTimeToPerformDiscoveryStruct));
			return result;
		}
	}
}
