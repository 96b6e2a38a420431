using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DCAppUI;
using DCAppUI.ACUVista;
using DCAppUI.DalriRo;
using Pritebex.ObviZo;
using Xunit;

namespace WCU.Tests
{
    /// <summary>
    /// The profile properties dialog (FrmNetworkProperties) and the new-profile wizard
    /// (FrmNewProfile) as the program opens them, saving into the wlanapi stand-in (its profiles
    /// are restored afterwards), then the rules they rest on. The dialogs are driven by a timer
    /// that also closes every message box they show.
    /// </summary>
    public class ProfileTests : IDisposable
    {
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        private static readonly string Dir = Environment.GetEnvironmentVariable("WINSTUB_DIR") ?? "/tmp/winstub";
        /// <summary>
        /// Only the profiles folder is listed here; the test that also needs EAP files wraps its
        /// body in a second StandInState of its own.
        /// </summary>
        private readonly StandInState _state = new StandInState("profiles");
        private readonly DCApiHelper _api = DCApiHelper.CreateObject();
        /// <summary>
        /// Text of the last message box Drive closed; only Save resets it to null, so the other
        /// tests read it as it stands.
        /// </summary>
        private string _message;

        public ProfileTests()
        {
            // Every test needs an initialised Api.
            Assert.True(_api.Init(""));
        }

        public void Dispose()
        {
            _state.Dispose();
        }

        [Fact]
        public void PropertiesRefuseAShortKeyThenSaveTheNewOne()
        {
            // A 12-character key, long enough to be accepted.
            Save(Profile("Office", DCNetworkType.DC_Infrastructure), "WPA2-Personal", "office-key-1");
            DCProfile p = _api.GetProfile("Office");
            // 0 before the first OK, 1 once the short key has been refused, 2 when finished.
            int stage = 0;

            // The profile list's Properties: DCApiHelper.ShowProfileProperties shows the dialog again
            // while it closes with Retry.
            Drive(delegate
            {
                // The dialog may not be showing yet on this tick; returning false waits for the
                // next one.
                FrmNetworkProperties f = Open<FrmNetworkProperties>();
                // Mono keeps the Retry of the first close as DialogResult when the dialog is shown
                // again, so the refusal is told by its message.
                if (f == null || (stage == 1 && _message == null))
                    return false;
                // "short" has 5 characters, below the minimum of 8, so the first OK is refused and
                // the dialog comes back.
                Ctl<TextBox>(f, "passwordValTB").Text = stage == 0 ? "short" : "office-key-2";
                Click(Ctl<Button>(f, "okBtn"));
                return ++stage == 2;
            }, delegate { _api.ShowProfileProperties(ref p); });

            Assert.Contains("atleast 8 characters", _message);
            Assert.Contains("<keyMaterial>office-key-2</keyMaterial>", Exported("Office"));
            Assert.Equal(DCAuthMethod.DC_Auth_WPA2PSK, _api.GetProfile("Office").authentication);

            // OK without retyping keeps the key the service read out protected; the auto-connect
            // ticked alongside shows that the profile was saved.
            FrmNetworkProperties kept = new FrmNetworkProperties(_api, _api.GetProfile("Office"));
            kept.Show();
            Ctl<CheckBox>(kept, "autoCB").Checked = true;
            // The step is done at once; Drive only catches any message box the OK raises.
            Drive(delegate { return true; }, delegate { Ctl<Button>(kept, "okBtn").PerformClick(); });
            kept.Close();
            string xml = Exported("Office");
            Assert.Contains("<connectionMode>auto</connectionMode>", xml);
            Assert.Contains("<keyMaterial>office-key-2</keyMaterial>", xml);
        }

