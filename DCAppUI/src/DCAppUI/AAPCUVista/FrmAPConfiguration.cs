using System;
using System.Windows.Forms;
using Pritebex.ObviZo;

namespace DCAppUI.AAPCUVista
{
    /// <summary>
    /// Edits the soft AP's settings (SSID and WPA2-Personal key, the only ones the hosted network
    /// takes), or creates them when the adapter has no host profile yet. OK saves them as a host
    /// profile and applies them: the first time (the switch to AP mode, see
    /// UserCtrlAapcuMain.TrySwitchToApMode) it starts the soft AP, later it restarts a running one
    /// so that the new settings take effect.
    /// </summary>
    public partial class FrmAPConfiguration : Form
    {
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

            // Without a host profile the soft AP starts from its default: the machine's name as SSID.
            _profile = Api.GetFirstHostProfile();
            if (_profile == null)
            {
                _profile = new DCHostProfile();
                _profile.ssid = DCUIHelper.GetComputerName();
            }

            textBoxSSID.Text = _profile.ssid;
            textBoxKey.Text = _profile.WPA2PSK;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string ssid = textBoxSSID.Text.Trim();
            // SSIDs are 1 to 32 characters; a WPA2 passphrase is 8 to 63.
            if (ssid.Length == 0 || ssid.Length > 32)
            {
                MessageBox.Show("The network name (SSID) must have 1 to 32 characters.", DcError._strWarnTitle);
                return;
            }
            if (textBoxKey.Text.Length < 8 || textBoxKey.Text.Length > 63)
            {
                MessageBox.Show("The security key must have 8 to 63 characters.", DcError._strWarnTitle);
                return;
            }

            _profile.profileName = ssid;
            _profile.ssid = ssid;
            _profile.WPA2PSK = textBoxKey.Text;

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
