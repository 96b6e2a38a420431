/*
 * Hosts either a station (client) view or an access-point (host) view in one panel, and sends API
 * events and page requests to whichever view matches the current mode. The constructor takes the
 * adapter name from the arguments and starts a WMI watcher for the WLAN service stopping. Load
 * initialises the API, closes if another instance exists for the same adapter, registers the API
 * event handler, creates the views and enters the mode the API reports, then starts LAN
 * monitoring. LANEventMgr reports wired-link changes found by LANStateHelper, and the form answers
 * by turning the software radio off when a wired link appears and on when it goes away.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Pritebex.ObviZo;
using GarlaDor;
using DCAppUI.AAPCUVista;
using DCAppUI.DalriRo;
using DCAppUI.Wizard;
using System.ServiceProcess;
using System.Management;
using System.Diagnostics;

namespace DCAppUI
{
    /// <summary>
    /// Summary description for Form1.
    /// </summary>
    public class formMain : System.Windows.Forms.Form
    {
        // UI controls
        private System.Windows.Forms.Panel PanelMain;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Created in Form1_Load only when AP mode is supported, so it can stay null;
        /// HandleInterfaceEvent checks for that before forwarding.
        /// </summary>
        private AAPCUVista.UserCtrlAapcuMain _aapcuMain = null;// AA/PCU main window
        /// <summary>
        /// Created in Form1_Load whenever station mode is supported, and it always is. It stays
        /// null when Load returns early.
        /// </summary>
        public ACUVista.UserCntlAcuMain _acuMain = null;// ACU main window

        // DC API
        public DCApiHelper Api;

        // DC operation mode
        private DCMode _currentMode = DCMode.None;

        // Support ap mode or not
        private bool _bSuportApMode = false;

        /// <summary>
        /// Set to true without condition in Form1_Load, so the station view is always created once
        /// Load gets past the mode check.
        /// </summary>
        private bool _bSuportStationMode = false;

        /// <summary>
        /// Keyed by the short company name plus the adapter name, so one instance can run for each
        /// adapter.
        /// </summary>
        private ProcessSingletonManager _singletonManager = null;

        /// <summary>
        /// Passed to Api.Init. It stays empty when there is no argument or when the first argument
        /// is "launcher".
        /// </summary>
        string _selectAdapterName = "";
        #region LAN Integration

        /// <summary>
        /// The last wired-link state the form acted on. LANEventArrived compares each event with it
        /// so the radio is pushed only when the state changes.
        /// </summary>
        bool m_bPreviousLANState = false;
        /// <summary>
        /// Created with the form, but it has no watcher until MonitorLan calls SetLANMonitor.
        /// </summary>
        LANEventMgr m_wmi = new LANEventMgr();
        #endregion

        private ManagementEventWatcher _wmiEventWatcher;
        /// <summary>
        /// Constructor. Initilizes the component.
        /// </summary>
        public formMain(string[] args)
        {
            InitializeComponent();

            // For example, args {"launcher"} leaves the adapter name empty, while args {"Wi-Fi 2"}
            // asks Init for that adapter.
            if (args.Length > 0 && args[0] != "launcher")
            {
                _selectAdapterName = args[0];
            }
            // API controller 
            Api = DCApiHelper.CreateObject();

            // WMI polls every 10 seconds for a change to the Wlansvc service instance whose
            // Started is false, so the stop can be reported up to about 10 seconds late.
            WqlEventQuery query = new WqlEventQuery("SELECT * FROM __InstanceModificationEvent WITHIN 10 WHERE TargetInstance ISA 'Win32_Service' " + "AND TargetInstance.Name = 'Wlansvc' AND TargetInstance.Started = FALSE");
            _wmiEventWatcher = new ManagementEventWatcher(query);
            _wmiEventWatcher.EventArrived += new EventArrivedEventHandler(HandleWMIEvent);
            // Started before the form loads. Its handler runs on a WMI thread, which
            // HandleWMIEvent deals with by re-posting itself.
            _wmiEventWatcher.Start();
        }

        /// <summary>
        /// Calls the view that belongs to the current mode. With mode None, neither view is called.
        /// </summary>
        public void UpdatePage()
        {
            if (_currentMode == DCMode.DC_Client)
            {
                _acuMain.UpdatePage();
            }
            else if (_currentMode == DCMode.DC_Host)
            {
                _aapcuMain.UpdatePage();
            }
        }

        public void UpdateConnectionStatus(DCConnectionStatus status)
        {
            if (_currentMode == DCMode.DC_Client)
            {
                _acuMain.UpdateConnectionStatus(status);
            }
        }

        /// <summary>
        /// Checks names only in client mode. In host mode or with no mode it answers false.
        /// </summary>
        public bool CheckProfileName(string name, string oldname)
        {
            if (_currentMode == DCMode.DC_Client)
            {
                return _acuMain.NameCheck(name, oldname);
            }

            return false;
        }

        public void ActivateProfile(DCProfile profile)
        {

            if (_currentMode == DCMode.DC_Client)
            {
                _acuMain.ActivateProfile(profile);
            }
        }

        public void setManualDisconnectFlag(bool val)
        {
            if (_currentMode == DCMode.DC_Client)
            {
                _acuMain.setManualDisconnectFlag(val);
            }
        }

        public void updateLastActivateProfile(string actProfile,bool isManual)
        {
            if (_currentMode == DCMode.DC_Client)
            {
                _acuMain.updateLastActivateProfile(actProfile, isManual);
            }
        }

        public void DeactivateNewProfile()
        {
            if (_currentMode == DCMode.DC_Client)
            {
                _acuMain.DeactivateNewProfile();
            }
        }
        public void ActivateNewProfile(DCProfile profile)
        {
            if (_currentMode == DCMode.DC_Client)
            {
                _acuMain.ActivateNewProfile(profile);
            }
        }

        public bool SupportAPMode()
        {
            return _bSuportApMode;
        }

        public bool SupportStationMode()
        {
            return _bSuportStationMode;
        }

        /// <summary>
        /// The two-element array packs the sender and event arguments as the two parameters of the
        /// APIEvent delegate. BeginInvoke queues the handler on the UI thread and returns at once.
        /// The event is dropped when the view for the current mode was never created.
        /// </summary>
        void HandleInterfaceEvent(object sender, DCEventArgs e)
        {
            object[] args = new object[2];
            args[0] = sender;
            args[1] = e;

            if (_currentMode == DCMode.DC_Client && _acuMain != null)
            {
                BeginInvoke(new APIEvent(_acuMain.APIEventHandler), args);
            }
            else if (_currentMode == DCMode.DC_Host && _aapcuMain != null)
            {
                BeginInvoke(new APIEvent(_aapcuMain.APIEventHandler), args);
            }
        }


        /// <summary>
        /// The order matters. Init must succeed before the radio queries, the adapter name it
        /// yields keys the single-instance check, and the API handler is registered only after that
        /// check, so a duplicate instance closes without subscribing.
        /// </summary>
        private void Form1_Load(object sender, System.EventArgs e)
        {
            DCTrace.TRACE(TR_LVL.ERR, "");
            Icon = CustomizeLib.GetIcon(Icon);
            Text = CustomizeLib.AWiCName(Text);
            if (!Api.Init(_selectAdapterName))
            {
                Close();
                return;
            }

            Api.QueryHWRadioState();
            Api.QuerySWRadioState();

            String adaptName = Api.dcAdapterName;

            _singletonManager = new ProcessSingletonManager(
                CustomizeLib.CompanyNameShort("Pritebex") + adaptName, this);
            // Another instance is already running for this adapter, so this window closes before
            // creating any view.
            if (_singletonManager.CheckProcessInstanceExists())
            {
                Close();
                return;
            }

            // register event handler to receiver API event callback
            Api.AddEventhandler(new DCEventHandler(HandleInterfaceEvent));

            // get supporting mode
            _bSuportApMode = Api.softAPSupport;
            _bSuportStationMode = true;
            _currentMode = Api.mode;

            // With no mode, the user is warned and Load returns without creating views or starting
            // LAN monitoring, so every forwarding method does nothing.
            if (_currentMode == DCMode.None)
            {
                MessageBox.Show(DcError._strWarnAdapterDisabled, DcError._strInfoTitle,
                    MessageBoxButtons.OK);

                DCTrace.TRACE(TR_LVL.WRN, "adapter is disabled.");

                return;
            }

            // create control based on the supporting mode
            if (_bSuportStationMode)
            {
                // The station view is told whether AP mode is supported.
                _acuMain = new ACUVista.UserCntlAcuMain(this, _bSuportApMode);

                // Both views fill the same panel. LoadAcuControl and LoadAApcuControl keep only
                // one of them visible.
                PanelMain.Controls.Add(_acuMain);
                _acuMain.Dock = DockStyle.Fill;

            }

            if (_bSuportApMode)
            {
                _aapcuMain = new AAPCUVista.UserCtrlAapcuMain(this, _bSuportStationMode);
                PanelMain.Controls.Add(_aapcuMain);
                _aapcuMain.Dock = DockStyle.Fill;
            }

            // go straight to UI vista depending on current mode
            if (_currentMode == DCMode.DC_Client)
            {
                // Passing false skips the confirmation dialog and the ICS and soft AP steps at
                // startup.
                LoadAcuControl(false);
            }
            else
            {
                // Any mode other than client opens the host view.
                LoadAApcuControl(false);
            }

            // start monitoring the lan state
            MonitorLan();
        }

        /// <summary>
        /// With confirm set, the user must accept, ICS must be disabled through the elevated call,
        /// and the soft AP is stopped. A cancel or a failed ICS call leaves the current view
        /// untouched. After that the host view is hidden and its timer stopped, and the station
        /// view starts its timer, refreshes and starts connecting.
        /// </summary>
        public void LoadAcuControl(bool confirm)
        {
            if (confirm)
            {
                DialogResult result = MessageBox.Show(DcError._strWarnSwitchToStation, DcError._strWarnTitle,
                    MessageBoxButtons.OKCancel);
                if (result != DialogResult.OK)
                {
                    return;
                }
                if (false == Api.StartElevatedICS("disable"))
                {
                    return;
                }
                Api.StopSoftAp();
                
            }
            _currentMode = Api.mode;//getting the mode
            _acuMain.Visible = true;
            _currentMode = DCMode.DC_Client;

            // show/hide correct control
            if (_aapcuMain != null)
            {
                _aapcuMain.Visible = false;
                // Stops the host timer so only the visible view keeps polling.
                _aapcuMain.StopTimer();
            }

            _acuMain.StartTimer();
            _acuMain.UpdatePage();
            _acuMain.intiateConnect();
        }

        /// <summary>
        /// Switches to the host view. It refuses while the ICS service is stop-pending. Unless the
        /// adapter is already a host with a host profile, TrySwitchToApMode must succeed first.
        /// Each early return leaves the mode and the views unchanged.
        /// </summary>
        public void LoadAApcuControl(bool confirm)
        {
            if (confirm)
            {
                DialogResult result = MessageBox.Show(DcError._strWarnOnApSwitch2, DcError._strWarnTitle, MessageBoxButtons.OKCancel);
                if (result != DialogResult.OK)
                    return;
            }

            if (Api.GetICSState() == System.ServiceProcess.ServiceControllerStatus.StopPending)
            {
                MessageBox.Show(DcError._strWarnOnApSwitch3, DcError._strWarnTitle);
                return;
            }
            // When already in host mode with a host profile, the soft AP is started only if the
            // active profile is not that host profile. For example, active "Home" with host
            // profile "Hotspot" starts it, active "Hotspot" does nothing, and no active profile
            // starts it.
            if (!(Api.mode == DCMode.DC_Host && Api.GetFirstHostProfile() != null))
            {
                if (!_aapcuMain.TrySwitchToApMode())
                    return;
            }
            else
            {
                if (Api.GetFirstHostProfile() == null)
                {
                    if (!_aapcuMain.TrySwitchToApMode())
                        return;
                }
                else
                {
                    string name = "";
                    name = Api.GetCurrentActiveProfile();
                    if (name != "")
                    {
                        DCProfile prf = Api.GetFirstHostProfile();
                        if (prf.profileName != name)
                            Api.StartSoftAp();
                    }
                    else //if there is no profile is connected ,  t softAP should be run
                        Api.StartSoftAp();


                }

            }

            // Hides the station view and stops its timer so it no longer refreshes behind the host
            // view.
            if (_acuMain != null)
            {
                _acuMain.Visible = false;
                _acuMain.StopTimer();
            }
            Api.GetCurrentActiveProfile();
            _aapcuMain.Visible = true;
            // The mode becomes host only here, after every check above has passed.
            _currentMode = DCMode.DC_Host;
            _aapcuMain.StartTimer();

            _aapcuMain.UpdatePage();

        }
        #region Events
        /// <summary>
        /// The cast assumes the sender raises EventLANChangeEventArgs. The radio is pushed opposite
        /// to the LAN: a LAN coming up turns the radio off, and a LAN going down turns it on.
        /// </summary>
        public void LANEventArrived(object sender, EventArgs e)
        {
            EventLANChangeEventArgs lanargs = (EventLANChangeEventArgs)e;
            if (m_bPreviousLANState != lanargs.m_isLANAvailable)
            {
                if (lanargs.m_isLANAvailable)
                {
                    // The stored state is known to differ from the new one, so flipping it stores
                    // the new value.
                    m_bPreviousLANState = !m_bPreviousLANState;
                    //when lan is plugged in -revserse radio setting
                    PushRadioButton(false);
                }
                else if (lanargs.m_isLANAvailable == false)
                {
                    m_bPreviousLANState = !m_bPreviousLANState;
                    PushRadioButton(true);
                }

            }
        }
        /// <summary>
        /// A registry flag decides this. When it is set, the watcher starts, the form subscribes,
        /// and a wired link that is already active turns the radio off at once. When it is clear,
        /// the watcher is stopped and the handler removed.
        /// </summary>
        public void MonitorLan()
        {
            bool LANmonitor = RegLib.RegGetMonitorLAN();

            if (LANmonitor)
            {
                m_wmi.SetLANMonitor();
                m_wmi.LANStateChanged += LANEventArrived;

                LANStateHelper lanstate = new LANStateHelper();
                //every time app int- no linner time is set.
                bool lanactive = lanstate.IsLanActive();
                if (lanactive)
                {
                    //when lan is plugged in -revserse radio setting
                    PushRadioButton(false);
                }
                // Stores the current state so the first LAN event is compared with what was true
                // at startup.
                m_bPreviousLANState = lanactive;

            }
            else
            {
                m_wmi.UnSetLanMonitor();
                m_wmi.LANStateChanged -= LANEventArrived;
            }

        }

        /// <summary>
        /// The command controller calls this when a radio command ends. A dialog is shown only for
        /// Timeout or Failed; any other reason is only traced.
        /// </summary>
        public void RadioStateChangeCommandCallBack(CommandDef cmd, CallbackReason rs)
        {
            DCTrace.TRACE(TR_LVL.WRN, "Failed to change the radio state:" + rs);
            if (rs == CallbackReason.Timeout || rs == CallbackReason.Failed)
            {
                MessageBox.Show(DcError._strErrFailedToChangeRadioState, DcError._strErrTitle);
                return;
            }
        }
        /// <summary>
        /// Reads the software radio state first so a command is sent only when it would change
        /// something. For example, radioOn=true with the radio already on sends nothing.
        /// </summary>
        private void PushRadioButton(bool radioOn)
        {
            Api.QuerySWRadioState();
            if (radioOn && Api.GetSWRadioState() == DCRadioState.DC_Radio_Off)
            {
                Api.CommandController.StartRadioOnCommand(new ComandCallback(RadioStateChangeCommandCallBack));
            }
            else if (!radioOn && Api.GetSWRadioState() == DCRadioState.DC_Radio_On)
            {

                Api.CommandController.StartRadioOffCommand(new ComandCallback(RadioStateChangeCommandCallBack));
            }

        }

        private void HandleWMIEvent(object sender, EventArrivedEventArgs e)
        {
            // WMI raises the event on a thread of its own: the form is told and closed on the
            // thread that owns it.
            if (InvokeRequired)
            {
                BeginInvoke(new EventArrivedEventHandler(HandleWMIEvent), sender, e);
                return;
            }
            // Once on the UI thread, the user is warned, the window closes and the service watcher
            // is stopped.
            DCTrace.TRACE(TR_LVL.WRN, "WLan Auto Config is Stopped");

            MessageBox.Show(DcError._strWarnWlansvcStop, DcError._strWarnTitle);
            Close();
            Dispose();
            _wmiEventWatcher.Stop();
        }
        #endregion

        /// <summary>
        /// Kills every process found under the fixed name, releases the station view's XML
        /// resources, and stops the service and LAN watchers.
        /// </summary>
        private void formMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Listed by name, as in Program.Main.
            Process[] proc = Process.GetProcessesByName("Honeywell_Wireless_Utility");
            foreach (Process p in proc)
            {
                if (p.ProcessName == "Honeywell_Wireless_Utility")
                {
                    p.Kill();
                }

            }

            if (_acuMain != null)
            {
                _acuMain.DiposeXmlResource();
            }
            // The service and wired link watchers end with the window.
            _wmiEventWatcher.Stop();
            // Does nothing when LAN monitoring never created a watcher.
            m_wmi.UnSetLanMonitor();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formMain));
            this.PanelMain = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // PanelMain
            // 
            resources.ApplyResources(this.PanelMain, "PanelMain");
            this.PanelMain.MinimumSize = new System.Drawing.Size(500, 0);
            this.PanelMain.Name = "PanelMain";
            // 
            // formMain
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PanelMain);
            this.Name = "formMain";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formMain_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
    /// <summary>
    /// Carries the new wired-link state. The field is set once, in the constructor.
    /// </summary>
    public class EventLANChangeEventArgs : EventArgs
    {
        public readonly bool m_isLANAvailable;

        public EventLANChangeEventArgs(bool isLANEnabled)
        {
            m_isLANAvailable = isLANEnabled;
        }
    }

    /// <summary>
    /// Watches every Win32_NetworkAdapter modification, polled every 10 seconds. Each event
    /// re-checks the wired link through LANStateHelper and raises LANStateChanged only when the
    /// answer changes. It keeps a previous state of its own, apart from the form's.
    /// </summary>
    internal class LANEventMgr
    {
        public event System.EventHandler LANStateChanged;
        private bool m_previousState;
        private ManagementEventWatcher m_watcher;
        
        #region Event handlers
        public void SetLANMonitor()
        {
            string queryString = "SELECT * FROM __InstanceModificationEvent "
                     + "WITHIN 10 WHERE TargetInstance ISA 'Win32_NetworkAdapter'";

            m_watcher = new ManagementEventWatcher(queryString);
            m_watcher.EventArrived += new EventArrivedEventHandler(EventArrived);
            m_watcher.Stopped += new StoppedEventHandler(StoppedEvent);

            // get initial state
            LANStateHelper lanstate = new LANStateHelper();
            // Reads the initial state before Start, so the first event is compared with the
            // current state.
            m_previousState = lanstate.IsLanActive();
            m_watcher.Start();

        }
        public void UnSetLanMonitor()
        {
            // Stops only when SetLANMonitor has created a watcher.
            if (m_watcher != null)
                m_watcher.Stop();
        }
        public void EventArrived(object sender, EventArrivedEventArgs e)
        {
            ManagementBaseObject targetInstance = (ManagementBaseObject)e.NewEvent["TargetInstance"];
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(
                   "Received a {0}event of type {1}",
                   e.NewEvent["__CLASS"],targetInstance["__CLASS"]);

            // instead of EventArgs state change.
            LANStateHelper lanstate = new LANStateHelper();
            //every time app int- no linner time is set.
            bool lanActive = lanstate.IsLanActive();
            // Raises the event only on a change. Flipping the stored state then makes it equal to
            // lanActive.
            if (m_previousState != lanActive)
            {
                EventLANChangeEventArgs args = new EventLANChangeEventArgs(lanActive);
                // Subscribers run synchronously on the WMI event thread.
                LANStateChanged(this, args);
                m_previousState = !m_previousState;
            }

        }
        public void StoppedEvent(object sender, StoppedEventArgs e)
        {

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(
                "StoppedEventArgs.Status is {0}",
                e.Status);

        }

        #endregion

    }


    public class LANStateHelper
    {

        /// <summary>
        /// Makes two WMI queries. The first collects the NDIS instance names whose medium type is
        /// not 9. The second collects the descriptions of physical adapters whose
        /// NetConnectionStatus is 2. The result is true when any description contains any collected
        /// instance name. For example, an instance "Example Ethernet Adapter" matches a description
        /// "Example Ethernet Adapter".
        /// </summary>
        public bool IsLanActive()
        {
            ArrayList liNdismedium = new ArrayList();
            ManagementObjectSearcher ndismedium;
            try
            {
                ndismedium = new ManagementObjectSearcher("root\\WMI", "SELECT * FROM MSNdis_PhysicalMediumType");
                foreach (ManagementObject queryObj in ndismedium.Get())
                {
                    StringBuilder ndistmedium = new StringBuilder();
                    ndistmedium.AppendFormat(
                         "Active: {0}",
                         queryObj["Active"]);
                    ndistmedium.AppendFormat(
                        "InstanceName: {0}",
                        queryObj["InstanceName"]);
                    ndistmedium.AppendFormat(
                        "NdisPhysicalMediumType: {0}",
                        queryObj["NdisPhysicalMediumType"]);
                    //NdisPhysicalMediumWirelessLan = 9,
                    // tt gives all the adapters that support wlan except wlan adapter centrino- that has ndis medium phy medium type =9
                    int mediumType = int.Parse(queryObj["NdisPhysicalMediumType"].ToString());
                    if (mediumType != 9)
                    {

                        liNdismedium.Add(queryObj["InstanceName"]);
                    }
                }
            }
            catch (ManagementException err)
            {
                // A failed query shows a message and leaves this list with what was gathered so
                // far, which makes a false result more likely.
                MessageBox.Show("An error occurred while querying for WMI data: " + err.Message);
            }

            ArrayList liNetworkAdapterStatus = new ArrayList();
            // Terminology http://support.microsoft.com/kb/894564

            try
            {
                ManagementObjectSearcher netAdapter;
                netAdapter = new ManagementObjectSearcher("root\\CIMV2",
                    "SELECT * FROM Win32_NetworkAdapter WHERE NetConnectionStatus = " + 2.ToString());

                foreach (ManagementObject queryObj in netAdapter.Get())
                {
                    StringBuilder status = new StringBuilder();
                    status.AppendFormat(
                        "Caption: {0} \nDescription: {1}\nNetConnectionStatus: {2}\nPhysicalAdapter: {3}",
                         queryObj["Caption"],
                         queryObj["Description"],
                         queryObj["NetConnectionStatus"],
                         queryObj["PhysicalAdapter"]);
                    // Convert.ToString turns a null PhysicalAdapter into an empty string, so that
                    // adapter is skipped. Only the Boolean text "True" counts.
                    String strNetConnectionStatus = queryObj["NetConnectionStatus"].ToString();
                    String strPhysicalAdapter = Convert.ToString(queryObj["PhysicalAdapter"]);

                    if (strPhysicalAdapter == "True")
                    {

                        liNetworkAdapterStatus.Add(queryObj["Description"]);
                    }

                }
            }
            catch (ManagementException err)
            {
                MessageBox.Show("An error occurred while querying for WMI data: " + err.Message);
            }

            // Check whether compair ndis meduim with network adapter

            foreach (string strNetworkAdapter in liNetworkAdapterStatus)
            {
                // string.Contains compares ordinally and with case, and the first match returns
                // true. If either list is empty, the loop returns nothing and the method falls
                // through to false.
                foreach (string strNetworkMedium in liNdismedium)
                {
                        if (strNetworkAdapter.Contains(strNetworkMedium))
                        {
                            return true;
                        }
                      
                }

            }
            return false;
        }

    }
}
