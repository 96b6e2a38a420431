using System;
using System.Windows.Forms;
using Pritebex.ObviZo;

namespace DCAppUI.AAPCUVista
{
    /// <summary>
    /// Edits the soft AP's settings (SSID, security and key, band, channel), or creates them when
    /// the adapter has no host profile yet. OK saves them as a host profile and applies them: the
    /// first time (the switch to AP mode, see UserCtrlAapcuMain.TrySwitchToApMode) it starts the
    /// soft AP, later it restarts a running one so that the new settings take effect.
    /// </summary>
    public partial class FrmAPConfiguration : Form
    {
        // Index of each choice in comboBoxSecurity.
        private const int IND_OPEN = 0;
        private const int IND_WPA2PSK = 1;

        private UserCtrlAapcuMain _parent;
        private bool _firstTime;
        private DCHostProfile _profile;

        public FrmAPConfiguration(UserCtrlAapcuMain parent, bool firstTime)
        {
            InitializeComponent();
            _parent = parent;
            _firstTime = firstTime;
        }

        private DCApiHelper Api
        {
            get { return _parent.Api; }
        }

        private void FrmAPConfiguration_Load(object sender, EventArgs e)
        {
            Icon = GarlaDor.CustomizeLib.GetIcon(Icon);

            comboBoxSecurity.Items.Add(DCUIHelper.GetStringAthMethodName(DCAuthMethod.DC_Auth_Open));
            comboBoxSecurity.Items.Add(DCUIHelper.GetStringAthMethodName(DCAuthMethod.DC_Auth_WPA2PSK));
            foreach (DCAPWirelessBand band in Enum.GetValues(typeof(DCAPWirelessBand)))
            {
                comboBoxBand.Items.Add(DCUIHelper.GetStringAPBandName(band));
            }

            // Without a host profile the soft AP starts from its defaults: the machine's name as
            // SSID and WPA2-Personal, on the 2.4 GHz band.
            _profile = Api.GetFirstHostProfile();
            if (_profile == null)
            {
                _profile = new DCHostProfile();
                _profile.ssid = DCUIHelper.GetComputerName();
                _profile.authentication = DCAuthMethod.DC_Auth_WPA2PSK;
                _profile.hostapBand = DCAPWirelessBand.WIRELESS_BAND_G;
            }

            textBoxSSID.Text = _profile.ssid;
            comboBoxSecurity.SelectedIndex = (_profile.authentication == DCAuthMethod.DC_Auth_Open) ? IND_OPEN : IND_WPA2PSK;
            textBoxKey.Text = _profile.WPA2PSK;
            comboBoxBand.SelectedIndex = (int)_profile.hostapBand;
        }

        /// <summary>
        /// The channels the regulatory domain allows in the chosen band; the profile's channel
        /// stays selected when the band allows it, else the first one.
        /// </summary>
        private void comboBoxBand_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxChannel.Items.Clear();
            DCAllowedChannels channels = Api.GetCurrentBandAllowChannelList((DCAPWirelessBand)comboBoxBand.SelectedIndex);
            for (int i = 0; channels != null && i < channels.len; i++)
            {
                comboBoxChannel.Items.Add(channels.channel[i].ToString());
            }

            comboBoxChannel.SelectedItem = _profile.hostChannel.ToString();
            if (comboBoxChannel.SelectedIndex < 0 && comboBoxChannel.Items.Count > 0)
            {
                comboBoxChannel.SelectedIndex = 0;
            }
        }

        private void comboBoxSecurity_SelectedIndexChanged(object sender, EventArgs e)
        {
            textBoxKey.Enabled = (comboBoxSecurity.SelectedIndex == IND_WPA2PSK);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string ssid = textBoxSSID.Text.Trim();
            bool secured = (comboBoxSecurity.SelectedIndex == IND_WPA2PSK);
            // SSIDs are 1 to 32 characters; a WPA2 passphrase is 8 to 63.
            if (ssid.Length == 0 || ssid.Length > 32)
            {
                MessageBox.Show("The network name (SSID) must have 1 to 32 characters.", DcError._strWarnTitle);
                return;
            }
            if (secured && (textBoxKey.Text.Length < 8 || textBoxKey.Text.Length > 63))
            {
                MessageBox.Show("The security key must have 8 to 63 characters.", DcError._strWarnTitle);
                return;
            }

            _profile.profileName = ssid;
            _profile.ssid = ssid;
            _profile.networkType = DCNetworkType.DC_Infrastructure;
            _profile.authentication = secured ? DCAuthMethod.DC_Auth_WPA2PSK : DCAuthMethod.DC_Auth_Open;
            _profile.encryption = secured ? DCEncryptionMethod.DC_Encrypt_AES : DCEncryptionMethod.DC_Encrypt_None;
            _profile.WPA2PSK = secured ? textBoxKey.Text : null;
            _profile.hostapBand = (DCAPWirelessBand)comboBoxBand.SelectedIndex;
            _profile.hostChannel = Convert.ToUInt32(comboBoxChannel.SelectedItem);

            // CreateProfile reports its own failure.
            if (!Api.CreateProfile(_profile, this.Handle))
            {
                return;
            }

            bool start = _firstTime;
            if (!_firstTime && Api.mode == DCMode.DC_Host)
            {
                Api.StopSoftAp();
                start = true;
            }
            if (start && !Api.StartSoftAp())
            {
                DialogResult = DialogResult.Cancel;
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
