/*
 * Wraps one interface of the Windows WLAN API and converts its native results into the DC* types
 * used elsewhere. A constructor chooses the interface by list position, description or GUID and
 * stores that GUID. Each per-interface call passes a stack copy of the GUID together with the
 * client handle, which is fetched from NativeWifi on every use. Each native query allocates memory
 * that the method copies into managed values and then releases with WlanFreeMemory before it
 * returns. GetRadioStates and GetRadioTypes fill cached fields that GetRadioNumber and
 * GetRadioPhyType only read, so those two must have run first. The hosted network methods
 * configure, start, stop and inspect the soft AP, and the vendor calls reach the driver extension
 * through IhvControl.
 */
using System;
using System.Runtime.InteropServices;

namespace Pritebex.ObviZo
{
    /// <summary>
    /// One wireless interface of the WLAN service, reached through the shared client handle of
    /// NativeWifi. The methods return the native error code (0 on success) unless they return data;
    /// those return null or a default value when the call fails.
    /// </summary>
    internal unsafe partial class WlanAdapter
    {
        /// <summary>
        /// The GUID that every per-interface call passes; it stays Guid.Empty when OpenInterface
        /// finds no matching interface.
        /// </summary>
        public Guid m_intfGuid;
        public String m_intfDesc;
        /// <summary>
        /// Filled from the enumeration and refreshed by GetState; ObviZoVInterface.mode reads it
        /// right after a successful GetState.
        /// </summary>
        public _WLAN_INTERFACE_STATE m_state;

        /// <summary>
        /// Set here by OpenInterface and GetBSSScanList, read back through GetWlanErrorCode, and
        /// returned by ConnectProfile when GetProfile gives null.
        /// </summary>
        private uint m_errorCode;
        /// <summary>
        /// The radio cache: the count and array are replaced by GetRadioStates, the PHY list by
        /// GetRadioTypes; they are zero or null until those calls succeed.
        /// </summary>
        private uint m_numOfRadios;
        private WlanApi.WLAN_PHY_RADIO_STATE[] m_radioStates;
        private _DOT11_PHY_TYPE[] m_phyTypes;
        private _WLAN_POWER_SETTING m_powerSetting;

        /// <summary>
        /// Opens the first interface the service reports.
        /// </summary>
        public WlanAdapter()
        {
            OpenInterface(null, Guid.Empty);
        }

        /// <summary>
        /// Opens the interface whose description equals name, ignoring case.
        /// </summary>
        public WlanAdapter(string name)
        {
            OpenInterface(name, Guid.Empty);
        }

        public WlanAdapter(Guid guid)
        {
            OpenInterface(null, guid);
        }

        /// <summary>
        /// When no interface matches, the error code stays 0 and the state stays not-ready, which
        /// ObviZoVInterface reports as no adapter found.
        /// </summary>
        private void OpenInterface(string name, Guid guid)
        {
            WlanApi.WLAN_INTERFACE_INFO_LIST* pList = null;
            uint i;

            m_state = _WLAN_INTERFACE_STATE.wlan_interface_state_not_ready;
            m_intfDesc = "";
            m_powerSetting = _WLAN_POWER_SETTING.wlan_power_setting_invalid;
            // If enumeration fails, the defaults set above remain, and the error code is kept for
            // GetWlanErrorCode.
            m_errorCode = WlanApi.WlanEnumInterfaces(NativeWifi.GetWlanHandle(), null, &pList);
            if (m_errorCode != 0)
            {
                return;
            }

            // InterfaceInfo is the first element of an inline array of dwNumberOfItems entries, so
            // pInfo[i] reaches the later entries.
            WlanApi.WLAN_INTERFACE_INFO* pInfo = &pList->InterfaceInfo;
            for (i = 0; i < pList->dwNumberOfItems; i++)
            {
                String desc = new String(pInfo[i].strInterfaceDescription);
                // With neither a name nor a GUID, the first entry matches; a name is compared to
                // the description ignoring case, so "wifi adapter" matches "WiFi Adapter". The
                // first matching entry wins.
                if (((name == null) && (guid == Guid.Empty)) ||
                    ((name != null) && (String.Compare(desc, name, true) == 0)) ||
                    ((guid != Guid.Empty) && (pInfo[i].InterfaceGuid == guid)))
                {
                    m_intfGuid = pInfo[i].InterfaceGuid;
                    m_intfDesc = desc;
                    m_state = (_WLAN_INTERFACE_STATE)pInfo[i].isState;
                    break;
                }
            }
            // The list is freed whether or not the loop broke early; the description has already
            // been copied into a managed string.
            WlanApi.WlanFreeMemory(pList);
        }

