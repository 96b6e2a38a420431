using System;
using System.Windows.Forms;
using Pritebex.ObviZo;
using DCAppUI.DalriRo;
using DCAppUI.Wizard;

namespace DCAppUI
{
    /// <summary>
    /// The new-profile wizard. The first page chooses an automatic, manual or ad hoc profile. A
    /// profile that has no network yet then gets its name and SSID on a second page. The security
    /// settings are made and saved in FrmNetworkProperties, opened from here. The wizard closes
    /// with OK once they are saved, and with Cancel when the user gives up, which saves nothing.
    /// </summary>
    public partial class FrmNewProfile : Form
    {
        /// <summary>
        /// The same helper the main window uses; FrmNetworkProperties saves through it.
        /// </summary>
        public DCApiHelper Api;

        private formMain _topParent;
        private DCProfile _profile;
        /// <summary>
        /// True when the profile comes from a network in range (name and SSID already set), so the
        /// name page is skipped.
        /// </summary>
        private bool _bNetworkKnown;
        private UserCtrlNewProfile1 _typeCtrl;
        private WizardPage[] _pages;
        private int _curPage;

        public FrmNewProfile(DCProfile profile, formMain topParent, bool bNetworkKnown)
        {
            InitializeComponent();

            _profile = profile;
            _topParent = topParent;
            _bNetworkKnown = bNetworkKnown;
            Api = DCApiHelper.CreateObject();

            _typeCtrl = new UserCtrlNewProfile1(this, profile);
            _typeCtrl.Dock = DockStyle.Fill;
            typePage.Controls.Add(_typeCtrl);
            typePage.Controls.SetChildIndex(_typeCtrl, 0);
            _typeCtrl.Init();

            profileNameTB.Text = profile.profileName;
            ssidTB.Text = profile.ssid;

            _pages = new WizardPage[] { typePage, namePage };
            ShowPage(0);
        }

        private void ShowPage(int index)
        {
            _curPage = index;
            for (int i = 0; i < _pages.Length; i++)
            {
                _pages[i].Visible = (i == index);
            }
            backBtn.Enabled = (index > 0);
        }

        /// <summary>
        /// Moves on from the current page: the type page writes its choice into the profile, the
        /// name page its name and SSID. After the last page the security settings are opened.
        /// </summary>
        public void Next()
        {
            if (_curPage == 0)
            {
                _typeCtrl.UpdateData();
                if (!_bNetworkKnown)
                {
                    ShowPage(1);
                    profileNameTB.Focus();
                    return;
                }
            }
            else
            {
                if (profileNameTB.Text.Trim() == "" || ssidTB.Text.Trim() == "")
                {
                    MessageBox.Show("Type a profile name and the network name (SSID).", DcError._strWarnTitle);
                    return;
                }
                if (!_topParent.CheckProfileName(profileNameTB.Text.Trim(), ""))
                {
                    MessageBox.Show("A profile with this name already exists. Type another name.", DcError._strWarnTitle);
                    return;
                }
                _profile.profileName = profileNameTB.Text.Trim();
                _profile.ssid = ssidTB.Text.Trim();
            }
            Finish();
        }

        /// <summary>
        /// The properties dialog saves the profile on OK and closes with Retry when a key is
        /// refused, so it is shown again until it closes otherwise. Its Cancel keeps the wizard
        /// open on the last page.
        /// </summary>
        private void Finish()
        {
            FrmNetworkProperties frm = new FrmNetworkProperties(this, _profile);
            DialogResult result;
            do
            {
                result = frm.ShowDialog(this);
            } while (result == DialogResult.Retry);
            frm.Dispose();

            if (result == DialogResult.OK)
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        private void nextBtn_Click(object sender, EventArgs e)
        {
            Next();
        }

        private void backBtn_Click(object sender, EventArgs e)
        {
            if (_curPage > 0)
                ShowPage(_curPage - 1);
        }
    }
}
