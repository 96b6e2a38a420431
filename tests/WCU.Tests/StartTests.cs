using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using DCAppUI;
using GarlaDor;
using Microsoft.Win32;
using Pritebex.ObviZo;
using Xunit;

namespace WCU.Tests
{
    /// <summary>
    /// WCU's start (Program.Main), its main window (formMain), the WLAN service
    /// watch, the LAN monitor, adapter removal and the trace, then the rules they rest on. The
    /// stand-in state they change (under WINSTUB_DIR) and the registry values are put back.
    /// </summary>
    public class StartTests : IDisposable
    {
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;
        private static readonly string Dir = Environment.GetEnvironmentVariable("WINSTUB_DIR") ?? "/tmp/winstub";
        private readonly StandInState _state = new StandInState("networks.txt", "scan.txt", "wlan_state", "profiles", "sys", "adapter_removed", "ihvaccess");
        private static readonly Assembly Wcu = typeof(formMain).Assembly;
        private static readonly string Installed = Environment.GetEnvironmentVariable("ProgramFiles");
        // The registry key of RegLib for the running program (here the test host).
        private static readonly string KeyRoot = (string)typeof(RegLib).GetField("_KeyRoot", Any).GetValue(null);
        private readonly string _tmp = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
        private readonly List<Form> _forms = new List<Form>();

        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string cls, string title);

        public StartTests()
        {
            Directory.CreateDirectory(_tmp);
            Trace(1, 3, _tmp);
            NoPendingCommand();
        }

        public void Dispose()
        {
            NoPendingCommand();
            Registry.CurrentUser.CreateSubKey(KeyRoot).SetValue("MonitorLAN", 0);
            foreach (Form f in _forms)
            {
                if (f is formMain)
                    Release((formMain)f);
                f.Dispose();
            }
            Trace(0, 0, "");
            _state.Dispose();
            Directory.Delete(_tmp, true);
        }

        [Fact]
        public void LoginWindowOpenStopsASecondStart()
        {
            Form login = Show(new Form { Text = "WCU Login Form" });
            Assert.NotEqual(IntPtr.Zero, FindWindow(null, "WCU Login Form"));

            Assert.Equal("", Main("launcher"));
            Assert.Contains("WCU abort: Login or Reset form open", Log());
            Assert.DoesNotContain("WCU starting", Log());
        }

