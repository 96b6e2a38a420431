using System;
using System.Windows.Forms;

namespace DCAppUI.DalriRo
{
    /// <summary>
    /// Asks for the user name and password that are saved with an EAP profile. OK with either field
    /// empty closes with Retry, and the caller shows the dialog again.
    /// </summary>
    public partial class UserCredentials : Form
    {
        public UserCredentials(string user, string password)
        {
            InitializeComponent();

            userNameTB.Text = user;
            passwordTB.Text = password;
        }

        public string UserName
        {
            get { return userNameTB.Text; }
        }

        public string Password
        {
            get { return passwordTB.Text; }
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            if (userNameTB.Text == "" || passwordTB.Text == "")
            {
                this.DialogResult = DialogResult.Retry;
            }
        }
    }
}