        /// <summary>
        /// Lists every interface of the service as a DCAdapter.
        /// </summary>
        public static DCAdapter[] EnumAdapters()
        {
            WlanApi.WLAN_INTERFACE_INFO_LIST* pList = null;
            uint i;

            uint ret = WlanApi.WlanEnumInterfaces(NativeWifi.GetWlanHandle(), null, &pList);
            if (ret != 0)
            {
                throw new DCException(new StringWlanError(ret));
            }

            // The array has one element per interface, and it is empty when the service reports
            // none.
            DCAdapter[] adapters = new DCAdapter[pList->dwNumberOfItems];
            WlanApi.WLAN_INTERFACE_INFO* pInfo = &pList->InterfaceInfo;
            for (i = 0; i < pList->dwNumberOfItems; i++)
            {
                adapters[i] = new DCAdapter();
                adapters[i].name = new String(pInfo[i].strInterfaceDescription);
                adapters[i].guid = pInfo[i].InterfaceGuid;
                adapters[i].vInterface = false;
                // Only interfaces that are past the not-ready state are marked as supporting DC;
                // every entry is reported as a physical client adapter.
                adapters[i].supportDC = ((_WLAN_INTERFACE_STATE)pInfo[i].isState != _WLAN_INTERFACE_STATE.wlan_interface_state_not_ready);
                adapters[i].type = DCMode.DC_Client;
            }
            WlanApi.WlanFreeMemory(pList);

            return (adapters);
        }

        public uint GetWlanErrorCode()
        {
            return (m_errorCode);
        }

        /// <summary>
        /// Fetched from NativeWifi on each access rather than stored in the adapter.
        /// </summary>
        private void* Handle
        {
            get { return NativeWifi.GetWlanHandle(); }
        }

        /// <summary>
        /// Queries one interface opcode; the caller frees *ppData with WlanFreeMemory.
        /// </summary>
        private uint Query(uint opcode, void** ppData)
        {
            uint size = 0;
            uint valueType = 0;
            // A local copy is used because taking the address of a field of a heap object would
            // need a fixed statement, while a local lives on the stack.
            Guid guid = m_intfGuid;

            *ppData = null;
            // Size and value type are required out parameters and are not used; each caller casts
            // *ppData to the layout its opcode returns.
            return (WlanApi.WlanQueryInterface(Handle, &guid, opcode, null, &size, ppData, &valueType));
        }

        public uint GetState()
        {
            void* pData = null;
            uint ret = Query(WlanApi.wlan_intf_opcode_interface_state, &pData);
            if (ret == 0)
            {
                // The interface-state opcode returns one DWORD; m_state changes only when the
                // query succeeds.
                m_state = (_WLAN_INTERFACE_STATE)(*(uint*)pData);
                WlanApi.WlanFreeMemory(pData);
            }
            return (ret);
        }

        #region Radios

        public uint GetRadioStates()
        {
            void* pData = null;
            uint i;
            uint ret = Query(WlanApi.wlan_intf_opcode_radio_state, &pData);
            if (ret == 0)
            {
                WlanApi.WLAN_RADIO_STATE* pState = (WlanApi.WLAN_RADIO_STATE*)pData;
                // PhyRadioState is the first element of an inline array of dwNumberOfPhys entries.
                WlanApi.WLAN_PHY_RADIO_STATE* pPhy = &pState->PhyRadioState;
                m_numOfRadios = pState->dwNumberOfPhys;
                // The cache is replaced only on success, so a failed query keeps the previous
                // count and states.
                m_radioStates = new WlanApi.WLAN_PHY_RADIO_STATE[m_numOfRadios];
                for (i = 0; i < m_numOfRadios; i++)
                {
                    m_radioStates[i] = pPhy[i];
                }
                WlanApi.WlanFreeMemory(pData);
            }
            return (ret);
        }

        public uint GetRadioTypes()
        {
            WlanApi.WLAN_INTERFACE_CAPABILITY* pCap = null;
            Guid guid = m_intfGuid;
            uint i;
            uint ret = WlanApi.WlanGetInterfaceCapability(Handle, &guid, null, &pCap);
            if (ret == 0)
            {
                // The PHY list is rebuilt only on success; otherwise the earlier array, or null,
                // stays in place.
                m_phyTypes = new _DOT11_PHY_TYPE[pCap->dwNumberOfSupportedPhys];
                for (i = 0; i < m_phyTypes.Length; i++)
                {
                    m_phyTypes[i] = (_DOT11_PHY_TYPE)pCap->dot11PhyTypes[i];
                }
                WlanApi.WlanFreeMemory(pCap);
            }
            return (ret);
        }

        public uint GetRadioNumber()
        {
            return (m_numOfRadios);
        }

        public _DOT11_PHY_TYPE GetRadioPhyType(uint index)
        {
            // Returns unknown until GetRadioTypes has succeeded, and for an index past the list:
            // with two PHYs, index 2 gives unknown.
            if ((m_phyTypes == null) || (index >= m_phyTypes.Length))
            {
                return (_DOT11_PHY_TYPE.dot11_phy_type_unknown);
            }
            return (m_phyTypes[index]);
        }