        [Fact]
        public void IhvArgumentsReachTheHelperServiceAndEndWcu()
        {
            // The EAP helper is restarted from %ProgramFiles%\Honeywell\WCU first.
            string eap = Path.Combine(_tmp, "Honeywell", "WCU", "EAP_UserCredentialsPrompt.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(eap));
            File.WriteAllText(eap, "#!/bin/sh\necho \"$@\" > " + _tmp + "/eap.args\n");
            Process.Start("chmod", "+x " + eap).WaitForExit();
            bool eapShown = FindWindow(null, "Honeywell Network Authentication") != IntPtr.Zero;
            Assert.Equal("", Main("AllowIHVAccess"));
            Assert.Equal("allowed", File.ReadAllText(Path.Combine(Dir, "ihvaccess")).Trim());
            Assert.Contains("WCU: CheckAndServicAccess failed", Log());
            if (!eapShown)
                Assert.True(StandInState.Until(() => File.Exists(_tmp + "/eap.args"), 5000) && File.ReadAllText(_tmp + "/eap.args").Trim() == "launcher");
            // "DisAllowIHVAccess" also holds "AllowIHVAccess": it is looked for first.
            Assert.Equal("", Main("DisAllowIHVAccess"));
            Assert.Equal("disallowed", File.ReadAllText(Path.Combine(Dir, "ihvaccess")).Trim());

            // Any other first argument names the adapter: an unknown one cannot be opened.
            formMain unknown = new formMain(new[] { "No Such Adapter" });
            _forms.Add(unknown);
            Assert.Equal(Text("DcError", "_strErrCannotInitApi"), Modal(() => unknown.Show()));
            Assert.True(unknown.IsDisposed || !unknown.Visible);
            formMain known = Show(new formMain(new[] { "Simulated Wireless Adapter" }));
            Assert.Equal("Simulated Wireless Adapter", known.Api.dcAdapterName);
        }

        [Fact]
        public void StoppedWlanServiceEndsWcuAtStartAndWhileRunning()
        {
            // Each WCU runs in its own process: a stopped service reaches every WMI watcher of a
            // process, and this one holds the other tests' windows.
            string service = Path.Combine(_tmp, "ws", "services", "Wlansvc");
            Directory.CreateDirectory(Path.GetDirectoryName(service));
            File.WriteAllText(service, "Stopped");
            using (Process wcu = StartWcu())
            {
                Assert.True(StandInState.Until(() => Log().Contains("WCU: Wlansvc not started"), 20000));
                wcu.Kill();
            }

            File.Delete(service);
            using (Process wcu = StartWcu())
            {
                Assert.True(StandInState.Until(() => FindWindow(null, Text("formMain", "$this.Text")) != IntPtr.Zero, 20000));
                File.WriteAllText(service, "Stopped");
                Assert.True(StandInState.Until(() => FindWindow(null, Text("DcError", "_strWarnTitle")) != IntPtr.Zero, 15000));
                Assert.Contains("WLan Auto Config is Stopped", Log());
                wcu.Kill();
            }
        }

        [Fact]
        public void MainWindowOpensTheStationViewForTheAdapter()
        {
            formMain main = Show(new formMain(new[] { "launcher" }));

            Assert.Equal(DCMode.DC_Client, main.Api.mode);
            Assert.Equal(DCRadioState.DC_Radio_On, main.Api.GetSWRadioState());
            Assert.True(main._acuMain.Visible);
            Assert.Same(main._acuMain, main.Controls["PanelMain"].Controls[0]);
            Assert.Contains(main.Api.dcAdapterName, Labels(main._acuMain));
        }

        [Fact]
        public void WiredLinkTurnsTheRadioOffAndOnAgain()
        {
            Link("eth0", "up");
            Registry.CurrentUser.CreateSubKey(KeyRoot).SetValue("MonitorLAN", 1);
            formMain main = Show(new formMain(new[] { "launcher" }));
            Assert.True(StandInState.Until(() => main.Api.QuerySWRadioState() == DCRadioState.DC_Radio_Off, 5000));

            // The WMI watcher polls the adapters every 10 seconds.
            Link("eth0", "down");
            Assert.True(StandInState.Until(() => main.Api.QuerySWRadioState() == DCRadioState.DC_Radio_On, 25000));
        }

        [Fact]
        public void AdapterRemovalClosesTheMainWindow()
        {
            formMain main = Show(new formMain(new[] { "launcher" }));
            string msg = null;
            Modal(() =>
            {
                File.WriteAllText(Path.Combine(Dir, "adapter_removed"), "");
                StandInState.Until(() => main.IsDisposed, 10000);
            }, m => msg = m);

            Assert.Equal(Text("DcError", "_strWarnAdapterRemove"), msg);
            Assert.True(main.IsDisposed);
        }

        [Fact]
        public void DebugEnableWritesTheStartIntoCurrentLog()
        {
            // No LogDir: the log folder is <local application data>\<company>\<program>.
            string log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Pritebex", RegLib.GetExeName(), "CurrentLog.log");
            File.Delete(log);
            Trace(1, 1, "");
            Main("DisAllowIHVAccess");
            Assert.Contains("WCU: CheckAndServicAccess failed", File.ReadAllText(log));

            Trace(0, 3, _tmp);
            Main("DisAllowIHVAccess");
            Assert.False(File.Exists(Path.Combine(_tmp, "CurrentLog.log")));
        }

        // --- the rules ---

        [Fact]
        public void CommandControllerChainsTimesOutAndRefusesASecondCommand()
        {
            File.WriteAllText(Path.Combine(Dir, "networks.txt"), "P1,00:11:22:33:44:09,6,80,open,none,g,infrastructure\n");
            DCApiHelper api = DCApiHelper.CreateObject();
            Assert.True(api.Init(""));
            CommandController cc = api.CommandController;
            List<string> done = new List<string>();
            ComandCallback cb = (c, r) => done.Add(c + ":" + r);
            DCProfile p = new DCProfile { profileName = "P1", ssid = "P1", autoConnect = false };
            Assert.True(api.CreateProfile(p, IntPtr.Zero));

            // Not connected: the apply runs on its own and ends with the connected state.
            Assert.True(cc.StartApplyProfileCommand(p, cb));
            Assert.Equal(CommandDef.ApplyProfile, cc.PendingCommand());
            Assert.False(cc.StartDisconnectCommand(cb));
            Assert.True(cc.Enabled, "the refused start stopped the pending command's timeout");
            cc.LookupCmdState(new StateEvent { _state = ConnectionState.Connected });
            Assert.Equal(new[] { "ApplyProfile:Done" }, done.ToArray());

            // Connected: a disconnect goes first; its end reports the profile name and starts the
            // apply, and only the apply reports Done.
            done.Clear();
            string reported = null;
            Assert.True(cc.StartApplyProfileCommand(p, cb));
            Assert.Equal(CommandDef.Disconnect, cc.PendingCommand());
            cc.LookupCmdState(new StateEvent { _state = ConnectionState.Disconnected, _callback = n => reported = n });
            Assert.Equal("P1", reported);
            Assert.Equal(CommandDef.ApplyProfile, cc.PendingCommand());
            Assert.Empty(done);
            cc.LookupCmdState(new StateEvent { _state = ConnectionState.Connected });
            Assert.Equal(new[] { "ApplyProfile:Done" }, done.ToArray());

            // An apply that ends disconnected instead of connected fails.
            done.Clear();
            Assert.True(cc.StartApplyProfileCommand(p, cb));
            cc.LookupCmdState(new StateEvent { _state = ConnectionState.Disconnected });
            cc.LookupCmdState(new StateEvent { _state = ConnectionState.Disconnected });
            Assert.Equal(new[] { "ApplyProfile:Failed" }, done.ToArray());

            // A radio command that no state event confirms times out after 2 seconds.
            done.Clear();
            Assert.True(cc.StartRadioOnCommand(cb));
            cc.LookupCmdState(new StateEvent { _state = ConnectionState.RadioOff });
            Assert.True(StandInState.Until(() => done.Count > 0, 5000));
            Assert.Equal(new[] { "TurnOnRadio:Timeout" }, done.ToArray());
            Assert.Equal(CommandDef.None, cc.PendingCommand());
        }

        [Fact]
        public void LanStateFollowsAPhysicalWiredLinkAndActsOnChangesOnly()
        {
            LANStateHelper lan = new LANStateHelper();
            Link("wlan0", "up");
            Directory.CreateDirectory(Path.Combine(Dir, "sys/class/net/wlan0/wireless"));
            Link("veth0", "up", null);
            Assert.False(lan.IsLanActive());
            Link("eth0", "up");
            Assert.True(lan.IsLanActive());
            Link("eth0", "down");
            Assert.False(lan.IsLanActive());

            formMain main = new formMain(new[] { "launcher" });
            _forms.Add(main);
            Assert.True(main.Api.Init(""));
            // A link coming up turns the radio off; the same state again sends nothing; the link
            // going down turns it on.
            main.LANEventArrived(this, new EventLANChangeEventArgs(true));
            Assert.Equal(DCRadioState.DC_Radio_Off, main.Api.QuerySWRadioState());
            main.Api.CommandController.CancelCmdTimer();
            main.Api.SetRadioState(DCRadioState.DC_Radio_On);
            main.LANEventArrived(this, new EventLANChangeEventArgs(true));
            Assert.Equal(CommandDef.None, main.Api.CommandController.PendingCommand());
            main.Api.SetRadioState(DCRadioState.DC_Radio_Off);
            main.LANEventArrived(this, new EventLANChangeEventArgs(false));
            Assert.Equal(DCRadioState.DC_Radio_On, main.Api.QuerySWRadioState());
            main.Api.CommandController.CancelCmdTimer();
        }

        [Fact]
        public void TraceKeepsItsLevelAndRotatesAnOversizedLog()
        {
            // MaxFileSizeInMega 1 caps the log at 1,000,000 characters.
            string cur = Path.Combine(_tmp, "CurrentLog.log");
            using (FileStream f = File.Create(cur))
                f.SetLength(1500000);
            Registry.CurrentUser.CreateSubKey(KeyRoot + "Debug").SetValue("MaxFileSizeInMega", 1);
            Trace(1, 1, _tmp);

            DCTrace.TRACE(TR_LVL.WRN, "kept");
            DCTrace.TRACE(TR_LVL.DBG1, "dropped");

            Assert.Contains("kept", Log());
            Assert.DoesNotContain("dropped", Log());
            Assert.Single(Directory.GetFiles(_tmp, "??-??-??-??-??.log"));
            Registry.CurrentUser.CreateSubKey(KeyRoot + "Debug").SetValue("MaxFileSizeInMega", 10);
        }

        [Fact]
        public void InstallPathIsTheCompanyFolderWhileTheKeyLacksIt()
        {
            // The program's machine key exists (SetJumpstartLocation makes it) without InstallPath.
            Registry.LocalMachine.CreateSubKey(KeyRoot).Close();
            try
            {
                Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\" + CustomizeLib.CompanyNameShort("Pritebex"),
                    RegLib.GetACUInstallPath());
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(KeyRoot.TrimEnd('\\'));
            }
        }