        [Fact]
        public void WizardCancelSavesNothingAndAdHocEndsInASavedProfile()
        {
            // The profile list's New, as the Station view shows it to an administrator.
            formMain main = new formMain(new[] { "launcher" });
            Assert.True(main.Api.Init(""));
            // Private mode field set as formMain's Load would set it for a station adapter.
            typeof(formMain).GetField("_currentMode", Any).SetValue(main, DCMode.DC_Client);
            UserCntlAcuMain acu = new UserCntlAcuMain(main, false);
            main._acuMain = acu;
            Form host = new Form();
            host.Controls.Add(acu);
            host.Show();
            // The New button is used as an administrator; finally clears this static flag again.
            LoginForm.admin = true;
            ToolStripButton add = (ToolStripButton)typeof(UserCntlAcuMain).GetField("toolStripBtnNew", Any).GetValue(acu);
            // finally releases the view and the static flag even when an assertion inside fails.
            try
            {
                Drive(delegate
                {
                    FrmNewProfile w = Open<FrmNewProfile>();
                    if (w == null)
                        return false;
                    Click(Ctl<Button>(w, "cancelBtn"));
                    return true;
                }, delegate { add.PerformClick(); });
                // Cancel on the first page leaves no profile saved.
                Assert.Null(_api.GetProfile("New Profile"));

                // Ad hoc, then the name page, then the security settings of the properties dialog.
                int stage = 0;
                // Each tick advances at most one page: the type choice, then the name page, then
                // the properties dialog.
                Drive(delegate
                {
                    FrmNetworkProperties f = Open<FrmNetworkProperties>();
                    FrmNewProfile w = Open<FrmNewProfile>();
                    if (stage == 0 && w != null)
                    {
                        Click((Button)w.Controls.Find("btnNewProfileAdHoc", true)[0]);
                        stage = 1;
                    }
                    else if (stage == 1 && w != null && Ctl<TextBox>(w, "ssidTB").Visible)
                    {
                        Ctl<TextBox>(w, "profileNameTB").Text = "Peer";
                        Ctl<TextBox>(w, "ssidTB").Text = "PeerNet";
                        Click(Ctl<Button>(w, "nextBtn"));
                        stage = 2;
                    }
                    else if (stage == 2 && f != null)
                    {
                        // WEP with a 5-character key, one of the lengths WEP accepts.
                        Ctl<ComboBox>(f, "encryptionCB").SelectedItem = "WEP";
                        Ctl<TextBox>(f, "passwordValTB").Text = "abcde";
                        Click(Ctl<Button>(f, "okBtn"));
                        return true;
                    }
                    return false;
                }, delegate { add.PerformClick(); });
            }
            finally
            {
                LoginForm.admin = false;
                acu.StopTimer();
                acu.DiposeXmlResource();
                host.Dispose();
                main.Dispose();
            }

            DCProfile saved = _api.GetProfile("Peer");
            Assert.Equal("PeerNet", saved.ssid);
            Assert.Equal(DCNetworkType.DC_AdHoc, saved.networkType);
            // The wizard leaves auto-connect off.
            Assert.False(saved.autoConnect);
            Assert.Contains("<keyMaterial>abcde</keyMaterial>", Exported("Peer"));
            Assert.Equal(DCEncryptionMethod.DC_Encrypt_WEP104, saved.encryption);
        }

        /// <summary>
        /// WEP takes 5 or 13 characters, or 10 or 26 hex digits; "012345678g" has ten characters
        /// but one is not hex. WPA2-Personal takes 8 to 63 characters, or exactly 64 hex digits.
        /// </summary>
        [Theory]
        [InlineData("WEP", "abcde", true)]
        [InlineData("WEP", "abcdefghijklm", true)]
        [InlineData("WEP", "0123456789", true)]
        [InlineData("WEP", "0123456789abcdef0123456789", true)]
        [InlineData("WEP", "012345678g", false)]
        [InlineData("WEP", "abcdef", false)]
        [InlineData("WPA2-Personal", "12345678", true)]
        [InlineData("WPA2-Personal", "123456789012345678901234567890123456789012345678901234567890abc", true)]
        [InlineData("WPA2-Personal", "0123456789abcdef0123456789abcdef0123456789abcdef0123456789abcdef", true)]
        [InlineData("WPA2-Personal", "0123456789abcdef0123456789abcdef0123456789abcdef0123456789abcdeg", false)]
        [InlineData("WPA2-Personal", "1234567", false)]
        [InlineData("WPA2-Personal", "", false)]
        public void KeysAreCheckedForLengthAndHexDigits(string security, string key, bool accepted)
        {
            // Each case starts from a fresh profile named Keys.
            FrmNetworkProperties f = Save(Profile("Keys", DCNetworkType.DC_Infrastructure), security, key);

            // A refused key leaves the dialog's result at Retry and shows a message, and nothing
            // is stored.
            Assert.Equal(accepted ? DialogResult.OK : DialogResult.Retry, f.DialogResult);
            Assert.Equal(accepted, _message == null);
            if (accepted)
                Assert.Contains("<keyMaterial>" + key + "</keyMaterial>", Exported("Keys"));
            else
                Assert.Null(_api.GetProfile("Keys"));
        }