        /// <summary>
        /// Reads the radio states again, so the answer is current even when GetRadioStates was not
        /// called before.
        /// </summary>
        public _DOT11_RADIO_STATE GetSoftwareRadio(uint index)
        {
            if ((GetRadioStates() != 0) || (index >= m_numOfRadios))
            {
                return (_DOT11_RADIO_STATE.dot11_radio_state_unknown);
            }
            return ((_DOT11_RADIO_STATE)m_radioStates[index].dot11SoftwareRadioState);
        }

        /// <summary>
        /// The hardware switch state of the first radio.
        /// </summary>
        public _DOT11_RADIO_STATE GetHardwareRadio()
        {
            if ((GetRadioStates() != 0) || (m_numOfRadios == 0))
            {
                return (_DOT11_RADIO_STATE.dot11_radio_state_unknown);
            }
            return ((_DOT11_RADIO_STATE)m_radioStates[0].dot11HardwareRadioState);
        }

        public uint EnableSoftRadio(uint phyId, bool enable)
        {
            WlanApi.WLAN_PHY_RADIO_STATE state;
            Guid guid = m_intfGuid;

            // Only the software state of phyId is requested; the hardware field gets 0, the enum's
            // unknown value.
            state.dwPhyIndex = phyId;
            state.dot11SoftwareRadioState = (uint)(enable ? _DOT11_RADIO_STATE.dot11_radio_state_on : _DOT11_RADIO_STATE.dot11_radio_state_off);
            state.dot11HardwareRadioState = 0;
            return (WlanApi.WlanSetInterface(Handle, &guid, WlanApi.wlan_intf_opcode_radio_state,
                (uint)sizeof(WlanApi.WLAN_PHY_RADIO_STATE), &state, null));
        }

        /// <summary>
        /// The WLAN API has no interface opcode for the power setting (the service only reports its
        /// changes), so the adapter keeps the last setting made through it; invalid until then.
        /// </summary>
        public _WLAN_POWER_SETTING GetPowerSetting()
        {
            return (m_powerSetting);
        }

        public void SetPowerSetting(_WLAN_POWER_SETTING setting)
        {
            m_powerSetting = setting;
        }

        #endregion

        #region Current connection

        /// <summary>
        /// Reads the current connection attributes; false when the interface is not connected.
        /// </summary>
        private bool QueryConnection(out WlanApi.WLAN_CONNECTION_ATTRIBUTES attributes)
        {
            void* pData = null;
            // The attributes are defaulted first, so the out value is defined even when the query
            // fails for any reason.
            attributes = default(WlanApi.WLAN_CONNECTION_ATTRIBUTES);
            if (Query(WlanApi.wlan_intf_opcode_current_connection, &pData) != 0)
            {
                return (false);
            }
            // The structure is copied by value before the native buffer is freed, so the returned
            // attributes stay valid.
            attributes = *(WlanApi.WLAN_CONNECTION_ATTRIBUTES*)pData;
            WlanApi.WlanFreeMemory(pData);
            return (true);
        }

        public String GetCurrentSsid()
        {
            WlanApi.WLAN_CONNECTION_ATTRIBUTES attr;
            if (!QueryConnection(out attr))
            {
                // Returns null, not an empty string, when there is no current connection.
                return (null);
            }
            return (WlanApi.SsidToString(&attr.wlanAssociationAttributes.dot11Ssid));
        }

        /// <summary>
        /// The soft AP's BSSID while the hosted network is active, else the connected BSS's; six
        /// zero bytes when not connected.
        /// </summary>
        public byte[] GetCurrentBssid()
        {
            WlanApi.WLAN_CONNECTION_ATTRIBUTES attr;
            byte[] bssid;
            _DOT11_PHY_TYPE phy;
            uint channel;
            if (QueryHostedNetworkStatus(out bssid, out phy, out channel) == WlanApi.wlan_hosted_network_active)
            {
                return (bssid);
            }
            if (!QueryConnection(out attr))
            {
                return (new byte[6]);
            }
            // The BSSID comes from the association attributes and is converted to a six-byte
            // array.
            return (WlanApi.MacToBytes(attr.wlanAssociationAttributes.dot11Bssid));
        }

        public _DOT11_PHY_TYPE GetCurrentPhyType()
        {
            WlanApi.WLAN_CONNECTION_ATTRIBUTES attr;
            if (!QueryConnection(out attr))
            {
                return (_DOT11_PHY_TYPE.dot11_phy_type_unknown);
            }
            return ((_DOT11_PHY_TYPE)attr.wlanAssociationAttributes.dot11PhyType);
        }

        public String GetCurrentProfileName()
        {
            WlanApi.WLAN_CONNECTION_ATTRIBUTES attr;
            if (!QueryConnection(out attr))
            {
                return (null);
            }
            return (new String(attr.strProfileName));
        }

