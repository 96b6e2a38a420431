using System;
using System.Windows.Forms;
using Pritebex.ObviZo;
using DCAppUI.DalriRo;

namespace DCAppUI.AAPCUVista
{
    /// <summary>
    /// The soft AP's full status, as the AP status panel's "Full status" link opens it. The rows
    /// are laid out and filled by a PropertyBox and read again from the adapter every two seconds
    /// while the window is open.
    /// </summary>
    public partial class FrmAPStatistics : Form
    {
        // Group name first, then one name per row in the order the rows are added.
        private const string ItemNames = "Access Point;Adapter;MAC Address;Computer Name;IP Address;" +
            "Network Name (SSID);BSSID;Band;Channel;Security;Radio;Clients;Internet Connection Sharing";

        private UserCtrlAapcuMain _parent;
        private PropertyBox _propertyBox;
        private DCHostProfile _profile;

        public FrmAPStatistics(UserCtrlAapcuMain parent)
        {
            _parent = parent;
            InitializeComponent();

            _propertyBox = new PropertyBox(listViewProperty, groupBoxProperty, ItemNames);
            _propertyBox.AddRow(delegate { return Api.dcAdapterName; });
            _propertyBox.AddRow(delegate { return Api.GetAdapterMacAddress(); });
            _propertyBox.AddRow(delegate { return DCUIHelper.GetComputerName(); });
            _propertyBox.AddRow(delegate { return Api.GetIPAddress(); });
            // The host profile is read by the first row that needs it, on each refresh.
            _propertyBox.AddRow(delegate
            {
                _profile = Api.GetFirstHostProfile();
                return _profile == null ? "" : _profile.ssid;
            });
            _propertyBox.AddRow(delegate { return Api.currentBSSID; });
            _propertyBox.AddRow(delegate { return _profile == null ? "" : DCUIHelper.GetStringAPBandName(_profile.hostapBand); });
            _propertyBox.AddRow(delegate { return _profile == null ? "" : _profile.hostChannel.ToString(); });
            _propertyBox.AddRow(delegate { return _profile == null ? "" : DCUIHelper.GetStringAthMethodName(_profile.authentication); });
            _propertyBox.AddRow(delegate
            {
                if (Api.QuerySWRadioState() == DCRadioState.DC_Radio_Off || Api.QueryHWRadioState() == DCRadioState.DC_Radio_Off)
                    return DcMainRes._strlRadioOff;
                return DcMainRes._strlRadioOn;
            });
            _propertyBox.AddRow(delegate
            {
                DCDevice[] list = Api.GetDeviceList();
                return (list == null ? 0 : list.Length).ToString();
            });
            _propertyBox.AddRow(delegate { return Api.GetICSState().ToString(); });
            _propertyBox.Init(100, true);
        }

        private DCApiHelper Api
        {
            get { return _parent.Api; }
        }

        private void FrmAPStatistics_Load(object sender, EventArgs e)
        {
            Icon = GarlaDor.CustomizeLib.GetIcon(Icon);
            _propertyBox.ShowGroup(0, panelProperty.ClientSize.Height);
            _propertyBox.Fresh();
            timerRefresh.Start();
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            _propertyBox.Fresh();
        }

        // The dialog is not disposed on close, so its refresh stops here.
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            timerRefresh.Stop();
            base.OnFormClosed(e);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