        [Fact]
        public void WlanServiceStopReportedByWmiIsHandledOnTheWindowsThread()
        {
            formMain main = Show(new formMain(new[] { "launcher" }));
            MethodInfo handler = typeof(formMain).GetMethod("HandleWMIEvent", Any);

            // WMI calls the handler on a thread of its own.
            string msg = Modal(() =>
            {
                new Thread(() => handler.Invoke(main, new object[] { null, null })) { IsBackground = true }.Start();
                StandInState.Until(() => main.IsDisposed, 10000);
            });

            Assert.Equal(Text("DcError", "_strWarnWlansvcStop"), msg);
            Assert.True(main.IsDisposed);
            // The trace names the thread that handled it.
            Assert.Contains("(WRN," + Thread.CurrentThread.ManagedThreadId + ") WLan Auto Config is Stopped", Log());
        }

        // --- helpers ---

        /// <summary>
        /// Runs Program.Main with this test's folder as %ProgramFiles% and returns the text of a
        /// message box it showed ("" if none).
        /// </summary>
        private string Main(params string[] args)
        {
            MethodInfo main = Wcu.GetType("DCAppUI.Program").GetMethod("Main", Any);
            string saved = Environment.GetEnvironmentVariable("ProgramFiles");
            Environment.SetEnvironmentVariable("ProgramFiles", _tmp);
            try
            {
                return Modal(() => main.Invoke(null, new object[] { args })) ?? "";
            }
            finally
            {
                Environment.SetEnvironmentVariable("ProgramFiles", saved);
            }
        }