        /// <summary>
        /// Link quality 0 to 100 of the current connection; 0 when not connected.
        /// </summary>
        public uint GetCurrentSignalQuality()
        {
            WlanApi.WLAN_CONNECTION_ATTRIBUTES attr;
            if (!QueryConnection(out attr))
            {
                return (0);
            }
            return (attr.wlanAssociationAttributes.wlanSignalQuality);
        }

        public uint GetCurrentChannel()
        {
            void* pData = null;
            uint channel = 0;
            if (Query(WlanApi.wlan_intf_opcode_channel_number, &pData) == 0)
            {
                // The channel opcode returns one DWORD; the result stays 0 when the query fails or
                // the interface is not connected.
                channel = *(uint*)pData;
                WlanApi.WlanFreeMemory(pData);
            }
            return (channel);
        }

        #endregion

        #region Scan and networks

        public uint Scan()
        {
            Guid guid = m_intfGuid;
            // This only requests a scan; WlanScan returns before the scan ends, and GetBSSScanList
            // reads the results later.
            return (WlanApi.WlanScan(Handle, &guid, null, null, null));
        }

        private static DCAuthMethod ToDCAuth(uint dot11Auth)
        {
            switch (dot11Auth)
            {
                case 1: return (DCAuthMethod.DC_Auth_Open);      // DOT11_AUTH_ALGO_80211_OPEN
                case 2: return (DCAuthMethod.DC_Auth_Share);     // DOT11_AUTH_ALGO_80211_SHARED_KEY
                case 3: return (DCAuthMethod.DC_Auth_WPA);       // DOT11_AUTH_ALGO_WPA
                case 4: return (DCAuthMethod.DC_Auth_WPAPSK);    // DOT11_AUTH_ALGO_WPA_PSK
                case 5: return (DCAuthMethod.WPANONE);           // DOT11_AUTH_ALGO_WPA_NONE
                case 6: return (DCAuthMethod.DC_Auth_WPA2);      // DOT11_AUTH_ALGO_RSNA
                case 7: return (DCAuthMethod.DC_Auth_WPA2PSK);   // DOT11_AUTH_ALGO_RSNA_PSK
                // Every other algorithm value, including vendor-defined ones, maps to
                // DC_Auth_Unknown; the result does not separate 802.1X from pre-shared key beyond
                // the WPA/PSK split.
                default: return (DCAuthMethod.DC_Auth_Unknown);
            }
        }

        private static DCEncryptionMethod ToDCEncryption(uint dot11Cipher)
        {
            switch (dot11Cipher)
            {
                case 0x00: return (DCEncryptionMethod.DC_Encrypt_None);    // DOT11_CIPHER_ALGO_NONE
                case 0x01: return (DCEncryptionMethod.DC_Encrypt_WEP40);   // DOT11_CIPHER_ALGO_WEP40
                case 0x02: return (DCEncryptionMethod.DC_Encrypt_Tkip);    // DOT11_CIPHER_ALGO_TKIP
                case 0x04: return (DCEncryptionMethod.DC_Encrypt_AES);     // DOT11_CIPHER_ALGO_CCMP
                case 0x05:                                                 // DOT11_CIPHER_ALGO_WEP104
                // WEP with an unspecified key length is reported as WEP104.
                case 0x101: return (DCEncryptionMethod.DC_Encrypt_WEP104); // DOT11_CIPHER_ALGO_WEP
                default: return (DCEncryptionMethod.DC_Encrypt_Unknown);
            }
        }

        private static DCWirelessBand ToDCBand(_DOT11_PHY_TYPE phy, uint channel)
        {
            switch (phy)
            {
                // DSSS and HR-DSSS are the 802.11 and 802.11b PHYs, OFDM is 802.11a and ERP is
                // 802.11g.
                case _DOT11_PHY_TYPE.dot11_phy_type_dsss:
                case _DOT11_PHY_TYPE.dot11_phy_type_hrdsss:
                    return (DCWirelessBand.DC_DOT11B);
                case _DOT11_PHY_TYPE.dot11_phy_type_ofdm:
                    return (DCWirelessBand.DC_DOT11A);
                case _DOT11_PHY_TYPE.dot11_phy_type_erp:
                    return (DCWirelessBand.DC_DOT11G);
                // For example, HT on channel 44 gives DC_DOT11A and HT on channel 6 gives
                // DC_DOT11G, because 14 is the highest 2.4 GHz channel.
                case _DOT11_PHY_TYPE.dot11_phy_type_ht:
                    // 802.11n runs in either band; the channel tells which.
                    return ((channel > 14) ? DCWirelessBand.DC_DOT11A : DCWirelessBand.DC_DOT11G);
                default:
                    return (DCWirelessBand.DC_DOT11_Unknown);
            }
        }

