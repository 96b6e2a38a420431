namespace DCAppUI.ACUVista
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using Pritebex.ObviZo;
    using GarlaDor;
    using DCAppUI.DalriRo;

    /// <summary>
    /// The Station view: a task pane (switch to AP, browse networks, administrator login), the
    /// saved profiles in priority order with their actions, and the connection status panel.
    /// Profile changes go through DCApiHelper, connect and disconnect through the
    /// CommandController, so only one of them is pending at a time.
    /// </summary>
    public partial class UserCntlAcuMain : UserControl
    {
        private const int IND_NEW = 0;
        private const int IND_REMOVE = 1;
        private const int IND_PROPERTY = 2;
        private const int IND_CONNECT = 3;
        private const int IND_DISCONNECT = 4;
        private const int IND_UP = 5;
        private const int IND_DOWN = 6;
        private const int IND_IMPORT = 7;
        private const int IND_EXPORT = 8;
        private const int IND_RENAME = 9;
        private const int IND_CLONE = 10;
        private const int NUM_ACTIONS = 11;

        // Image index of a profile by its type, in the order of DCUIHelper.GetStringProfileType.
        private const int IMG_AUTO = 0;
        private const int IMG_MANUAL = 1;
        private const int IMG_ADHOC = 2;

        /// <summary>
        /// Set by whoever changes the profiles outside this view (the XML drop folder thread); the
        /// timer rebuilds the list when it is newer than the last rebuild.
        /// </summary>
        public DateTime _lastProfileChange = DateTime.Now;

        private formMain _parent;
        private bool _supportApMode;
        private UserCntlConnStatus _connStatus;
        private UserConfigXmlProfile _xmlProfile = null;
        private FrmWirelessNetwokList _networkList = null;
        private DateTime _lastProfileRefresh = DateTime.MinValue;

        // Profile names in priority order and the active one, as the list shows them.
        private string[] _profileNames = new string[0];
        private string _activeProfile = "";

        // The profile last applied (by the user or by the auto-connect) and whether the user chose
        // it by hand; ConnectToNextProfile goes on from it.
        private string _lastActivateProfile = "";
        private bool _lastActivateManual = false;

        // A disconnect asked for by the user stops the auto-connect until a profile is applied again.
        private bool _manualDisconnect = false;

        private string _strNameUsed;

        public UserCntlAcuMain(formMain parent, bool supportApMode)
        {
            this.InitializeComponent();
            this._parent = parent;
            this._supportApMode = supportApMode;
            this.listViewProfiles.Init(this.components);
            this._strNameUsed = new ComponentResourceManager(typeof(UserCntlAcuMain)).GetString("_strNameUsed");

            // The status panel exists from the start, so events that arrive before Load have
            // somewhere to go; it queues them until its own Load.
            this._connStatus = new UserCntlConnStatus(this);
            this._connStatus.Dock = DockStyle.Fill;
            this.panel2.Controls.Add(this._connStatus);
        }

        public DCApiHelper Api
        {
            get
            {
                return this._parent.Api;
            }
        }

        private void UserCntlAcuMain_Load(object sender, EventArgs e)
        {
            this.btnTask0.BackColor = Color.Transparent;
            this.btnTask1.BackColor = Color.Transparent;
            this.btnTask2.BackColor = Color.Transparent;
            this.labelTasks.BackColor = Color.Transparent;
            this.labelAlsoSee.BackColor = Color.Transparent;
            // Switching to AP is offered only when the adapter can host a network.
            this.btnTask0.Visible = this._supportApMode;

            foreach (Button b in new Button[] { this.btnTask0, this.btnTask1, this.btnTask2 })
            {
                Bitmap bmp = (Bitmap)b.Image;
                if (bmp != null)
                {
                    bmp.MakeTransparent(Color.White);
                }
            }

            this.listViewProfiles.LargeImageList = this.imageListLarge;
            this.listViewProfiles.SmallImageList = this.imageListSmall;
            this.listViewProfiles.LoadColumnSettings("Profiles");
            // The list view's context submenu is built from the toolbar item texts, and
            // toolStripMenuItem_Click picks the view by that text, so both menus keep the same
            // captions.
            this.SetViewMenuNames();
            this.listViewProfiles.ExView = EXView.Details;
            this.SetViewChecked();

            // The drop folder thread starts here and runs until DiposeXmlResource.
            this._xmlProfile = new UserConfigXmlProfile(this.Api, this);

            this.RefreshProfileList(true);
        }

        public void StopTimer()
        {
            this.timer1.Stop();
        }

        public void StartTimer()
        {
            this.timer1.Interval = 5 * 1000;
            this.timer1.Enabled = true;
            this.timer1.Start();
        }

        public void UpdatePage()
        {
            this.RefreshProfileList(true);
            this._connStatus.UpdateData();
            this.RefreshbtnStatus();
        }

        public void UpdateConnectionStatus(DCConnectionStatus status)
        {
            StateEvent evt = ApiEventHandle.ConnectionStatusToEven(status);
            this._connStatus.PostConnetionStatusChangeEvent(evt);
        }

        /// <summary>
        /// Stops the XML drop folder thread; the main window calls it while closing.
        /// </summary>
        public void DiposeXmlResource()
        {
            if (this._xmlProfile != null)
            {
                this._xmlProfile.DiposeXmlResource();
                this._xmlProfile = null;
            }
        }

        /// <summary>
        /// True when name may be given to a profile: it is not empty and no other saved profile
        /// has it (Windows compares profile names without regard to case). oldname is the
        /// profile's own current name, which it may keep; pass "" for a new profile.
        /// </summary>
        public bool NameCheck(string name, string oldname)
        {
            if (name == null || name.Trim() == "")
            {
                return false;
            }

            DCProfile[] list = this.Api.GetProfileArray();
            if (list == null)
            {
                return true;
            }

            foreach (DCProfile p in list)
            {
                if (p == null)
                {
                    continue;
                }

                if (string.Compare(p.profileName, name, true) == 0 &&
                    string.Compare(p.profileName, oldname, true) != 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Connects with the profile through the command controller (a live connection is
        /// dropped first). The result comes back in CommandCallBack and as connection events.
        /// </summary>
        public void ActivateProfile(DCProfile profile)
        {
            if (profile == null)
            {
                return;
            }

            this._manualDisconnect = false;
            this._lastActivateProfile = profile.profileName;
            this.Api.CommandController.StartApplyProfileCommand(profile, new ComandCallback(this.CommandCallBack));
            this.SetControlButton();
        }

        /// <summary>
        /// Connects with a profile chosen in the network list, which may have been created just
        /// before, so the list is rebuilt first.
        /// </summary>
        public void ActivateNewProfile(DCProfile profile)
        {
            this.RefreshProfileList(true);
            this.ActivateProfile(profile);
        }

        /// <summary>
        /// The network list disconnected on the user's request: the auto-connect starts again from
        /// the top of the list when it is allowed again.
        /// </summary>
        public void DeactivateNewProfile()
        {
            this._lastActivateProfile = "";
            this._lastActivateManual = false;
            this.RefreshProfileList(true);
        }

        public void setManualDisconnectFlag(bool val)
        {
            this._manualDisconnect = val;
        }

        public void updateLastActivateProfile(string actProfile, bool isManual)
        {
            this._lastActivateProfile = actProfile;
            this._lastActivateManual = isManual;
        }

        /// <summary>
        /// Called when the view is shown: a disconnected adapter connects with the next profile.
        /// </summary>
        public void intiateConnect()
        {
            this._manualDisconnect = false;
            this.Api.QuerySWRadioState();
            this.Api.QueryHWRadioState();
            this.ConnectToNextProfile();
        }

        /// <summary>
        /// Name of the active profile; while a profile is being applied and the adapter reports
        /// none yet, the profile being applied.
        /// </summary>
        public string GetActiveProfile()
        {
            string name = this.Api.GetCurrentActiveProfile();
            if (name == "" && this.Api.CommandController.PendingCommand() == CommandDef.ApplyProfile)
            {
                name = this._lastActivateProfile;
            }

            return name;
        }

        /// <summary>
        /// SSID of a saved profile, or null when there is no profile of that name.
        /// </summary>
        public string GetSSIDOfProfile(string name)
        {
            if (name == null || name == "")
            {
                return null;
            }

            DCProfile p = this.Api.GetProfile(name);
            if (p == null)
            {
                return null;
            }

            return p.ssid;
        }

        /// <summary>
        /// The auto-connect, called by the status panel while it shows a disconnected state:
        /// connects with the profile that follows the last applied one in priority order, unless
        /// the user disconnected, a command is pending, the radio is off or the adapter is
        /// connected.
        /// </summary>
        public void ConnectToNextProfile()
        {
            if (this._manualDisconnect)
            {
                return;
            }

            if (this.Api.CommandController.PendingCommand() != CommandDef.None)
            {
                return;
            }

            if (this.Api.GetSWRadioState() == DCRadioState.DC_Radio_Off ||
                this.Api.GetHWRadioState() == DCRadioState.DC_Radio_Off)
            {
                return;
            }

            if (this.Api.IsConnected())
            {
                return;
            }

            DCProfile next = GetNextProfile(this.Api.GetProfileArray(), this._lastActivateProfile, this._lastActivateManual);
            if (next == null)
            {
                return;
            }

            DCTrace.TRACE(TR_LVL.DBG1, "Auto connect to profile:" + next.profileName);
            this._lastActivateManual = false;
            this.ActivateProfile(next);
        }

        /// <summary>
        /// The profile to try after last: going on in priority order from the one after last,
        /// round to the top, the first that connects automatically. last itself comes at the end
        /// of the round, and is taken even when it connects by hand if the user chose it by hand
        /// (lastManual). An unknown or empty last starts at the top. Null when none qualifies.
        /// Example: A(auto), B(manual), C(auto) after A gives C; after C gives A.
        /// </summary>
        private static DCProfile GetNextProfile(DCProfile[] profiles, string last, bool lastManual)
        {
            if (profiles == null || profiles.Length == 0)
            {
                return null;
            }

            int n = profiles.Length;
            int start = -1;
            for (int i = 0; i < n; i++)
            {
                if (profiles[i] != null && profiles[i].profileName == last)
                {
                    start = i;
                    break;
                }
            }

            for (int i = 1; i <= n; i++)
            {
                DCProfile p = profiles[(start + i) % n];
                if (p == null)
                {
                    continue;
                }

                if (p.autoConnect || (lastManual && p.profileName == last))
                {
                    return p;
                }
            }

            return null;
        }

        /// <summary>
        /// Names of the running programs that use the adapter and must close before the radio
        /// goes off: the suite's manager and its connection sharing helper.
        /// </summary>
        private static string[] GetDependentProcessNames()
        {
            return new string[] {
                CustomizeLib.CustAWiCMgrName("AWiCMgr"),
                CustomizeLib.CustAWiCICSName("AWiCICS")
            };
        }

        /// <summary>
        /// True when programs that use the adapter are running; strWarn lists them, one a line.
        /// </summary>
        public bool NeedtoCloseBeforeToAp(out string strWarn)
        {
            strWarn = "";
            foreach (string name in GetDependentProcessNames())
            {
                if (Process.GetProcessesByName(name).Length > 0)
                {
                    strWarn += name + "\n";
                }
            }

            return strWarn != "";
        }

        public void KillAcudependProcess()
        {
            foreach (string name in GetDependentProcessNames())
            {
                foreach (Process p in Process.GetProcessesByName(name))
                {
                    try
                    {
                        p.Kill();
                    }
                    catch (Exception ex)
                    {
                        DCTrace.TRACE(TR_LVL.WRN, "Failed to close " + name + ":" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches driver events by group, as the AP view does: connection and radio changes go
        /// to the status panel, profile changes rebuild the list, and removing the adapter closes
        /// the main window.
        /// </summary>
        public void APIEventHandler(object sender, DCEventArgs e)
        {
            DCEventType dt = e.type;

            DCTrace.TRACE(TR_LVL.DBG2, "Api Get an event:(" + dt + "):" + e.description);

            EventGroup eg = ApiEventHandle.GetEvenGroup(e);
            if (eg == EventGroup.Connection)
            {
                StateEvent evt = ApiEventHandle.ConnectionStateFromEvent(e);
                this._connStatus.PostConnetionStatusChangeEvent(evt);
                this.RefreshProfileList(false);
            }
            else if (eg == EventGroup.Adapter)
            {
                if (dt == DCEventType.AdapterRemoved)
                {
                    DCTrace.TRACE(TR_LVL.WRN, "Addapter removed");
                    MessageBox.Show(DcError._strWarnAdapterRemove, DcError._strWarnTitle);
                    // The parent's Dispose disposes this control too, so nothing below may run.
                    this._parent.Close();
                    this._parent.Dispose();
                    return;
                }
            }
            else if (eg == EventGroup.Profile)
            {
                DCTrace.TRACE(TR_LVL.DBG2, "Profile changed");
                this.RefreshProfileList(true);
            }
            else if (eg == EventGroup.Radio)
            {
                // The state event asks for the software radio; the hardware one is asked here, so
                // both are current for the buttons.
                StateEvent evt = ApiEventHandle.ConnectionStateFromEvent(e);
                this.Api.QueryHWRadioState();
                // The radio coming back on starts over: the auto-connect is allowed again, even
                // after a disconnect the user asked for.
                if (evt._state == ConnectionState.RadioOn)
                {
                    this._manualDisconnect = false;
                }

                this._connStatus.PostConnetionStatusChangeEvent(evt);
                this.RefreshbtnStatus();
            }

            this.SetControlButton();
        }

        /// <summary>
        /// Result of a connect or disconnect command; a failure to start was already reported by
        /// DCApiHelper, so only the buttons and the list are brought up to date.
        /// </summary>
        private void CommandCallBack(CommandDef cmd, CallbackReason rs)
        {
            DCTrace.TRACE(TR_LVL.DBG1, "Command " + cmd + " ended:" + rs);
            this.RefreshProfileList(false);
            this.SetControlButton();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            this._connStatus.UpdateData();
            // While the context menu is up the list is kept, so the menu acts on what it was
            // opened on.
            if (!this.listViewProfiles.ContextMenusOpened())
            {
                this.RefreshProfileList(this._lastProfileChange > this._lastProfileRefresh);
            }
        }

        private void RefreshbtnStatus()
        {
            // Switching to AP needs both radios on.
            if (this.Api.GetHWRadioState() == DCRadioState.DC_Radio_Off ||
                this.Api.GetSWRadioState() == DCRadioState.DC_Radio_Off)
            {
                this.btnTask0.Enabled = false;
            }
            else
            {
                this.btnTask0.Enabled = true;
            }
        }

        /// <summary>
        /// Rebuilds the list from the saved profiles when they or the active profile changed, or
        /// always with force. The selection is kept by profile name.
        /// </summary>
        private void RefreshProfileList(bool force)
        {
            DCProfile[] list = this.Api.GetProfileArray();
            if (list == null)
            {
                list = new DCProfile[0];
            }

            string active = this.Api.GetCurrentActiveProfile();
            string[] names = new string[list.Length];
            for (int i = 0; i < list.Length; i++)
            {
                names[i] = (list[i] == null) ? "" : list[i].profileName;
            }

            if (!force && active == this._activeProfile &&
                string.Join("\n", names) == string.Join("\n", this._profileNames))
            {
                return;
            }

            string selected = this.GetSelectedProfileName();
            this._profileNames = names;
            this._activeProfile = active;
            this._lastProfileRefresh = DateTime.Now;

            this.listViewProfiles.BeginUpdate();
            this.listViewProfiles.Items.Clear();
            foreach (DCProfile p in list)
            {
                if (p == null)
                {
                    continue;
                }

                ListViewItem item = this.AddOneProfile(p, p.profileName == active);
                if (p.profileName == selected)
                {
                    item.Selected = true;
                    item.Focused = true;
                }
            }
            this.listViewProfiles.EndUpdate();

            this.SetControlButton();
        }

        /// <summary>
        /// One row: name, SSID, type and security, the type's icon; the active profile in bold.
        /// </summary>
        private ListViewItem AddOneProfile(DCProfile profile, bool active)
        {
            string security = DCUIHelper.GetStringAthMethodName(profile.authentication);
            string encryption = DCUIHelper.GetEncryptionMethodName(profile.encryption);
            if (encryption != "")
            {
                security += " / " + encryption;
            }

            string[] items = {
                profile.profileName,
                profile.ssid,
                DCUIHelper.GetStringProfileType(profile),
                security
            };

            ListViewItem item = new ListViewItem(items);
            item.Name = profile.profileName;
            item.Tag = profile;
            item.ImageIndex = GetProfileImageIndex(profile);
            if (active)
            {
                item.Font = new Font(this.listViewProfiles.Font, FontStyle.Bold);
            }

            // The tooltip uses the current column captions, so it follows the localized header
            // text.
            string tooltiptext = "";
            for (int i = 0; i < items.Length; i++)
            {
                tooltiptext += this.listViewProfiles.Columns[i].Text + ":" + items[i] + "\n";
            }

            item.ToolTipText = tooltiptext;
            this.listViewProfiles.Items.Add(item);
            return item;
        }

        /// <summary>
        /// The same choice as DCUIHelper.GetStringProfileType: automatic, else manual, ad hoc for
        /// a manual ad hoc profile.
        /// </summary>
        private static int GetProfileImageIndex(DCProfile profile)
        {
            if (profile.autoConnect)
            {
                return IMG_AUTO;
            }

            if (profile.networkType == DCNetworkType.DC_AdHoc)
            {
                return IMG_ADHOC;
            }

            return IMG_MANUAL;
        }

        /// <summary>
        /// Returns the first selected item, or null when nothing is selected.
        /// </summary>
        private ListViewItem GetCurrentSelectedItem()
        {
            foreach (ListViewItem eachItem in this.listViewProfiles.SelectedItems)
            {
                return eachItem;
            }

            return null;
        }

        private DCProfile GetSelectedProfile()
        {
            ListViewItem item = this.GetCurrentSelectedItem();
            if (item == null)
            {
                return null;
            }

            return (DCProfile)item.Tag;
        }

        private string GetSelectedProfileName()
        {
            DCProfile p = this.GetSelectedProfile();
            return (p == null) ? null : p.profileName;
        }

        /// <summary>
        /// Position of a profile in priority order, -1 when it is not in the list.
        /// </summary>
        private int GetProfilePosition(string name)
        {
            return Array.IndexOf(this._profileNames, name);
        }

        /// <summary>
        /// Enables the actions for the selection: changes need the administrator; connect and
        /// disconnect also need the radio on and no command pending; up and down stop at the ends
        /// of the priority order.
        /// </summary>
        public void SetControlButton()
        {
            bool admin = LoginForm.admin;
            DCProfile sel = this.GetSelectedProfile();
            bool one = (sel != null && this.listViewProfiles.SelectedItems.Count == 1);
            bool idle = this.Api.CommandController.PendingCommand() == CommandDef.None;
            bool radioOn = this.Api.GetSWRadioState() != DCRadioState.DC_Radio_Off &&
                this.Api.GetHWRadioState() != DCRadioState.DC_Radio_Off;
            int pos = one ? this.GetProfilePosition(sel.profileName) : -1;

            this.toolStripBtnNew.Enabled = admin;
            this.importToolStripMenuItem.Enabled = admin;
            this.toolStripBtnRemove.Enabled = admin && one;
            this.toolStripBtnProperty.Enabled = admin && one;
            this.renameToolStripMenuItem.Enabled = admin && one;
            this.cloneToolStripMenuItem.Enabled = admin && one;
            this.exportToolStripMenuItem.Enabled = one;
            this.toolStripBtnConnect.Enabled = admin && one && idle && radioOn && sel.profileName != this._activeProfile;
            this.toolStripBtnDisconnect.Enabled = admin && idle && this._activeProfile != "";
            this.toolStripBtnUp.Enabled = admin && pos > 0;
            this.toolStripBtnDown.Enabled = admin && pos >= 0 && pos < this._profileNames.Length - 1;
        }

        private bool IsActionEnabled(int ind)
        {
            switch (ind)
            {
                case IND_NEW: return this.toolStripBtnNew.Enabled;
                case IND_REMOVE: return this.toolStripBtnRemove.Enabled;
                case IND_PROPERTY: return this.toolStripBtnProperty.Enabled;
                case IND_CONNECT: return this.toolStripBtnConnect.Enabled;
                case IND_DISCONNECT: return this.toolStripBtnDisconnect.Enabled;
                case IND_UP: return this.toolStripBtnUp.Enabled;
                case IND_DOWN: return this.toolStripBtnDown.Enabled;
                case IND_IMPORT: return this.importToolStripMenuItem.Enabled;
                case IND_EXPORT: return this.exportToolStripMenuItem.Enabled;
                case IND_RENAME: return this.renameToolStripMenuItem.Enabled;
                case IND_CLONE: return this.cloneToolStripMenuItem.Enabled;
                default: return false;
            }
        }

        /// <summary>
        /// Maps the action indexes to the toolbar captions, which the context menu shows and
        /// HandleAction matches. Any other index returns an empty string.
        /// </summary>
        private string GetStringActionMenuName(int ind)
        {
            switch (ind)
            {
                case IND_NEW: return this.toolStripBtnNew.Text;
                case IND_REMOVE: return this.toolStripBtnRemove.Text;
                case IND_PROPERTY: return this.toolStripBtnProperty.Text;
                case IND_CONNECT: return this.toolStripBtnConnect.Text;
                case IND_DISCONNECT: return this.toolStripBtnDisconnect.Text;
                case IND_UP: return this.toolStripBtnUp.Text;
                case IND_DOWN: return this.toolStripBtnDown.Text;
                case IND_IMPORT: return this.importToolStripMenuItem.Text;
                case IND_EXPORT: return this.exportToolStripMenuItem.Text;
                case IND_RENAME: return this.renameToolStripMenuItem.Text;
                case IND_CLONE: return this.cloneToolStripMenuItem.Text;
                default: return "";
            }
        }

        /// <summary>
        /// Actions are matched by displayed text, so the captions must all differ.
        /// </summary>
        private void HandleAction(string itemAct)
        {
            for (int i = 0; i < NUM_ACTIONS; i++)
            {
                if (!itemAct.Equals(this.GetStringActionMenuName(i)))
                {
                    continue;
                }

                switch (i)
                {
                    case IND_NEW: this.NewProfile(); break;
                    case IND_REMOVE: this.RemoveProfile(); break;
                    case IND_PROPERTY: this.ShowProfileProperty(); break;
                    case IND_CONNECT: this.toolStripBtnConnect_Click(null, EventArgs.Empty); break;
                    case IND_DISCONNECT: this.DisconnectProfile(); break;
                    case IND_UP: this.MoveProfile(-1); break;
                    case IND_DOWN: this.MoveProfile(1); break;
                    case IND_IMPORT: this.ImportProfile(); break;
                    case IND_EXPORT: this.ExportProfile(); break;
                    case IND_RENAME: this.RenameProfile(); break;
                    case IND_CLONE: this.CloneProfile(); break;
                }

                return;
            }
        }

        /// <summary>
        /// The wizard saves the profile itself; the list is rebuilt whatever it ends with.
        /// </summary>
        private void NewProfile()
        {
            DCProfile profile = new DCProfile();
            profile.profileName = this.GetFreeProfileName(DcMainRes._lstr2NewProfileName);
            profile.ssid = "";
            profile.autoConnect = true;
            profile.networkType = DCNetworkType.DC_Infrastructure;

            FrmNewProfile frm = new FrmNewProfile(profile, this._parent, false);
            frm.ShowDialog();
            frm.Dispose();
            this.RefreshProfileList(true);
        }

        private void RemoveProfile()
        {
            DCProfile profile = this.GetSelectedProfile();
            if (profile == null)
            {
                return;
            }

            this.Api.DeleteProfile(profile);
            this.RefreshProfileList(true);
        }

        private void ShowProfileProperty()
        {
            DCProfile profile = this.GetSelectedProfile();
            if (profile == null)
            {
                return;
            }

            this.Api.ShowProfileProperties(ref profile);
            this.RefreshProfileList(true);
        }

        /// <summary>
        /// Disconnects through the command controller; the auto-connect stays off until a
        /// profile is applied again.
        /// </summary>
        private void DisconnectProfile()
        {
            this.setManualDisconnectFlag(true);
            this.Api.CommandController.StartDisconnectCommand(new ComandCallback(this.CommandCallBack));
            this.SetControlButton();
        }

        /// <summary>
        /// Moves the selected profile one place up (-1) or down (+1) in priority order; the
        /// selection follows it.
        /// </summary>
        private void MoveProfile(int step)
        {
            string name = this.GetSelectedProfileName();
            int pos = this.GetProfilePosition(name);
            if (pos < 0 || pos + step < 0 || pos + step >= this._profileNames.Length)
            {
                return;
            }

            this.Api.SetProfilePosition(name, (uint)(pos + step));
            this.RefreshProfileList(true);
        }

        /// <summary>
        /// Imports a profile XML file; the profile keeps the name inside the file, and one with
        /// that name already saved is replaced only after the user agrees.
        /// </summary>
        private void ImportProfile()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = DcMainRes._strlImportProfileTitle;
            dlg.Filter = "XML (*.xml)|*.xml|*.*|*.*";
            dlg.InitialDirectory = RegLib.GetLastImExportDir();
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            this.ImportProfileFile(dlg.FileName);
        }

        private void ImportProfileFile(string fileName)
        {
            RegLib.SetLastImExportDir(DCUIHelper.DirFromFilePath(fileName));

            string xml = File.ReadAllText(fileName);
            string name = "";
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                if (doc.DocumentElement["name"] != null)
                {
                    name = doc.DocumentElement["name"].InnerText;
                }
            }
            catch (XmlException ex)
            {
                DCTrace.TRACE(TR_LVL.WRN, "Import of " + fileName + ":" + ex.Message);
            }

            if (name == "")
            {
                MessageBox.Show(DcError._strErrImportProfile, DcError._strWarnTitle);
                return;
            }

            if (!this.NameCheck(name, ""))
            {
                if (MessageBox.Show(DcMainRes._lstr1ImportFileExist, DcError._strWarnTitle,
                    MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
            }

            if (this.Api.ImportProfile(xml, name))
            {
                this._lastProfileChange = DateTime.Now;
            }

            this.RefreshProfileList(true);
        }

        private void ExportProfile()
        {
            DCProfile profile = this.GetSelectedProfile();
            if (profile == null)
            {
                return;
            }

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = DcMainRes._strlExportProfileTitle;
            dlg.Filter = "XML (*.xml)|*.xml";
            dlg.InitialDirectory = RegLib.GetLastImExportDir();
            dlg.FileName = profile.profileName + ".xml";
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            this.ExportProfileFile(profile, dlg.FileName);
        }

        private void ExportProfileFile(DCProfile profile, string fileName)
        {
            string xml = this.Api.ExportProile(profile);
            if (xml == "")
            {
                return;
            }

            this.Api.SaveExportFile(fileName, xml);
            RegLib.SetLastImExportDir(DCUIHelper.DirFromFilePath(fileName));
        }

        /// <summary>
        /// Renaming is done in place: the name cell turns editable, and AfterLabelEdit applies it.
        /// </summary>
        private void RenameProfile()
        {
            ListViewItem item = this.GetCurrentSelectedItem();
            if (item == null)
            {
                return;
            }

            this.listViewProfiles.LabelEdit = true;
            item.BeginEdit();
        }

        private void listViewProfiles_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            this.listViewProfiles.LabelEdit = false;
            ListViewItem item = this.listViewProfiles.Items[e.Item];
            // The list shows the result as the adapter has it, so the edit itself is dropped.
            e.CancelEdit = true;
            if (e.Label == null)
            {
                return;
            }

            // Applied after the edit has ended, as it rebuilds the list the edit belongs to.
            string oldName = ((DCProfile)item.Tag).profileName;
            string newName = e.Label.Trim();
            this.BeginInvoke(new MethodInvoker(delegate { this.RenameProfileTo(oldName, newName); }));
        }

        /// <summary>
        /// Gives a profile a new name, refused (with a message) when it has characters a profile
        /// name cannot hold or another profile has it already.
        /// </summary>
        private bool RenameProfileTo(string oldName, string newName)
        {
            if (newName == oldName)
            {
                return false;
            }

            if (!DCUIHelper.OkForName(newName, this.columnHeader1.Text))
            {
                return false;
            }

            if (!this.NameCheck(newName, oldName))
            {
                MessageBox.Show(string.Format(this._strNameUsed, newName), DcError._strWarnTitle);
                return false;
            }

            bool ret = this.Api.RenameProfile(oldName, newName);
            if (ret && this._lastActivateProfile == oldName)
            {
                this._lastActivateProfile = newName;
            }

            this.RefreshProfileList(true);
            return ret;
        }

        /// <summary>
        /// Copies the selected profile under the first free name of the form "name-0", "name-1",
        /// ... and selects the copy.
        /// </summary>
        private void CloneProfile()
        {
            DCProfile profile = this.GetSelectedProfile();
            if (profile == null)
            {
                return;
            }

            DCProfile copy = this.Api.CloneProfile(profile, this.GetFreeProfileName(profile.profileName + "-"));
            if (copy != null)
            {
                this.listViewProfiles.SelectedItems.Clear();
                this.RefreshProfileList(true);
                ListViewItem item = this.listViewProfiles.Items[copy.profileName];
                if (item != null)
                {
                    item.Selected = true;
                }
            }
        }

        /// <summary>
        /// baseName itself when no profile has it, else baseName followed by the first number
        /// that makes it free; a baseName that ends in '-' always gets a number.
        /// </summary>
        private string GetFreeProfileName(string baseName)
        {
            if (!baseName.EndsWith("-") && this.NameCheck(baseName, ""))
            {
                return baseName;
            }

            int i = 0;
            string name = baseName + i;
            while (!this.NameCheck(name, ""))
            {
                i++;
                name = baseName + i;
            }

            return name;
        }

        private void SetViewChecked()
        {
            this.largeIconToolStripMenuItem.Checked = (this.listViewProfiles.ExView == EXView.LargeIcon);
            this.detailsToolStripMenuItem.Checked = (this.listViewProfiles.ExView == EXView.Details);
            this.smallIconToolStripMenuItem.Checked = (this.listViewProfiles.ExView == EXView.SmallIcon);
            this.listToolStripMenuItem.Checked = (this.listViewProfiles.ExView == EXView.List);
            this.tileToolStripMenuItem.Checked = (this.listViewProfiles.ExView == EXView.Tile);
        }

        // the list view has a show menu that should exactly as the actions menu.
        private void SetViewMenuNames()
        {
            int subm = this.listViewProfiles.AddSubMenu(
                this.toolStripSplitBtnView.Text,
                false,
                new System.EventHandler(this.toolStripMenuItem_Click));

            this.listViewProfiles.AddItemToSubMenu(subm, EXView.LargeIcon, this.largeIconToolStripMenuItem.Text);
            this.listViewProfiles.AddItemToSubMenu(subm, EXView.Details, this.detailsToolStripMenuItem.Text);
            this.listViewProfiles.AddItemToSubMenu(subm, EXView.SmallIcon, this.smallIconToolStripMenuItem.Text);
            this.listViewProfiles.AddItemToSubMenu(subm, EXView.List, this.listToolStripMenuItem.Text);
            this.listViewProfiles.AddItemToSubMenu(subm, EXView.Tile, this.tileToolStripMenuItem.Text);
        }

        /// <summary>
        /// The same handler serves the toolbar items and the list view submenu, and the view is
        /// chosen by the sender's Text.
        /// </summary>
        private void toolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (sender != null)
            {
                ToolStripMenuItem tmItem = (ToolStripMenuItem)sender;
                this.listViewProfiles.SetListViewViewStyle(tmItem.Text);
                this.SetViewChecked();
            }
        }

        private void toolStripSplitBtnView_ButtonClick(object sender, EventArgs e)
        {
            this.toolStripSplitBtnView.ShowDropDown();
        }

        private void toolStripSplitBtnOrganize_ButtonClick(object sender, EventArgs e)
        {
            this.toolStripSplitBtnOrganize.ShowDropDown();
        }

        private void toolStripBtnNew_Click(object sender, EventArgs e)
        {
            this.NewProfile();
        }

        private void toolStripBtnRemove_Click(object sender, EventArgs e)
        {
            this.RemoveProfile();
        }

        private void toolStripBtnProperty_Click(object sender, EventArgs e)
        {
            this.ShowProfileProperty();
        }

        private void toolStripBtnConnect_Click(object sender, EventArgs e)
        {
            DCProfile profile = this.GetSelectedProfile();
            if (profile != null)
            {
                this.updateLastActivateProfile(profile.profileName, !profile.autoConnect);
                this.ActivateProfile(profile);
            }
        }

        private void toolStripBtnDisconnect_Click(object sender, EventArgs e)
        {
            this.DisconnectProfile();
        }

        private void toolStripBtnUp_Click(object sender, EventArgs e)
        {
            this.MoveProfile(-1);
        }

        private void toolStripBtnDown_Click(object sender, EventArgs e)
        {
            this.MoveProfile(1);
        }

        private void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ImportProfile();
        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ExportProfile();
        }

        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.RenameProfile();
        }

        private void cloneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.CloneProfile();
        }

        private void toolStripBtnHelp_Click(object sender, EventArgs e)
        {
            DCUIHelper.OnHelp(this, "Profile_management.html");
        }

        private void listViewProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetControlButton();
        }

        private void listViewProfiles_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && this.toolStripBtnProperty.Enabled)
            {
                this.ShowProfileProperty();
            }
        }

        /// <summary>
        /// Right button down builds the view submenu; the click that follows appends the actions.
        /// </summary>
        private void listViewProfiles_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.listViewProfiles.BuildViewManageMenu();
            }
        }

        private void listViewProfiles_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && this.listViewProfiles.ContextMenuStrip != null)
            {
                this.SetControlButton();
                for (int i = 0; i < NUM_ACTIONS; i++)
                {
                    ToolStripItem menuItem = this.listViewProfiles.ContextMenuStrip.Items.
                        Add(this.GetStringActionMenuName(i), null, new EventHandler(this.popup));
                    menuItem.Enabled = this.IsActionEnabled(i);
                }
            }
        }

        private void popup(object sender, EventArgs e)
        {
            ToolStripMenuItem menu = (ToolStripMenuItem)sender;
            this.HandleAction(menu.Text);
            this.Invalidate();
        }

        /// <summary>
        /// Switches to the AP view; the main window asks first.
        /// </summary>
        private void btnTask0_Click(object sender, EventArgs e)
        {
            this._parent.LoadAApcuControl(true);
        }

        /// <summary>
        /// Opens the network list, or brings forward the one already open.
        /// </summary>
        private void btnTask1_Click(object sender, EventArgs e)
        {
            if (this._networkList == null || this._networkList.IsDisposed)
            {
                this._networkList = new FrmWirelessNetwokList(this._parent);
                this._networkList.Show();
            }
            else
            {
                this._networkList.Activate();
            }
        }

        /// <summary>
        /// Administrator login: the dialog sets LoginForm.admin (Cancel logs out), and the radio
        /// button and the actions follow it.
        /// </summary>
        private void btnTask2_Click(object sender, EventArgs e)
        {
            LoginForm f = new LoginForm();
            f.ShowDialog();
            f.Dispose();
            this._connStatus.SetRadioButton();
            this.SetControlButton();
        }
    }
}
