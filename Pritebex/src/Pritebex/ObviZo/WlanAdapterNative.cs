/*
 * Declares the bindings to the Windows native Wi-Fi client API (wlanapi.dll), its profile editing
 * dialog (wlanui.dll) and the EAP host configuration library (eappcfg.dll), along with the
 * constants and native-layout structures those calls read and write, plus three helpers that turn
 * native SSID, MAC and frequency fields into managed values. A client handle from WlanOpenHandle
 * is passed, usually with an interface GUID, to the query, scan, connect, profile, IHV control and
 * hosted network calls. Buffers those calls allocate go back through WlanFreeMemory, or
 * EapHostPeerFreeMemory and EapHostPeerFreeErrorMemory for EAP data, and the handle ends with
 * WlanCloseHandle. Each list structure ends with one embedded element, and further elements are
 * read by indexing a pointer past it.
 */
using System;
using System.Runtime.InteropServices;

namespace Pritebex.ObviZo
{
    /// <summary>
    /// The wlanapi.dll, wlanui.dll and eappcfg.dll entry points and structures WlanAdapter uses,
    /// declared as in the Windows SDK headers (wlanapi.h, wlanihv.h, eaphostpeerconfigapis.h).
    /// The structures are read through pointers, so their fields keep the native layout; strings
    /// are WCHAR (UTF-16).
    /// </summary>
    internal static unsafe class WlanApi
    {
        /// <summary>
        /// Requested client version for WlanOpenHandle; the version actually granted comes back
        /// through pdwNegotiatedVersion.
        /// </summary>
        public const uint WLAN_CLIENT_VERSION = 2;
        public const uint WLAN_UI_API_VERSION = 1;
        public const uint ERROR_SUCCESS = 0;
        /// <summary>
        /// Win32 code that WlanSetProfile returns when a profile with the same name already exists
        /// and bOverwrite is zero.
        /// </summary>
        public const uint ERROR_ALREADY_EXISTS = 183;

        // WLAN_INTF_OPCODE
        public const uint wlan_intf_opcode_radio_state = 4;
        /// <summary>
        /// WlanQueryInterface with this opcode returns a single uint holding the
        /// WLAN_INTERFACE_STATE value.
        /// </summary>
        public const uint wlan_intf_opcode_interface_state = 6;
        /// <summary>
        /// Returns a WLAN_CONNECTION_ATTRIBUTES block, and only while the interface is connected.
        /// </summary>
        public const uint wlan_intf_opcode_current_connection = 7;
        /// <summary>
        /// Returns a single uint channel number for the current connection.
        /// </summary>
        public const uint wlan_intf_opcode_channel_number = 8;

        // WlanGetProfile flags
        public const uint WLAN_PROFILE_GROUP_POLICY = 1;
        /// <summary>
        /// WlanGetProfile sets these bits in *pdwFlags on output to report where the stored profile
        /// came from.
        /// </summary>
        public const uint WLAN_PROFILE_USER = 2;
        /// <summary>
        /// Set in *pdwFlags before calling WlanGetProfile to ask for the key material in plain text
        /// in the returned XML.
        /// </summary>
        public const uint WLAN_PROFILE_GET_PLAINTEXT_KEY = 4;

        // DOT11_BSS_TYPE
        public const uint dot11_BSS_type_infrastructure = 1;
        public const uint dot11_BSS_type_independent = 2;
        /// <summary>
        /// Matches both infrastructure and independent networks, as used by WlanGetNetworkBssList.
        /// </summary>
        public const uint dot11_BSS_type_any = 3;

        // WLAN_CONNECTION_MODE
        public const uint wlan_connection_mode_profile = 0;

        // WLAN_IHV_CONTROL_TYPE
        public const uint wlan_ihv_control_type_driver = 1;

        // WLAN_HOSTED_NETWORK_STATE
        public const uint wlan_hosted_network_unavailable = 0;
        /// <summary>
        /// Compared with WLAN_HOSTED_NETWORK_STATUS.HostedNetworkState.
        /// </summary>
        public const uint wlan_hosted_network_active = 2;

        // WLAN_HOSTED_NETWORK_OPCODE
        public const uint wlan_hosted_network_opcode_connection_settings = 0;