        /// <summary>
        /// Every BSS of the last scan, or null when the service cannot list them. The BSS list
        /// carries no security settings, so those come from the available network with the same
        /// SSID and BSS type.
        /// </summary>
        public DCNetwork[] GetBSSScanList()
        {
            WlanApi.WLAN_BSS_LIST* pBssList = null;
            WlanApi.WLAN_AVAILABLE_NETWORK_LIST* pNetList = null;
            Guid guid = m_intfGuid;
            uint i, j;

            // The error code is stored before returning null so the caller can read the cause
            // through GetWlanErrorCode.
            m_errorCode = WlanApi.WlanGetNetworkBssList(Handle, &guid, null, WlanApi.dot11_BSS_type_any, 0, null, &pBssList);
            if (m_errorCode != 0)
            {
                return (null);
            }
            m_errorCode = WlanApi.WlanGetAvailableNetworkList(Handle, &guid, 0, null, &pNetList);
            if (m_errorCode != 0)
            {
                // The BSS list is already allocated, so it is freed here before returning after
                // the second call fails.
                WlanApi.WlanFreeMemory(pBssList);
                return (null);
            }

            // There is one DCNetwork per BSS, so an SSID served by several access points appears
            // several times.
            DCNetwork[] networks = new DCNetwork[pBssList->dwNumberOfItems];
            WlanApi.WLAN_BSS_ENTRY* pBss = &pBssList->wlanBssEntries;
            WlanApi.WLAN_AVAILABLE_NETWORK* pNet = &pNetList->Network;
            for (i = 0; i < pBssList->dwNumberOfItems; i++)
            {
                DCNetwork net = new DCNetwork();
                net.ssid = new DCSsid(WlanApi.SsidToString(&pBss[i].dot11Ssid));
                net.bssid = WlanApi.MacToBytes(pBss[i].dot11Bssid);
                net.type = (pBss[i].dot11BssType == WlanApi.dot11_BSS_type_independent) ? DCNetworkType.DC_AdHoc : DCNetworkType.DC_Infrastructure;
                net.signal = new DCSignal(pBss[i].uLinkQuality);
                // The channel is computed before the band because ToDCBand needs it to place HT
                // networks.
                net.channel = WlanApi.FrequencyToChannel(pBss[i].ulChCenterFrequency);
                net.band = ToDCBand((_DOT11_PHY_TYPE)pBss[i].dot11BssPhyType, net.channel);
                net.dot11n = ((_DOT11_PHY_TYPE)pBss[i].dot11BssPhyType == _DOT11_PHY_TYPE.dot11_phy_type_ht);
                // The length field counts bytes, two per rate, so 16 bytes give 8 rates.
                net.rates_mbps = new double[pBss[i].uRateSetLength / sizeof(ushort)];
                // For example, 0x8016 masks to 0x16 = 22, which gives 11 Mbps, marked as a basic
                // rate; 108 gives 54 Mbps.
                for (j = 0; j < net.rates_mbps.Length; j++)
                {
                    // Rates come in units of 500 kbit/s; the top bit marks a basic rate.
                    net.rates_mbps[j] = (pBss[i].usRateSet[j] & 0x7FFF) * 0.5;
                }
                // These unknown values remain when no available network has the same SSID and BSS
                // type.
                net.authentication = DCAuthMethod.DC_Auth_Unknown;
                net.encryption = DCEncryptionMethod.DC_Encrypt_Unknown;
                for (j = 0; j < pNetList->dwNumberOfItems; j++)
                {
                    // The first available network with the same BSS type and exactly equal SSID
                    // text supplies the security fields, even when several profiles list that
                    // SSID.
                    if ((pNet[j].dot11BssType == pBss[i].dot11BssType) &&
                        (WlanApi.SsidToString(&pNet[j].dot11Ssid) == net.ssid.ssidStr))
                    {
                        net.securityEnabled = (pNet[j].bSecurityEnabled != 0);
                        net.authentication = ToDCAuth(pNet[j].dot11DefaultAuthAlgorithm);
                        net.encryption = ToDCEncryption(pNet[j].dot11DefaultCipherAlgorithm);
                        // wpa is true for both personal and enterprise WPA or WPA2.
                        net.wpa = (net.authentication == DCAuthMethod.DC_Auth_WPA) || (net.authentication == DCAuthMethod.DC_Auth_WPAPSK) ||
                                  (net.authentication == DCAuthMethod.DC_Auth_WPA2) || (net.authentication == DCAuthMethod.DC_Auth_WPA2PSK);
                        break;
                    }
                }
                networks[i] = net;
            }
            // Both lists are freed after the loop; every value used from them has been copied into
            // managed objects.
            WlanApi.WlanFreeMemory(pNetList);
            WlanApi.WlanFreeMemory(pBssList);

            return (networks);
        }

        #endregion

        #region Connection

