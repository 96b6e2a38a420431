using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Pritebex.ObviZo
{
    public partial class ObviZoVInterface
    {
        /// <summary>
        /// Host while the adapter runs the soft AP (hosted network active), None while the
        /// interface is not ready, otherwise client. The last answer is kept for NativeWifi's
        /// event filter.
        /// </summary>
        public DCMode mode
        {
            get
            {
                if (m_pAdapter == null)
                {
                    throw new DCException("Cannot open adapter interface");
                }

                if (m_pAdapter.GetHostedNetworkState() == WlanApi.wlan_hosted_network_active)
                {
                    _mode = DCMode.DC_Host;
                }
                else if ((m_pAdapter.GetState() == 0) &&
                         (m_pAdapter.m_state == _WLAN_INTERFACE_STATE.wlan_interface_state_not_ready))
                {
                    _mode = DCMode.None;
                }
                else
                {
                    _mode = DCMode.DC_Client;
                }
                return (_mode);
            }
        }

        /// <summary>
        /// True when the WLAN service offers the hosted network (soft AP) on this machine.
        /// </summary>
        public bool softAPSupport
        {
            get
            {
                if (m_pAdapter == null)
                {
                    throw new DCException("Cannot open adapter interface");
                }

                return (m_pAdapter.GetHostedNetworkState() != WlanApi.wlan_hosted_network_unavailable);
            }
        }

        /// <summary>
        /// Records whether the driver extension answers the vendor calls (igx*, hon*, EAP user data).
        /// </summary>
        private void CheckIHVExtension()
        {
            this._ihvExtension = m_pAdapter.HasIhvExtension();
        }

        /// <summary>
        /// The hosted network has no WPS registrar, so WPS is not available in either mode.
        /// </summary>
        public void StartWPSPinMode(string pin)
        {
            if (!softAPSupport)
            {
                throw new DCException("Operation mode not supported.");
            }

            throw new DCException("Not Implemented.");
        }

        /// <summary>
        /// Every stored profile in priority order.
        /// </summary>
        public DCProfile[] GetProfileArray()
        {
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            string[] names = m_pAdapter.GetProfileNames();
            if (names == null)
            {
                throw new DCException(new StringWlanError(m_pAdapter.GetWlanErrorCode()));
            }

            DCProfile[] profiles = new DCProfile[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                profiles[i] = m_pAdapter.GetProfile(names[i]);
            }
            return (profiles);
        }

        /// <summary>
        /// The stations associated with the soft AP.
        /// </summary>
        public DCDevice[] GetDeviceList()
        {
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            return (m_pAdapter.GetHostedNetworkPeers());
        }

        /// <summary>
        /// The first IPv4 address of the network interface with this adapter's GUID, or 0.0.0.0
        /// while it has none.
        /// </summary>
        public string GetIpAddress()
        {
            string id = dcAdapterGuid.ToString("B");

            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (!String.Equals(nic.Id, id, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                foreach (UnicastIPAddressInformation addr in nic.GetIPProperties().UnicastAddresses)
                {
                    if (addr.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return (addr.Address.ToString());
                    }
                }
            }
            return (IPAddress.Any.ToString());
        }

        public string GetSystemName()
        {
            return (System.Environment.MachineName);
        }

        public bool StartSoftAP()
        {
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            uint ret = m_pAdapter.StartHostedNetwork();
            if (ret != 0)
            {
                throw new DCException(new StringWlanError(ret));
            }
            _mode = DCMode.DC_Host;
            return (true);
        }

        public bool StopSoftAP()
        {
            if (m_pAdapter == null)
            {
                throw new DCException("Cannot open adapter interface");
            }

            uint ret = m_pAdapter.StopHostedNetwork();
            if (ret != 0)
            {
                throw new DCException(new StringWlanError(ret));
            }
            _mode = DCMode.DC_Client;
            return (true);
        }

        /// <summary>
        /// The signal of the current connection; level 0 while not connected.
        /// </summary>
        public DCSignal currentSignal
        {
            get
            {
                return (new DCSignal(m_pAdapter.GetCurrentSignalQuality()));
            }
        }

        /// <summary>
        /// The channels a soft AP may use in band: 1 to 11 in the 2.4 GHz bands B and G, the
        /// unrestricted 5 GHz channels (36-48, 149-165) in bands A and N, and the center channels
        /// of the 40 MHz 11n bands: 3 to 9 in NG (2.4 GHz), 38, 46, 151 and 159 in GO (5 GHz).
        /// </summary>
        public DCAllowedChannels GetCurrentBandChannelList(DCAPWirelessBand band)
        {
            DCAllowedChannels channels = new DCAllowedChannels();

            if ((band == DCAPWirelessBand.WIRELESS_BAND_A) || (band == DCAPWirelessBand.WIRELESS_BAND_N))
            {
                channels.channel = new byte[] { 36, 40, 44, 48, 149, 153, 157, 161, 165 };
            }
            else if (band == DCAPWirelessBand.WIRELESS_BAND_NG)
            {
                channels.channel = new byte[] { 3, 4, 5, 6, 7, 8, 9 };
            }
            else if (band == DCAPWirelessBand.WIRELESS_BAND_GO)
            {
                channels.channel = new byte[] { 38, 46, 151, 159 };
            }
            else
            {
                channels.channel = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
            }
            channels.len = channels.channel.Length;
            return (channels);
        }
    }
}
