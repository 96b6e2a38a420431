/*
 * Tests the EAP credential helper in two ways. The first test starts the whole program on an STA
 * thread and posts a user-password request through named kernel32 events and a shared file
 * mapping. It fills the dialog that appears, then checks that the answer event fires and the
 * shared buffer holds the entries. The other tests build each dialog on a UI thread of their own
 * with OnSta. They set private controls and invoke private handlers by reflection. The message
 * boxes these raise are collected and closed by ClosingMessageBoxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using EAP_UserCredentialsPrompt;
using Xunit;

// The EAP helper answers a request through its monitor and dialogs; then the rules of the
// dialogs. Dialogs are closed by the tests themselves (modeless, or closed from the test).
public class EapPromptTests
{
    /// <summary>
    /// Named kernel32 objects are opened by the names in Module1, the same ones the helper creates.
    /// </summary>
    [DllImport("kernel32.dll")]
    static extern IntPtr OpenEvent(uint access, int inherit, string name);
    [DllImport("kernel32.dll")]
    static extern IntPtr OpenFileMapping(uint access, int inherit, string name);
    [DllImport("kernel32.dll")]
    static extern IntPtr MapViewOfFile(IntPtr mapping, uint access, uint offHigh, uint offLow, UIntPtr bytes);
    [DllImport("kernel32.dll")]
    static extern int SetEvent(IntPtr h);
    [DllImport("kernel32.dll")]
    static extern uint WaitForSingleObject(IntPtr h, uint ms);
    /// <summary>
    /// ALL_ACCESS is passed both as the open rights and as the view access; WAIT_TIMEOUT is what
    /// WaitForSingleObject returns for an unsignaled object polled with 0 ms.
    /// </summary>
    const uint ALL_ACCESS = 0xF001F, WAIT_TIMEOUT = 0x102;

    /// <summary>
    /// Polls every 100 ms, at most ms/100 times, then checks once more. With the default 10000 that
    /// is up to 100 sleeps, about 10 s.
    /// </summary>
    static bool WaitFor(Func<bool> cond, int ms = 10000)
    {
        for (int i = 0; i < ms / 100 && !cond(); i++)
            Thread.Sleep(100);
        return cond();
    }

    /// <summary>
    /// Reads a private instance field by name. If the name is wrong, GetField returns null and the
    /// call throws.
    /// </summary>
    static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    /// <summary>
    /// Invokes a private instance method. Tests pass (sender, EventArgs) to match the handler's
    /// signature.
    /// </summary>
    static void Call(object o, string name, params object[] args)
    {
        o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
    }

    /// <summary>Runs the body on a UI thread of its own, the dialog shown modeless.</summary>
    static void OnSta(Action body)
    {
        // An exception on the UI thread would not fail the test by itself, so it is captured and
        // rethrown on the test thread with the original as inner exception.
        Exception error = null;
        var t = new Thread(() => { try { body(); } catch (Exception e) { error = e; } });
        // WinForms controls need a single-threaded apartment.
        t.SetApartmentState(ApartmentState.STA);
        t.Start();
        Assert.True(t.Join(30000), "UI thread hangs");
        if (error != null)
            throw new Exception("on the UI thread", error);
    }

    /// <summary>Runs an action that may raise message boxes; closes each and returns their texts.</summary>
    static List<string> ClosingMessageBoxes(Action act)
    {
        var texts = new List<string>();
        bool done = false;
        // A second thread watches for message boxes, because a box raised by act blocks the
        // calling thread in its modal loop until something closes it.
        var closer = new Thread(() =>
        {
            while (!done)
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // Picks out only visible message box forms whose handle exists, by their
                    // runtime type name.
                    if (f.GetType().Name != "MessageBoxForm" || !f.IsHandleCreated || !f.Visible)
                        continue;
                    // The message text is taken as the first private string field that is non-null
                    // and differs from the caption.
                    string text = f.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                        .Where(x => x.FieldType == typeof(string)).Select(x => (string)x.GetValue(f))
                        .FirstOrDefault(s => s != null && s != f.Text);
                    lock (texts) texts.Add(text);
                    // The box belongs to the UI thread, so it is closed through BeginInvoke from
                    // there.
                    f.BeginInvoke(new Action(f.Close));
                    // Gives the close time to take effect, so the next scan does not record the
                    // same box twice.
                    Thread.Sleep(300);
                }
                Thread.Sleep(50);
            }
        });
        closer.Start();
        // done is set even when act throws. Join lets the closer finish before texts is returned.
        try { act(); } finally { done = true; closer.Join(); }
        return texts;
    }

    [Fact]
    public unsafe void RequestIsAnsweredThroughTheMonitorWhileTheCredentialsEventIsSet()
    {
        // Runs the program's real entry point with "launcher" on an STA thread, so its monitor and
        // main form come up as in normal use.
        var ui = new Thread(() => typeof(Form1).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "launcher" } }));
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();
        try
        {
            IntPtr hBuf = IntPtr.Zero;
            // hBuf is assigned inside the condition. Polling ends once the main form has a handle
            // and the shared buffer can be opened.
            Assert.True(WaitFor(() => Form1.form != null && Form1.form.IsHandleCreated
                && (hBuf = OpenFileMapping(ALL_ACCESS, 0, Module1.EAP_BUFFER)) != IntPtr.Zero));
            IntPtr hReq = OpenEvent(ALL_ACCESS, 0, Module1.EAP_REQUEST_EVENT);
            IntPtr hAns = OpenEvent(ALL_ACCESS, 0, Module1.EAP_ANSWER_EVENT);
            IntPtr hCred = OpenEvent(ALL_ACCESS, 0, Module1.EAP_CREDENTIALS_EVENT);
            // Maps exactly one EAP_CRED_REQ from the start of the shared buffer.
            var req = (EAP_CRED_REQ*)MapViewOfFile(hBuf, ALL_ACCESS, 0, 0, (UIntPtr)sizeof(EAP_CRED_REQ));
            // The command is written before the request event is set, so the monitor reads it when
            // it wakes.
            req->cmd = Module1.EAP_CMD_USER_PASSWORD;
            SetEvent(hReq);

            Network_Authentication dlg = null;
            Assert.True(WaitFor(() => (dlg = Application.OpenForms.OfType<Network_Authentication>().FirstOrDefault(f => f.Visible)) != null));
            // WaitForSingleObject returning 0 means the credentials event is set while the dialog
            // is open.
            Assert.True(WaitFor(() => WaitForSingleObject(hCred, 0) == 0), "credentials event not set");
            // The dialog lives on the program's UI thread, so its fields are set and OK is clicked
            // through Invoke.
            dlg.Invoke(new Action(() =>
            {
                Field<TextBox>(dlg, "userName").Text = "alice";
                Field<TextBox>(dlg, "password").Text = "secret";
                Call(dlg, "net_auth_ok_Click", null, EventArgs.Empty);
            }));
            Assert.Equal(0u, WaitForSingleObject(hAns, 10000));
            // new string(char*) reads up to the terminating null that the helper wrote into the
            // buffer.
            Assert.Equal("alice", new string(req->userName));
            Assert.Equal("secret", new string(req->password));
            // Once the answer is given, the credentials event must be reset again.
            Assert.Equal(WAIT_TIMEOUT, WaitForSingleObject(hCred, 0));
        }
        finally
        {
            // Closing the main form lets the entry point return, so the UI thread can be joined.
            if (Form1.form != null && Form1.form.IsHandleCreated)
                Form1.form.Invoke(new Action(Form1.form.Close));
            ui.Join(10000);
        }
    }

    [Fact]
    public void PasswordExpiryClosesOnlyWithAllFieldsMatchingAndTheRightOldPassword()
    {
        OnSta(() =>
        {
            // setUserName runs before Show, with the old password the dialog checks against.
            var dlg = new Password_Expiry { userName = "alice", oldPwdFromEAP = "old" };
            dlg.setUserName();
            dlg.Show();
            // Fills old, new and confirm, clicks OK, then pumps messages so the outcome takes
            // effect.
            Action<string, string, string> ok = (o, n, c) =>
            {
                Field<TextBox>(dlg, "oldPasswordInput").Text = o;
                Field<TextBox>(dlg, "newPasswordInput").Text = n;
                Field<TextBox>(dlg, "confirmPasswordInput").Text = c;
                Call(dlg, "ntw_auth_ok_click", null, EventArgs.Empty);
                Application.DoEvents();
            };
            // An empty new password is refused first.
            Assert.Equal(new[] { "Password Can't be empty\n" }, ClosingMessageBoxes(() => ok("old", "", "new")));
            // The comparison is case sensitive, so "new" and "New" differ.
            Assert.Equal(new[] { "New password and Confirmation password should be same\n" }, ClosingMessageBoxes(() => ok("old", "new", "New")));
            // The old password is compared case sensitively with oldPwdFromEAP.
            Assert.Equal(new[] { "Wrong Old Password\n" }, ClosingMessageBoxes(() => ok("OLD", "new", "new")));
            // None of the refused attempts closed the dialog.
            Assert.True(dlg.Visible);
            ok("old", "new", "new");
            Assert.False(dlg.Visible);
            Assert.Equal("new", dlg.newPwdStr);

            // Cancel clears the answer
            dlg = new Password_Expiry { oldPwdFromEAP = "old", newPwdStr = "new" };
            dlg.Show();
            Call(dlg, "ntw_auth_cancel_click", null, EventArgs.Empty);
            Assert.Equal("", dlg.newPwdStr);
        });
    }

    [Fact]
    public void EachKeyExtendsTheTimeoutByTwoSecondsAndTheTimeoutClearsTheAnswer()
    {
        OnSta(() =>
        {
            var dlg = new Network_Authentication { userStr = "u", pwdStr = "p" };
            dlg.Show();
            // additionalTime is static and shared by every Network_Authentication, so it is reset
            // before counting.
            Network_Authentication.additionalTime = 0;
            foreach (Keys k in new[] { Keys.A, Keys.B, Keys.C })
                Call(dlg, "net_auth_key_down", dlg, new KeyEventArgs(k));
            var f10 = new KeyEventArgs(Keys.F10);
            Call(dlg, "net_auth_key_down", dlg, f10);
            Assert.True(f10.Handled);
            // Three letter keys at 2000 ms each make 6000. F10 is marked handled but adds nothing.
            Assert.Equal(6000u, Network_Authentication.additionalTime);

            // 31 s gone with 6 s of credit: the timer waits the 5 s left
            Network_Authentication.start_time = Module1.GetTickCount() - 31000;
            Call(dlg, "MyTimer_Tick", null, EventArgs.Empty);
            Assert.InRange(Network_Authentication.MyTimer.Interval, 4900, 5000);
            Assert.True(dlg.Visible);

            // 37 s gone: closed, nothing answered
            Network_Authentication.start_time = Module1.GetTickCount() - 37000;
            Call(dlg, "MyTimer_Tick", null, EventArgs.Empty);
            // MyTimer is static, so it is stopped here to keep it from firing into later code.
            Network_Authentication.MyTimer.Stop();
            Assert.False(dlg.Visible);
            Assert.Equal("", dlg.userStr);
            Assert.Equal("", dlg.pwdStr);

            // Escape answers nothing either, nor does Cancel after an earlier OK
            dlg = new Network_Authentication { userStr = "u", pwdStr = "p" };
            dlg.Show();
            Call(dlg, "net_auth_key_down", dlg, new KeyEventArgs(Keys.Escape));
            Assert.False(dlg.Visible);
            Assert.Equal("", dlg.userStr);
            dlg = new Network_Authentication { userStr = "u", pwdStr = "p" };
            dlg.Show();
            Call(dlg, "net_aith_cancel_Click", null, EventArgs.Empty);
            Assert.Equal("", dlg.userStr);
            Assert.Equal("", dlg.pwdStr);

            // Shown again, the dialog's timer still runs its handler once a tick
            dlg.startTimer();
            dlg.stopTimer();
            dlg.startTimer();
            dlg.stopTimer();
            dlg.startTimer();
            // The timer's handler is found by reflection as its first private EventHandler field.
            var tick = typeof(System.Windows.Forms.Timer).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).First(x => x.FieldType == typeof(EventHandler));
            Assert.Single(((EventHandler)tick.GetValue(Network_Authentication.MyTimer)).GetInvocationList());
            dlg.stopTimer();
        });
    }

    [Fact]
    public unsafe void SelectedCertificateIsItsOneBasedNumberAndCancelIsZero()
    {
        OnSta(() =>
        {
            var dlg = new Select_Certificate();
            // Native memory, filled by hand the way the helper receives a certificate command.
            var cmd = (SEL_CERT_CMD*)Module1.malloc((UIntPtr)sizeof(SEL_CERT_CMD));
            cmd->numCerts = 3;
            for (int i = 0; i < 3; i++)
            {
                // i = 0, 1, 2 gives the dates 2030-01-01, 2030-02-01 and 2030-03-01.
                string[] f = { "cert" + i, "friendly" + i, "issuer" + i, "2030-0" + (i + 1) + "-01" };
                char*[] dst = { cmd->certName, cmd->friendlyName, cmd->issuer, cmd->expirationDate };
                for (int j = 0; j < 4; j++)
                {
                    // Each string array holds entries CERT_STR_LEN characters apart, so entry i
                    // starts at i × CERT_STR_LEN.
                    char* p = dst[j] + i * Module1.CERT_STR_LEN;
                    for (int k = 0; k < f[j].Length; k++) p[k] = f[j][k];
                    p[f[j].Length] = '\0';
                }
            }
            // The dialog reads the details of the selected entry through this static pointer.
            Select_Certificate.pSelCertCmd = cmd;
            for (int i = 0; i < 3; i++)
                dlg.add_certlist("cert" + i);
            dlg.Show();
            // Index 2 selects the third certificate. Its labels update, and OK answers 3, one more
            // than the index.
            Field<ComboBox>(dlg, "certsList").SelectedIndex = 2;
            Assert.Equal("friendly2", Field<Label>(dlg, "dCertFriendlyName").Text);
            Assert.Equal("issuer2", Field<Label>(dlg, "dCertIssuer").Text);
            Assert.Equal("2030-03-01", Field<Label>(dlg, "dCertExpirationDate").Text);
            Call(dlg, "selCertOK_Button", null, EventArgs.Empty);
            Assert.Equal(3, dlg.get_SelectedCertNo());

            dlg = new Select_Certificate();
            dlg.add_certlist("cert0");
            dlg.Show();
            Call(dlg, "selCertCancel_ButtoClick", null, EventArgs.Empty);
            Assert.Equal(0, dlg.get_SelectedCertNo());
            // Clears the list and the static pointer so no later dialog reads this command.
            dlg.free_certList();
            Select_Certificate.pSelCertCmd = null;
        });
    }

    [Fact]
    public void VerifyAnswerIsOneForYesAndZeroForNoAndTimeout()
    {
        OnSta(() =>
        {
            var dlg = new Verify_Certificate();
            dlg.Show();
            Call(dlg, "VerifyCert_YesButtonClick", null, EventArgs.Empty);
            Assert.Equal(1, dlg.get_UserResponse());
            dlg = new Verify_Certificate();
            dlg.Show();
            Call(dlg, "VerifyCert_NoButtonClick", null, EventArgs.Empty);
            Assert.Equal(0, dlg.get_UserResponse());
            // Set to 1 first so the timeout's reset to 0 can be seen.
            Verify_Certificate.userResp = 1;
            dlg = new Verify_Certificate();
            dlg.Show();
            Call(dlg, "verifyCertTimer_Tick", null, EventArgs.Empty);
            Assert.Equal(0, dlg.get_UserResponse());
            Assert.False(dlg.Visible);

            // After a Yes, a prompt closed otherwise than by its buttons answers No
            Verify_Certificate.userResp = 1;
            dlg = new Verify_Certificate();
            // The timer runs while the prompt is closed with Close, not by a button.
            dlg.startTimer();
            dlg.Show();
            dlg.Close();
            dlg.stopTimer();
            Assert.Equal(0, dlg.get_UserResponse());

            // Server name and root CA both failed: each is shown under its own heading
            dlg = new Verify_Certificate();
            // The CA comes first and the server name second.
            dlg.add_verifyCertCA_Info("RootCA-X", "RadiusSrv");
            string text = Field<RichTextBox>(dlg, "VerifyCert_TextBox").Text;
            Assert.Contains("server name:\nRadiusSrv\n", text);
            Assert.Contains("(CA):\nRootCA-X\n", text);
        });
    }
}