        /// <summary>
        /// Connects with the named profile, on the BSS type its XML names.
        /// </summary>
        public uint ConnectProfile(string profileName)
        {
            WlanApi.WLAN_CONNECTION_PARAMETERS param;
            Guid guid = m_intfGuid;

            // The profile is read only to learn its network type; a profile that cannot be read
            // returns the stored error code without connecting.
            DCProfile profile = GetProfile(profileName);
            if (profile == null)
            {
                return (m_errorCode);
            }

            // fixed pins profileName so its pointer stays valid while WlanConnect runs; the
            // pointer must not be used outside this block.
            fixed (char* pName = profileName)
            {
                param.wlanConnectionMode = WlanApi.wlan_connection_mode_profile;
                param.strProfile = pName;
                param.pDot11Ssid = null;
                param.pDesiredBssidList = null;
                // An ad hoc profile is connected on the independent BSS type, and any other
                // profile on the infrastructure type.
                param.dot11BssType = (profile.networkType == DCNetworkType.DC_AdHoc) ?
                    WlanApi.dot11_BSS_type_independent : WlanApi.dot11_BSS_type_infrastructure;
                param.dwFlags = 0;
                return (WlanApi.WlanConnect(Handle, &guid, &param, null));
            }
        }

        public uint DisconnectNetwork()
        {
            Guid guid = m_intfGuid;
            return (WlanApi.WlanDisconnect(Handle, &guid, null));
        }

        #endregion

        #region Vendor (IHV) calls

        /// <summary>
        /// Sends one vendor request to the driver extension. outBuf receives up to outSize bytes.
        /// </summary>
        private uint IhvControl(uint opcode, uint arg1, uint arg2, string text, void* outBuf, uint outSize)
        {
            WlanApi.IHV_REQUEST request;
            // The count of returned bytes is a required out parameter and is ignored.
            uint returned = 0;
            Guid guid = m_intfGuid;
            int i;

            request.dwOpcode = opcode;
            request.dwArg1 = arg1;
            request.dwArg2 = arg2;
            // All 256 characters are written: at most 255 come from text, and the rest are zeros.
            // A 300-character text keeps indices 0 to 254, and a null text leaves the field all
            // zeros.
            for (i = 0; i < 256; i++)
            {
                request.strText[i] = ((text != null) && (i < text.Length) && (i < 255)) ? text[i] : '\0';
            }
            // The full request structure is always sent, and outSize limits how many bytes the
            // driver may write into outBuf.
            return (WlanApi.WlanIhvControl(Handle, &guid, WlanApi.wlan_ihv_control_type_driver,
                (uint)sizeof(WlanApi.IHV_REQUEST), &request, outSize, outBuf, &returned));
        }

        /// <summary>
        /// The DWORD answer of a vendor request, 0 when the request fails.
        /// </summary>
        private uint IhvValue(uint opcode)
        {
            uint value = 0;
            // A failed request and a genuine answer of 0 both return 0.
            if (IhvControl(opcode, 0, 0, null, &value, sizeof(uint)) != 0)
            {
                return (0);
            }
            return (value);
        }

        private string IhvText(uint opcode, string profileName)
        {
            // The 256-character buffer lives on the stack only for this call; clearing text[0]
            // makes a reply that writes nothing come back as "".
            char* text = stackalloc char[256];
            text[0] = '\0';
            if (IhvControl(opcode, 0, 0, profileName, text, 256 * sizeof(char)) != 0)
            {
                return ("");
            }
            // This terminates the string even when the driver fills all 256 characters.
            text[255] = '\0';
            return (new String(text));
        }

        /// <summary>
        /// True when the driver extension answers vendor requests.
        /// </summary>
        public bool HasIhvExtension()
        {
            uint value = 0;
            // Only the return code matters; any successful status request counts as the extension
            // being present.
            return (IhvControl(WlanApi.IHV_CONNECT_STATUS, 0, 0, null, &value, sizeof(uint)) == 0);
        }

        public uint getAdhocPeersCount()
        {
            return (IhvValue(WlanApi.IHV_ADHOC_PEER_COUNT));
        }

        public uint SetDebugLevel(int logLevel, int logType)
        {
            uint value = 0;
            // Level and type travel as the two arguments; a negative int wraps in the cast, so -1
            // becomes 0xFFFFFFFF.
            return (IhvControl(WlanApi.IHV_SET_DEBUG_LEVEL, (uint)logLevel, (uint)logType, null, &value, sizeof(uint)));
        }

        public uint getOKCEapAuth()
        {
            return (IhvValue(WlanApi.IHV_OKC_EAP_AUTH_STATE));
        }

        public uint getConnectStatus()
        {
            return (IhvValue(WlanApi.IHV_CONNECT_STATUS));
        }

        public string getEapUserName(string profileName)
        {
            // The profile name travels in the request's text field, so names longer than 255
            // characters are cut.
            return (IhvText(WlanApi.IHV_EAP_USER_NAME, profileName));
        }

        public string getEapUserPassword(string profileName)
        {
            return (IhvText(WlanApi.IHV_EAP_USER_PASSWORD, profileName));
        }

        #endregion

