namespace DCAppUI.ACUVista
{
    partial class UserCntlAcuMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserCntlAcuMain));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnTask1 = new DCAppUI.MyFlatButton();
            this.btnTask0 = new DCAppUI.MyFlatButton();
            this.labelTasks = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnTask2 = new DCAppUI.MyFlatButton();
            this.labelAlsoSee = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.listViewProfiles = new GarlaDor.DCListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripBtnNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnProperty = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnConnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnDisconnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnUp = new System.Windows.Forms.ToolStripButton();
            this.toolStripBtnDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripSplitBtnOrganize = new System.Windows.Forms.ToolStripSplitButton();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cloneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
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
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Size = new System.Drawing.Size(780, 560);
            this.splitContainer1.SplitterDistance = 180;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.panel2);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackgroundImage = global::DCAppUI.Properties.Resources.vertical_background1;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            this.panel3.Controls.Add(this.btnTask1);
            this.panel3.Controls.Add(this.btnTask0);
            this.panel3.Controls.Add(this.labelTasks);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Name = "panel3";
            // 
            // btnTask1
            // 
            this.btnTask1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTask1.Image = global::DCAppUI.Properties.Resources.browse_btn_48x48;
            this.btnTask1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTask1.Location = new System.Drawing.Point(3, 30);
            this.btnTask1.Name = "btnTask1";
            this.btnTask1.Size = new System.Drawing.Size(170, 56);
            this.btnTask1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            resources.ApplyResources(this.btnTask1, "btnTask1");
            this.btnTask1.Click += new System.EventHandler(this.btnTask1_Click);
            // 
            // btnTask0
            // 
            this.btnTask0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTask0.Image = global::DCAppUI.Properties.Resources.switch_to_AP_btn_48x48;
            this.btnTask0.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTask0.Location = new System.Drawing.Point(3, 92);
            this.btnTask0.Name = "btnTask0";
            this.btnTask0.Size = new System.Drawing.Size(170, 56);
            this.btnTask0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            resources.ApplyResources(this.btnTask0, "btnTask0");
            this.btnTask0.Click += new System.EventHandler(this.btnTask0_Click);
            // 
            // labelTasks
            // 
            this.labelTasks.AutoSize = true;
            this.labelTasks.BackColor = System.Drawing.Color.Transparent;
            this.labelTasks.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.labelTasks.ForeColor = System.Drawing.SystemColors.Window;
            this.labelTasks.Location = new System.Drawing.Point(6, 6);
            this.labelTasks.Name = "labelTasks";
            resources.ApplyResources(this.labelTasks, "labelTasks");
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Transparent;
            this.panel4.Controls.Add(this.btnTask2);
            this.panel4.Controls.Add(this.labelAlsoSee);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Name = "panel4";
            // 
            // btnTask2
            // 
            this.btnTask2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTask2.ForeColor = System.Drawing.SystemColors.Window;
            this.btnTask2.Image = global::DCAppUI.Properties.Resources.advanced_btn_48x48;
            this.btnTask2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTask2.Location = new System.Drawing.Point(3, 30);
            this.btnTask2.Name = "btnTask2";
            this.btnTask2.Size = new System.Drawing.Size(170, 56);
            this.btnTask2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            resources.ApplyResources(this.btnTask2, "btnTask2");
            this.btnTask2.Click += new System.EventHandler(this.btnTask2_Click);
            // 
            // labelAlsoSee
            // 
            this.labelAlsoSee.AutoSize = true;
            this.labelAlsoSee.BackColor = System.Drawing.Color.Transparent;
            this.labelAlsoSee.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.labelAlsoSee.ForeColor = System.Drawing.SystemColors.Window;
            this.labelAlsoSee.Location = new System.Drawing.Point(6, 6);
            this.labelAlsoSee.Name = "labelAlsoSee";
            resources.ApplyResources(this.labelAlsoSee, "labelAlsoSee");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.listViewProfiles);
            this.panel1.Controls.Add(this.toolStrip1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Name = "panel1";
            // 
            // listViewProfiles
            // 
            this.listViewProfiles.AllowColumnReorder = true;
            this.listViewProfiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.listViewProfiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewProfiles.ExView = GarlaDor.EXView.Details;
            this.listViewProfiles.FullRowSelect = true;
            this.listViewProfiles.HideSelection = false;
            this.listViewProfiles.MultiSelect = false;
            this.listViewProfiles.Name = "listViewProfiles";
            this.listViewProfiles.UseCompatibleStateImageBehavior = false;
            this.listViewProfiles.View = System.Windows.Forms.View.Details;
            this.listViewProfiles.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewProfiles_AfterLabelEdit);
            this.listViewProfiles.SelectedIndexChanged += new System.EventHandler(this.listViewProfiles_SelectedIndexChanged);
            this.listViewProfiles.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewProfiles_MouseClick);
            this.listViewProfiles.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewProfiles_MouseDoubleClick);
            this.listViewProfiles.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listViewProfiles_MouseDown);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 160;
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            this.columnHeader2.Width = 140;
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            this.columnHeader3.Width = 110;
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            this.columnHeader4.Width = 110;
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.toolStrip1.BackgroundImage = global::DCAppUI.Properties.Resources.BitmToolBarBack;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripBtnNew,
            this.toolStripBtnRemove,
            this.toolStripBtnProperty,
            this.toolStripBtnConnect,
            this.toolStripBtnDisconnect,
            this.toolStripBtnUp,
            this.toolStripBtnDown,
            this.toolStripSplitBtnOrganize,
            this.toolStripSplitBtnView,
            this.toolStripBtnHelp});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripBtnNew
            // 
            this.toolStripBtnNew.ForeColor = System.Drawing.SystemColors.Window;
            this.toolStripBtnNew.Image = global::DCAppUI.Properties.Resources.add_profile_32x32;
            this.toolStripBtnNew.Name = "toolStripBtnNew";
            this.toolStripBtnNew.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            resources.ApplyResources(this.toolStripBtnNew, "toolStripBtnNew");
            this.toolStripBtnNew.Click += new System.EventHandler(this.toolStripBtnNew_Click);
            // 
            // toolStripBtnRemove
            // 
            this.toolStripBtnRemove.ForeColor = System.Drawing.SystemColors.Window;
            this.toolStripBtnRemove.Image = global::DCAppUI.Properties.Resources.delete_32x32;
            this.toolStripBtnRemove.Name = "toolStripBtnRemove";
            this.toolStripBtnRemove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            resources.ApplyResources(this.toolStripBtnRemove, "toolStripBtnRemove");
            this.toolStripBtnRemove.Click += new System.EventHandler(this.toolStripBtnRemove_Click);
            // 
            // toolStripBtnProperty
            // 
            this.toolStripBtnProperty.ForeColor = System.Drawing.SystemColors.Window;
            this.toolStripBtnProperty.Image = global::DCAppUI.Properties.Resources.property_32x32;
            this.toolStripBtnProperty.Name = "toolStripBtnProperty";
            this.toolStripBtnProperty.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            resources.ApplyResources(this.toolStripBtnProperty, "toolStripBtnProperty");
            this.toolStripBtnProperty.Click += new System.EventHandler(this.toolStripBtnProperty_Click);
            // 
            // toolStripBtnConnect
            // 
            this.toolStripBtnConnect.ForeColor = System.Drawing.SystemColors.Window;
            this.toolStripBtnConnect.Image = global::DCAppUI.Properties.Resources.connect_32x32;
            this.toolStripBtnConnect.Name = "toolStripBtnConnect";
            this.toolStripBtnConnect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            resources.ApplyResources(this.toolStripBtnConnect, "toolStripBtnConnect");
            this.toolStripBtnConnect.Click += new System.EventHandler(this.toolStripBtnConnect_Click);
            // 
            // toolStripBtnDisconnect
            // 
            this.toolStripBtnDisconnect.ForeColor = System.Drawing.SystemColors.Window;
            this.toolStripBtnDisconnect.Image = global::DCAppUI.Properties.Resources.disconnect_32x32;
            this.toolStripBtnDisconnect.Name = "toolStripBtnDisconnect";
            this.toolStripBtnDisconnect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            resources.ApplyResources(this.toolStripBtnDisconnect, "toolStripBtnDisconnect");
            this.toolStripBtnDisconnect.Click += new System.EventHandler(this.toolStripBtnDisconnect_Click);
            // 
            // toolStripBtnUp
            // 
            this.toolStripBtnUp.Image = global::DCAppUI.Properties.Resources.arrow_up_32x32;
            this.toolStripBtnUp.ForeColor = System.Drawing.SystemColors.Window;
            this.toolStripBtnUp.Name = "toolStripBtnUp";
            this.toolStripBtnUp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            resources.ApplyResources(this.toolStripBtnUp, "toolStripBtnUp");
            this.toolStripBtnUp.Click += new System.EventHandler(this.toolStripBtnUp_Click);
            // 
            // toolStripBtnDown
            // 
            this.toolStripBtnDown.Image = global::DCAppUI.Properties.Resources.arrow_down_32x32;
            this.toolStripBtnDown.ForeColor = System.Drawing.SystemColors.Window;
            this.toolStripBtnDown.Name = "toolStripBtnDown";
            this.toolStripBtnDown.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            resources.ApplyResources(this.toolStripBtnDown, "toolStripBtnDown");
            this.toolStripBtnDown.Click += new System.EventHandler(this.toolStripBtnDown_Click);
            // 
            // toolStripSplitBtnOrganize
            // 
            this.toolStripSplitBtnOrganize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.renameToolStripMenuItem,
            this.cloneToolStripMenuItem});
            this.toolStripSplitBtnOrganize.ForeColor = System.Drawing.SystemColors.Window;
            this.toolStripSplitBtnOrganize.Image = global::DCAppUI.Properties.Resources.organize_32x32;
            this.toolStripSplitBtnOrganize.Name = "toolStripSplitBtnOrganize";
            this.toolStripSplitBtnOrganize.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            resources.ApplyResources(this.toolStripSplitBtnOrganize, "toolStripSplitBtnOrganize");
            this.toolStripSplitBtnOrganize.ButtonClick += new System.EventHandler(this.toolStripSplitBtnOrganize_ButtonClick);
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            resources.ApplyResources(this.importToolStripMenuItem, "importToolStripMenuItem");
            this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            resources.ApplyResources(this.exportToolStripMenuItem, "exportToolStripMenuItem");
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            resources.ApplyResources(this.renameToolStripMenuItem, "renameToolStripMenuItem");
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // cloneToolStripMenuItem
            // 
            this.cloneToolStripMenuItem.Name = "cloneToolStripMenuItem";
            resources.ApplyResources(this.cloneToolStripMenuItem, "cloneToolStripMenuItem");
            this.cloneToolStripMenuItem.Click += new System.EventHandler(this.cloneToolStripMenuItem_Click);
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
            this.toolStripSplitBtnView.Name = "toolStripSplitBtnView";
            this.toolStripSplitBtnView.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            resources.ApplyResources(this.toolStripSplitBtnView, "toolStripSplitBtnView");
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
            this.tileToolStripMenuItem.Image = global::DCAppUI.Properties.Resources.tile_24x24;
            this.tileToolStripMenuItem.Name = "tileToolStripMenuItem";
            resources.ApplyResources(this.tileToolStripMenuItem, "tileToolStripMenuItem");
            this.tileToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_Click);
            // 
            // toolStripBtnHelp
            // 
            this.toolStripBtnHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripBtnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripBtnHelp.Image = global::DCAppUI.Properties.Resources.help_32x32;
            this.toolStripBtnHelp.Name = "toolStripBtnHelp";
            resources.ApplyResources(this.toolStripBtnHelp, "toolStripBtnHelp");
            this.toolStripBtnHelp.Click += new System.EventHandler(this.toolStripBtnHelp_Click);
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(596, 230);
            // 
            // imageListSmall
            // 
            this.imageListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSmall.ImageStream")));
            this.imageListSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSmall.Images.SetKeyName(0, "profile_auto.png");
            this.imageListSmall.Images.SetKeyName(1, "profile.png");
            this.imageListSmall.Images.SetKeyName(2, "profile_ad_hoc.png");
            // 
            // imageListLarge
            // 
            this.imageListLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLarge.ImageStream")));
            this.imageListLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLarge.Images.SetKeyName(0, "profile_auto.png");
            this.imageListLarge.Images.SetKeyName(1, "profile.png");
            this.imageListLarge.Images.SetKeyName(2, "profile_ad_hoc.png");
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // UserCntlAcuMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "UserCntlAcuMain";
            this.Size = new System.Drawing.Size(780, 560);
            this.Load += new System.EventHandler(this.UserCntlAcuMain_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel3;
        private DCAppUI.MyFlatButton btnTask0;
        private DCAppUI.MyFlatButton btnTask1;
        private System.Windows.Forms.Label labelTasks;
        private System.Windows.Forms.Panel panel4;
        private DCAppUI.MyFlatButton btnTask2;
        private System.Windows.Forms.Label labelAlsoSee;
        private System.Windows.Forms.Panel panel1;
        private GarlaDor.DCListView listViewProfiles;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripBtnNew;
        private System.Windows.Forms.ToolStripButton toolStripBtnRemove;
        private System.Windows.Forms.ToolStripButton toolStripBtnProperty;
        private System.Windows.Forms.ToolStripButton toolStripBtnConnect;
        private System.Windows.Forms.ToolStripButton toolStripBtnDisconnect;
        private System.Windows.Forms.ToolStripButton toolStripBtnUp;
        private System.Windows.Forms.ToolStripButton toolStripBtnDown;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitBtnOrganize;
        private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cloneToolStripMenuItem;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitBtnView;
        private System.Windows.Forms.ToolStripMenuItem largeIconToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem detailsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem smallIconToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem listToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tileToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton toolStripBtnHelp;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ImageList imageListSmall;
        private System.Windows.Forms.ImageList imageListLarge;
        private System.Windows.Forms.Timer timer1;
    }
}
