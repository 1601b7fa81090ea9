using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Crestron.SimplSharp.ServiceEndpoint
{
	public sealed class ServiceEndpoint
    {
		/// <summary>
		/// Service Endpoint WSDL 1.2 --> wsdl:t_ProtocolNamespace TMQ_Device_v2.00 Crestron XiO 1.0 WSDL -->
		/// </summary>
		private const uint ProtocolTypeMaximumLength = 16;
		/// <summary>
		/// Service Endpoint WSDL 1.2 --> tmq:t_XiODeviceType --> (TMQ_Device_v2.00 Crestron XiO 1.0 WSDL --> <xs:simpleType name="t_XiODeviceType"> --> <xs:enumeration value="XiO" /> </xs:simpleType >)
		/// </summary>
		private const uint TypeMaximumLength = 16;
		/// <summary>
		/// This is used only in the error message; the native library enforces the actual limit.
		/// </summary>
		private const int MaximumNumberOfEndpointsSupported = 1;

		private readonly System.Guid _uuid;
		private readonly string _uuidString;
		private readonly ushort _portNumber;
		private readonly string _protocolType;
		private string _type;
		private uint _metaDataVersion;
		private bool _disposed;

		#region Boostrap methods for the DLL libCrestronOnvif.so exposed by Crestron - For Service Endpoint

		/// <summary>
		/// <para>
		/// This method allows add an entry for a new Service Endpoint
		/// </para>
		/// <para>
		/// The parameter paramUuid argument is a pointer to a null terminated UTF8 encoded character string, that denotes the UUID of the Endpoint Service. This value must be unique, subsequent call to add an endpoint using the same UUID will be ignored
		/// </para>
		/// <para>
		/// The parameter paramProtocolType argument is a pointer to a null terminated UTF8 encoded character string, that denotes the protocol type of the Endpoint Service, this value can be "SOAP,HTTP,HTTPS,TCP" value as defined in the Service Endpoint WSDL 1.2 --> wsdl:t_ProtocolNamespace
		/// </para>
		/// <para>
		/// The parameter paramPortNumber argument is Port Number associated with the Endpoint Service - uint16_t. Parameter value should be within (1 to 65535), value 0 passed would return error
		/// </para>
		/// <para>
		/// The parameter paramType argument is a pointer to a null terminated UTF8 encoded character string, that denotes the Device Type as defined in the Service Endpoint WSDL 1.2 --> tmq:t_XiODeviceType --> (TMQ_Device_v2.00 Crestron XiO 1.0 WSDL --> <xs:simpleType name="t_XiODeviceType"> --> <xs:enumeration value="XiO" /> </xs:simpleType >)
		/// </para>
		/// <para>
		/// The parameter paramMetadataVersion argument is the value associated with version number of the Endpoint Service Metadata - uint32_t. Parameter value should be within (2 to 4294967295), value 1 and 0 is not valid
		/// </para>
		/// </summary>
		/// <param name="uuid"></param>
		/// <param name="protocolType"></param>
		/// <param name="portNumber"></param>
		/// <param name="type"></param>
		/// <param name="metadataVersion"></param>
		/// <returns></returns>
		[DllImport("CrestronOnvif", EntryPoint = "AddServiceEndpoint")]
		static extern int AddServiceEndpoint(IntPtr uuid, IntPtr protocolType, ushort portNumber, IntPtr type, uint metadataVersion);

        /// <summary>
        /// <para>
        /// This method allows to remove the entry for a Service Endpoint
        /// </para>
        /// <para>
        /// The input parameter uuid argument is a pointer to a null terminated UTF8 encoded character string, that denotes the UUID of the Service Endpoint to be removed. Error is thrown if this specified Service Endpoint is not found
        /// </para>
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        [DllImport("CrestronOnvif", EntryPoint = "RemoveServiceEndpoint")]
		static extern int RemoveServiceEndpoint(IntPtr uuid);

		/// <summary>
		/// <para>
		/// This method allows to modify the Device Service Type for a specific Endpoint Service Metadata
		/// </para>
		/// <para>
		/// The uuid parameter is a pointer to a null terminated UTF8 encoded character string, that denotes the UUID of the Service Endpoint for which the Device Service Type is getting modified
		/// </para>
		/// <para>
		/// The type parameter is a pointer to a null terminated UTF8 encoded character string, that denotes the string value of the Device Service Type
		/// </para>
		/// </summary>
		/// <param name="uuid"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		[DllImport("CrestronOnvif", EntryPoint = "ModifyServiceType")]
		static extern int ModifyServiceType(IntPtr uuid, IntPtr type);

		/// <summary>
		/// <para>
		/// This method allows to modify the version number of the Service Endpoint Metadata for a specific Service Endpoint
		/// </para>
		/// <para>
		/// The uuid parameter is a pointer to a null terminated UTF8 encoded character string, that denotes the UUID of the Service Endpoint for which the Metadata version value is getting modified
		/// </para>
		/// <para>
		/// The metadataVersion parameter shall be the value associated with version number of the Endpoint Service Metadata (uint32_t). The parameter value should be within (2 to 4294967295), value 1 and 0 is not valid
		/// </para>
		/// </summary>
		/// <param name="uuid"></param>
		/// <param name="metadataVersion"></param>
		/// <returns></returns>
		[DllImport("CrestronOnvif", EntryPoint = "ModifyServiceMetadataVersion")]
		static extern int ModifyServiceMetadataVersion(IntPtr uuid, uint metadataVersion);

		#endregion

		/// <summary>
		/// <para>
		/// Constructor to initialize the Service Endpoint
		/// </para>
		/// </summary>
		/// <param name="paramUuid">Any valid uuid object , for e.g. System.Guid.NewGuid() or System.Guid("bd28895c-e9c4-4e98-b657-0c203c8d0b6e")</param>
		/// <param name="paramProtocolType">Service Endpoint WSDL 1.2 --> wsdl:t_ProtocolNamespace TMQ_Device_v2.00 Crestron XiO 1.0 WSDL --> , maximum string length supported is 16</param>
		/// <param name="paramPortNumber">port number to use, value should be within 1 to 65535</param>
		/// <param name="paramType">Service Endpoint WSDL 1.2 --> tmq:t_XiODeviceType --> (TMQ_Device_v2.00 Crestron XiO 1.0 WSDL --> <xs:simpleType name="t_XiODeviceType"> --> <xs:enumeration value="XiO" /> </xs:simpleType >), maximum string length supported is 16</param>
		/// <param name="paramMetadataVersion">should be greater than 1</param>
		public ServiceEndpoint(Guid paramUuid, string paramProtocolType, ushort paramPortNumber, string paramType, uint paramMetadataVersion)
		{
			// This check runs before any argument is validated, so on other platforms every call
			// throws NotSupportedException, whatever the arguments.
			if (!RunningOnLinuxCs)
			{
				throw new NotSupportedException("Currently the Service Endpoint feature is supported on 4-Series only");
			}

			_uuid = paramUuid;
			// The UUID string form, rather than the Guid itself, is what every native call uses as
			// the key for this endpoint.
			_uuidString = paramUuid.ToString();

			// Port 0 is the only value rejected, because a ushort already caps the port at 65535.
			if (paramPortNumber != 0)
			{
				_portNumber = paramPortNumber;
			}
			else
			{
				throw new ArgumentException(String.Format("paramPortNumber value {0} passed is not valid", paramPortNumber));
			}

			// The protocol type must be non-empty and at most ProtocolTypeMaximumLength
			// characters, which is 16.
			if (!String.IsNullOrEmpty(paramProtocolType))
			{
				if (paramProtocolType.Length <= ProtocolTypeMaximumLength)
				{
					_protocolType = paramProtocolType;
				}
				else
				{
					throw new ArgumentException(String.Format("Length {0} of the parameter Protocol Type value {1} passed is exceeding the maximum allowed length, maximum length of Protocol Type allowed is {2}", paramProtocolType.Length, paramProtocolType, ProtocolTypeMaximumLength), "paramProtocolType");
				}
			}
			else
			{
				throw new ArgumentException("paramProtocolType value passed is null or empty");
			}

			// The same rules apply to Type here and in the Type setter: it must be non-empty and
			// at most 16 characters.
			if (!String.IsNullOrEmpty(paramType))
			{
				if (paramType.Length <= TypeMaximumLength)
				{
					_type = paramType;
				}
				else
				{
					throw new ArgumentException(String.Format("Length {0} of the parameter Type value {1} passed is exceeding the maximum allowed length, maximum length of Type allowed is {2}", paramType.Length, paramType, TypeMaximumLength), "paramType");
				}
			}
			else
			{
				throw new ArgumentException("paramType value passed is null or empty");
			}

			// Only 0 is rejected here, although the documented valid range starts at 2; a value of
			// 1 is passed on to the native library.
			if (paramMetadataVersion != 0)
			{
				_metaDataVersion = paramMetadataVersion;
			}
			else
			{
				throw new ArgumentException(String.Format("paramMetadataVersion value {0} passed is not valid", paramMetadataVersion));
			}

			eServiceEndpointNativeStatus status = AddServiceEndpoint(_uuidString, paramProtocolType, paramPortNumber, paramType, paramMetadataVersion);

			// A duplicate UUID or a full endpoint table throws, so no object exists that could
			// later remove the entry.
			if (status == eServiceEndpointNativeStatus.SERVICE_UUID_EXISTS)
			{
				throw new InvalidOperationException(String.Format("Could not add Service Endpoint, Service Endpoint with specified UUID {0} is already defined", _uuidString));
			}
			else if (status == eServiceEndpointNativeStatus.SERVICE_ENDPOINT_MAX_LIMIT_REACHED)
			{
				throw new InvalidOperationException(String.Format("Could not add Service Endpoint, Service Endpoint Maximum Limit reached, maximum number of endpoints supported are {0}", MaximumNumberOfEndpointsSupported));
			}
			else if (status == eServiceEndpointNativeStatus.ONVIF_OK || status == eServiceEndpointNativeStatus.ONVIF_SOAP_ERROR)
			{
				return;
			}
			else
			{
				throw new InvalidOperationException(String.Format("Could not add Service Endpoint, encountered error {0} while adding the Service Endpoint", status));
			}
		}

		public Guid UUID
		{
			get
			{
				return _uuid;
			}
		}

		public string ProtocolType
		{
			get
			{
				return _protocolType;
			}
		}

		public ushort PortNumber
		{
			get
			{
				return _portNumber;
			}
		}

		/// <summary>
		/// <para>
		/// Service Endpoint WSDL 1.2 --> tmq:t_XiODeviceType --> (TMQ_Device_v2.00 Crestron XiO 1.0 WSDL --> <xs:simpleType name="t_XiODeviceType"> --> <xs:enumeration value="XiO" /> </xs:simpleType >)
		/// Maximum string length supported is 16
		/// </para>
		/// </summary>
		public string Type
		{
			get
			{
				return _type;
			}

			set
			{
				if (!String.IsNullOrEmpty(value))
				{
					if (value.Length <= TypeMaximumLength)
					{
						// Setting the current value again makes no native call, so assigning the
						// same Type never throws an error based on native status.
						if (_type != value)
						{
							eServiceEndpointNativeStatus status = ModifyServiceType(_uuidString, value);

							if (status == eServiceEndpointNativeStatus.SERVICE_INVALID_UUID)
							{
								throw new InvalidOperationException(String.Format("Could not modify the Type property as the Service Endpoint with specified UUID {0} is not defined", _uuidString));
							}
							else if (status == eServiceEndpointNativeStatus.ONVIF_OK || status == eServiceEndpointNativeStatus.ONVIF_SOAP_ERROR)
							{
								// The cached value changes only after the native side accepts it,
								// so a failed update leaves Type at its previous value.
								_type = value;
							}
							else
							{
								throw new InvalidOperationException(String.Format("Encountered error {0} while updating the Type property for {1}", status, ToString()));
							}
						}
					}
					else
					{
						throw new ArgumentException(String.Format("Length {0} of the value {1} entered for Type is exceeding the maximum allowed length for {2}, maximum length allowed for Type property is {3}", value.Length, value, ToString(), TypeMaximumLength));
					}
				}
				else
				{
					throw new ArgumentException("Value passed for Type property is null or empty");
				}
			}
		}

		/// <summary>
		/// <para>
		/// Value should be greater than 1
		/// </para>
		/// </summary>
		public uint MetadataVersion
		{
			get
			{
				return _metaDataVersion;
			}

			set
			{
				// Only 0 is rejected here as well, while the summary asks for a value greater than
				// 1.
				if (value != 0)
				{
					// If the version is unchanged, the native call is skipped.
					if (_metaDataVersion != value)
					{
						eServiceEndpointNativeStatus status = ModifyServiceMetadataVersion(_uuidString, value);

						if (status == eServiceEndpointNativeStatus.SERVICE_INVALID_UUID)
						{
							throw new InvalidOperationException(String.Format("Could not modify the Metadata Version property as the Service Endpoint with specified UUID {0} is not defined", _uuidString));
						}
						else if (status == eServiceEndpointNativeStatus.ONVIF_OK || status == eServiceEndpointNativeStatus.ONVIF_SOAP_ERROR)
						{
							// The field is updated only on success, so after an exception the
							// getter still returns the last accepted version.
							_metaDataVersion = value;
						}
						else
						{
							throw new InvalidOperationException(String.Format("Encountered error {0} while updating the Metadata Version property for {1}", status, ToString()));
						}
					}
				}
				else
				{
					throw new ArgumentException(String.Format("Value {0} is not valid for MetadataVersion, value shall be greater than 0 - message is from {1}", value, ToString()));
				}
			}
		}

		/// <summary>
		/// Returns a string representation of Service Endpoint with the resolved value that the class Type object would like to show up
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// The output shows the cached values, which are the last ones the native side
			// accepted.
			return String.Format("Service Endpoint {0} {1} {2} {3} {4}", _uuidString, _protocolType, _portNumber, _type, _metaDataVersion);
		}

		/// <summary>
		/// This method removes the entry for a Service Endpoint
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Removes the entry for a Service Endpoint
		/// </summary>
		/// <param name="disposing"></param>
		void Dispose(bool disposing)
		{
			if (!disposing)
			{
				return;
			}

			// The flag is set before the native call, so a second Dispose does nothing even if the
			// first one threw; removal is never retried.
			if (!_disposed)
			{
				_disposed = true;

				// Removal is keyed on the UUID string, so any other instance built with the same
				// Guid refers to the same native entry.
				eServiceEndpointNativeStatus status = RemoveServiceEndpoint(_uuidString);

				if (status == eServiceEndpointNativeStatus.SERVICE_INVALID_UUID)
				{
					throw new InvalidOperationException(String.Format("Could not remove the Service Endpoint as the Service Endpoint with the specified UUID {0} is not defined", _uuidString));
				}
				else if (status == eServiceEndpointNativeStatus.ONVIF_OK || status == eServiceEndpointNativeStatus.ONVIF_SOAP_ERROR)
				{
					// Nothing to do
				}
				else
				{
					throw new InvalidOperationException(String.Format("Could not remove the Service Endpoint, encountered error {0} while removing the Service Endpoint", status));
				}
			}

			// This is reached only when disposing is true; the class declares no finalizer of its
			// own.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Native call wrapper for AddServiceEndpoint
		/// </summary>
		/// <param name="paramUuid">Any valid uuid object , for e.g. System.Guid.NewGuid() or System.Guid("bd28895c-e9c4-4e98-b657-0c203c8d0b6e")</param>
		/// <param name="paramProtocolType">Service Endpoint WSDL 1.2 --> wsdl:t_ProtocolNamespace TMQ_Device_v2.00 Crestron XiO 1.0 WSDL --> , maximum string length supported is 16</param>
		/// <param name="paramPortNumber">Port number to use, value should be within 1 to 65535</param>
		/// <param name="paramType">Service Endpoint WSDL 1.2 --> tmq:t_XiODeviceType --> (TMQ_Device_v2.00 Crestron XiO 1.0 WSDL --> <xs:simpleType name="t_XiODeviceType"> --> <xs:enumeration value="XiO" /> </xs:simpleType >), maximum string length supported is 16</param>
		/// <param name="paramMetadataVersion">Should be greater than 1</param>
		/// <returns></returns>
		static eServiceEndpointNativeStatus AddServiceEndpoint(string paramUuid, string paramProtocolType, ushort paramPortNumber, string paramType, uint paramMetadataVersion)
		{
			// Pin to avoid garbage collect
			GCHandle pinnedParamUuid = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(paramUuid + '\0'), GCHandleType.Pinned);
			// Code page 28591 maps each char below 256 to one byte, so a 16-char limit checked on
			// string.Length is also a 16-byte limit before the terminator; characters outside that
			// range are replaced, not rejected.
			GCHandle pinnedParamProtocolType = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(paramProtocolType + '\0'), GCHandleType.Pinned);
			GCHandle pinnedParamType = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(paramType + '\0'), GCHandleType.Pinned);

			// Get raw pointer
			IntPtr ptrParamUuid = pinnedParamUuid.AddrOfPinnedObject();
			IntPtr ptrParamProtocolType = pinnedParamProtocolType.AddrOfPinnedObject();
			IntPtr ptrParamType = pinnedParamType.AddrOfPinnedObject();

			// The status comes back as a plain int and is cast to the enum here, so the enum
			// member order must match the native status codes exactly; inserting or reordering a
			// member silently changes every comparison below.
			eServiceEndpointNativeStatus status = (eServiceEndpointNativeStatus)AddServiceEndpoint(ptrParamUuid, ptrParamProtocolType, paramPortNumber, ptrParamType, paramMetadataVersion);

			// Un-Pin
			pinnedParamUuid.Free();
			// Handles are freed only after the native call returns, so the native side must not
			// keep these pointers; if the call throws, the handles are never freed.
			pinnedParamProtocolType.Free();
			pinnedParamType.Free();

			return status;
		}

		/// <summary>
		/// Native call wrapper for RemoveServiceEndpoint
		/// </summary>
		/// <param name="uuid">UUID of the Service Endpoint to be removed. Error is thrown if this specified Service Endpoint is not found</param>
		/// <returns></returns>
		static eServiceEndpointNativeStatus RemoveServiceEndpoint(string uuid)
		{
			// Pin to avoid garbage collect
			GCHandle pinnedUuid = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(uuid + '\0'), GCHandleType.Pinned);

			// Get raw pointer
			IntPtr ptrUuid = pinnedUuid.AddrOfPinnedObject();

			eServiceEndpointNativeStatus status = (eServiceEndpointNativeStatus)RemoveServiceEndpoint(ptrUuid);

			// Un-Pin
			pinnedUuid.Free();

			return status;
		}

		/// <summary>
		/// Native call wrapper for ModifyServiceType
		/// </summary>
		/// <param name="paramUuid">UUID of the Service Endpoint for which the Device Service Type is getting modified</param>
		/// <param name="paramType">String value of the Device Service Type</param>
		/// <returns></returns>
		static eServiceEndpointNativeStatus ModifyServiceType(string paramUuid, string paramType)
		{
			// Pin to avoid garbage collect
			GCHandle pinnedParamUuid = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(paramUuid + '\0'), GCHandleType.Pinned);
			GCHandle pinnedParamType = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(paramType + '\0'), GCHandleType.Pinned);

			// Get raw pointer
			IntPtr ptrParamUuid = pinnedParamUuid.AddrOfPinnedObject();
			IntPtr ptrParamType = pinnedParamType.AddrOfPinnedObject();

			eServiceEndpointNativeStatus status = (eServiceEndpointNativeStatus)ModifyServiceType(ptrParamUuid, ptrParamType);

			// Un-Pin
			pinnedParamUuid.Free();
			pinnedParamType.Free();

			return status;
		}

		/// <summary>
		/// Native call wrapper for ModifyServiceMetadataVersion
		/// </summary>
		/// <param name="paramUuid">UUID of the Service Endpoint</param>
		/// <param name="paramMetadataVersion">The value of the parameter shall be greater than or equal to 1</param>
		/// <returns></returns>
		static eServiceEndpointNativeStatus ModifyServiceMetadataVersion(string paramUuid, uint paramMetadataVersion)
		{
			// Pin to avoid garbage collect
			GCHandle pinnedParamUuid = GCHandle.Alloc(Encoding.GetEncoding(28591).GetBytes(paramUuid + '\0'), GCHandleType.Pinned);

			// Get raw pointer
			IntPtr ptrParamUuid = pinnedParamUuid.AddrOfPinnedObject();

			eServiceEndpointNativeStatus status = (eServiceEndpointNativeStatus)ModifyServiceMetadataVersion(ptrParamUuid, paramMetadataVersion);

			// Un-Pin
			pinnedParamUuid.Free();

			return status;
		}

		// Sets whether we are running on a Linux OS CS or not
		private static readonly bool RunningOnLinuxCs = InitialParametersClass.IsPlatformLinuxCS();
	}

	/// <summary>
	/// Values start at -1 and then count up from 0, so ONVIF_OK is 0 and each later member is one
	/// more than the one before it.
	/// </summary>
	enum eServiceEndpointNativeStatus
	{
		INVALID_VALUE = -1,
		ONVIF_OK,
		ONVIF_FAIL,
		ONVIF_BADPARAMETER,
		ONVIF_MEMORYERROR,
		ONVIF_MUTEXERROR,
		ONVIF_EMPTYBUFFER,
		ONVIF_OUTOFRANGE,
		ONVIF_QUERYINPROGRESS,
		ONVIF_NOTAUTHORIZED,
		ONVIF_UNKNOWNAUTH,
		ONVIF_NOTIMPLEMENTED,
		SERVICE_UUID_EXISTS,
		SERVICE_INVALID_UUID,
		ONVIF_SOAP_ERROR,
		SERVICE_ENDPOINT_MAX_LIMIT_REACHED
	}
}
