using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using DCAppUI.DalriRo;
using DCAppUI.Properties;

namespace DCAppUI
{
    public partial class LoginForm : Form
    {
        public static bool admin = false;
        public LoginForm()
        {
            InitializeComponent();
        }

        private void login_btn_Click(object sender, EventArgs e)
        {
            if (MD5Hash(pswd_tb.Text) == Settings.Default.UserData)
            { 
                admin = true;
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                return;
            }
            MessageBox.Show("Wrong password, try again..");
        }
        public string MD5Hash(string text)
        {
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));// "Md5 Password" convertor to Hex decimal
            }

            return sb.ToString();
        }

        private void cancel_btn_Click(object sender, EventArgs e)
        {
            admin = false;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void reset_btn_Click(object sender, EventArgs e)
        {
            ResetForm F = new ResetForm();
            this.Hide();
            F.ShowDialog();
            this.Show();
        }

        private void pswd_tb_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode==Keys.Return)
                login_btn_Click(sender,e);
        }
    }
}