        [Theory]
        [InlineData("none", DCAuthMethod.DC_Auth_Open, DCEncryptionMethod.DC_Encrypt_None, false)]
        [InlineData("WEP", DCAuthMethod.DC_Auth_Open, DCEncryptionMethod.DC_Encrypt_WEP104, false)]
        [InlineData("WPA2-Personal", DCAuthMethod.DC_Auth_WPA2PSK, DCEncryptionMethod.DC_Encrypt_AES, false)]
        [InlineData("WPA2-Enterprise", DCAuthMethod.DC_Auth_WPA2, DCEncryptionMethod.DC_Encrypt_AES, false)]
        [InlineData("CCKM", DCAuthMethod.DC_Auth_WPA2, DCEncryptionMethod.DC_Encrypt_AES, true)]
        public void EachSecurityChoiceWritesItsAuthenticationAndEncryption(string security, DCAuthMethod auth, DCEncryptionMethod enc, bool cckm)
        {
            // The 13-character key fits both WEP and WPA2-Personal. For the Enterprise and CCKM
            // cases it is not a method name, so Save leaves the dialog's default method selected.
            Save(Profile("Sec", DCNetworkType.DC_Infrastructure), security, "abcdefghijklm");

            DCProfile saved = _api.GetProfile("Sec");
            Assert.Equal(auth, saved.authentication);
            Assert.Equal(enc, saved.encryption);
            Assert.Equal(cckm, saved.athConnParamsCCKM);
        }

        [Theory]
        [InlineData("Cisco: LEAP", "17", "9", "eapLeap")]
        [InlineData("Cisco: PEAP", "25", "9", "eapPeap")]
        [InlineData("Cisco: EAP-FAST", "43", "9", "eapFast")]
        [InlineData("Igx: EAP-TLS", "13", "32", "eapPeap")]
        [InlineData("Igx: EAP-TTLS", "21", "32", "eapPeap")]
        [InlineData("Igx: PEAP-MSCHAPv2", "25", "32", "eapPeap")]
        [InlineData("Microsoft: Protected EAP (PEAP)", "25", "0", null)]
        [InlineData("Microsoft: Smart Card or other certificate", "13", "0", null)]
        public void EnterpriseWritesTheEapConfigurationOfTheChosenMethod(string method, string type, string author, string element)
        {
            // The method label is passed where Save expects the key, and Save selects it in
            // enterpriseCB.
            Save(Profile("Corp", DCNetworkType.DC_Infrastructure), "WPA2-Enterprise", method);

            string xml = _api.getEAPConfigXML("Corp");
            // Type and AuthorId are read from the EapCommon elements of the exported EAP
            // configuration.
            Assert.Contains("EapCommon\">" + type + "</Type>", xml);
            Assert.Contains("EapCommon\">" + author + "</AuthorId>", xml);
            // Only the Cisco-configured methods carry a configuration element in the CCX
            // namespace.
            if (element != null)
                Assert.Contains("<" + element + " xmlns=\"http://www.cisco.com/CCX\">", xml);
            // Reopened, the dialog shows the method saved.
            FrmNetworkProperties f = new FrmNetworkProperties(_api, _api.GetProfile("Corp"));
            f.Show();
            Assert.Equal(method, Ctl<ComboBox>(f, "enterpriseCB").SelectedItem);
            f.Close();
        }