        /// <summary>Runs act; message boxes shown meanwhile are closed and their texts handed to seen.</summary>
        private static string Modal(Action act, Action<string> seen = null)
        {
            string last = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        last = (string)f.GetType().GetField("msgbox_text", Any).GetValue(f);
                        if (seen != null)
                            seen(last);
                        f.Close();
                        return;
                    }
                }
            };
            timer.Start();
            act();
            timer.Stop();
            timer.Dispose();
            return last;
        }

        private T Show<T>(T form) where T : Form
        {
            _forms.Add(form);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Ends a main window of this process so that the next one may open: it takes no more
        /// adapter events, its LAN watcher stops, and the named event of its single-instance
        /// check is freed (its waiting thread is woken first; the window is gone by then).
        /// </summary>
        private static void Release(formMain main)
        {
            typeof(formMain).GetField("_currentMode", Any).SetValue(main, DCMode.None);
            // Events handed to the window before this run while its views are still there.
            Application.DoEvents();
            // Closing the window stops the Station view's XML drop folder watch; so does this.
            if (main._acuMain != null && !main.IsDisposed)
                main._acuMain.DiposeXmlResource();
            if (!main.IsDisposed)
                main.MonitorLan();
            object single = typeof(formMain).GetField("_singletonManager", Any).GetValue(main);
            main.Dispose();
            if (single == null)
                return;
            EventWaitHandle ewh = (EventWaitHandle)single.GetType().GetField("_ewh", Any).GetValue(single);
            ewh.Set();
            Thread.Sleep(200);
            ewh.Close();
        }

        private Process StartWcu()
        {
            // The installed WCU.exe, with this test's folders as %ProgramFiles% (no EAP helper),
            // HOME (the registry: trace on) and stand-in state.
            string dir = Path.Combine(Installed, "Honeywell", "WCU");
            ProcessStartInfo psi = new ProcessStartInfo("mono", "WCU.exe launcher");
            psi.WorkingDirectory = dir;
            psi.UseShellExecute = false;
            psi.EnvironmentVariables["ProgramFiles"] = _tmp;
            psi.EnvironmentVariables["HOME"] = _tmp;
            psi.EnvironmentVariables["WINSTUB_DIR"] = Path.Combine(_tmp, "ws");
            string key = Path.Combine(_tmp, ".mono/registry/CurrentUser/software/pritebex/wcu/debug");
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values>\n<value name=\"Enable\"\ntype=\"int\">1</value>\n<value name=\"Level\"\ntype=\"int\">1</value>\n"
                + "<value name=\"LogDir\"\ntype=\"string\">" + _tmp + "</value>\n</values>\n");
            File.Delete(Path.Combine(_tmp, "CurrentLog.log"));
            return Process.Start(psi);
        }

        /// <summary>Debug\Enable, Level and LogDir of RegLib; the next trace line reads them.</summary>
        private static void Trace(int enable, int level, string dir)
        {
            RegistryKey k = Registry.CurrentUser.CreateSubKey(KeyRoot + "Debug");
            k.SetValue("Enable", enable);
            k.SetValue("Level", level);
            k.SetValue("LogDir", dir);
            k.Close();
            typeof(DCTrace).GetField("me", Any).SetValue(null, null);
        }

        private string Log()
        {
            string f = Path.Combine(_tmp, "CurrentLog.log");
            return File.Exists(f) ? File.ReadAllText(f) : "";
        }

        /// <summary>An interface of the WMI stand-in's sysfs tree; wired and physical unless told.</summary>
        private static void Link(string name, string state, string kind = "device")
        {
            string d = Path.Combine(Dir, "sys/class/net", name);
            Directory.CreateDirectory(d);
            if (kind != null)
                Directory.CreateDirectory(Path.Combine(d, kind));
            File.WriteAllText(Path.Combine(d, "type"), "1");
            File.WriteAllText(Path.Combine(d, "operstate"), state);
        }

        private static string Text(string res, string key)
        {
            string name = res == "formMain" ? "DCAppUI.formMain" : "DCAppUI." + res;
            return new ResourceManager(name, Wcu).GetString(key);
        }

        private static string Labels(Control c)
        {
            string s = c is Label ? c.Text + "\n" : "";
            foreach (Control child in c.Controls)
                s += Labels(child);
            return s;
        }

        /// <summary>
        /// The command controller is shared by the whole process: lets a command end, and ends
        /// one whose timer cannot run (started off the UI thread, as the LAN watcher does).
        /// </summary>
        private static void NoPendingCommand()
        {
            CommandController cc = DCApiHelper.CreateObject().CommandController;
            if (!StandInState.Until(() => cc.PendingCommand() == CommandDef.None, 11000))
                cc.CancelCmdTimer();
        }

    }
}
