/*
 * Drives the Station view end to end by writing networks and prioritised profiles as files into
 * the WINSTUB_DIR folder, building formMain and a UserCntlAcuMain through Open, then acting on the
 * view's buttons and menu items. Results are read back from the "order" file, the profile list and
 * the status labels. StandInState is given the files and folders the tests change and is disposed
 * last, after Dispose has waited for any pending command and torn the view down. Private members
 * of the view are reached by reflection through Button, Menu and Call. The list-view test builds
 * its own DCListView and EXListView and needs none of this set-up.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
    /// The Station view (UserCntlAcuMain with its status panel) as formMain builds it for
    /// a station adapter, on networks and profiles written into the wlanapi stand-in's folder
    /// (restored afterwards).
    /// </summary>
    public class StationTests : IDisposable
    {
        /// <summary>
        /// Private, public, instance and static in one set, so the same lookup finds toolbar fields
        /// and methods whatever their declared access.
        /// </summary>
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        /// <summary>
        /// Folder the tests write networks and profiles into and read the order back from;
        /// /tmp/winstub when WINSTUB_DIR is unset.
        /// </summary>
        private static readonly string Dir = Environment.GetEnvironmentVariable("WINSTUB_DIR") ?? "/tmp/winstub";
        // The scan's result too: the lists show the last scan, not networks.txt, once there was one.
        private readonly StandInState _state = new StandInState("networks.txt", "scan.txt", "wlan_state", "profiles");
        private formMain _main;
        /// <summary>
        /// Plain form that hosts the view docked to fill 800 by 600, so the view's controls get
        /// created and laid out.
        /// </summary>
        private Form _host;
        /// <summary>
        /// Null until Open runs; Dispose tests it to decide whether there is a view, host form and
        /// formMain to tear down.
        /// </summary>
        private UserCntlAcuMain _acu;

        public StationTests()
        {
            // Every test starts with only Home and Lab in networks.txt, so a profile for "Away"
            // has no network in range.
            File.WriteAllText(Path.Combine(Dir, "networks.txt"),
                "Home,00:11:22:33:44:01,6,80,open,none,g,infrastructure\n" +
                "Lab,00:11:22:33:44:02,11,40,open,none,g,infrastructure\n");
            // The administrator flag is static, so Dispose resets it; the Up/Down test shows Up
            // and Remove disabled once it is off.
            LoginForm.admin = true;
        }

        public void Dispose()
        {
            if (_acu != null)
            {
                // The command controller is shared by the whole process: let a connect still
                // under way end before the next test.
                StandInState.Until(() => _main.Api.CommandController.PendingCommand() == CommandDef.None, 15000);
                // Timer stopped and XML resource released before the host and formMain are
                // disposed, so no tick or folder watch works on disposed controls.
                _acu.StopTimer();
                // Stops the static folder watch the view started; XmlDropTests check for one still
                // running and stop it themselves.
                _acu.DiposeXmlResource();
                _host.Dispose();
                _main.Dispose();
            }
            // Reset even when Open never ran, because the constructor set it for every test.
            LoginForm.admin = false;
            // Disposed last, so the files are put back only after the view has stopped touching
            // them.
            _state.Dispose();
        }

        [Fact]
        public void StatusPanelShowsTheAdapterAndConnectsToTheNextProfile()
        {
            // "Lab" connects by hand and the user did not choose it, and "Away" is not in range,
            // so the auto-connect goes on to "Home".
            Profiles(P("Lab", "Lab", false), P("Away", "Away", true), P("Home", "Home", true));
            // Open runs after Profiles, so the view reads the profiles just written.
            Open();
            // Starts the auto-connect walk over the profile order now instead of waiting for the
            // timer.
            _acu.intiateConnect();

            // Polled with a timeout because the connect finishes asynchronously through the
            // command controller.
            Assert.True(StandInState.Until(() => _main.Api.currentSSID == "Home", 30000));
            // The status panel is the first child of panel2; Find searches nested controls, so the
            // label depth does not matter.
            Control status = _acu.Controls.Find("panel2", true)[0].Controls[0];
            // The labels follow on a later refresh, so the AP name is awaited before the other
            // labels are compared with the Api's own values.
            Assert.True(StandInState.Until(() => Label(status, "lblApName") == "Home", 10000));
            Assert.Equal(_main.Api.GetComputerName(), Label(status, "lblMachineName"));
            Assert.Equal(_main.Api.dcAdapterName, Label(status, "lblAdapterName"));
            Assert.Equal(_main.Api.GetIPAddress(), Label(status, "lblIpAddress"));
            Assert.NotNull(((PictureBox)status.Controls.Find("pictureBoxSignal", true)[0]).Image);
            Assert.Equal("Home", _acu.GetActiveProfile());
        }

        [Fact]
        public void ProfileListActionsChangeTheSavedProfiles()
        {
            Profiles(P("Home", "Home", true), P("Lab", "Lab", false), P("Away", "Away", true));
            Open();
            // As after a disconnect in the network list: no auto-connect while the list is worked.
            _acu.setManualDisconnectFlag(true);
            // The list shows profiles in the saved priority order, with the SSID in column 1.
            Assert.Equal(new[] { "Home", "Lab", "Away" }, Shown());
            Assert.Equal("Lab", List().Items[1].SubItems[1].Text);

            Select("Away");
            // Up moves Away from index 2 to 1, swapping with Lab; the new order is both written to
            // the order file and shown in the list.
            Button("toolStripBtnUp").PerformClick();
            Assert.Equal(new[] { "Home", "Away", "Lab" }, Order());
            Assert.Equal(Order(), Shown());

            Select("Lab");
            // Remove takes Lab out of the order file.
            Button("toolStripBtnRemove").PerformClick();
            Assert.Equal(new[] { "Home", "Away" }, Order());

            Select("Home");
            // Clone names the copy Home-0, keeps the SSID and appends it at the end of the order.
            Menu("cloneToolStripMenuItem").PerformClick();
            Assert.Equal(new[] { "Home", "Away", "Home-0" }, Order());
            Assert.Equal("Home", _main.Api.GetProfile("Home-0").ssid);

            string file = Path.Combine(_state.Backup, "Home.xml");
            // Home is exported, removed and imported again; only its return to the order is
            // checked, not its position.
            Call(_acu, "ExportProfileFile", _main.Api.GetProfile("Home"), file);
            Select("Home");
            Button("toolStripBtnRemove").PerformClick();
            Call(_acu, "ImportProfileFile", file);
            Assert.Contains("Home", Order());

            // RenameProfileTo returns true on success, and the renamed clone then shows under its
            // new name.
            Assert.True((bool)Call(_acu, "RenameProfileTo", "Home-0", "Office"));
            Assert.Contains("Office", Shown());

            Select("Office");
            // Office's SSID is Home, which is in range; the connect is asynchronous, so the active
            // profile and then the Disconnect button's enabling are polled.
            Button("toolStripBtnConnect").PerformClick();
            Assert.True(StandInState.Until(() => _main.Api.GetCurrentActiveProfile() == "Office", 15000));
            Assert.True(StandInState.Until(() => Button("toolStripBtnDisconnect").Enabled, 10000));
            // Disconnect leaves the active profile name as an empty string.
            Button("toolStripBtnDisconnect").PerformClick();
            Assert.True(StandInState.Until(() => _main.Api.GetCurrentActiveProfile() == "", 15000));
        }

        [Fact]
        public void UpAndDownStopAtTheEndsAndNeedTheAdministrator()
        {
            // Profile names differ from SSIDs here, so Order returns the names A and B.
            Profiles(P("A", "Home", true), P("B", "Lab", true));
            Open();
            Select("A");
            // A is first in the order, so Up is disabled.
            Assert.False(Button("toolStripBtnUp").Enabled);
            Button("toolStripBtnDown").PerformClick();
            Assert.Equal(new[] { "B", "A" }, Order());
            // After Down, A is last: Down disabled and Up enabled.
            Select("A");
            Assert.False(Button("toolStripBtnDown").Enabled);
            Assert.True(Button("toolStripBtnUp").Enabled);

            // With the administrator flag off and the buttons recomputed, reordering and removing
            // are disabled while Export stays enabled.
            LoginForm.admin = false;
            _acu.SetControlButton();
            Assert.False(Button("toolStripBtnUp").Enabled);
            Assert.False(Button("toolStripBtnRemove").Enabled);
            Assert.True(Menu("exportToolStripMenuItem").Enabled);
        }

        [Fact]
        public void NameCheckRefusesANameInUse()
        {
            Profiles(P("Home", "Home", true), P("Lab", "Lab", true));
            Open();
            // NameCheck refuses a name used by another profile, compared without case ("lab"
            // against Lab), accepts the current name and a free one, and refuses a blank name.
            Assert.False(_acu.NameCheck("Lab", ""));
            Assert.False(_acu.NameCheck("lab", "Home"));
            Assert.True(_acu.NameCheck("Lab", "Lab"));
            Assert.True(_acu.NameCheck("Office", ""));
            Assert.False(_acu.NameCheck(" ", ""));

            // A rename onto a used name shows a modal message; WithModal runs the call and returns
            // that text, which names the clash, and the order is left unchanged.
            string msg = LoginTests.WithModal(() => Call(_acu, "RenameProfileTo", "Home", "Lab"), null);
            Assert.Contains("Lab", msg);
            Assert.Equal(new[] { "Home", "Lab" }, Order());
        }

        [Fact]
        public void ListViewSortsByColumnAndSwitchesViewByMenuText()
        {
            // Uses the list-view classes alone, without the Station view.
            using (Form f = new Form())
            using (DCListView lv = new DCListView())
            {
                f.Controls.Add(lv);
                lv.Init(new System.ComponentModel.Container());
                lv.Columns.Add("Name");
                lv.Columns.Add("Value");
                lv.Items.Add(new ListViewItem(new[] { "b", "2" }));
                lv.Items.Add(new ListViewItem(new[] { "c", "1" }));
                lv.Items.Add(new ListViewItem(new[] { "a", "3" }));
                // Shown so the control has a handle before the sorting calls.
                f.Show();

                // Items keep their order until a header is clicked; a second click reverses.
                Assert.Equal("b", lv.Items[0].Text);
                // Column 1 holds 2, 1, 3; the first click sorts it ascending (c=1, b=2, a=3) and
                // the second reverses it to a, b, c.
                Call(lv, "OnColumnClick", new ColumnClickEventArgs(1));
                Assert.Equal(new[] { "c", "b", "a" }, Texts(lv));
                Call(lv, "OnColumnClick", new ColumnClickEventArgs(1));
                Assert.Equal(new[] { "a", "b", "c" }, Texts(lv));

                // AddSubMenu returns an index that the items are added under; each item pairs an
                // EXView with its menu text.
                int subm = lv.AddSubMenu("Show", false, delegate { });
                lv.AddItemToSubMenu(subm, EXView.List, "As a list");
                lv.AddItemToSubMenu(subm, EXView.Details, "With details");
                // The view style is chosen by menu text, and EXView.List sets the WinForms
                // View.List.
                lv.SetListViewViewStyle("As a list");
                Assert.Equal(EXView.List, lv.ExView);
                Assert.Equal(View.List, lv.View);
                // Text matching no item leaves the view as it was.
                lv.SetListViewViewStyle("Nothing like it");
                Assert.Equal(EXView.List, lv.ExView);

                // The built context menu checks the item of the current view and unchecks the
                // rest.
                lv.BuildViewManageMenu();
                ToolStripMenuItem show = (ToolStripMenuItem)lv.ContextMenuStrip.Items[0];
                Assert.Equal("Show", show.Text);
                Assert.True(((ToolStripMenuItem)show.DropDownItems[0]).Checked);
                Assert.False(((ToolStripMenuItem)show.DropDownItems[1]).Checked);
            }

            using (EXListView ex = new EXListView())
            {
                ex.Init(new System.ComponentModel.Container());
                ex.BuildViewManageMenu();
                // After ShowMenu(1, false, false), item 1 of the context menu is disabled.
                ex.ShowMenu(1, false, false);
                Assert.False(ex.ContextMenuStrip.Items[1].Enabled);
                // ViewText indexed by EXView gives the text that SetListViewViewStyle matches.
                ex.SetListViewViewStyle(ex.ViewText[(int)EXView.Map]);
                Assert.Equal(EXView.Map, ex.ExView);
            }
        }

        // --- the Station view as formMain sets it up for a station adapter ---

        private void Open()
        {
            // Same order as formMain for a station adapter: Init the Api, read both radio states,
            // build the view with the softAP flag and register it as _acuMain, host and show it,
            // hook Api events to the view, then start the timer and fill the page.
            _main = new formMain(new[] { "launcher" });
            Assert.True(_main.Api.Init(""));
            _main.Api.QueryHWRadioState();
            _main.Api.QuerySWRadioState();
            _acu = new UserCntlAcuMain(_main, _main.Api.softAPSupport);
            _main._acuMain = _acu;
            _host = new Form();
            _host.Size = new System.Drawing.Size(800, 600);
            _acu.Dock = DockStyle.Fill;
            _host.Controls.Add(_acu);
            _host.Show();
            _main.Api.AddEventhandler(StandInState.ToView(_host, _acu));
            _acu.StartTimer();
            _acu.UpdatePage();
            // Lets queued window messages run so the first page fill is in the controls before a
            // test reads them.
            Application.DoEvents();
        }

        private static DCProfile P(string name, string ssid, bool auto)
        {
            DCProfile p = new DCProfile();
            p.profileName = name;
            p.ssid = ssid;
            // autoConnect decides whether Profiles writes connectionMode auto or manual.
            p.autoConnect = auto;
            return p;
        }

        /// <summary>
        /// Saves the profiles in the stand-in, in this priority order.
        /// </summary>
        private static void Profiles(params DCProfile[] profiles)
        {
            string dir = Path.Combine(Dir, "profiles");
            Directory.CreateDirectory(dir);
            List<string> order = new List<string>();
            foreach (DCProfile p in profiles)
            {
                // Name and SSID go into the XML unescaped, so test names must hold no XML special
                // characters.
                File.WriteAllText(Path.Combine(dir, p.profileName + ".xml"),
                    "<?xml version=\"1.0\"?><WLANProfile xmlns=\"http://www.microsoft.com/networking/WLAN/profile/v1\">" +
                    "<name>" + p.profileName + "</name><SSIDConfig><SSID><name>" + p.ssid + "</name></SSID></SSIDConfig>" +
                    "<connectionType>ESS</connectionType><connectionMode>" + (p.autoConnect ? "auto" : "manual") + "</connectionMode>" +
                    "<MSM><security><authEncryption><authentication>open</authentication><encryption>none</encryption>" +
                    "<useOneX>false</useOneX></authEncryption></security></MSM></WLANProfile>");
                order.Add(p.profileName);
            }
            // One profile name per line in priority order, read back by Order after actions change
            // it.
            File.WriteAllLines(Path.Combine(dir, "order"), order.ToArray());
        }

        private static string[] Order()
        {
            return File.ReadAllLines(Path.Combine(Dir, "profiles", "order"));
        }

        private ListView List()
        {
            return (ListView)_acu.Controls.Find("listViewProfiles", true)[0];
        }

        private string[] Shown()
        {
            return Texts(List());
        }

        private static string[] Texts(ListView lv)
        {
            List<string> names = new List<string>();
            foreach (ListViewItem i in lv.Items)
                names.Add(i.Text);
            return names.ToArray();
        }

        private void Select(string name)
        {
            // Relies on list items keyed by profile name; an unknown name gives null and throws
            // here.
            List().Items[name].Selected = true;
            Application.DoEvents();
            // Button states depend on the selection, so they are recomputed after selecting.
            _acu.SetControlButton();
        }

        private ToolStripButton Button(string name)
        {
            // Toolbar items are not in the Controls tree, so they are read from the view's fields
            // by reflection.
            return (ToolStripButton)typeof(UserCntlAcuMain).GetField(name, Any).GetValue(_acu);
        }

        private ToolStripMenuItem Menu(string name)
        {
            return (ToolStripMenuItem)typeof(UserCntlAcuMain).GetField(name, Any).GetValue(_acu);
        }

        private static string Label(Control parent, string name)
        {
            // First match at any depth; throws when none is found.
            return parent.Controls.Find(name, true)[0].Text;
        }

        private static object Call(object target, string method, params object[] args)
        {
            MethodInfo m = null;
            // Walks up the base types with DeclaredOnly, so a non-public method declared on a base
            // class is found, such as OnColumnClick on ListView; two overloads on one type would
            // make GetMethod throw.
            for (Type c = target.GetType(); m == null && c != null; c = c.BaseType)
                m = c.GetMethod(method, Any | BindingFlags.DeclaredOnly);
            // A name found on no type leaves m null and throws here.
            return m.Invoke(target, args);
        }

    }
}
