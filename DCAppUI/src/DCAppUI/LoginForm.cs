/*
 * Shows a modal admin login with a fixed username and checks the typed password against
 * Settings.Default.UserData. Login, or Enter in the password box, calls CheckPassword, which
 * accepts the salted PBKDF2 value or a bare MD5 hex string and rewrites the latter in salted form.
 * Success sets the static admin flag and closes the form; Reset opens ResetForm while this form is
 * hidden.
 */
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
        /// <summary>
        /// Static, so it outlives the form; it is the only success signal, since DialogResult is
        /// Cancel on both closing paths.
        /// </summary>
        public static bool admin = false;
        public LoginForm()
        {
            InitializeComponent();
        }

        private void login_btn_Click(object sender, EventArgs e)
        {
            if (CheckPassword(pswd_tb.Text, Settings.Default.UserData))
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
                // Each of the 16 hash bytes becomes two lowercase hex digits, giving 32
                // characters.
                sb.Append(hash[i].ToString("x2"));// "Md5 Password" convertor to Hex decimal
            }

            return sb.ToString();
        }

        /// <summary>
        /// The form kept in Settings.UserData: a random salt and the PBKDF2 (SHA-256) hash of the
        /// password with it, both in base64, joined by ':'.
        /// </summary>
        public string PasswordHash(string text)
        {
            byte[] salt = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }
            return PasswordHash(text, salt);
        }

        private static string PasswordHash(string text, byte[] salt)
        {
            // 100000 iterations of SHA-256; 32 derived bytes are kept.
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(text, salt, 100000, HashAlgorithmName.SHA256))
            {
                return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(kdf.GetBytes(32));
            }
        }

        /// <summary>
        /// Whether text is the password kept in stored. A value without ':' is the plain MD5 that
        /// earlier versions kept; a right password replaces it with the salted form.
        /// </summary>
        public bool CheckPassword(string text, string stored)
        {
            // Null or empty stored gives -1, takes the MD5 branch and fails, because a
            // 32-character hex string never equals it.
            int colon = String.IsNullOrEmpty(stored) ? -1 : stored.IndexOf(':');
            if (colon < 0)
            {
                if (MD5Hash(text) != stored)
                    return false;
                // Only a matching password triggers the saved rewrite, so later checks take the
                // salted branch.
                Settings.Default.UserData = PasswordHash(text);
                Settings.Default.Save();
                return true;
            }
            // Recomputes with the stored salt, so the whole string, salt prefix included, matches
            // only for the same password.
            return PasswordHash(text, Convert.FromBase64String(stored.Substring(0, colon))) == stored;
        }

        private void cancel_btn_Click(object sender, EventArgs e)
        {
            admin = false;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void reset_btn_Click(object sender, EventArgs e)
        {
            ResetForm resetForm = new ResetForm();
            // Hidden while the reset dialog runs modally, then shown again.
            this.Hide();
            resetForm.ShowDialog();
            this.Show();
        }

        private void pswd_tb_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode==Keys.Return)
                login_btn_Click(sender,e);
        }
    }
}