        // Notification sources and codes (WLAN_NOTIFICATION_ACM, _MSM, _HOSTED_NETWORK)
        public const uint WLAN_NOTIFICATION_SOURCE_ACM = 0x08;
        /// <summary>
        /// Source values are bit flags, so they are OR-ed together into dwNotifSource when
        /// registering for several sources at once.
        /// </summary>
        public const uint WLAN_NOTIFICATION_SOURCE_MSM = 0x10;
        public const uint WLAN_NOTIFICATION_SOURCE_HNWK = 0x80;
        public const uint wlan_notification_acm_scan_complete = 7;
        public const uint wlan_notification_acm_scan_fail = 8;
        public const uint wlan_notification_acm_connection_start = 9;
        public const uint wlan_notification_acm_connection_complete = 10;
        public const uint wlan_notification_acm_connection_attempt_fail = 11;
        public const uint wlan_notification_acm_interface_removal = 14;
        public const uint wlan_notification_acm_disconnected = 21;
        /// <summary>
        /// ACM and MSM codes overlap: this MSM value 7 is the same number as acm_scan_complete, so
        /// a code only means something together with NotificationSource.
        /// </summary>
        public const uint wlan_notification_msm_radio_state_change = 7;
        public const uint wlan_notification_msm_adapter_removal = 12;
        /// <summary>
        /// Hosted network codes start at 0x1000 and arrive under WLAN_NOTIFICATION_SOURCE_HNWK.
        /// </summary>
        public const uint wlan_hosted_network_state_change = 0x1000;
        public const uint wlan_hosted_network_peer_state_change = 0x1001;

        [StructLayout(LayoutKind.Sequential)]
        public struct DOT11_SSID
        {
            /// <summary>
            /// Number of valid bytes in ucSSID, at most 32; the bytes carry no terminator and may
            /// contain zeros.
            /// </summary>
            public uint uSSIDLength;
            public fixed byte ucSSID[32];
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_INTERFACE_INFO
        {
            public Guid InterfaceGuid;
            /// <summary>
            /// NUL-terminated UTF-16 text, up to 255 characters plus the terminator.
            /// </summary>
            public fixed char strInterfaceDescription[256];
            public uint isState;
        }

