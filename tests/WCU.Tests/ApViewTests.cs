using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DCAppUI;
using DCAppUI.AAPCUVista;
using Pritebex.ObviZo;
using Xunit;

namespace WCU.Tests
{
    /// <summary>
    /// The AP view (UserCtrlAapcuMain with its status panel) as formMain builds it for an
    /// adapter that supports AP mode, on the soft-AP clients written into the wlanapi stand-in's
    /// folder (restored afterwards).
    /// </summary>
    public class ApViewTests : IDisposable
    {
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        private static readonly string Dir = Environment.GetEnvironmentVariable("WINSTUB_DIR") ?? "/tmp/winstub";
        private readonly StandInState _state = new StandInState("softap_clients.txt", "hostednetwork", "wlan_state", "profiles", "services");
        private formMain _main;
        private Form _host;
        private UserCtrlAapcuMain _ap;

        public ApViewTests()
        {
            File.WriteAllText(Path.Combine(Dir, "softap_clients.txt"), "00:24:D7:11:22:33\n00:24:D7:44:55:66\n");
            Open();
        }

        public void Dispose()
        {
            _ap.StopTimer();
            _main.Api.StopSoftAp();
            _host.Dispose();
            _main.Dispose();
            _state.Dispose();
        }

        [Fact]
        public void SwitchToApStartsTheSoftApAndListsItsClients()
        {
            // No host profile yet: the switch asks for the AP settings, and their OK starts the AP.
            LoginTests.WithModal(() => _main.LoadAApcuControl(false), f =>
            {
                Assert.IsType<FrmAPConfiguration>(f);
                f.Controls["textBoxSSID"].Text = "HDLabAP";
                f.Controls["textBoxKey"].Text = "secret123";
                ((Button)f.Controls["btnOK"]).PerformClick();
            });

            Assert.Equal(DCMode.DC_Host, _main.Api.mode);
            Assert.Contains("key2=secret123\n", File.ReadAllText(Path.Combine(Dir, "hostednetwork")));
            // The status panel reads the running soft AP back: its SSID, band, channel and BSSID.
            UserCntlApStatus status = (UserCntlApStatus)typeof(UserCtrlAapcuMain).GetField("_ApStatus", Any).GetValue(_ap);
            status.UpdateData();
            Assert.Equal("HDLabAP", status.Controls.Find("strSSID", true)[0].Text);
            Assert.Equal("2.4 GHz 11g", status.Controls.Find("strWirelessMode", true)[0].Text);
            Assert.Equal("11", status.Controls.Find("strChannel", true)[0].Text);
            Assert.Equal("02-1a-2b-3c-4d-5e", status.Controls.Find("strBSSID", true)[0].Text);
            Assert.Equal("secret123", _main.Api.GetFirstHostProfile().WPA2PSK);
            Assert.True(_ap.Visible);
            ListView list = (ListView)_ap.Controls.Find("listViewDevices", true)[0];
            Assert.Equal(2, list.Items.Count);
            Assert.Equal("1", list.Items[0].Text);
            Assert.Equal("00:24:d7:44:55:66", list.Items[1].SubItems[1].Text);

            // Selecting a client enables its Properties action.
            ToolStripButton property = (ToolStripButton)typeof(UserCtrlAapcuMain).GetField("toolStripBtnProperty", Any).GetValue(_ap);
            Assert.False(property.Enabled);
            list.Items[0].Selected = true;
            Application.DoEvents();
            Assert.True(property.Enabled);
        }

        [Fact]
        public void SwitchIsRefusedWhileConnectionSharingStops()
        {
            Directory.CreateDirectory(Path.Combine(Dir, "services"));
            File.WriteAllText(Path.Combine(Dir, "services", "SharedAccess"), "StopPending\n");

            string msg = LoginTests.WithModal(() => _main.LoadAApcuControl(false), null);

            Assert.Contains("still stopping", msg);
            Assert.Equal(DCMode.DC_Client, _main.Api.mode);
            Assert.False(_ap.Visible);
        }

        [Fact]
        public void SwitchToStationStaysOffWithoutStationMode()
        {
            // Both radios on, an adapter without station mode keeps its switch to station off.
            UserCtrlAapcuMain apOnly = new UserCtrlAapcuMain(_main, false);
            Control toStation = apOnly.Controls.Find("btnTask0", true)[0];
            apOnly.UpdatePage();
            Assert.False(toStation.Enabled);
            apOnly.Dispose();
        }

        // --- the AP view as formMain sets it up for an adapter that supports AP mode ---

        private void Open()
        {
            _main = new formMain(new[] { "launcher" });
            Assert.True(_main.Api.Init(""));
            _main.Api.QueryHWRadioState();
            _main.Api.QuerySWRadioState();
            Assert.True(_main.Api.softAPSupport);
            _ap = new UserCtrlAapcuMain(_main, true);
            typeof(formMain).GetField("_aapcuMain", Any).SetValue(_main, _ap);
            _host = new Form();
            _host.Size = new System.Drawing.Size(800, 600);
            _ap.Dock = DockStyle.Fill;
            _host.Controls.Add(_ap);
            _host.Show();
            _ap.Visible = false;
            Application.DoEvents();
        }
    }
}
