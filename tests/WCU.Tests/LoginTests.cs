using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using DCAppUI;
using Xunit;

namespace WCU.Tests
{
    /// <summary>
    /// The administrator password through LoginForm and its Reset Password button (ResetForm),
    /// as the station view shows them. Modal windows (ResetForm, message boxes) are handled from a
    /// timer inside their own modal loop, so no test waits on one.
    /// </summary>
    public class LoginTests : IDisposable
    {
        private readonly string _saved;

        public LoginTests()
        {
            _saved = UserData;
            UserData = "";
            LoginForm.admin = false;
        }

        public void Dispose()
        {
            UserData = _saved;
            SettingsDefault.GetType().GetMethod("Save").Invoke(SettingsDefault, null);
            LoginForm.admin = false;
        }

        [Fact]
        public void SetPasswordThenLogIn()
        {
            using (LoginForm login = new LoginForm())
            {
                login.Show();

                // No password set yet: every password is refused.
                login.Controls["pswd_tb"].Text = "anything";
                string msg = WithModal(Click(login, "login_btn"), null);
                Assert.Equal("Wrong password, try again..", msg);
                Assert.False(LoginForm.admin);

                // Reset Password: no current password to give, the new one twice.
                bool curEnabled = true;
                WithModal(Click(login, "reset_btn"), f =>
                {
                    curEnabled = f.Controls["curpswd_tb"].Enabled;
                    f.Controls["newpswd_tb"].Text = "s3cret";
                    f.Controls["confirm_tb"].Text = "s3cret";
                    ((Button)f.Controls["ok_btn"]).PerformClick();
                });
                Assert.False(curEnabled);
                // Kept salted and stretched, not as the password's plain MD5.
                Assert.NotEqual(Md5("s3cret"), UserData);
                Assert.True(login.CheckPassword("s3cret", UserData));
                Assert.True(login.Visible);

                login.Controls["pswd_tb"].Text = "s3cret";
                ((Button)login.Controls["login_btn"]).PerformClick();
                Assert.True(LoginForm.admin);
                Assert.False(login.Visible);
            }
        }

        [Fact]
        public void ResetRefusesWrongCurrentPasswordAndMismatch()
        {
            // The plain MD5 that earlier versions kept still holds the current password.
            UserData = Md5("old");
            using (LoginForm login = new LoginForm())
            using (ResetForm reset = new ResetForm())
            {
                reset.Show();
                Assert.True(reset.Controls["curpswd_tb"].Enabled);
                reset.Controls["newpswd_tb"].Text = "new";
                reset.Controls["confirm_tb"].Text = "new";

                reset.Controls["curpswd_tb"].Text = "wrong";
                Assert.Equal("Wrong current password, try again..", WithModal(Click(reset, "ok_btn"), null));
                Assert.Equal(Md5("old"), UserData);

                reset.Controls["curpswd_tb"].Text = "old";
                reset.Controls["confirm_tb"].Text = "other";
                Assert.NotNull(WithModal(Click(reset, "ok_btn"), null));
                Assert.True(login.CheckPassword("old", UserData));

                reset.Controls["confirm_tb"].Text = "new";
                ((Button)reset.Controls["ok_btn"]).PerformClick();
                Assert.True(login.CheckPassword("new", UserData));
                Assert.False(login.CheckPassword("old", UserData));
                Assert.Equal(DialogResult.OK, reset.DialogResult);
            }
        }

        private static Action Click(Form form, string button)
        {
            return delegate { ((Button)form.Controls[button]).PerformClick(); };
        }

        /// <summary>
        /// Runs act, which opens a modal window. A form of the program (not a message box) is
        /// given to handle, which must close it; a message box is closed and its text returned
        /// (Mono keeps it in MessageBoxForm.msgbox_text).
        /// </summary>
        internal static string WithModal(Action act, Action<Form> handle)
        {
            string text = null;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        timer.Stop();
                        text = (string)f.GetType().GetField("msgbox_text",
                            BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                        f.Close();
                        return;
                    }
                    if (handle != null && f.Modal && f.Visible)
                    {
                        timer.Stop();
                        handle(f);
                        return;
                    }
                }
            };
            timer.Start();
            act();
            timer.Stop();
            timer.Dispose();
            return text;
        }

        private static string Md5(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text)))
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        // DCAppUI.Properties.Settings is internal to WCU.exe.
        private static object SettingsDefault
        {
            get
            {
                Type t = typeof(LoginForm).Assembly.GetType("DCAppUI.Properties.Settings");
                return t.GetProperty("Default").GetValue(null, null);
            }
        }

        private static string UserData
        {
            get { return (string)SettingsDefault.GetType().GetProperty("UserData").GetValue(SettingsDefault, null); }
            set { SettingsDefault.GetType().GetProperty("UserData").SetValue(SettingsDefault, value, null); }
        }
    }
}