        /// <summary>WLAN_INTERFACE_INFO_LIST: dwNumberOfItems, dwIndex, then the items.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_INTERFACE_INFO_LIST
        {
            public uint dwNumberOfItems;
            public uint dwIndex;
            /// <summary>
            /// First element of a variable-length array; element i for i &lt; dwNumberOfItems is at
            /// (&amp;list-&gt;InterfaceInfo)[i].
            /// </summary>
            public WLAN_INTERFACE_INFO InterfaceInfo;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_PHY_RADIO_STATE
        {
            public uint dwPhyIndex;
            public uint dot11SoftwareRadioState;
            public uint dot11HardwareRadioState;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_RADIO_STATE
        {
            public uint dwNumberOfPhys;
            /// <summary>
            /// Further entries follow this one contiguously, up to dwNumberOfPhys of them.
            /// </summary>
            public WLAN_PHY_RADIO_STATE PhyRadioState;  // first of 64
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_INTERFACE_CAPABILITY
        {
            public uint interfaceType;
            /// <summary>
            /// Win32 BOOL: four bytes, where any nonzero value means true.
            /// </summary>
            public int bDot11DSupported;
            public uint dwMaxDesiredSsidListSize;
            public uint dwMaxDesiredBssidListSize;
            public uint dwNumberOfSupportedPhys;
            /// <summary>
            /// Only the first dwNumberOfSupportedPhys entries hold values.
            /// </summary>
            public fixed uint dot11PhyTypes[64];
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_ASSOCIATION_ATTRIBUTES
        {
            public DOT11_SSID dot11Ssid;
            public uint dot11BssType;
            /// <summary>
            /// Sequential layout pads after these six bytes so that dot11PhyType lands at offset 48
            /// (36 for the SSID, 4 for the BSS type, 6 here and 2 padding), matching the native
            /// struct.
            /// </summary>
            public fixed byte dot11Bssid[6];
            public uint dot11PhyType;
            public uint uDot11PhyIndex;
            /// <summary>
            /// A percentage from 0 to 100.
            /// </summary>
            public uint wlanSignalQuality;
            /// <summary>
            /// Receive and transmit rates in kilobits per second.
            /// </summary>
            public uint ulRxRate;
            public uint ulTxRate;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_SECURITY_ATTRIBUTES
        {
            public int bSecurityEnabled;
            public int bOneXEnabled;
            public uint dot11AuthAlgorithm;
            public uint dot11CipherAlgorithm;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_CONNECTION_ATTRIBUTES
        {
            public uint isState;
            public uint wlanConnectionMode;
            public fixed char strProfileName[256];
            /// <summary>
            /// Embedded by value rather than by pointer, so its layout and size decide the offset
            /// of wlanSecurityAttributes.
            /// </summary>
            public WLAN_ASSOCIATION_ATTRIBUTES wlanAssociationAttributes;
            public WLAN_SECURITY_ATTRIBUTES wlanSecurityAttributes;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_CONNECTION_PARAMETERS
        {
            public uint wlanConnectionMode;
            /// <summary>
            /// Name of the profile to use in wlan_connection_mode_profile. It must point to
            /// NUL-terminated UTF-16 text that stays fixed in memory for the whole WlanConnect
            /// call.
            /// </summary>
            public char* strProfile;
            /// <summary>
            /// Optional; null leaves the SSID to the profile.
            /// </summary>
            public DOT11_SSID* pDot11Ssid;
            public void* pDesiredBssidList;
            public uint dot11BssType;
            public uint dwFlags;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_AVAILABLE_NETWORK
        {
            public fixed char strProfileName[256];
            public DOT11_SSID dot11Ssid;
            public uint dot11BssType;
            public uint uNumberOfBssids;
            /// <summary>
            /// Nonzero when a connection can be tried; otherwise wlanNotConnectableReason gives the
            /// reason code.
            /// </summary>
            public int bNetworkConnectable;
            public uint wlanNotConnectableReason;
            public uint uNumberOfPhyTypes;
            /// <summary>
            /// Holds at most eight PHY types; bMorePhyTypes is nonzero when the network has more
            /// than fit here.
            /// </summary>
            public fixed uint dot11PhyTypes[8];
            public int bMorePhyTypes;
            public uint wlanSignalQuality;
            public int bSecurityEnabled;
            public uint dot11DefaultAuthAlgorithm;
            public uint dot11DefaultCipherAlgorithm;
            public uint dwFlags;
            public uint dwReserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_AVAILABLE_NETWORK_LIST
        {
            public uint dwNumberOfItems;
            public uint dwIndex;
            public WLAN_AVAILABLE_NETWORK Network;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_BSS_ENTRY
        {
            public DOT11_SSID dot11Ssid;
            public uint uPhyId;
            public fixed byte dot11Bssid[6];
            public uint dot11BssType;
            public uint dot11BssPhyType;
            /// <summary>
            /// Received signal strength in dBm, so it is normally negative.
            /// </summary>
            public int lRssi;
            public uint uLinkQuality;
            /// <summary>
            /// One-byte BOOLEAN. The ushort that follows is aligned to 2 and the ulong timestamps
            /// to 8, so the native padding is reproduced.
            /// </summary>
            public byte bInRegDomain;
            public ushort usBeaconPeriod;
            public ulong ullTimestamp;
            public ulong ullHostTimestamp;
            public ushort usCapabilityInformation;
            /// <summary>
            /// Center frequency in kHz, the unit FrequencyToChannel expects.
            /// </summary>
            public uint ulChCenterFrequency;
            /// <summary>
            /// WLAN_RATE_SET is inlined as these two fields: uRateSetLength is a byte count, so it
            /// covers uRateSetLength / 2 entries of usRateSet.
            /// </summary>
            public uint uRateSetLength;             // WLAN_RATE_SET
            public fixed ushort usRateSet[126];
            /// <summary>
            /// Offset of the information element bytes from the start of this entry, and their
            /// length; they sit outside the struct inside the same list buffer.
            /// </summary>
            public uint ulIeOffset;
            public uint ulIeSize;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_BSS_LIST
        {
            /// <summary>
            /// Size in bytes of the whole buffer, entries and information elements included.
            /// </summary>
            public uint dwTotalSize;
            public uint dwNumberOfItems;
            /// <summary>
            /// First of dwNumberOfItems entries laid out one after another.
            /// </summary>
            public WLAN_BSS_ENTRY wlanBssEntries;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_PROFILE_INFO
        {
            public fixed char strProfileName[256];
            public uint dwFlags;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_PROFILE_INFO_LIST
        {
            public uint dwNumberOfItems;
            public uint dwIndex;
            /// <summary>
            /// First of dwNumberOfItems profiles, in preference order.
            /// </summary>
            public WLAN_PROFILE_INFO ProfileInfo;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_HOSTED_NETWORK_PEER_STATE
        {
            public fixed byte PeerMacAddress[6];
            public uint PeerAuthState;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_HOSTED_NETWORK_STATUS
        {
            public uint HostedNetworkState;
            public Guid IPDeviceID;
            public fixed byte wlanHostedNetworkBSSID[6];
            public uint dot11PhyType;
            public uint ulChannelFrequency;
            public uint dwNumberOfPeers;
            /// <summary>
            /// First of dwNumberOfPeers peer entries stored contiguously.
            /// </summary>
            public WLAN_HOSTED_NETWORK_PEER_STATE PeerList;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_HOSTED_NETWORK_CONNECTION_SETTINGS
        {
            public DOT11_SSID hostedNetworkSSID;
            /// <summary>
            /// Largest number of peers the hosted network accepts.
            /// </summary>
            public uint dwMaxNumberOfPeers;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_NOTIFICATION_DATA
        {
            public uint NotificationSource;
            public uint NotificationCode;
            public Guid InterfaceGuid;
            /// <summary>
            /// Size and address of the payload for this code. Its type depends on source and code;
            /// the ACM connection codes carry WLAN_CONNECTION_NOTIFICATION_DATA. The pointer is
            /// only valid while the callback runs.
            /// </summary>
            public uint dwDataSize;
            public void* pData;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct WLAN_CONNECTION_NOTIFICATION_DATA
        {
            public uint wlanConnectionMode;
            public fixed char strProfileName[256];
            public DOT11_SSID dot11Ssid;
            public uint dot11BssType;
            public int bSecurityEnabled;
            /// <summary>
            /// WLAN_REASON_CODE explaining a failure or disconnect, 0 on success.
            /// </summary>
            public uint wlanReasonCode;
            public uint dwFlags;
        }

        /// <summary>
        /// The vendor control request understood by the driver extension through WlanIhvControl:
        /// an opcode, two arguments and a profile name.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct IHV_REQUEST
        {
            /// <summary>
            /// One of the IHV_* opcodes declared below; dwArg1, dwArg2 and strText carry the
            /// opcode's arguments.
            /// </summary>
            public uint dwOpcode;
            public uint dwArg1;
            public uint dwArg2;
            public fixed char strText[256];
        }
        /// <summary>
        /// Values for IHV_REQUEST.dwOpcode.
        /// </summary>
        public const uint IHV_ADHOC_PEER_COUNT = 1;
        public const uint IHV_SET_DEBUG_LEVEL = 2;
        public const uint IHV_OKC_EAP_AUTH_STATE = 3;
        public const uint IHV_CONNECT_STATUS = 4;
        public const uint IHV_EAP_USER_NAME = 5;
        public const uint IHV_EAP_USER_PASSWORD = 6;

        // EAP_METHOD_TYPE (eaptypes.h)
        [StructLayout(LayoutKind.Sequential)]
        public struct EAP_METHOD_TYPE
        {
            /// <summary>
            /// A single byte; sequential layout inserts three padding bytes before dwVendorId,
            /// which gives the native 16-byte size.
            /// </summary>
            public byte type;           // EAP_TYPE
            public uint dwVendorId;
            public uint dwVendorType;
            public uint dwAuthorId;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct EAP_METHOD_INFO
        {
            public EAP_METHOD_TYPE eaptype;
            /// <summary>
            /// Both strings point into memory owned by the EapHost array, so they must be copied
            /// out before that memory is freed.
            /// </summary>
            public char* pwszAuthorName;
            public char* pwszFriendlyName;
            public uint eapProperties;
            public void* pInnerMethodInfo;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct EAP_METHOD_INFO_ARRAY
        {
            public uint dwNumberOfMethods;
            /// <summary>
            /// Array of dwNumberOfMethods entries allocated by EapHostPeerGetMethods.
            /// </summary>
            public EAP_METHOD_INFO* pEapMethods;
        }

        /// <summary>
        /// A delegate passed to WlanRegisterNotification must stay referenced for as long as it is
        /// registered, or the garbage collector may reclaim it while native code still calls it.
        /// The callback runs on a thread other than the one that registered it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void WLAN_NOTIFICATION_CALLBACK(WLAN_NOTIFICATION_DATA* pData, void* pContext);

        /// <summary>
        /// On success *phClientHandle receives the handle that every other wlanapi call here takes.
        /// </summary>
        [DllImport("wlanapi.dll")]
        public static extern uint WlanOpenHandle(uint dwClientVersion, void* pReserved, uint* pdwNegotiatedVersion, void** phClientHandle);

        [DllImport("wlanapi.dll")]
        public static extern uint WlanCloseHandle(void* hClientHandle, void* pReserved);

        /// <summary>
        /// Passing source 0 cancels the registration; a nonzero bIgnoreDuplicate drops
        /// notifications that repeat the previous one.
        /// </summary>
        [DllImport("wlanapi.dll")]
        public static extern uint WlanRegisterNotification(void* hClientHandle, uint dwNotifSource, int bIgnoreDuplicate,
            WLAN_NOTIFICATION_CALLBACK funcCallback, void* pCallbackContext, void* pReserved, uint* pdwPrevNotifSource);

        /// <summary>
        /// The returned list is allocated by the API and must be released with WlanFreeMemory.
        /// </summary>
        [DllImport("wlanapi.dll")]
        public static extern uint WlanEnumInterfaces(void* hClientHandle, void* pReserved, WLAN_INTERFACE_INFO_LIST** ppInterfaceList);

        /// <summary>
        /// *ppData is API-allocated (free with WlanFreeMemory), and its layout depends on OpCode.
        /// </summary>
        [DllImport("wlanapi.dll")]
        public static extern uint WlanQueryInterface(void* hClientHandle, Guid* pInterfaceGuid, uint OpCode, void* pReserved,
            uint* pdwDataSize, void** ppData, uint* pWlanOpcodeValueType);

        [DllImport("wlanapi.dll")]
        public static extern uint WlanSetInterface(void* hClientHandle, Guid* pInterfaceGuid, uint OpCode, uint dwDataSize,
            void* pData, void* pReserved);

        [DllImport("wlanapi.dll")]
        public static extern uint WlanGetInterfaceCapability(void* hClientHandle, Guid* pInterfaceGuid, void* pReserved,
            WLAN_INTERFACE_CAPABILITY** ppCapability);

        /// <summary>
        /// Only starts a scan; the result arrives later as wlan_notification_acm_scan_complete or
        /// wlan_notification_acm_scan_fail.
        /// </summary>
        [DllImport("wlanapi.dll")]
        public static extern uint WlanScan(void* hClientHandle, Guid* pInterfaceGuid, DOT11_SSID* pDot11Ssid, void* pIeData, void* pReserved);

        [DllImport("wlanapi.dll")]
        public static extern uint WlanGetAvailableNetworkList(void* hClientHandle, Guid* pInterfaceGuid, uint dwFlags,
            void* pReserved, WLAN_AVAILABLE_NETWORK_LIST** ppAvailableNetworkList);

        /// <summary>
        /// A null pDot11Ssid lists every BSS the interface has seen, and bIsSecurityEnabled is then
        /// ignored.
        /// </summary>
        [DllImport("wlanapi.dll")]
        public static extern uint WlanGetNetworkBssList(void* hClientHandle, Guid* pInterfaceGuid, DOT11_SSID* pDot11Ssid,
            uint dot11BssType, int bSecurityEnabled, void* pReserved, WLAN_BSS_LIST** ppWlanBssList);

        /// <summary>
        /// A successful return only means the attempt started; the outcome comes as
        /// connection_complete or connection_attempt_fail notifications.
        /// </summary>
        [DllImport("wlanapi.dll")]
        public static extern uint WlanConnect(void* hClientHandle, Guid* pInterfaceGuid, WLAN_CONNECTION_PARAMETERS* pConnectionParameters, void* pReserved);

        [DllImport("wlanapi.dll")]
        public static extern uint WlanDisconnect(void* hClientHandle, Guid* pInterfaceGuid, void* pReserved);

        /// <summary>
        /// *pstrProfileXml is API-allocated UTF-16 XML that must be freed with WlanFreeMemory.
        /// pdwFlags is in/out (see WLAN_PROFILE_GET_PLAINTEXT_KEY).
        /// </summary>
        [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
        public static extern uint WlanGetProfile(void* hClientHandle, Guid* pInterfaceGuid, string strProfileName, void* pReserved,
            char** pstrProfileXml, uint* pdwFlags, uint* pdwGrantedAccess);

        /// <summary>
        /// When the XML is rejected, *pdwReasonCode receives a WLAN_REASON_CODE saying why.
        /// </summary>
        [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
        public static extern uint WlanSetProfile(void* hClientHandle, Guid* pInterfaceGuid, uint dwFlags, string strProfileXml,
            string strAllUserProfileSecurity, int bOverwrite, void* pReserved, uint* pdwReasonCode);

        [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
        public static extern uint WlanDeleteProfile(void* hClientHandle, Guid* pInterfaceGuid, string strProfileName, void* pReserved);

        [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
        public static extern uint WlanRenameProfile(void* hClientHandle, Guid* pInterfaceGuid, string strOldProfileName,
            string strNewProfileName, void* pReserved);

        [DllImport("wlanapi.dll")]
        public static extern uint WlanGetProfileList(void* hClientHandle, Guid* pInterfaceGuid, void* pReserved,
            WLAN_PROFILE_INFO_LIST** ppProfileList);

        /// <summary>
        /// Position 0 is the top of the interface's profile preference list.
        /// </summary>
        [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
        public static extern uint WlanSetProfilePosition(void* hClientHandle, Guid* pInterfaceGuid, string strProfileName,
            uint dwPosition, void* pReserved);

        [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
        public static extern uint WlanSetProfileEapXmlUserData(void* hClientHandle, Guid* pInterfaceGuid, string strProfileName,
            uint dwFlags, string strEapXmlUserData, void* pReserved);

        /// <summary>
        /// Sends a raw buffer to the driver, here an IHV_REQUEST with Type
        /// wlan_ihv_control_type_driver, and receives up to dwOutBufferSize bytes back, with the
        /// count in *pdwBytesReturned.
        /// </summary>
        [DllImport("wlanapi.dll")]
        public static extern uint WlanIhvControl(void* hClientHandle, Guid* pInterfaceGuid, uint Type, uint dwInBufferSize,
            void* pInBuffer, uint dwOutBufferSize, void* pOutBuffer, uint* pdwBytesReturned);

        /// <summary>
        /// The hosted network calls report a WLAN_HOSTED_NETWORK_REASON through pFailReason when
        /// they fail.
        /// </summary>
        [DllImport("wlanapi.dll")]
        public static extern uint WlanHostedNetworkStartUsing(void* hClientHandle, uint* pFailReason, void* pReserved);

        [DllImport("wlanapi.dll")]
        public static extern uint WlanHostedNetworkInitSettings(void* hClientHandle, uint* pFailReason, void* pReserved);

        [DllImport("wlanapi.dll")]
        public static extern uint WlanHostedNetworkStopUsing(void* hClientHandle, uint* pFailReason, void* pReserved);

        [DllImport("wlanapi.dll")]
        public static extern uint WlanHostedNetworkQueryStatus(void* hClientHandle, WLAN_HOSTED_NETWORK_STATUS** ppWlanHostedNetworkStatus,
            void* pReserved);

        [DllImport("wlanapi.dll")]
        public static extern uint WlanHostedNetworkSetProperty(void* hClientHandle, uint OpCode, uint dwDataSize, void* pvData,
            uint* pFailReason, void* pReserved);

        [DllImport("wlanapi.dll")]
        public static extern uint WlanHostedNetworkQueryProperty(void* hClientHandle, uint OpCode, uint* pdwDataSize, void** ppvData,
            uint* pWlanOpcodeValueType, void* pReserved);

        /// <summary>
        /// *ppucKeyData is API-allocated and is freed with WlanFreeMemory.
        /// </summary>
        [DllImport("wlanapi.dll")]
        public static extern uint WlanHostedNetworkQuerySecondaryKey(void* hClientHandle, uint* pdwKeyLength, byte** ppucKeyData,
            int* pbIsPassPhrase, int* pbPersistent, uint* pFailReason, void* pReserved);

        [DllImport("wlanapi.dll")]
        public static extern uint WlanHostedNetworkSetSecondaryKey(void* hClientHandle, uint dwKeyLength, byte* pucKeyData,
            int bIsPassPhrase, int bPersistent, uint* pFailReason, void* pReserved);

        /// <summary>
        /// Releases any buffer returned by the wlanapi calls above.
        /// </summary>
        [DllImport("wlanapi.dll")]
        public static extern void WlanFreeMemory(void* pMemory);

        [DllImport("wlanui.dll", CharSet = CharSet.Unicode)]
        public static extern uint WlanUIEditProfile(uint dwClientVersion, string wstrProfileName, Guid* pInterfaceGuid,
            HWND__* hWnd, uint wlStartPage, void* pReserved, uint* pWlanReasonCode);

        /// <summary>
        /// Both the method array's pEapMethods and any *ppEapError are allocated by EapHost: the
        /// first goes to EapHostPeerFreeMemory, the second to EapHostPeerFreeErrorMemory.
        /// </summary>
        [DllImport("eappcfg.dll")]
        public static extern uint EapHostPeerGetMethods(EAP_METHOD_INFO_ARRAY* pEapMethodInfoArray, void** ppEapError);

        /// <summary>
        /// The method type is passed by value; *ppConfigOut, *pdwSizeOfConfigOut bytes long, is
        /// released with EapHostPeerFreeMemory.
        /// </summary>
        [DllImport("eappcfg.dll")]
        public static extern uint EapHostPeerInvokeConfigUI(HWND__* hwndParent, uint dwFlags, EAP_METHOD_TYPE eapMethodType,
            uint dwSizeOfConfigIn, byte* pConfigIn, uint* pdwSizeOfConfigOut, byte** ppConfigOut, void** ppEapError);

        [DllImport("eappcfg.dll")]
        public static extern void EapHostPeerFreeMemory(byte* pData);

        [DllImport("eappcfg.dll")]
        public static extern void EapHostPeerFreeErrorMemory(void* pEapError);

        /// <summary>
        /// The text of a DOT11_SSID; SSIDs are octet strings, read as UTF-8.
        /// </summary>
        public static String SsidToString(DOT11_SSID* ssid)
        {
            // Caps the length at the 32-byte buffer so a bad length cannot read past it: a
            // uSSIDLength of 40 decodes 32 bytes.
            uint len = ssid->uSSIDLength > 32 ? 32 : ssid->uSSIDLength;
            // The fixed buffer reads as a byte pointer here. Byte sequences that are not valid
            // UTF-8 come out as replacement characters, so two different SSIDs can produce the
            // same string.
            return (System.Text.Encoding.UTF8.GetString(ssid->ucSSID, (int)len));
        }

        public static byte[] MacToBytes(byte* mac)
        {
            // Copies exactly six bytes, so mac must point to at least six readable bytes, as in
            // the fixed BSSID and MAC fields above.
            byte[] bytes = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                bytes[i] = mac[i];
            }
            return (bytes);
        }

        /// <summary>
        /// The channel number of a center frequency in kHz (2.4 GHz and 5 GHz bands).
        /// </summary>
        public static uint FrequencyToChannel(uint kHz)
        {
            // Integer division drops the remainder: 2437000 kHz becomes 2437 MHz.
            uint mhz = kHz / 1000;
            // 2484 MHz is off the 5 MHz grid of the other 2.4 GHz channels, so it is matched on
            // its own.
            if (mhz == 2484)
            {
                return (14);
            }
            if (mhz >= 2412 && mhz < 2484)
            {
                // 2412 MHz gives (2412 - 2407) / 5 = 1, and 2437 MHz gives 6.
                return ((mhz - 2407) / 5);
            }
            if (mhz >= 5000)
            {
                // Channels counted in 5 MHz steps from 5000 MHz: 5180 gives 36 and 5745 gives 149.
                return ((mhz - 5000) / 5);
            }
            // Frequencies below 2412 MHz or from 2485 to 4999 MHz have no mapping here and return
            // 0.
            return (0);
        }
    }
}
