using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DCAppUI;
using DCAppUI.ACUVista;
using GarlaDor;
using Pritebex.ObviZo;
using Xunit;

namespace WCU.Tests
{
    /// <summary>
    /// The network list (FrmWirelessNetwokList) as the Station view's "Browse wireless
    /// networks" opens it, on networks and profiles written into the wlanapi stand-in's folder
    /// (restored afterwards).
    /// </summary>
    public class BrowseTests : IDisposable
    {
        /// <summary>
        /// Instance members of either visibility, so GetField and GetMethod can reach the views'
        /// private controls and handlers.
        /// </summary>
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        private static readonly string Dir = Environment.GetEnvironmentVariable("WINSTUB_DIR") ?? "/tmp/winstub";
        // The scan's result too: the lists show the last scan, not networks.txt, once there was one.
        private readonly StandInState _state = new StandInState("networks.txt", "scan.txt", "wlan_state", "profiles");
        /// <summary>
        /// Set in Open, or directly by the profile-matching test, which never builds a view.
        /// </summary>
        private formMain _main;
        /// <summary>
        /// Created only in Open, so it is non-null exactly when _acu is.
        /// </summary>
        private Form _host;
        private UserCntlAcuMain _acu;
        /// <summary>
        /// Set only by Browse; tests that never browse leave it null, which is why Dispose checks
        /// it.
        /// </summary>
        private FrmWirelessNetwokList _list;

        /// <summary>
        /// Qualities 90, 70, 50, 30 and 10 divide by 20 into bands 4, 3, 2, 1 and 0, the order the
        /// signal test relies on.
        /// </summary>
        public BrowseTests()
        {
            // One network per signal band (quality / 20), the weakest an ad hoc one.
            File.WriteAllText(Path.Combine(Dir, "networks.txt"),
                "Home,00:11:22:33:44:01,6,90,WPA2PSK,AES,n,infrastructure\n" +
                "Office,00:11:22:33:44:02,11,70,WPA2,AES,g,infrastructure\n" +
                "Cafe,00:11:22:33:44:03,1,50,open,none,g,infrastructure\n" +
                "Garage,00:11:22:33:44:04,36,30,WPAPSK,TKIP,a,infrastructure\n" +
                "Peer,02:11:22:33:44:05,3,10,open,none,b,adhoc\n");
            // A static flag shared across tests; Dispose sets it back to false so it does not
            // carry over into the next one.
            LoginForm.admin = true;
        }

        /// <summary>
        /// Each part is released only if the test got far enough to create it.
        /// </summary>
        public void Dispose()
        {
            if (_list != null)
            {
                // The list's timer is stopped before the list is disposed.
                _list.StopTimer();
                _list.Dispose();
            }
            if (_acu != null)
            {
                // The view is released before its host, which still holds it as a child control.
                _acu.StopTimer();
                _acu.DiposeXmlResource();
                _host.Dispose();
            }
            if (_main != null)
                _main.Dispose();
            LoginForm.admin = false;
            _state.Dispose();
        }

        [Fact]
        public void ListsTheScanAndConnectsWithTheSavedProfile()
        {
            // One saved profile for Cafe, so the single-profile assertion below shows that Connect
            // reused it rather than making another.
            Profiles("Cafe", "Cafe");
            Open();
            Browse();

            Assert.Equal(new[] { "Home", "Office", "Cafe", "Garage", "Peer" }, Texts());
            ListViewItem cafe = Row("Cafe");
            // The BSSID from networks.txt is shown with dashes instead of colons; quality 50 reads
            // as Good, and column 5 holds the channel.
            Assert.Equal("00-11-22-33-44-03", cafe.SubItems[1].Text);
            Assert.Equal("Good", cafe.SubItems[3].Text);
            Assert.Equal("1", cafe.SubItems[5].Text);
            Assert.Equal("Infrastructure", cafe.SubItems[10].Text);
            Assert.Equal("Ad hoc", Row("Peer").SubItems[10].Text);

            cafe.Selected = true;
            // The selection is made in code, so the private SetControlsButton is called directly
            // to update the toolbar buttons before Connect is clicked.
            Call(_list, "SetControlsButton");
            Button("toolStripBtnConnect").PerformClick();
            // The connection completes asynchronously, so this polls for the current SSID for up
            // to 15000 ms.
            Assert.True(StandInState.Until(() => _main.Api.currentSSID == "Cafe", 15000));
            Assert.Equal("Cafe", _main.Api.GetCurrentActiveProfile());
            Assert.Single(_main.Api.GetProfileArray());

            // Rebuilt from a new scan, the rows mark the connected one.
            Call(_list, "toolStripButtonRefresh_Click", null, EventArgs.Empty);
            // Image index 1 marks the connected network and 0 every other one.
            Assert.Equal(1, Row("Cafe").ImageIndex);
            Assert.Equal(0, Row("Home").ImageIndex);
        }

