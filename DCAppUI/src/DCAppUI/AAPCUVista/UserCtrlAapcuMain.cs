/*
 * A WinForms control that lists the devices reported by the parent's API object, with a task pane
 * on the left, a status panel and a toolbar. Data reaches the list by two paths: APIEventHandler
 * for device events, and timer1_Tick every five seconds once StartTimer has run. Both call the
 * status panel's UpdateData and then RefreshDeviceList, which rebuilds the list only when
 * HasDeviceListChanged finds a difference. View choices from the toolbar drop-down and from the
 * list view's own submenu both reach toolStripMenuItem_Click and are matched by caption text. Load
 * has to run before any tick or event, because it creates _ApStatus, which both paths use.
 */
namespace DCAppUI.AAPCUVista
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using Pritebex.ObviZo;
    using GarlaDor;

    /// <summary>
    /// Hosted by a formMain, which supplies the API object, station-mode switching and the form
    /// lifetime that this control ends when the adapter is removed.
    /// </summary>
    public class UserCtrlAapcuMain : UserControl
    {
        /// <summary>
        /// Indices for the two list actions: GetStringActionMenuName turns them into toolbar
        /// captions, and HandleAction compares incoming menu text against those captions.
        /// </summary>
        private const int IND_REMOVE = 0;
        private const int IND_PROPERTY = 1;
        private const int NUM_ACTIONS = 2;

        private IContainer components;
        private SplitContainer splitContainer1;
        private Panel panel3;
        private MyFlatButton btnTask0;
        private Label labelTasks;
        private MyFlatButton btnTask6;
        private MyFlatButton btnTask4;
        private Label labelAlsoSee;
        private MyFlatButton btnTask2;
        private Panel panel2;
        private Panel panel1;
        private DCListView listViewDevices;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripBtnRemove;
        private ToolStripButton toolStripBtnProperty;
        private ToolStripSplitButton toolStripSplitBtnView;
        private ToolStripMenuItem largeIconToolStripMenuItem;
        private ToolStripMenuItem detailsToolStripMenuItem;
        private ToolStripMenuItem smallIconToolStripMenuItem;
        private ToolStripMenuItem listToolStripMenuItem;
        private ToolStripMenuItem tileToolStripMenuItem;
        private ColumnHeader columnHeader2;
        private ImageList imageListSmall;
        private ImageList imageListLarge;
        private ToolStripButton toolStripBtnHelp;
        private Timer timer1;
        private ColumnHeader columnHeader1;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel4;
        private MyFlatButton btnTask1;
        /// <summary>
        /// The hosting form; it is read on every Api access and is closed and disposed when an
        /// AdapterRemoved event arrives.
        /// </summary>
        private formMain _parent;
        /// <summary>
        /// Null until Load runs; every status update goes through it.
        /// </summary>
        private UserCntlApStatus _ApStatus;
        /// <summary>
        /// Fixed at construction; Load and RefreshbtnStatus use it to decide whether btnTask0 may
        /// be enabled.
        /// </summary>
        private bool _supportStationMode;
        /// <summary>
        /// Only devices read while this equals DC_Radio_On are added to the list.
        /// </summary>
        private DCRadioState _radioState;

        /// <summary>
        /// InitializeComponent must run first, because it creates listViewDevices and the
        /// components container that Init receives.
        /// </summary>
        public UserCtrlAapcuMain(formMain parent, bool suportStationMode)
        {
            this.InitializeComponent();
            this._parent = parent;
            this._supportStationMode = suportStationMode;
            this.listViewDevices.Init(this.components);
        }

        /// <summary>
        /// The image lists and timer1 are created with this.components, so disposing the container
        /// also releases them and stops the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: texts, sizes and positions come from the resource file through
        /// ApplyResources, so the captions that the view and action menus are matched by are
        /// resource strings. Panel1 of splitContainer1 keeps its size on resize. The list view
        /// starts in LargeIcon here, but Load switches it to Details. timer1 gets no Interval here;
        /// StartTimer sets it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserCtrlAapcuMain));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnTask1 = new MyFlatButton();
            this.btnTask0 = new MyFlatButton();
            this.labelTasks = new System.Windows.Forms.Label();
            this.btnTask4 = new MyFlatButton();
            this.btnTask2 = new MyFlatButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnTask6 = new MyFlatButton();
            this.labelAlsoSee = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.listViewDevices = new GarlaDor.DCListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripBtnRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnProperty = new System.Windows.Forms.ToolStripButton();
            this.toolStripSplitBtnView = new System.Windows.Forms.ToolStripSplitButton();
            this.largeIconToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.smallIconToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripBtnHelp = new System.Windows.Forms.ToolStripButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.imageListSmall = new System.Windows.Forms.ImageList(this.components);
            this.imageListLarge = new System.Windows.Forms.ImageList(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackgroundImage = global::DCAppUI.Properties.Resources.vertical_background1;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.btnTask1);
            this.panel3.Controls.Add(this.btnTask0);
            this.panel3.Controls.Add(this.labelTasks);
            this.panel3.Controls.Add(this.btnTask4);
            this.panel3.Controls.Add(this.btnTask2);
            this.panel3.Name = "panel3";
            // 
            // btnTask1
            // 
            resources.ApplyResources(this.btnTask1, "btnTask1");
            this.btnTask1.BackColor = System.Drawing.Color.Transparent;
            this.btnTask1.FlatAppearance.BorderSize = 0;
            this.btnTask1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnTask1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnTask1.ForeColor = System.Drawing.Color.White;
            this.btnTask1.Image = global::DCAppUI.Properties.Resources.manage_btn_48x48;
            this.btnTask1.Name = "btnTask1";
            this.btnTask1.UseVisualStyleBackColor = false;
            this.btnTask1.Click += new System.EventHandler(this.btnTask1_Click);
            // 
            // btnTask0
            // 
            resources.ApplyResources(this.btnTask0, "btnTask0");
            this.btnTask0.BackColor = System.Drawing.Color.Transparent;
            this.btnTask0.FlatAppearance.BorderSize = 0;
            this.btnTask0.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnTask0.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnTask0.ForeColor = System.Drawing.Color.White;
            this.btnTask0.Image = global::DCAppUI.Properties.Resources.switch_to_station_48x48;
            this.btnTask0.Name = "btnTask0";
            this.btnTask0.UseVisualStyleBackColor = false;
            this.btnTask0.Click += new System.EventHandler(this.btnTask0_Click);
            // 
            // labelTasks
            // 
            resources.ApplyResources(this.labelTasks, "labelTasks");
            this.labelTasks.BackColor = System.Drawing.Color.Transparent;
            this.labelTasks.ForeColor = System.Drawing.SystemColors.Window;
            this.labelTasks.Name = "labelTasks";
            // 
            // btnTask4
            // 
            resources.ApplyResources(this.btnTask4, "btnTask4");
            this.btnTask4.BackColor = System.Drawing.Color.Transparent;
            this.btnTask4.FlatAppearance.BorderSize = 0;
            this.btnTask4.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnTask4.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnTask4.ForeColor = System.Drawing.SystemColors.Window;
            this.btnTask4.Image = global::DCAppUI.Properties.Resources.diagnose_btn_48x48;
            this.btnTask4.Name = "btnTask4";
            this.btnTask4.UseVisualStyleBackColor = false;
            // 
            // btnTask2
            // 
            resources.ApplyResources(this.btnTask2, "btnTask2");
            this.btnTask2.BackColor = System.Drawing.Color.Transparent;
            this.btnTask2.FlatAppearance.BorderSize = 0;
            this.btnTask2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnTask2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnTask2.ForeColor = System.Drawing.SystemColors.Window;
            this.btnTask2.Image = global::DCAppUI.Properties.Resources.connection_sharing_48x48;
            this.btnTask2.Name = "btnTask2";
            this.btnTask2.UseVisualStyleBackColor = false;
            this.btnTask2.Click += new System.EventHandler(this.btnTask2_Click);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Transparent;
            this.panel4.Controls.Add(this.btnTask6);
            this.panel4.Controls.Add(this.labelAlsoSee);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // btnTask6
            // 
            resources.ApplyResources(this.btnTask6, "btnTask6");
            this.btnTask6.BackColor = System.Drawing.Color.Transparent;
            this.btnTask6.FlatAppearance.BorderSize = 0;
            this.btnTask6.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnTask6.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnTask6.ForeColor = System.Drawing.SystemColors.Window;
            this.btnTask6.Image = global::DCAppUI.Properties.Resources.network_btn_48x48;
            this.btnTask6.Name = "btnTask6";
            this.btnTask6.UseVisualStyleBackColor = false;
            // 
            // labelAlsoSee
            // 
            resources.ApplyResources(this.labelAlsoSee, "labelAlsoSee");
            this.labelAlsoSee.BackColor = System.Drawing.Color.Transparent;
            this.labelAlsoSee.ForeColor = System.Drawing.SystemColors.Window;
            this.labelAlsoSee.Name = "labelAlsoSee";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.listViewDevices);
            this.panel1.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // listViewDevices
            // 
            this.listViewDevices.AllowColumnReorder = true;
            this.listViewDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            resources.ApplyResources(this.listViewDevices, "listViewDevices");
            this.listViewDevices.ExView = GarlaDor.EXView.LargeIcon;
            this.listViewDevices.Name = "listViewDevices";
            this.listViewDevices.UseCompatibleStateImageBehavior = false;
            this.listViewDevices.View = System.Windows.Forms.View.Details;
            this.listViewDevices.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewDevices_MouseDoubleClick);
            this.listViewDevices.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewDevices_MouseClick);
            this.listViewDevices.SelectedIndexChanged += new System.EventHandler(this.listViewDevices_SelectedIndexChanged);
            this.listViewDevices.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listViewDevices_MouseDown);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStrip1.BackgroundImage = global::DCAppUI.Properties.Resources.BitmToolBarBack;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripBtnRemove,
            this.toolStripBtnProperty,
            this.toolStripSplitBtnView,
            this.toolStripBtnHelp});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripBtnRemove
            // 
            this.toolStripBtnRemove.ForeColor = System.Drawing.SystemColors.Window;
            this.toolStripBtnRemove.Image = global::DCAppUI.Properties.Resources.delete_32x32;
            resources.ApplyResources(this.toolStripBtnRemove, "toolStripBtnRemove");
            this.toolStripBtnRemove.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.toolStripBtnRemove.Name = "toolStripBtnRemove";
            this.toolStripBtnRemove.Click += new System.EventHandler(this.toolStripBtnRemove_Click);
            // 
            // toolStripBtnProperty
            // 
            this.toolStripBtnProperty.ForeColor = System.Drawing.SystemColors.Window;
            this.toolStripBtnProperty.Image = global::DCAppUI.Properties.Resources.activate_32x32;
            resources.ApplyResources(this.toolStripBtnProperty, "toolStripBtnProperty");
            this.toolStripBtnProperty.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.toolStripBtnProperty.Name = "toolStripBtnProperty";
            this.toolStripBtnProperty.Click += new System.EventHandler(this.toolStripBtnProperty_Click);
            // 
            // toolStripSplitBtnView
            // 
            this.toolStripSplitBtnView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.largeIconToolStripMenuItem,
            this.detailsToolStripMenuItem,
            this.smallIconToolStripMenuItem,
            this.listToolStripMenuItem,
            this.tileToolStripMenuItem});
            this.toolStripSplitBtnView.ForeColor = System.Drawing.SystemColors.Window;
            this.toolStripSplitBtnView.Image = global::DCAppUI.Properties.Resources.microscope_32x32;
            resources.ApplyResources(this.toolStripSplitBtnView, "toolStripSplitBtnView");
            this.toolStripSplitBtnView.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.toolStripSplitBtnView.Name = "toolStripSplitBtnView";
            this.toolStripSplitBtnView.ButtonClick += new System.EventHandler(this.toolStripSplitBtnView_ButtonClick);
            // 
            // largeIconToolStripMenuItem
            // 
            this.largeIconToolStripMenuItem.Image = global::DCAppUI.Properties.Resources.make_icons_larger_24x24;
            this.largeIconToolStripMenuItem.Name = "largeIconToolStripMenuItem";
            resources.ApplyResources(this.largeIconToolStripMenuItem, "largeIconToolStripMenuItem");
            this.largeIconToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // detailsToolStripMenuItem
            // 
            this.detailsToolStripMenuItem.Image = global::DCAppUI.Properties.Resources.list_24x24;
            this.detailsToolStripMenuItem.Name = "detailsToolStripMenuItem";
            resources.ApplyResources(this.detailsToolStripMenuItem, "detailsToolStripMenuItem");
            this.detailsToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // smallIconToolStripMenuItem
            // 
            this.smallIconToolStripMenuItem.Image = global::DCAppUI.Properties.Resources.make_icons_smaller_24x24;
            this.smallIconToolStripMenuItem.Name = "smallIconToolStripMenuItem";
            resources.ApplyResources(this.smallIconToolStripMenuItem, "smallIconToolStripMenuItem");
            this.smallIconToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // listToolStripMenuItem
            // 
            this.listToolStripMenuItem.Image = global::DCAppUI.Properties.Resources.list_24x24;
            this.listToolStripMenuItem.Name = "listToolStripMenuItem";
            resources.ApplyResources(this.listToolStripMenuItem, "listToolStripMenuItem");
            this.listToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // tileToolStripMenuItem
            // 
            this.tileToolStripMenuItem.Name = "tileToolStripMenuItem";
            resources.ApplyResources(this.tileToolStripMenuItem, "tileToolStripMenuItem");
            this.tileToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // toolStripBtnHelp
            // 
            this.toolStripBtnHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripBtnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnHelp.ForeColor = System.Drawing.SystemColors.Window;
            this.toolStripBtnHelp.Image = global::DCAppUI.Properties.Resources.help_32x32;
            resources.ApplyResources(this.toolStripBtnHelp, "toolStripBtnHelp");
            this.toolStripBtnHelp.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.toolStripBtnHelp.Name = "toolStripBtnHelp";
            this.toolStripBtnHelp.Click += new System.EventHandler(this.toolStripBtnHelp_Click);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // imageListSmall
            // 
            this.imageListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSmall.ImageStream")));
            this.imageListSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSmall.Images.SetKeyName(0, "unknown.gif");
            this.imageListSmall.Images.SetKeyName(1, "unknown.gif");
            this.imageListSmall.Images.SetKeyName(2, "unknown.gif");
            this.imageListSmall.Images.SetKeyName(3, "unknown.gif");
            this.imageListSmall.Images.SetKeyName(4, "unknown.gif");
            this.imageListSmall.Images.SetKeyName(5, "unknown.gif");
            this.imageListSmall.Images.SetKeyName(6, "unknown.gif");
            // 
            // imageListLarge
            // 
            this.imageListLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLarge.ImageStream")));
            this.imageListLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLarge.Images.SetKeyName(0, "unknown.gif");
            this.imageListLarge.Images.SetKeyName(1, "unknown.gif");
            this.imageListLarge.Images.SetKeyName(2, "unknown.gif");
            this.imageListLarge.Images.SetKeyName(3, "unknown.gif");
            this.imageListLarge.Images.SetKeyName(4, "unknown.gif");
            this.imageListLarge.Images.SetKeyName(5, "unknown.gif");
            this.imageListLarge.Images.SetKeyName(6, "unknown.gif");
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // UserCtrlAapcuMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "UserCtrlAapcuMain";
            this.Load += new System.EventHandler(this.UserCntlAapcuMain_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Reads the parent's property on each access, so a replaced API object on the parent is
        /// picked up at once.
        /// </summary>
        public DCApiHelper Api
        {
            get
            {
                return this._parent.Api;
            }
        }

        /// <summary>
        /// Returns false when the adapter lacks soft AP support or the configuration dialog is
        /// cancelled. With no host profile, an OK from the dialog returns true without calling
        /// StartSoftAp here; otherwise the result of StartSoftAp is returned.
        /// </summary>
        public bool TrySwitchToApMode()
        {
            // Checked first, so an adapter without soft AP support never opens the configuration
            // dialog.
            if (!this.Api.softAPSupport)
            {
                MessageBox.Show(DcError._strWarnAdapterNotsupportAp, DcError._strInfoTitle);
                return false;
            }

            // With no host profile, a dialog is shown instead of starting directly.
            if (this.Api.GetFirstHostProfile() == null)
            {
                // The dialog is disposed right after ShowDialog, since a modal form is not
                // disposed on close.
                FrmAPConfiguration _configUI = new FrmAPConfiguration(this, true);
                DialogResult result = _configUI.ShowDialog();
                _configUI.Dispose();
                if (result != DialogResult.OK)
                    return false;
                return true;
            }

            // Reached only when soft AP is supported and a host profile exists.
            return this.Api.StartSoftAp();
        }

        /// <summary>
        /// Clears all five view items and then checks the one that matches ExView; a value outside
        /// the five leaves none checked.
        /// </summary>
        private void SetViewChecked()
        {
            this.largeIconToolStripMenuItem.Checked = false;
            this.smallIconToolStripMenuItem.Checked = false;
            this.detailsToolStripMenuItem.Checked = false;
            this.listToolStripMenuItem.Checked = false;
            this.tileToolStripMenuItem.Checked = false;

            if (this.listViewDevices.ExView == EXView.LargeIcon)
            {
                this.largeIconToolStripMenuItem.Checked = true;
            }
            else if (this.listViewDevices.ExView == EXView.Details)
            {
                this.detailsToolStripMenuItem.Checked = true;
            }
            else if (this.listViewDevices.ExView == EXView.SmallIcon)
            {
                this.smallIconToolStripMenuItem.Checked = true;
            }
            else if (this.listViewDevices.ExView == EXView.List)
            {
                this.listToolStripMenuItem.Checked = true;
            }
            else if (this.listViewDevices.ExView == EXView.Tile)
            {
                this.tileToolStripMenuItem.Checked = true;
            }
        }

        /// <summary>
        /// Returns the first selected item, or null when nothing is selected.
        /// </summary>
        private ListViewItem GetCurrentSelectedItem()
        {
            // The loop body returns on the first pass, so only the first selected item is ever
            // returned.
            foreach (ListViewItem eachItem in this.listViewDevices.SelectedItems)
            {
                return eachItem;
            }

            return null;
        }

        /// <summary>
        /// Remove is enabled for any selection. Property is enabled only for exactly one selected
        /// item, because ShowNetworkProperty shows only the first selected item.
        /// </summary>
        private void SetControlsButton()
        {
            ListViewItem listItem = this.GetCurrentSelectedItem();
            // Nothing selected disables both toolbar buttons.
            if (listItem == null || (this.listViewDevices.SelectedItems.Count == 0))
            {
                this.toolStripBtnProperty.Enabled = false;
                this.toolStripBtnRemove.Enabled = false;
                return;
            }

            // Example: with two rows selected, Property is disabled and Remove stays enabled.
            if (this.listViewDevices.SelectedItems.Count != 1)
            {
                this.toolStripBtnProperty.Enabled = false;
            }
            else
            {
                this.toolStripBtnProperty.Enabled = true;
            }

            // right now, only support one at a time. 
            this.toolStripBtnRemove.Enabled = true; // device is removeable.
        }

        // the list view has a show menu that should exactly as the actions menu.
        private void SetViewMenuNames()
        {
            // The value AddSubMenu returns names the submenu for the five AddItemToSubMenu calls
            // below, each of which pairs a view with the toolbar item's caption.
            int subm = this.listViewDevices.AddSubMenu(
                this.toolStripSplitBtnView.Text, 
                false,
                new System.EventHandler(this.toolStripMenuItem_Click));

            this.listViewDevices.AddItemToSubMenu(subm, EXView.LargeIcon, this.largeIconToolStripMenuItem.Text);
            this.listViewDevices.AddItemToSubMenu(subm, EXView.Details, this.detailsToolStripMenuItem.Text);
            this.listViewDevices.AddItemToSubMenu(subm, EXView.SmallIcon, this.smallIconToolStripMenuItem.Text);
            this.listViewDevices.AddItemToSubMenu(subm, EXView.List, this.listToolStripMenuItem.Text);
            this.listViewDevices.AddItemToSubMenu(subm, EXView.Tile, this.tileToolStripMenuItem.Text);
        }

        /// <summary>
        /// Maps IND_REMOVE and IND_PROPERTY to the toolbar captions. Any other index returns an
        /// empty string.
        /// </summary>
        private string GetStringActionMenuName(int ind)
        {
            // Example: index 1 returns the Property button's text; index 2 falls to the default.
            switch (ind)
            {
                case IND_REMOVE: return this.toolStripBtnRemove.Text;
                case IND_PROPERTY: return this.toolStripBtnProperty.Text;
                default: return "";
            }
        }

        /// <summary>
        /// Runs once when the control first loads: it sets up the task pane, picks the initial view
        /// and creates the status panel.
        /// </summary>
        private void UserCntlAapcuMain_Load(object sender, EventArgs e)
        {
            this.btnTask0.BackColor = Color.Transparent;
            this.btnTask2.BackColor = Color.Transparent;
            this.btnTask4.BackColor = Color.Transparent;
            this.btnTask6.BackColor = Color.Transparent;
            this.labelTasks.BackColor = Color.Transparent;
            this.labelAlsoSee.BackColor = Color.Transparent;
            this.labelAlsoSee.BackColor = Color.Transparent;
            // Station mode switching is turned off here, and RefreshbtnStatus turns btnTask0 back
            // on only when station mode is supported.
            if (!this._supportStationMode)
            {
                // RefreshbtnStatus can change this later, but it also enables btnTask0 only when
                // station mode is supported.
                this.btnTask0.Enabled = false;
            }

            this.listViewDevices.LargeImageList = this.imageListLarge;
            this.listViewDevices.SmallImageList = this.imageListSmall;
            // The list view's context submenu is built from the toolbar item texts, and
            // toolStripMenuItem_Click picks the view by that text, so both menus must keep the
            // same captions.
            this.SetViewMenuNames();
            // Overrides the designer's LargeIcon; SetViewChecked must follow so the menu check
            // matches the view now in use.
            this.listViewDevices.ExView = EXView.Details;
            this.SetViewChecked();

            // Turns the white pixels of each task image transparent so the pane background shows
            // through; the cast assumes each Image is a Bitmap.
            Bitmap bmp = (Bitmap)this.btnTask0.Image;
            if (bmp != null)
            {
                bmp.MakeTransparent(Color.White);
            }

            bmp = (Bitmap)this.btnTask2.Image;
            if (bmp != null)
            {
                bmp.MakeTransparent(Color.White);
            }

            bmp = (Bitmap)this.btnTask4.Image;
            if (bmp != null)
            {
                bmp.MakeTransparent(Color.White);
            }

            bmp = (Bitmap)this.btnTask6.Image;
            if (bmp != null)
            {
                bmp.MakeTransparent(Color.White);
            }

            // The status control is created on Load, not in the constructor, so APIEventHandler
            // and timer1_Tick need Load to have run before they use _ApStatus.
            this._ApStatus = new UserCntlApStatus(this);
            // Fills panel2 after its existing controls are cleared, so only one status panel is
            // ever shown.
            this._ApStatus.Dock = DockStyle.Fill;
            this.panel2.Controls.Clear();
            this.panel2.Controls.Add(this._ApStatus);
        }

        public void StopTimer()
        {
            // Stops ticks, so the status panel and list are no longer refreshed until StartTimer
            // is called again.
            this.timer1.Stop();
        }

        /// <summary>
        /// The interval is set after Start; a WinForms Timer applies a new Interval to a running
        /// timer, so ticks come every 5 * 1000 = 5000 ms.
        /// </summary>
        public void StartTimer()
        {
            this.timer1.Enabled = true;
            this.timer1.Start();
            this.timer1.Interval = 5 * 1000;
        }

        /// <summary>
        /// The list is refreshed before the task buttons; the two steps do not depend on each
        /// other's result.
        /// </summary>
        public void UpdatePage()
        {
            this.RefreshDeviceList();
            this.RefreshbtnStatus();
        }
        /// <summary>
        /// Reports a change only when counts differ or some incoming MAC address is missing from
        /// the list; with equal counts and matching addresses the list is kept, so AID changes
        /// alone never redraw it. Each item's Tag must hold a DCDevice, or the cast throws.
        /// </summary>
        private bool HasDeviceListChanged(DCDevice[] devList)
        {
            // A null array counts as empty: a change only when rows are still shown.
            if (devList == null)
            {
                if (this.listViewDevices.Items.Count > 0)
                {
                    return true;
                }

                return false;
            }

            // A different count is reported at once, without comparing addresses.
            if (devList.Length != this.listViewDevices.Items.Count)
            {
                return true;
            }

            // Every incoming MAC address is searched for in every row. Example: rows A,B and
            // incoming B,C give equal counts, B is found, C is not, so the result is true.
            // Incoming A,A against rows A,B also has equal counts and each A is found, so the
            // result is false.
            foreach (DCDevice dd in devList)
            {
                bool found = false;
                foreach (ListViewItem lvi in this.listViewDevices.Items)
                {
                    if (dd.macAddress.Equals(((DCDevice)(lvi.Tag)).macAddress))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    return true;
                }
            }

            return false;
        }

        private void RefreshDeviceList()
        {
            // Read on every refresh, so each tick or device event queries the API once.
            DCDevice[] list = this.Api.GetDeviceList();
            // An unchanged list returns early, which also skips SetControlsButton, so the toolbar
            // state is left as the last rebuild set it.
            if (!this.HasDeviceListChanged(list))
            {
                return;
            }

            // Clearing drops the selection, so SetControlsButton below runs again to disable
            // Remove and Property when nothing is selected.
            this.listViewDevices.Items.Clear();

            // While _radioState is not On, the list is cleared and left empty. Nothing shown here
            // assigns _radioState, so it stays at the enum's default value.
            if (list != null && this._radioState == DCRadioState.DC_Radio_On)
            {
                for (int x = 0; x < list.Length; x++)
                {
                    this.AddOneDevice(list[x]);
                }
            }

            this.SetControlsButton();
        }

        /// <summary>
        /// Example: hardware on and software off disables both tasks; both on enables btnTask2 and
        /// gives btnTask0 the value of _supportStationMode.
        /// </summary>
        private void RefreshbtnStatus()
        {
            if (this.Api.GetHWRadioState() == DCRadioState.DC_Radio_Off ||
                this.Api.GetSWRadioState() == DCRadioState.DC_Radio_Off)
            {
                this.btnTask2.Enabled = false;
                this.btnTask0.Enabled = false;
            }
            else
            {
                this.btnTask2.Enabled = true;
                this.btnTask0.Enabled = this._supportStationMode;
            }
        }

        /// <summary>
        /// Adds one row, with the AID in the first column and the formatted MAC address in the
        /// second. A null device is skipped. The device itself goes in Tag, where
        /// HasDeviceListChanged and ShowNetworkProperty read it back.
        /// </summary>
        private void AddOneDevice(DCDevice device)
        {
            if (device == null)
            {
                return;
            }

            string[] items = {
						     device.AID.ToString(),
						     DCUIHelper.GetStringMacAddress(device.macAddress)
					     };

            ListViewItem item = new ListViewItem(items);
            item.Tag = device;
            // Every row shows image 0 of the current image list.
            item.ImageIndex = 0;

            // The tooltip uses the current column captions, so it follows the localized header
            // text.
            string tooltiptext = this.listViewDevices.Columns[0].Text + ":" + items[0] + "\n";
            tooltiptext += this.listViewDevices.Columns[1].Text + ":" + items[1] + "\n";

            item.ToolTipText = tooltiptext;
            this.listViewDevices.Items.Add(item);
        }

        private void btnTask0_Click(object sender, EventArgs e)
        {
            // The parent performs the switch to station mode.
            this._parent.LoadAcuControl(true);
        }
        /// <summary>
        /// Dispatches driver events by group. Connection and radio changes go to the status panel,
        /// device changes refresh the list, and removing the adapter closes and disposes the parent
        /// form.
        /// </summary>
        public void APIEventHandler(object sender, DCEventArgs e)
        {
            // Called with the driver's event arguments; the type goes to the trace and selects the
            // branch below.
            DCEventType dt = e.type;

            DCTrace.TRACE(TR_LVL.DBG2, "Api Get an event:(" + dt + "):" + e.description);

            // The group, not the single type, selects the branch; groups other than the five
            // tested here are ignored.
            EventGroup eg = ApiEventHandle.GetEvenGroup(e);
            if (eg == EventGroup.Connection)
            {
                StateEvent evt = ApiEventHandle.ConnectionStateFromEvent(e);
                // The connection event is converted into a StateEvent before it is handed to the
                // status panel.
                this._ApStatus.PostConnetionStatusChangeEvent(evt);
            }
            else if (eg == EventGroup.Adapter)
            {
                if (dt == DCEventType.AdapterRemoved)
                {
                    DCTrace.TRACE(TR_LVL.WRN, "Addapter removed");
                    MessageBox.Show(DcError._strWarnAdapterRemove, DcError._strWarnTitle);
                    // After Close and Dispose of the parent, this control is disposed as well, so
                    // nothing after this point may touch its members.
                    this._parent.Close();
                    this._parent.Dispose();
                }
            }
            else if (eg == EventGroup.Profile)
            {
                DCTrace.TRACE(TR_LVL.DBG2, "Profile changed");
            }
            else if (eg == EventGroup.Radio)
            {
                // Radio events carry no state of their own here; both radio states are queried
                // again.
                StateEvent evt = new StateEvent();
                DCRadioState hardwaresState = this.Api.QueryHWRadioState();
                DCRadioState softwareState = this.Api.QuerySWRadioState();
                // Off when either radio reports Off, the same rule RefreshbtnStatus uses to
                // disable the tasks.
                if (softwareState == DCRadioState.DC_Radio_Off || hardwaresState == DCRadioState.DC_Radio_Off)
                {
                    evt._state = ConnectionState.RadioOff;
                    evt._msg = DcMainRes._strRadioOffReport;
                }
                else
                {
                    evt._state = ConnectionState.RadioOn;
                    evt._msg = DcMainRes._strRadioOnReport;
                }

                this._ApStatus.PostConnetionStatusChangeEvent(evt);
            }
            else if (eg == EventGroup.Device)
            {
                // The status panel is updated before the list, the same order timer1_Tick uses.
                this._ApStatus.UpdateData();
                this.RefreshDeviceList();
            }
        }
        private void btnTask2_Click(object sender, EventArgs e)
        {
            // The "open" verb is passed to StartElevatedICS.
            this.Api.StartElevatedICS("open");
        }

        private void btnTask3_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Calls RemoveDevice, the same path the context menu's Remove caption reaches through
        /// HandleAction.
        /// </summary>
        private void toolStripBtnRemove_Click(object sender, EventArgs e)
        {
            this.RemoveDevice();
        }

        private void toolStripBtnProperty_Click(object sender, EventArgs e)
        {
            this.ShowNetworkProperty();
        }

        /// <summary>
        /// Opens the view drop-down and recolors the button; nothing in this handler sets the
        /// colors back.
        /// </summary>
        private void toolStripSplitBtnView_ButtonClick(object sender, EventArgs e)
        {
            this.toolStripSplitBtnView.ShowDropDown();
            this.toolStripSplitBtnView.ForeColor = Color.Black;
            this.toolStripSplitBtnView.BackColor = Color.Yellow; 
        }

        private void listViewDevices_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ListViewItem listItem = this.GetCurrentSelectedItem();
                ContextMenuStrip m = this.listViewDevices.ContextMenuStrip;
            }
        }

        private void listViewDevices_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds the list view's menu on each right-button press.
        /// </summary>
        private void listViewDevices_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.listViewDevices.BuildViewManageMenu();
            }
        }

        /// <summary>
        /// Casts the sender, so any sender that is not a ToolStripMenuItem throws; the repaint
        /// follows the action.
        /// </summary>
        private void popup(object sender, EventArgs e)
        {
            ToolStripMenuItem menu = (ToolStripMenuItem)sender;
            string itemText = menu.Text;
            this.HandleAction(itemText);
            this.Invalidate();
        }

        private void RemoveDevice()
        {
        }

        /// <summary>
        /// Shows the first selected item in a modal dialog; the using block disposes the dialog
        /// when it closes.
        /// </summary>
        private void ShowNetworkProperty()
        {
            ListViewItem listItem = this.GetCurrentSelectedItem();
            if (listItem == null)
            {
                return;
            }

            // The image is picked by the item's ImageIndex, which AddOneDevice always sets to 0.
            using (FrmDeviseProperty f = new FrmDeviseProperty(this.imageListLarge.Images[listItem.ImageIndex], ((DCDevice)listItem.Tag)))
                f.ShowDialog();
        }

        /// <summary>
        /// Actions are matched by displayed text, so two identical captions would always run Remove
        /// first.
        /// </summary>
        private void HandleAction(string itemAct)
        {
            // Text that matches neither caption does nothing.
            if (itemAct.Equals(this.GetStringActionMenuName(IND_REMOVE)))
            {
                this.RemoveDevice();
            }
            else if (itemAct.Equals(this.GetStringActionMenuName(IND_PROPERTY)))
            {
                this.ShowNetworkProperty();
            }
        }

        /// <summary>
        /// Keeps Remove and Property in step with the selection after each change.
        /// </summary>
        private void listViewDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetControlsButton();
        }

        /// <summary>
        /// The same handler serves the toolbar items and the list view submenu, and the view is
        /// chosen by the sender's Text.
        /// </summary>
        private void toolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A null sender is ignored; any other sender must be a ToolStripMenuItem, or the cast
            // throws.
            if (sender != null)
            {
                ToolStripMenuItem tmItem = (ToolStripMenuItem)sender;
                this.listViewDevices.SetListViewViewStyle(tmItem.Text);
                // Runs after the view has been set, so the check mark follows the view actually in
                // use.
                this.SetViewChecked();
            }
        }

        private void toolStripBtnHelp_Click(object sender, EventArgs e)
        {
            // Opens the help topic for this page, with this control passed as the owner.
            DCUIHelper.OnHelp(this, "AP_switch.html");
        }

        /// <summary>
        /// Needs Load to have created _ApStatus, or the first tick throws.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            this._ApStatus.UpdateData();
            this.RefreshDeviceList();
        }

        private void btnTask1_Click(object sender, EventArgs e)
        {
            // The manager executable name comes from CustomizeLib, with ".exe" appended. The
            // process is started without arguments and is not waited on.
            using (Process p = new Process())
            {
                p.EnableRaisingEvents = false;
                p.StartInfo.FileName = CustomizeLib.CustAWiCMgrName("AWiCMgr") + ".exe";
                p.StartInfo.Arguments = "";
                p.Start();
            }
        }
    }
}
