/*
 * Shows one scanned DCNetwork as a list of named rows. The constructor keeps the network, then
 * registers one value delegate per row, in the same order as the names in ItemNames. The Load
 * handler titles the window with the SSID, shows the single group and calls Fresh, which fills in
 * the values. OK closes the dialog with DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using Pritebex.ObviZo;
using DCAppUI.DalriRo;

namespace DCAppUI
{
    /// <summary>
    /// Shows the details of one scanned network, as FrmWirelessNetwokList's Properties action
    /// opens it. The rows are laid out and filled by a PropertyBox; each row's value is read from
    /// the DCNetwork when the box is refreshed.
    /// </summary>
    public partial class FrmNetworkProperty : Form
    {
        // Group name first, then one name per row in the order the rows are added.
        private const string ItemNames = "Network;Network Name (SSID);BSSID;Network Type;Security Enabled;" +
            "Authentication;Encryption;WPA;Band;Channel;Signal;Supported Rates;802.11n;WPS;Super G;XR";

        private DCNetwork _network;
        private PropertyBox _propertyBox;

        public FrmNetworkProperty(DCNetwork network)
        {
            // The delegates read the _network field when they are invoked, not when AddRow is
            // called, so the field must be set before Fresh runs.
            _network = network;
            InitializeComponent();

            _propertyBox = new PropertyBox(listViewProperty, groupBoxProperty, ItemNames);
            // Each AddRow call pairs with the next name in ItemNames after the group name, so a
            // row added, removed or moved here needs the same change in that string.
            _propertyBox.AddRow(delegate { return DCUIHelper.DCSsidToString(_network.ssid); });
            _propertyBox.AddRow(delegate { return DCUIHelper.DCBytesToBSSIDString(_network.bssid); });
            _propertyBox.AddRow(delegate { return DCUIHelper.GetStringNetworkType(_network.type); });
            _propertyBox.AddRow(delegate { return DCUIHelper.GetStringYesNo(_network.securityEnabled); });
            _propertyBox.AddRow(delegate { return DCUIHelper.GetStringAthMethodName(_network.authentication); });
            _propertyBox.AddRow(delegate { return DCUIHelper.GetEncryptionMethodName(_network.encryption); });
            _propertyBox.AddRow(delegate { return DCUIHelper.GetStringYesNo(_network.wpa); });
            _propertyBox.AddRow(delegate { return DCUIHelper.GetStringBandName(_network.band); });
            _propertyBox.AddRow(delegate { return _network.channel.ToString(); });
            _propertyBox.AddRow(delegate
            {
                // The strength name comes from the resource list and is followed by the dB value
                // formatted with _strRSSIFormat, in parentheses.
                return DCUIHelper.GetStringSignalStrength(_network.signal.strength) + " (" +
                    String.Format(DcMainRes._strRSSIFormat, _network.signal.signalDB) + ")";
            });
            _propertyBox.AddRow(delegate { return RatesString(_network.rates_mbps); });
            _propertyBox.AddRow(delegate { return DCUIHelper.GetStringYesNo(_network.dot11n); });
            _propertyBox.AddRow(delegate { return DCUIHelper.GetStringYesNo(_network.wpsEnabled); });
            _propertyBox.AddRow(delegate { return DCUIHelper.GetStringYesNo(_network.athSuperG); });
            _propertyBox.AddRow(delegate { return DCUIHelper.GetStringYesNo(_network.athXR); });
            _propertyBox.Init(100, true);
        }

        // The rates in Mbps, e.g. "1, 2, 5.5, 11 Mbps"; empty when the scan reported none.
        private static string RatesString(double[] rates)
        {
            // With no rates, the row stays empty rather than showing " Mbps" alone.
            if (rates == null || rates.Length == 0)
                return "";
            string[] s = new string[rates.Length];
            for (int i = 0; i < rates.Length; i++)
                s[i] = rates[i].ToString();
            // For example, {1, 5.5, 11} becomes "1, 5.5, 11 Mbps".
            return String.Join(", ", s) + " Mbps";
        }

        private void FrmNetworkProperty_Load(object sender, EventArgs e)
        {
            Icon = GarlaDor.CustomizeLib.GetIcon(Icon);
            // The SSID goes in front of the title text set in the designer.
            Text = DCUIHelper.DCSsidToString(_network.ssid) + " " + Text;
            // The group is laid out to the panel's client height before Fresh fills the values.
            _propertyBox.ShowGroup(0, panelProperty.ClientSize.Height);
            _propertyBox.Fresh();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