        #region Hosted network (soft AP)

        /// <summary>
        /// The hosted network state (unavailable, idle, active), or unavailable when the query
        /// fails.
        /// </summary>
        public uint GetHostedNetworkState()
        {
            byte[] bssid;
            _DOT11_PHY_TYPE phy;
            uint channel;
            return (QueryHostedNetworkStatus(out bssid, out phy, out channel));
        }

        /// <summary>
        /// The hosted network state, with its BSSID, PHY type and channel (the status's channel
        /// frequency field holds the channel number), which are set while it is active.
        /// </summary>
        private uint QueryHostedNetworkStatus(out byte[] bssid, out _DOT11_PHY_TYPE phy, out uint channel)
        {
            WlanApi.WLAN_HOSTED_NETWORK_STATUS* pStatus = null;
            // These defaults are what the caller gets when the status query fails.
            uint state = WlanApi.wlan_hosted_network_unavailable;
            bssid = new byte[6];
            phy = _DOT11_PHY_TYPE.dot11_phy_type_unknown;
            channel = 0;
            if (WlanApi.WlanHostedNetworkQueryStatus(Handle, &pStatus, null) == 0)
            {
                state = pStatus->HostedNetworkState;
                bssid = WlanApi.MacToBytes(pStatus->wlanHostedNetworkBSSID);
                phy = (_DOT11_PHY_TYPE)pStatus->dot11PhyType;
                channel = pStatus->ulChannelFrequency;
                WlanApi.WlanFreeMemory(pStatus);
            }
            return (state);
        }

        /// <summary>
        /// The hosted network's settings as a host profile, or null while it has none: the SSID of
        /// its connection settings, the secondary passphrase as key, WPA2-Personal/AES (the only
        /// security it has), and while it runs the band and channel it runs on.
        /// </summary>
        public DCHostProfile GetHostProfile()
        {
            uint size = 0, valueType = 0, reason = 0, keyLength = 0;
            void* pData = null;
            // If the connection settings cannot be read, the method returns null before any
            // profile is built.
            if (WlanApi.WlanHostedNetworkQueryProperty(Handle, WlanApi.wlan_hosted_network_opcode_connection_settings,
                &size, &pData, &valueType, null) != 0)
            {
                return (null);
            }
            DCHostProfile profile = new DCHostProfile();
            // The SSID is read before the settings buffer is freed.
            profile.ssid = WlanApi.SsidToString(&((WlanApi.WLAN_HOSTED_NETWORK_CONNECTION_SETTINGS*)pData)->hostedNetworkSSID);
            WlanApi.WlanFreeMemory(pData);
            // The hosted network has no profile name of its own, so the SSID stands in as the
            // profile name.
            profile.profileName = profile.ssid;
            profile.networkType = DCNetworkType.DC_Infrastructure;
            profile.authentication = DCAuthMethod.DC_Auth_WPA2PSK;
            profile.encryption = DCEncryptionMethod.DC_Encrypt_AES;

            byte* pKey = null;
            int passPhrase = 0, persistent = 0;
            if ((WlanApi.WlanHostedNetworkQuerySecondaryKey(Handle, &keyLength, &pKey, &passPhrase, &persistent, &reason, null) == 0)
                && (pKey != null))
            {
                // A binary key (passPhrase 0) is not converted, so WPA2PSK stays unset; the key
                // buffer is freed either way.
                if (passPhrase != 0)
                {
                    // The passphrase is read as a zero-terminated 8-bit string.
                    profile.WPA2PSK = new String((sbyte*)pKey);
                }
                WlanApi.WlanFreeMemory(pKey);
            }

            byte[] bssid;
            _DOT11_PHY_TYPE phy;
            uint channel;
            // Band and channel are filled only while the hosted network is active; idle or
            // unavailable leaves the profile's defaults.
            if (QueryHostedNetworkStatus(out bssid, out phy, out channel) == WlanApi.wlan_hosted_network_active)
            {
                profile.hostChannel = channel;
                profile.hostapBand = ToApBand(phy, channel);
            }
            return (profile);
        }

        private static DCAPWirelessBand ToApBand(_DOT11_PHY_TYPE phy, uint channel)
        {
            switch (phy)
            {
                case _DOT11_PHY_TYPE.dot11_phy_type_ofdm:
                    return (DCAPWirelessBand.WIRELESS_BAND_A);
                case _DOT11_PHY_TYPE.dot11_phy_type_erp:
                    return (DCAPWirelessBand.WIRELESS_BAND_G);
                case _DOT11_PHY_TYPE.dot11_phy_type_ht:
                    // For example, HT on channel 11 gives WIRELESS_BAND_NG and HT on channel 36
                    // gives WIRELESS_BAND_N.
                    return ((channel > 14) ? DCAPWirelessBand.WIRELESS_BAND_N : DCAPWirelessBand.WIRELESS_BAND_NG);
                default:
                    // DSSS, HR-DSSS and unknown PHY types all report band B.
                    return (DCAPWirelessBand.WIRELESS_BAND_B);
            }
        }