        [Fact]
        public void SignalColumnShowsAndSortsByTheStrengthBand()
        {
            Open();
            Browse();
            // Tell the five signal images apart, then rebuild the rows with them.
            Color[] colors = { Color.Black, Color.Red, Color.Yellow, Color.Blue, Color.Green };
            // Each band's image is replaced by a solid colour, so the pixel read below shows which
            // image a cell was given.
            ImageList signal = (ImageList)typeof(FrmWirelessNetwokList).GetField("imageListSignal", Any).GetValue(_list);
            signal.Images.Clear();
            foreach (Color c in colors)
            {
                Bitmap b = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(b))
                    g.Clear(c);
                signal.Images.Add(b);
            }
            // The rows are rebuilt so they pick up the new images.
            Call(_list, "toolStripButtonRefresh_Click", null, EventArgs.Empty);

            // Weakest first, so position s in this array is also the band number s.
            string[] names = { "Peer", "Garage", "Cafe", "Office", "Home" };
            for (int s = 0; s < names.Length; s++)
            {
                ListViewItem.ListViewSubItem cell = Row(names[s]).SubItems[3];
                Assert.Equal((DCSignalStrength)s, cell.Tag);
                // MyImages is a non-public property of the subitem's own type, read to reach the
                // image drawn in the cell.
                ArrayList images = (ArrayList)cell.GetType().GetProperty("MyImages", Any).GetValue(cell, null);
                Assert.Equal(colors[s].ToArgb(), ((Bitmap)images[0]).GetPixel(8, 8).ToArgb());
            }

            // A click on the Signal header sorts by the band (the cell's Tag), not by its name; a
            // second click reverses.
            Call(List(), "OnColumnClick", new ColumnClickEventArgs(3));
            // Ascending by band puts the weakest first: Peer (band 0) through Home (band 4).
            Assert.Equal(names, Texts());
            Call(List(), "OnColumnClick", new ColumnClickEventArgs(3));
            Assert.Equal(new[] { "Home", "Office", "Cafe", "Garage", "Peer" }, Texts());
        }

        [Fact]
        public void ConnectUsesTheProfileOfTheSameSsidAndNetworkTypeOrMakesOne()
        {
            // "Peer" is saved as an infrastructure profile; the network in range is ad hoc.
            Profiles("Cafe", "Cafe", "Peer", "Peer");
            // No view is built here; only the Api's profile matching is exercised.
            _main = new formMain(new[] { "launcher" });
            Assert.True(_main.Api.Init(""));
            DCNetwork cafe = Network("Cafe");
            DCNetwork peer = Network("Peer");

            Assert.True(_main.Api.isProfileExisting(cafe));
            // Same SSID but a different network type (infrastructure profile, ad hoc network), so
            // this counts as no match.
            Assert.False(_main.Api.isProfileExisting(peer));

            bool made;
            DCProfile p = _main.Api.ConnectGetProfile(cafe, out made);
            Assert.False(made);
            Assert.Equal("Cafe", p.profileName);

            // A new profile takes the first free name after the SSID and the network's type.
            p = _main.Api.ConnectGetProfile(peer, out made);
            Assert.True(made);
            // Peer is already taken by the infrastructure profile, so the new one is named Peer-0.
            Assert.Equal("Peer-0", p.profileName);
            Assert.Equal(DCNetworkType.DC_AdHoc, _main.Api.GetProfile("Peer-0").networkType);
            Assert.True(_main.Api.isProfileExisting(peer));
        }

