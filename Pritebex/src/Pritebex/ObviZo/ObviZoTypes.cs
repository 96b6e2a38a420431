using System;
using System.Net;

namespace Pritebex.ObviZo
{
    /// <summary>
    /// Operation mode of an adapter: station (client) or soft AP (host).
    /// </summary>
    public enum DCMode
    {
        DC_Client,
        DC_Host,
        None
    }

    /// <summary>
    /// Event codes raised through NativeWifi.RaiseDCEvent. Codes up to 0x190 concern one adapter
    /// and go only to its ObviZoVInterface; codes above 0x190 also reach DCAdaptersManager.
    /// </summary>
    public enum DCEventType
    {
        DC_Event_Scan_Complete = 0x101,
        DC_Event_Scan_Fail = 0x102,
        DC_Event_Auto_Scan_Fail = 0x103,
        DC_Event_Connection_Start = 0x111,
        DC_Event_Connection_Complete = 0x112,
        DC_Event_Connection_Fail = 0x113,
        DC_Event_Disconnected = 0x114,
        DC_Event_Radio_Change = 0x121,
        DC_Event_Profile_Change = 0x131,
        DC_Event_Device_Connected = 0x141,
        DC_Event_Device_Disconnected = 0x142,
        DC_Event_Adapter_Arrival = 0x191,
        AdapterRemoved = 0x192
    }

    public delegate void DCEventHandler(object sender, DCEventArgs e);

    public enum DCRadioState
    {
        DC_Radio_On,
        DC_Radio_Off,
        DC_Radio_Unknown
    }

    public enum DCConnectionStatus
    {
        DC_Connected,
        DC_Disconnected,
        DC_Associating,
        DC_Authenticating,
        DC_UnknownStatus
    }

    public enum DCWirelessBand
    {
        DC_DOT11B,
        DC_DOT11A,
        DC_DOT11G,
        DC_DOT11_Unknown
    }

    public enum DCAuthMethod
    {
        DC_Auth_Open,
        DC_Auth_Share,
        DC_Auth_WPA,
        DC_Auth_WPAPSK,
        DC_Auth_WPA2,
        DC_Auth_WPA2PSK,
        DC_Auth_CCKM,
        DC_Auth_Unknown,
        DC_Auth_OneX,
        WPANONE,
        OPENSYSTEM
    }

    public enum DCEncryptionMethod
    {
        DC_Encrypt_None,
        DC_Encrypt_AES,
        DC_Encrypt_Tkip,
        DC_Encrypt_WEP104,
        DC_Encrypt_WEP40,
        DC_Encrypt_Unknown
    }

    /// <summary>
    /// EAP methods by EAP type and author id (WLANProfile.SetEapType): TLS 13/0, PEAP-MSCHAPv2
    /// 25/0, TTLS 21/0, SIM 18/0, Cisco LEAP 17/9, Cisco PEAP-GTC 25/9, Cisco FAST 43/9, and the
    /// Igx methods with author id 0x20.
    /// </summary>
    public enum DCEapType
    {
        DC_TLS,
        DC_PeapMSChap,
        DC_TTLS,
        DC_EapSim,
        DC_CiscoLeap,
        DC_CiscoPeapGTC,
        DC_CiscoFast,
        DC_IgxTLS,
        DC_IgxTTLS,
        DC_IgxPeap,
        DC_EapUnknown
    }

    public enum DCNetworkType
    {
        DC_Infrastructure = 0,
        DC_AdHoc = 1
    }

    /// <summary>
    /// Signal level as DCSignal computes it (link quality / 20), also the image index.
    /// </summary>
    public enum DCSignalStrength
    {
        None = 0,
        Weak = 1,
        Good = 2,
        Strong = 3,
        Excellent = 4,
        NUM_SIGNAL_STRENGTH = 5
    }

    public enum DCPowerSetting
    {
        DC_Power_Saving_None,
        DC_Power_Saving_Low,
        DC_Power_Saving_High,
        DC_Power_Saving_Unknown
    }

    public enum DCPreamble
    {
        DC_LONG_SHORT_Preamble
    }

    public enum DCAPWirelessBand
    {
        WIRELESS_BAND_B,
        WIRELESS_BAND_G,
        WIRELESS_BAND_A,
        WIRELESS_BAND_N,
        WIRELESS_BAND_NG,
        WIRELESS_BAND_GO
    }

    public enum DCDeviceType
    {
        DC_Device_Unknown
    }

    /// <summary>
    /// Who a profile belongs to: all users, the current user, or group policy.
    /// </summary>
    public enum DCProfileUserType
    {
        DC_AllUserProfile,
        DC_PerUserProfile,
        DC_GroupPolicyProfile
    }

    public class DCIPRange
    {
        public IPAddress start;
        public IPAddress end;
    }

    // Windows native types (wlanapi.h, windot11.h, windef.h), with their Windows values.

    public enum _WLAN_INTERFACE_STATE
    {
        wlan_interface_state_not_ready = 0,
        wlan_interface_state_connected = 1,
        wlan_interface_state_ad_hoc_network_formed = 2,
        wlan_interface_state_disconnecting = 3,
        wlan_interface_state_disconnected = 4,
        wlan_interface_state_associating = 5,
        wlan_interface_state_discovering = 6,
        wlan_interface_state_authenticating = 7
    }

    public enum _DOT11_PHY_TYPE
    {
        dot11_phy_type_unknown = 0,
        dot11_phy_type_fhss = 1,
        dot11_phy_type_dsss = 2,
        dot11_phy_type_irbaseband = 3,
        dot11_phy_type_ofdm = 4,
        dot11_phy_type_hrdsss = 5,
        dot11_phy_type_erp = 6,
        dot11_phy_type_ht = 7
    }

    public enum _DOT11_RADIO_STATE
    {
        dot11_radio_state_unknown = 0,
        dot11_radio_state_on = 1,
        dot11_radio_state_off = 2
    }

    public enum _WLAN_POWER_SETTING
    {
        wlan_power_setting_no_saving = 0,
        wlan_power_setting_low_saving = 1,
        wlan_power_setting_medium_saving = 2,
        wlan_power_setting_maximum_saving = 3,
        wlan_power_setting_invalid = 4
    }

    /// <summary>
    /// Opaque window handle type, used only as a pointer.
    /// </summary>
    public struct HWND__
    {
        public int unused;
    }
}