        [Fact]
        public void WizardEnterpriseSettingsSaveTheConfigurationTheirDialogGave()
        {
            // A network in range (Browse's Connect): the wizard skips the name page.
            FrmNewProfile w = new FrmNewProfile(Profile("Corp", DCNetworkType.DC_Infrastructure), null, true);
            // The wizard runs modally inside act; each tick either picks the automatic choice in
            // the wizard or fills the properties dialog once it is open.
            Drive(delegate
            {
                FrmNetworkProperties f = Open<FrmNetworkProperties>();
                if (f == null)
                {
                    // Until the properties dialog appears, the wizard's automatic choice is
                    // clicked whenever the wizard is visible.
                    if (Open<FrmNewProfile>() != null)
                        Click((Button)w.Controls.Find("btnNewProfileAuto", true)[0]);
                    return false;
                }
                // Tab 1 holds the security settings.
                Ctl<TabControl>(f, "propertiesTabControl").SelectedIndex = 1;
                Ctl<ComboBox>(f, "securityCB").SelectedItem = "WPA2-Enterprise";
                Ctl<ComboBox>(f, "enterpriseCB").SelectedItem = "Cisco: LEAP";
                // Pressed synchronously within the tick, before OK is deferred through Click.
                Ctl<Button>(f, "enterpriseSettingsBtn").PerformClick();
                Click(Ctl<Button>(f, "okBtn"));
                return true;
            }, delegate { w.ShowDialog(); });

            // The profile holds the Settings dialog's configuration, not the one OK builds.
            Assert.Equal(DialogResult.OK, w.DialogResult);
            // Type 17 is the Cisco: LEAP type asserted in the enterprise test, but the eapLeap
            // element that OK alone writes is absent.
            string xml = _api.getEAPConfigXML("Corp");
            Assert.Contains("EapCommon\">17</Type>", xml);
            Assert.DoesNotContain("eapLeap", xml);
        }

        [Fact]
        public void AdvancedSettingsOfAPeapProfileKeepItsSavedCredentials()
        {
            // Also puts back the EAP method list and user credentials this test writes.
            using (new StandInState("eapmethods.txt", "eapuserdata"))
            {
                // The service names PEAP otherwise than the label the list shows for it.
                File.WriteAllText(Path.Combine(Dir, "eapmethods.txt"), "17,9,Cisco: LEAP\n25,0,EAP-PEAP\n");
                DCProfile p = Profile("Corp", DCNetworkType.DC_Infrastructure);
                p.authentication = DCAuthMethod.DC_Auth_WPA2;
                p.encryption = DCEncryptionMethod.DC_Encrypt_AES;
                p.eap = DCEapType.DC_PeapMSChap;
                p.authMode = "user";
                Assert.True(_api.CreateProfile(p, IntPtr.Zero));
                // Stores credentials for the profile, which the Advanced dialog should offer to
                // replace.
                _api.saveeapuserdata("Corp", "alice", "pw-1");

                FrmNetworkProperties f = new FrmNetworkProperties(_api, _api.GetProfile("Corp"));
                f.Show();
                Ctl<TabControl>(f, "propertiesTabControl").SelectedIndex = 1;
                Assert.Equal("Microsoft: Protected EAP (PEAP)", Ctl<ComboBox>(f, "enterpriseCB").SelectedItem);
                // Advanced settings, OK, and again: both times they offer to replace alice's.
                string[] seen = new string[2];
                for (int i = 0; i < 2; i++)
                {
                    Drive(delegate
                    {
                        AdvancedSettings a = Open<AdvancedSettings>();
                        if (a == null)
                            return false;
                        // Records the save button's caption and the user name the dialog loaded.
                        seen[i] = Ctl<Button>(a, "save_credential_Button").Text + "/" + a.userName;
                        Click(Ctl<Button>(a, "OK_button1"));
                        return true;
                    }, delegate { Ctl<Button>(f, "Advancedbutton1").PerformClick(); });
                }
                f.Close();
                Assert.Equal(new[] { "Replace credentials/alice", "Replace credentials/alice" }, seen);
            }
        }

        // --- helpers ---

        /// <summary>The stored profile as the program exports it (its key in plain text).</summary>
        private string Exported(string name)
        {
            // The exported XML holds the key in plain text, so assertions can match keyMaterial.
            return _api.ExportProile(_api.GetProfile(name));
        }