        [Fact]
        public void MapClickAfterTheListShrankHighlightsTheNetworkClicked()
        {
            Open();
            Browse();
            EXListView list = List();
            list.SetListViewViewStyle(list.ViewText[(int)EXView.Map]);
            Call(_list, "SetViewChecked");
            EXPictureBox map = (EXPictureBox)typeof(FrmWirelessNetwokList).GetField("pictureBoxMap", Any).GetValue(_list);
            // EXMapRect is scaled by ClientSize/1000. For example, with r.X = 499 and an
            // 800-pixel-wide map, (499+1)*800/1000+1 = 401, one pixel inside the item's mark.
            Action<string> click = ssid =>
            {
                Rectangle r = ((EXListViewItem)Row(ssid)).EXMapRect;
                Point at = new Point((r.X + 1) * map.ClientSize.Width / 1000 + 1, (r.Y + 1) * map.ClientSize.Height / 1000 + 1);
                // The map's private mouse handler is invoked directly with a left click at that
                // point.
                Call(map, "this_MouseDown", map, new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
            };
            // A click on the weakest network highlights a row after the first.
            click(list.Items[4].Text);
            // An index above 0 shows that the click did not fall back to the first row.
            Assert.True((int)typeof(EXPictureBox).GetField("itemLastSelected", Any).GetValue(map) > 0);

            // One network left in range: a click on it still goes through.
            File.WriteAllText(Path.Combine(Dir, "networks.txt"), "Home,00:11:22:33:44:01,6,90,WPA2PSK,AES,n,infrastructure\n");
            Call(_list, "toolStripButtonRefresh_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "Home" }, Texts());
            click("Home");
            // With a single row left, the highlighted index has to be 0.
            Assert.Equal(0, typeof(EXPictureBox).GetField("itemLastSelected", Any).GetValue(map));
        }

        // --- the Station view as formMain sets it up, and its "Browse wireless networks" ---

        private void Open()
        {
            // Init must succeed, and the radio states are queried before the view reads
            // softAPSupport.
            _main = new formMain(new[] { "launcher" });
            Assert.True(_main.Api.Init(""));
            _main.Api.QueryHWRadioState();
            _main.Api.QuerySWRadioState();
            _acu = new UserCntlAcuMain(_main, _main.Api.softAPSupport);
            // Public field, so formMain reaches this view as its Station view.
            _main._acuMain = _acu;
            // As formMain's Load leaves it for a station adapter: the list connects through it.
            typeof(formMain).GetField("_currentMode", Any).SetValue(_main, DCMode.DC_Client);
            _host = new Form();
            _host.Size = new Size(800, 600);
            _acu.Dock = DockStyle.Fill;
            _host.Controls.Add(_acu);
            _host.Show();
            // Registers the handler StandInState.ToView builds from the host and view, so Api
            // events reach the view.
            _main.Api.AddEventhandler(StandInState.ToView(_host, _acu));
            // As after a disconnect in the list: the view does not auto-connect on its own.
            _acu.setManualDisconnectFlag(true);
            Application.DoEvents();
        }

        private void Browse()
        {
            // Calls the Browse button's private click handler directly.
            Call(_acu, "btnTask1_Click", null, EventArgs.Empty);
            // The list that the handler opened is read back from the view's private field.
            _list = (FrmWirelessNetwokList)typeof(UserCntlAcuMain).GetField("_networkList", Any).GetValue(_acu);
            // The scan fills the list asynchronously; this waits up to 10 s for all five networks.
            Assert.True(StandInState.Until(() => List().Items.Count == 5, 10000));
        }

        private DCNetwork Network(string ssid)
        {
            // Returns null when the SSID is not in the Api's network list.
            foreach (DCNetwork n in _main.Api.GetNetworkList())
            {
                if (n.ssid.ssidStr == ssid)
                    return n;
            }
            return null;
        }

        /// <summary>
        /// Saves infrastructure profiles (name, SSID pairs) in the stand-in, in this order.
        /// </summary>
        private static void Profiles(params string[] nameSsid)
        {
            string dir = Path.Combine(Dir, "profiles");
            Directory.CreateDirectory(dir);
            // Entries are name/SSID pairs; integer division drops an unpaired trailing name.
            string[] order = new string[nameSsid.Length / 2];
            for (int i = 0; i < order.Length; i++)
            {
                order[i] = nameSsid[2 * i];
                // Each profile is saved as an ESS network with manual connection mode and open
                // authentication without encryption.
                File.WriteAllText(Path.Combine(dir, order[i] + ".xml"),
                    "<?xml version=\"1.0\"?><WLANProfile xmlns=\"http://www.microsoft.com/networking/WLAN/profile/v1\">" +
                    "<name>" + order[i] + "</name><SSIDConfig><SSID><name>" + nameSsid[2 * i + 1] + "</name></SSID></SSIDConfig>" +
                    "<connectionType>ESS</connectionType><connectionMode>manual</connectionMode>" +
                    "<MSM><security><authEncryption><authentication>open</authentication><encryption>none</encryption>" +
                    "<useOneX>false</useOneX></authEncryption></security></MSM></WLANProfile>");
            }
            // The order file lists the profile names one per line, in the order the pairs were
            // given.
            File.WriteAllLines(Path.Combine(dir, "order"), order);
        }

        private EXListView List()
        {
            // Searches nested controls too and takes the first match.
            return (EXListView)_list.Controls.Find("listNetworksAvailable", true)[0];
        }

        private ListViewItem Row(string ssid)
        {
            // Returns null when no row shows that SSID.
            foreach (ListViewItem i in List().Items)
            {
                if (i.Text == ssid)
                    return i;
            }
            return null;
        }

        private string[] Texts()
        {
            // Rows are read in their current display order, so a sort shows up here.
            string[] t = new string[List().Items.Count];
            for (int i = 0; i < t.Length; i++)
                t[i] = List().Items[i].Text;
            return t;
        }

        private ToolStripButton Button(string name)
        {
            return (ToolStripButton)typeof(FrmWirelessNetwokList).GetField(name, Any).GetValue(_list);
        }

        private static object Call(object target, string method, params object[] args)
        {
            MethodInfo m = null;
            // DeclaredOnly is used on each type from the runtime type up through its base types,
            // so a private method declared on a base class is still found. If none matches, m
            // stays null and Invoke throws.
            for (Type c = target.GetType(); m == null && c != null; c = c.BaseType)
                m = c.GetMethod(method, Any | BindingFlags.DeclaredOnly);
            return m.Invoke(target, args);
        }

    }
}
