using System;
using System.Drawing;
using System.Windows.Forms;
using Pritebex.ObviZo;
using DCAppUI.DalriRo;

namespace DCAppUI.AAPCUVista
{
    /// <summary>
    /// Shows the details of one client of the soft AP, as the AP view's Properties action opens
    /// it with the item's image. The rows are laid out and filled by a PropertyBox; each value is
    /// read from the DCDevice when the box is refreshed.
    /// </summary>
    public partial class FrmDeviseProperty : Form
    {
        // Group name first, then one name per row in the order the rows are added.
        private const string ItemNames = "Device;Name;MAC Address;IP Address;Device Type;Model;Association ID";

        private DCDevice _device;
        private PropertyBox _propertyBox;

        public FrmDeviseProperty(Image image, DCDevice device)
        {
            _device = device;
            InitializeComponent();
            pictureBoxDevice.Image = image;

            _propertyBox = new PropertyBox(listViewProperty, groupBoxProperty, ItemNames);
            _propertyBox.AddRow(delegate { return _device.name; });
            _propertyBox.AddRow(delegate { return DCUIHelper.GetStringMacAddress(_device.macAddress); });
            _propertyBox.AddRow(delegate { return _device.ipAddress == null ? "" : _device.ipAddress.ToString(); });
            _propertyBox.AddRow(delegate { return DCUIHelper.GetStringDeviceType(_device.type); });
            _propertyBox.AddRow(delegate { return _device.deviceModel; });
            _propertyBox.AddRow(delegate { return _device.AID.ToString(); });
            _propertyBox.Init(100, true);
        }

        private void FrmDeviseProperty_Load(object sender, EventArgs e)
        {
            Icon = GarlaDor.CustomizeLib.GetIcon(Icon);
            lblDeviceName.Text = DCUIHelper.GetStringMacAddress(_device.macAddress);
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