        private static DCProfile Profile(string name, DCNetworkType type)
        {
            DCProfile p = new DCProfile();
            p.profileName = name;
            // SSID equals the profile name.
            p.ssid = name;
            p.networkType = type;
            return p;
        }

        /// <summary>
        /// Fills the properties dialog as the profile list opens it and presses OK: security is a
        /// security type, or "none"/"WEP" for an open profile; key is the key, or the EAP method
        /// for WPA2-Enterprise and CCKM.
        /// </summary>
        private FrmNetworkProperties Save(DCProfile p, string security, string key)
        {
            // Cleared so that a message can be tied to this save.
            _message = null;
            FrmNetworkProperties f = new FrmNetworkProperties(_api, p);
            f.Show();
            // An open profile is chosen by encryption; every other choice is chosen by security
            // type.
            if (security == "none" || security == "WEP")
            {
                Ctl<ComboBox>(f, "encryptionCB").SelectedItem = security;
            }
            else
            {
                Ctl<ComboBox>(f, "securityCB").SelectedItem = security;
            }
            if (security == "WPA2-Enterprise" || security == "CCKM")
            {
                ComboBox methods = Ctl<ComboBox>(f, "enterpriseCB");
                // A key that is not a listed method leaves the current selection as it is.
                if (methods.Items.Contains(key))
                    methods.SelectedItem = key;
            }
            else
            {
                // For every other choice, key is typed into the password box.
                Ctl<TextBox>(f, "passwordValTB").Text = key;
            }
            // The step is done at once; the timer only closes any message box OK shows.
            Drive(delegate { return true; }, delegate { Ctl<Button>(f, "okBtn").PerformClick(); });
            // Returned after closing so callers can still read its DialogResult.
            f.Close();
            return f;
        }

        /// <summary>
        /// Clicks once the timer tick has returned, so a dialog the click opens runs its own
        /// loop while the timer goes on.
        /// </summary>
        private static void Click(Button b)
        {
            // Posted to the message queue, so the press runs after the current tick returns.
            b.BeginInvoke((MethodInvoker)delegate { b.PerformClick(); });
        }

        private static T Open<T>() where T : Form
        {
            // Returns the first visible open form of type T, or null when there is none.
            foreach (Form f in Application.OpenForms)
            {
                if (f is T && f.Visible)
                    return (T)f;
            }
            return null;
        }

        private static T Ctl<T>(Form f, string name)
        {
            // Reads the private field holding the named control.
            return (T)f.GetType().GetField(name, Any).GetValue(f);
        }

        /// <summary>
        /// Runs act (which may open modal dialogs) while a timer calls step until it returns
        /// true; message boxes are closed and their text kept in _message. A stuck dialog is
        /// closed after 20 s.
        /// </summary>
        private void Drive(Func<bool> step, Action act)
        {
            // Once step returns true it is not called again; the timer keeps closing message boxes
            // until act returns.
            bool done = false;
            Stopwatch sw = Stopwatch.StartNew();
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 100;
            t.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    // Only message boxes owned by this thread are closed. One is handled per tick,
                    // and step is skipped on that tick.
                    if (f.GetType().Name == "MessageBoxForm" && !f.InvokeRequired)
                    {
                        FieldInfo text = f.GetType().GetField("msgbox_text", Any);
                        // Falls back to the box's title when the field is not present.
                        _message = text != null ? (string)text.GetValue(f) : f.Text;
                        f.Close();
                        return;
                    }
                }
                if (!done)
                    done = step();
                // After 20 s, every tick sets Abort on the first modal form of this thread, which
                // ends its modal loop.
                if (sw.ElapsedMilliseconds > 20000)
                {
                    foreach (Form f in Application.OpenForms)
                    {
                        if (f.Modal && !f.InvokeRequired)
                        {
                            f.DialogResult = DialogResult.Abort;
                            break;
                        }
                    }
                }
            };
            // Started before act, since act blocks in the modal loop the timer drives; finally
            // stops it even if act throws.
            t.Start();
            try
            {
                act();
            }
            finally
            {
                t.Stop();
                t.Dispose();
            }
        }
    }
}
