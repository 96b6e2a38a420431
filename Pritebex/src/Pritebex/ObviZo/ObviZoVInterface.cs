/*
 * Wraps one WlanAdapter as a component that reports radio and connection state, manages profiles
 * and raises adapter events. Each constructor opens an adapter through a GetWlanAdapter overload.
 * That overload keeps the adapter only when the open succeeds and the interface is not in the
 * not-ready state, registers this instance with NativeWifi so notifications for its GUID reach
 * ProcessEvent, and then runs CheckIHVExtension. Every constructor throws DCException when no
 * adapter was kept, so a constructed instance holds one. Most public members either convert
 * between the WLAN enums and the DC enums or pass a call through to the adapter, turning a nonzero
 * result code into a DCException built from StringWlanError.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Pritebex.ObviZo
{
    public partial class ObviZoVInterface : System.ComponentModel.Component
    {
        /// <summary>
        /// Created by InitializeComponent and disposed together with this component.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private WlanAdapter m_pAdapter = null;    //Item for load Adapter Item
        private DCMode _mode;					//Operation Mode
        private Boolean _ihvExtension; 			//Whether IHV Extension Available?
        private DCRadio[] _radios; 				//Avaiable Radio Informion Array
        /// <summary>
        /// Unlike the other constructors, a failure here always gives the generic message, and the
        /// result code from GetWlanAdapter is not examined.
        /// </summary>
        public ObviZoVInterface(System.ComponentModel.IContainer container)
        {
            // Every instance starts in client mode before the adapter is opened.
            _mode = DCMode.DC_Client;
            bool Succeeded = false;
            try
            {
                // The component joins the container before the adapter is opened. The failure path
                // below disposes it again, which also removes it from that container.
                container.Add(this);
                InitializeComponent();
                uint ret = GetWlanAdapter();
                if (m_pAdapter == null)
                {
                    throw new DCException("System Error: Cannot open wlan interface");
                }
                Succeeded = true;
            }
            finally
            {
                if (!Succeeded)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Opens the adapter selected by name through WlanAdapter(string).
        /// </summary>
        public ObviZoVInterface(String wlanInterfaceName)
        {
            _mode = DCMode.DC_Client;
            bool Succeeded = false;
            try
            {
                InitializeComponent();
                uint ret = GetWlanAdapter(wlanInterfaceName);

                // A nonzero code means the open itself failed and is reported through
                // StringWlanError. A zero code with no adapter means the interface opened but was
                // not ready.
                if (m_pAdapter == null)
                {
                    if (ret != 0)
                    {
                        throw new DCException(new StringWlanError(ret));
                    }
                    else
                    {
                        throw new DCException("No Adapter found");
                    }
                }
                Succeeded = true;
            }
            finally
            {
                if (!Succeeded)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Same as the name constructor, but selects the adapter by interface GUID.
        /// </summary>
        public ObviZoVInterface(System.Guid guidInterface)
        {
            _mode = DCMode.DC_Client;
            bool Succeeded = false;
            try
            {
                InitializeComponent();
                uint ret = GetWlanAdapter(guidInterface);

                if (m_pAdapter == null)
                {
                    if (ret != 0)
                    {
                        throw new DCException(new StringWlanError(ret));
                    }
                    else
                    {
                        throw new DCException("No Adapter found");
                    }
                }
                Succeeded = true;
            }
            finally
            {
                if (!Succeeded)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Leaves the choice of adapter to WlanAdapter's parameterless constructor.
        /// </summary>
        public ObviZoVInterface()
        {
            _mode = DCMode.DC_Client;
            bool Succeeded = false;
            try
            {
                InitializeComponent();
                uint ret = GetWlanAdapter();

                if (m_pAdapter == null)
                {
                    if (ret != 0)
                    {
                        throw new DCException(new StringWlanError(ret));
                    }
                    else
                    {
                        throw new DCException("No Adapter found");
                    }
                }
                Succeeded = true;
            }
            finally
            {
                if (!Succeeded)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Disposes the component container first; the finally makes sure the base disposal still
        /// runs if that throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
            {
                base.Dispose(disposing);
            }
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Opens by name and returns the WLAN result code; m_pAdapter is set only when the code is
        /// zero and the interface is ready. Example: code 0 with state not_ready leaves m_pAdapter
        /// null and returns 0, which the constructors report as no adapter found.
        /// </summary>
        private uint GetWlanAdapter(string name)
        {
            WlanAdapter tmpAdapter = null;
            uint ret = 0;

            tmpAdapter = new WlanAdapter(name);
            ret = tmpAdapter.GetWlanErrorCode();
            // When the check fails, the temporary WlanAdapter is dropped without being registered
            // with NativeWifi.
            if ((ret == 0) && (tmpAdapter.m_state != _WLAN_INTERFACE_STATE.wlan_interface_state_not_ready))
            {
                m_pAdapter = tmpAdapter;
                // Registration must follow the assignment, because NativeWifi matches events
                // through dcAdapterGuid, which reads m_pAdapter.
                NativeWifi.RegisterAdapterEvents(this);
                CheckIHVExtension();
            }
            else
            {
                m_pAdapter = null;
            }

            return (ret);
        }

        /// <summary>
        /// Applies the same checks as the name overload, selecting by GUID.
        /// </summary>
        private uint GetWlanAdapter(System.Guid guid)
        {
            WlanAdapter tmpAdapter = null;
            uint ret = 0;

            tmpAdapter = new WlanAdapter(guid);
            ret = tmpAdapter.GetWlanErrorCode();
            if ((ret == 0) && (tmpAdapter.m_state != _WLAN_INTERFACE_STATE.wlan_interface_state_not_ready))
            {
                m_pAdapter = tmpAdapter;
                NativeWifi.RegisterAdapterEvents(this);
                CheckIHVExtension();
            }
            else
            {
                m_pAdapter = null;
            }

            return (ret);
        }

        private uint GetWlanAdapter()
        {
            WlanAdapter tmpAdapter = null;
            uint ret = 0;
            // Cleared before CheckIHVExtension runs.
            this._ihvExtension = false;

            tmpAdapter = new WlanAdapter();
            ret = tmpAdapter.GetWlanErrorCode();

            if ((ret == 0) && (tmpAdapter.m_state != _WLAN_INTERFACE_STATE.wlan_interface_state_not_ready))
            {
                m_pAdapter = tmpAdapter;
                NativeWifi.RegisterAdapterEvents(this);
                CheckIHVExtension();
            }
            else
            {
                m_pAdapter = null;
            }

            return (ret);
        }

        /// <summary>
        /// Refreshes _radios from the adapter. Both the state query and the type query must return
        /// zero or DCException is thrown, and then one DCRadio is built per reported radio. With
        /// zero radios the array is not replaced, so _radios keeps its earlier value, which is null
        /// if it was never built.
        /// </summary>
        private void GetRadioStates()
        {
            uint i = 0;
            uint ret = 0;
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            // Both queries must succeed before any radio count, type or state is read.
            ret = m_pAdapter.GetRadioStates();
            if (ret != 0)
            {
                throw new DCException(new StringWlanError(ret));
            }

            ret = m_pAdapter.GetRadioTypes();
            if (ret != 0)
            {
                throw new DCException(new StringWlanError(ret));
            }

            if (m_pAdapter.GetRadioNumber() > 0)
            {
                // The array is rebuilt on every call, so arrays handed out earlier are not
                // updated.
                _radios = new DCRadio[m_pAdapter.GetRadioNumber()];

                for (i = 0; i < _radios.Length; i++)
                {
                    _radios[i] = new DCRadio();

                    // DSSS and HR-DSSS map to 802.11b, OFDM to 802.11a and ERP to 802.11g; any
                    // other PHY type is unknown. Example: a radio reporting dot11_phy_type_erp
                    // becomes DC_DOT11G.
                    switch (m_pAdapter.GetRadioPhyType(i))
                    {
                        case (_DOT11_PHY_TYPE.dot11_phy_type_dsss):
                        case (_DOT11_PHY_TYPE.dot11_phy_type_hrdsss):
                            {
                                _radios[i].type = DCWirelessBand.DC_DOT11B;
                                break;
                            }
                        case (_DOT11_PHY_TYPE.dot11_phy_type_ofdm):
                            {
                                _radios[i].type = DCWirelessBand.DC_DOT11A;
                                break;
                            }
                        case (_DOT11_PHY_TYPE.dot11_phy_type_erp):
                            {
                                _radios[i].type = DCWirelessBand.DC_DOT11G;
                                break;
                            }
                        default:
                            {
                                _radios[i].type = DCWirelessBand.DC_DOT11_Unknown;
                                break;
                            }
                    }

                    // Reads the software switch of radio i; only on and off map to a known state.
                    switch (m_pAdapter.GetSoftwareRadio(i))
                    {
                        case (_DOT11_RADIO_STATE.dot11_radio_state_on):
                            {
                                _radios[i].state = DCRadioState.DC_Radio_On;
                                break;
                            }
                        case (_DOT11_RADIO_STATE.dot11_radio_state_off):
                            {
                                _radios[i].state = DCRadioState.DC_Radio_Off;
                                break;
                            }
                        default:
                            {
                                _radios[i].state = DCRadioState.DC_Radio_Unknown;
                                break;
                            }
                    }
                }
            }
        }

        public String dcAdapterName
        {
            get
            {
                if (m_pAdapter != null)
                {
                    return (m_pAdapter.m_intfDesc);
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// NativeWifi uses this key to route events and rescans to this instance. It is Guid.Empty
        /// while no adapter is held.
        /// </summary>
        public System.Guid dcAdapterGuid
        {
            get
            {
                if (m_pAdapter != null)
                {
                    return (m_pAdapter.m_intfGuid);
                }
                else
                {
                    return (Guid.Empty);
                }
            }
        } 

        /// <summary>
        /// Refreshes the state with GetState before reading m_state. A nonzero result, or any state
        /// not listed below, yields DC_UnknownStatus.
        /// </summary>
        public DCConnectionStatus connectionStatus
        {
            get
            {
                uint ret = m_pAdapter.GetState();
                DCConnectionStatus status = DCConnectionStatus.DC_UnknownStatus;

                if (ret == 0)
                {
                    switch (m_pAdapter.m_state)
                    {
                        case _WLAN_INTERFACE_STATE.wlan_interface_state_connected:
                            {
                                status = DCConnectionStatus.DC_Connected;
                                break;
                            }
                        case _WLAN_INTERFACE_STATE.wlan_interface_state_disconnected:
                            {
                                status = DCConnectionStatus.DC_Disconnected;
                                break;
                            }
                        case _WLAN_INTERFACE_STATE.wlan_interface_state_associating:
                            {
                                status = DCConnectionStatus.DC_Associating;
                                break;
                            }
                        case _WLAN_INTERFACE_STATE.wlan_interface_state_authenticating:
                            {
                                status = DCConnectionStatus.DC_Authenticating;
                                break;
                            }
                    }
                }

                return (status);
            }
        }

        public String currentSSID
        {
            get
            {
                return (m_pAdapter.GetCurrentSsid());
            }
        }

        /// <summary>
        /// Formats the first six bytes of the current BSSID as lowercase two-digit hex values
        /// joined by hyphens. Example: bytes 0A 1B 2C 3D 4E 5F give 0a-1b-2c-3d-4e-5f. The returned
        /// array must hold at least six entries.
        /// </summary>
        public String currentBSSID
        {
            get
            {
                String bssid = null;
                int index;
                byte[] bssidBytes = null;

                bssidBytes = m_pAdapter.GetCurrentBssid();
                bssid = String.Format("{0:x2}", bssidBytes[0]);

                for (index = 1; index < 6; index++)
                {
                    bssid += String.Format("-{0:x2}", bssidBytes[index]);
                }

                return (bssid);
            }
        }

        /// <summary>
        /// Applies the same PHY-to-band mapping as GetRadioStates, here to the PHY type of the
        /// current connection.
        /// </summary>
        public DCWirelessBand currentBand
        {
            get
            {
                DCWirelessBand myBand = DCWirelessBand.DC_DOT11_Unknown;

                switch (m_pAdapter.GetCurrentPhyType())
                {
                    case _DOT11_PHY_TYPE.dot11_phy_type_dsss:
                    case _DOT11_PHY_TYPE.dot11_phy_type_hrdsss:
                        {
                            myBand = DCWirelessBand.DC_DOT11B;
                            break;
                        }
                    case _DOT11_PHY_TYPE.dot11_phy_type_ofdm:
                        {
                            myBand = DCWirelessBand.DC_DOT11A;
                            break;
                        }
                    case _DOT11_PHY_TYPE.dot11_phy_type_erp:
                        {
                            myBand = DCWirelessBand.DC_DOT11G;
                            break;
                        }
                    default:
                        {
                            myBand = DCWirelessBand.DC_DOT11_Unknown;
                            break;
                        }
                }

                return (myBand);
            }
        }

        public uint currentChannel
        {
            get
            {
                return (m_pAdapter.GetCurrentChannel());
            }
        }

        /// <summary>
        /// Queries the adapter on every read and can throw DCException; the array returned is the
        /// same one _radios holds.
        /// </summary>
        public DCRadio[] radios
        {
            get
            {
                GetRadioStates();
                return (_radios);
            }
        }

        /// <summary>
        /// GetRadioStates runs first, so this getter throws DCException under the same conditions,
        /// even though only the hardware switch is returned.
        /// </summary>
        public DCRadioState radioHardware
        {
            get
            {
                GetRadioStates();
                DCRadioState radioState = DCRadioState.DC_Radio_Unknown;
                _DOT11_RADIO_STATE ret = m_pAdapter.GetHardwareRadio();

                switch (ret)
                {
                    case _DOT11_RADIO_STATE.dot11_radio_state_on:
                        {
                            radioState = DCRadioState.DC_Radio_On;
                            break;
                        }
                    case _DOT11_RADIO_STATE.dot11_radio_state_off:
                        {
                            radioState = DCRadioState.DC_Radio_Off;
                            break;
                        }
                    default:
                        {
                            radioState = DCRadioState.DC_Radio_Unknown;
                            break;
                        }
                }

                return (radioState);
            }
        }

        /// <summary>
        /// Medium and maximum saving both read back as DC_Power_Saving_High, and setting High
        /// writes medium saving. A maximum setting therefore becomes medium after a read-then-write
        /// round trip.
        /// </summary>
        public DCPowerSetting power
        {
            get
            {
                _WLAN_POWER_SETTING setting = m_pAdapter.GetPowerSetting();

                DCPowerSetting state = DCPowerSetting.DC_Power_Saving_Unknown;

                switch (setting)
                {
                    case _WLAN_POWER_SETTING.wlan_power_setting_no_saving:
                        {
                            state = DCPowerSetting.DC_Power_Saving_None;
                            break;
                        }
                    case _WLAN_POWER_SETTING.wlan_power_setting_low_saving:
                        {
                            state = DCPowerSetting.DC_Power_Saving_Low;
                            break;
                        }
                    case _WLAN_POWER_SETTING.wlan_power_setting_medium_saving:
                    case _WLAN_POWER_SETTING.wlan_power_setting_maximum_saving:
                        {
                            state = DCPowerSetting.DC_Power_Saving_High;
                            break;
                        }
                    default:
                        {
                            state = DCPowerSetting.DC_Power_Saving_Unknown;
                            break;
                        }
                }

                return (state);
            }
            set
            {
                // Any value other than None, Low or High, such as DC_Power_Saving_Unknown, passes
                // wlan_power_setting_invalid to the adapter.
                _WLAN_POWER_SETTING wlanPower = _WLAN_POWER_SETTING.wlan_power_setting_invalid;

                switch (value)
                {
                    case DCPowerSetting.DC_Power_Saving_None:
                        {
                            wlanPower = _WLAN_POWER_SETTING.wlan_power_setting_no_saving;
                            break;
                        }
                    case DCPowerSetting.DC_Power_Saving_Low:
                        {
                            wlanPower = _WLAN_POWER_SETTING.wlan_power_setting_low_saving;
                            break;
                        }
                    case DCPowerSetting.DC_Power_Saving_High:
                        {
                            wlanPower = _WLAN_POWER_SETTING.wlan_power_setting_medium_saving;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                m_pAdapter.SetPowerSetting(wlanPower);
            }
        }

        /// <summary>
        /// Every state other than DC_Radio_On, including DC_Radio_Unknown, turns the radio off. A
        /// nonzero result throws DCException.
        /// </summary>
        public void SetSoftwareRadioState(uint phyId, DCRadioState state)
        {
            bool isEnable;
            isEnable = (state == DCRadioState.DC_Radio_On);

            uint ret = m_pAdapter.EnableSoftRadio(phyId, isEnable);
            if (ret != 0)
            {
                throw new DCException(new StringWlanError(ret));
            }
        }

        public string GetCurrentActiveProfile()
        {
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            return (m_pAdapter.GetCurrentProfileName());
        }

        /// <summary>
        /// CreateProfile and the other void profile methods below turn a nonzero adapter code into
        /// a DCException built from StringWlanError.
        /// </summary>
        public void CreateProfile(DCProfile profile)
        {
            uint ret = 0;

            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            ret = m_pAdapter.CreateNewProfile(profile);
            if (0 != ret)
            {
                throw (new DCException(new StringWlanError(ret)));
            }
        }

        /// <summary>
        /// GetProfile and GetProfileInfo call different adapter methods, and neither checks a
        /// result code here.
        /// </summary>
        public DCProfile GetProfile(string profileName)
        {
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            return (m_pAdapter.GetProfile(profileName));
        }

        public DCProfile GetProfileInfo(string profileName)
        {
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            return (m_pAdapter.GetProfileInfo(profileName));
        }

        /// <summary>
        /// Unlike the other profile calls, this returns the WLAN result code instead of throwing on
        /// failure.
        /// </summary>
        public uint Saveprofile(DCProfile profile, string eapXml)
        {
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            return (m_pAdapter.SaveProfileInfo(profile, eapXml));
        }
        public DCHostProfile GetFirstHostProfile()
        {
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            return (m_pAdapter.GetHostProfile());
        }

        /// <summary>
        /// ptrOfHWND is reinterpreted as a native window pointer and passed to EditProfileUI; a
        /// nonzero result throws DCException.
        /// </summary>
        public void EditProfile(string profileName, IntPtr ptrOfHWND)
        {
            uint ret = 0;
            unsafe
            {
                HWND__* hWnd = (HWND__*)ptrOfHWND.ToPointer();

                if (m_pAdapter == null)
                {
                    throw new DCException("Cannot open adapter interface");
                }

                ret = m_pAdapter.EditProfileUI(profileName, hWnd);
                if (0 != ret)
                {
                    throw (new DCException(new StringWlanError(ret)));
                }
            }
        }

        /// <summary>
        /// Converts the window handle the same way and returns whatever EapConfigUI returns; no
        /// result code is checked here.
        /// </summary>
        public string EAPConfigUI(string profileName, string eapType, IntPtr ptrOfHWnd)
        {
            unsafe
            {
                HWND__* HWND = (HWND__*)ptrOfHWnd.ToPointer();
                if (m_pAdapter == null)
                {
                    throw new DCException("Cannot open adapter interface");
                }

                return (m_pAdapter.EapConfigUI(profileName, eapType, HWND));
            }
        }

        /// <summary>
        /// Same as EAPConfigUI, but passes an EAP XML string where EAPConfigUI passes a profile
        /// name.
        /// </summary>
        public string EAPConfigUItemp(string eapXml, string eapType, IntPtr ptrOfHWnd)
        {
            unsafe
            {
                HWND__* HWND = (HWND__*)ptrOfHWnd.ToPointer();
                if (m_pAdapter == null)
                {
                    throw new DCException("Cannot open adapter interface");
                }

                return (m_pAdapter.EapConfigUItemp(eapXml, eapType, HWND));
            }
        }

        public string getEAPConfigXML(string profileName)
        {
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            return (m_pAdapter.getEapConfigXML(profileName));
        }

        public void DeleteProfile(string profileName)
        {
            uint ret = 0;
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            ret = m_pAdapter.DeleteProfile(profileName);
            if (0 != ret)
            {
                throw (new DCException(new StringWlanError(ret)));
            }
        }

        public void RenameProfile(string oldName, string newName)
        {
            uint ret = 0;
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            ret = m_pAdapter.RenameProfile(oldName, newName);
            if (0 != ret)
            {
                throw (new DCException(new StringWlanError(ret)));
            }
        }

        /// <summary>
        /// pos is passed to the adapter unchanged, with no range check here.
        /// </summary>
        public void SetProfilePosition(string profileName, uint pos)
        {
            uint ret = 0;
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            ret = m_pAdapter.SetProfilePosition(profileName, pos);
            if (0 != ret)
            {
                throw (new DCException(new StringWlanError(ret)));
            }
        }

        public string ExportProfile(string profileName)
        {
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            return (m_pAdapter.ExportProfile(profileName));
        }

        /// <summary>
        /// From here through seteapuserdata, the adapter's value is returned unchanged and is not
        /// converted to DCException.
        /// </summary>
        public uint igxAdhocPeerCount()
        {
            return (m_pAdapter.getAdhocPeersCount());
        }

        public uint SetDebugLevel(int logLevel, int logType)
        {
            return (m_pAdapter.SetDebugLevel(logLevel, logType));
        }

        public uint igxOKCEapAuthState()
        {
            return (m_pAdapter.getOKCEapAuth());
        }

        public string getEapUserPassword(string profileName)
        {
            return (m_pAdapter.getEapUserPassword(profileName));
        }

        public string getEapUserName(string profileName)
        {
            return (m_pAdapter.getEapUserName(profileName));
        }

        public uint honGetConnectStatus()
        {
            return (m_pAdapter.getConnectStatus());
        }

        public uint seteapuserdata(string profileName, string userName, string password)
        {
            return (m_pAdapter.seteapuserdata(profileName, userName, password));
        }

        /// <summary>
        /// overWrite is passed through to the adapter; a nonzero result throws DCException.
        /// </summary>
        public void ImportProfile(string xmlProfile, bool overWrite)
        {
            uint ret = 0;
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            ret = m_pAdapter.ImportProfile(xmlProfile, overWrite);
            if (0 != ret)
            {
                throw (new DCException(new StringWlanError(ret)));
            }
        }

        /// <summary>
        /// A nonzero result from ConnectProfile throws DCException. Connection start, completion
        /// and failure are reported separately as events that NativeWifi routes to ProcessEvent by
        /// this adapter's GUID.
        /// </summary>
        public void ApplyProfile(string profileName)
        {

            uint ret = 0;
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            ret = m_pAdapter.ConnectProfile(profileName);
            if (0 != ret)
            {
                throw (new DCException(new StringWlanError(ret)));
            }
        }

        /// <summary>
        /// Returns the adapter's current BSS list without starting a scan. ScanNetwork requests a
        /// scan, and DC_Event_Scan_Complete reaches ProcessEvent through NativeWifi when the
        /// service reports the scan as finished.
        /// </summary>
        public DCNetwork[] GetNetworkList()
        {
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            return (m_pAdapter.GetBSSScanList());
        }

        public void Disconnect(DCDevice device)
        {
		}

        /// <summary>
        /// When the service reports the disconnection, NativeWifi raises DC_Event_Disconnected on
        /// this instance and then calls ScanNetwork on it.
        /// </summary>
        public void Disconnect()
        {
            uint res = 0;

            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            res = m_pAdapter.DisconnectNetwork();
            if (0 != res)
            {
                throw (new DCException(new StringWlanError(res)));
            }
        }

        /// <summary>
        /// Also called by NativeWifi.ReScanNetworks on the notification thread after a
        /// disconnection or a radio change. Returns without scanning when the first radio's
        /// software switch is off.
        /// </summary>
        public void ScanNetwork()
        {
            if (m_pAdapter.GetSoftwareRadio(0 /* Always the first radio */) == _DOT11_RADIO_STATE.dot11_radio_state_off)
            {
                return; // not allowed....
            }

            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            m_pAdapter.Scan();
        }

        /// <summary>
        /// Throws DCException when softAPSupport is false; otherwise passes a fixed PIN string to
        /// StartWPSPinMode.
        /// </summary>
        public void StartWPSPushButtonMode()
        {
            if (!softAPSupport)
            {
                throw new DCException("Operation mode not supported.");
            }

            this.StartWPSPinMode("00000000");
        }

        public event DCEventHandler ProcessEvent;
        /// <summary>
        /// NativeWifi calls this on the service's notification thread while holding its mutex. A
        /// handler that waits for another thread blocked on that mutex would never return. The
        /// delegate is copied before the null check so a concurrent unsubscribe cannot make the
        /// call hit null.
        /// </summary>
        public void RaiseDCEvent(DCEventType type, string description)
        {
            DCEventArgs e = new DCEventArgs(type, description);
            DCEventHandler handler = ProcessEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Checks m_pAdapter first, then returns DisplayAllEAP's array as given.
        /// </summary>
        public String[] ShowEAPArray()
        {
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            return (m_pAdapter.DisplayAllEAP());
        }
    }

}
