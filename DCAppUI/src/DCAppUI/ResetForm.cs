using System;
using System.Windows.Forms;
using DCAppUI.Properties;

namespace DCAppUI
{
    /// <summary>
    /// Sets the administrator password. The new password is typed twice; once a password is set,
    /// the current one must be typed as well. Only a salted hash of the password is kept, in
    /// Settings.UserData, which LoginForm checks against.
    /// </summary>
    public partial class ResetForm : Form
    {
        public ResetForm()
        {
            InitializeComponent();
            // No password set yet, so there is no current one to ask for.
            if (String.IsNullOrEmpty(Settings.Default.UserData))
            {
                curpswd_lbl.Enabled = false;
                curpswd_tb.Enabled = false;
            }
        }

        private void ok_btn_Click(object sender, EventArgs e)
        {
            using (LoginForm login = new LoginForm())
            {
                if (!String.IsNullOrEmpty(Settings.Default.UserData) &&
                    !login.CheckPassword(curpswd_tb.Text, Settings.Default.UserData))
                {
                    MessageBox.Show("Wrong current password, try again..");
                    return;
                }
                if (newpswd_tb.Text != confirm_tb.Text)
                {
                    MessageBox.Show("The new passwords do not match, try again..");
                    return;
                }
                Settings.Default.UserData = login.PasswordHash(newpswd_tb.Text);
            }
            Settings.Default.Save();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cancel_btn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void confirm_tb_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                ok_btn_Click(sender, e);
        }
    }
}