        /// <summary>
        /// Starts the hosted network, first giving it the default settings (machine-named SSID)
        /// when none were configured yet.
        /// </summary>
        public uint StartHostedNetwork()
        {
            uint reason = 0;
            uint ret = WlanApi.WlanHostedNetworkInitSettings(Handle, &reason, null);
            if (ret != 0)
            {
                // If initializing the settings fails, that code is returned and no start is
                // attempted.
                return (ret);
            }
            return (WlanApi.WlanHostedNetworkStartUsing(Handle, &reason, null));
        }

        /// <summary>
        /// Configures the hosted network from a host profile: its SSID with the service's default
        /// limit of 100 peers, and its key as persistent secondary passphrase (no key: the
        /// generated primary key stays in use). The hosted network's security is always
        /// WPA2-Personal/AES and cannot be set. The service stops a running hosted network when its
        /// settings change, so it is started again.
        /// </summary>
        public uint SetHostedNetworkProfile(DCHostProfile profile)
        {
            uint reason = 0;
            // The state is read before the change, because the change stops a running hosted
            // network and the state afterwards could not tell whether it had been running.
            bool active = (GetHostedNetworkState() == WlanApi.wlan_hosted_network_active);
            WlanApi.WLAN_HOSTED_NETWORK_CONNECTION_SETTINGS settings;
            byte[] ssid = System.Text.Encoding.UTF8.GetBytes(profile.ssid);
            // The SSID is cut to 32 bytes of UTF-8, so a 40-byte name keeps its first 32 bytes.
            settings.hostedNetworkSSID.uSSIDLength = (uint)Math.Min(ssid.Length, 32);
            Marshal.Copy(ssid, 0, (IntPtr)settings.hostedNetworkSSID.ucSSID, (int)settings.hostedNetworkSSID.uSSIDLength);
            settings.dwMaxNumberOfPeers = 100;
            uint ret = WlanApi.WlanHostedNetworkSetProperty(Handle, WlanApi.wlan_hosted_network_opcode_connection_settings,
                (uint)sizeof(WlanApi.WLAN_HOSTED_NETWORK_CONNECTION_SETTINGS), &settings, &reason, null);
            if (ret != 0)
            {
                return (ret);
            }
            // The passphrase length includes its terminating zero, so "abcdefgh" is sent as 9
            // bytes; the two 1 arguments mark the key as a passphrase and as persistent.
            byte[] key = (profile.WPA2PSK == null) ? new byte[0] : System.Text.Encoding.ASCII.GetBytes(profile.WPA2PSK + "\0");
            // For the empty array, fixed yields a null pointer, which is sent with length 0.
            fixed (byte* pKey = key)
            {
                ret = WlanApi.WlanHostedNetworkSetSecondaryKey(Handle, (uint)key.Length, pKey, 1, 1, &reason, null);
            }
            // The restart happens only when both settings calls succeeded and the hosted network
            // had been running.
            if ((ret == 0) && active)
            {
                ret = WlanApi.WlanHostedNetworkStartUsing(Handle, &reason, null);
            }
            return (ret);
        }

        public uint StopHostedNetwork()
        {
            uint reason = 0;
            return (WlanApi.WlanHostedNetworkStopUsing(Handle, &reason, null));
        }

        /// <summary>
        /// The stations associated with the soft AP, numbered from 1 in the order the service
        /// lists them.
        /// </summary>
        public DCDevice[] GetHostedNetworkPeers()
        {
            WlanApi.WLAN_HOSTED_NETWORK_STATUS* pStatus = null;
            uint i;

            uint ret = WlanApi.WlanHostedNetworkQueryStatus(Handle, &pStatus, null);
            if (ret != 0)
            {
                // Unlike most methods here, a failed status query throws instead of returning a
                // code.
                throw new DCException(new StringWlanError(ret));
            }

            DCDevice[] devices = new DCDevice[pStatus->dwNumberOfPeers];
            // PeerList is the first element of an inline array of dwNumberOfPeers entries.
            WlanApi.WLAN_HOSTED_NETWORK_PEER_STATE* pPeer = &pStatus->PeerList;
            for (i = 0; i < devices.Length; i++)
            {
                devices[i] = new DCDevice();
                devices[i].macAddress = WlanApi.MacToBytes(pPeer[i].PeerMacAddress);
                // The name is the MAC address as BitConverter formats it, for example
                // "00-1A-2B-3C-4D-5E".
                devices[i].name = BitConverter.ToString(devices[i].macAddress);
                devices[i].type = DCDeviceType.DC_Device_Unknown;
                devices[i].AID = i + 1;
            }
            // The status buffer is freed only after every peer address has been copied.
            WlanApi.WlanFreeMemory(pStatus);

            return (devices);
        }

        #endregion
    }
}
