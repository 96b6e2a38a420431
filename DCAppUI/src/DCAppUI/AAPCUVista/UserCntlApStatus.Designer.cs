namespace DCAppUI.AAPCUVista
{
    partial class UserCntlApStatus
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserCntlApStatus));
            this.lblMachineName = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.picCompanyLogo = new System.Windows.Forms.PictureBox();
            this.lblAdapterName = new System.Windows.Forms.Label();
            this.btnFullStatus = new MyFlatButton();
            this.btnRadio = new System.Windows.Forms.Button();
            this.pictureBoxLapTop = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblAddress = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.strChannel = new System.Windows.Forms.Label();
            this.strWirelessMode = new System.Windows.Forms.Label();
            this.strBSSID = new System.Windows.Forms.Label();
            this.strSSID = new System.Windows.Forms.Label();
            this.lblChannel = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.btnSettings = new MyFlatButton();
            this.lblIPAddress = new System.Windows.Forms.Label();
            this.txtRadioState = new System.Windows.Forms.Label();
            this.lblConnectoinMsg = new System.Windows.Forms.Label();
            this.timerControl = new System.Windows.Forms.Timer(this.components);
            this.timerMsg = new System.Windows.Forms.Timer(this.components);
            this.picLaptop = new System.Windows.Forms.PictureBox();
            this.picAp = new System.Windows.Forms.PictureBox();
            this.imageListRadio = new System.Windows.Forms.ImageList(this.components);
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCompanyLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLapTop)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLaptop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAp)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMachineName
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.lblMachineName, 3);
            resources.ApplyResources(this.lblMachineName, "lblMachineName");
            this.lblMachineName.Name = "lblMachineName";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Controls.Add(this.lblConnectoinMsg);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.picCompanyLogo, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblMachineName, 4, 8);
            this.tableLayoutPanel1.Controls.Add(this.lblAdapterName, 4, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnFullStatus, 13, 9);
            this.tableLayoutPanel1.Controls.Add(this.btnRadio, 15, 1);
            this.tableLayoutPanel1.Controls.Add(this.pictureBoxLapTop, 4, 4);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 7, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnSettings, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.lblIPAddress, 4, 9);
            this.tableLayoutPanel1.Controls.Add(this.txtRadioState, 15, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // picCompanyLogo
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.picCompanyLogo, 2);
            resources.ApplyResources(this.picCompanyLogo, "picCompanyLogo");
            this.picCompanyLogo.Image = global::DCAppUI.Properties.Resources.Pritebex_logo_48x48;
            this.picCompanyLogo.Name = "picCompanyLogo";
            this.tableLayoutPanel1.SetRowSpan(this.picCompanyLogo, 4);
            this.picCompanyLogo.TabStop = false;
            // 
            // lblAdapterName
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.lblAdapterName, 8);
            resources.ApplyResources(this.lblAdapterName, "lblAdapterName");
            this.lblAdapterName.Name = "lblAdapterName";
            // 
            // btnFullStatus
            // 
            resources.ApplyResources(this.btnFullStatus, "btnFullStatus");
            this.btnFullStatus.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.btnFullStatus, 4);
            this.btnFullStatus.FlatAppearance.BorderSize = 0;
            this.btnFullStatus.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnFullStatus.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnFullStatus.ForeColor = System.Drawing.Color.Blue;
            this.btnFullStatus.Name = "btnFullStatus";
            this.tableLayoutPanel1.SetRowSpan(this.btnFullStatus, 2);
            this.btnFullStatus.UseVisualStyleBackColor = false;
            this.btnFullStatus.Click += new System.EventHandler(this.button2_Click);
            // 
            // btnRadio
            // 
            this.btnRadio.BackgroundImage = global::DCAppUI.Properties.Resources.radio_is_ON;
            resources.ApplyResources(this.btnRadio, "btnRadio");
            this.tableLayoutPanel1.SetColumnSpan(this.btnRadio, 2);
            this.btnRadio.Name = "btnRadio";
            this.tableLayoutPanel1.SetRowSpan(this.btnRadio, 4);
            this.btnRadio.UseVisualStyleBackColor = true;
            this.btnRadio.Click += new System.EventHandler(this.btnRadio_Click);
            // 
            // pictureBoxLapTop
            // 
            this.pictureBoxLapTop.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureBoxLapTop, "pictureBoxLapTop");
            this.tableLayoutPanel1.SetColumnSpan(this.pictureBoxLapTop, 2);
            this.pictureBoxLapTop.Image = global::DCAppUI.Properties.Resources.AP_48x48;
            this.pictureBoxLapTop.Name = "pictureBoxLapTop";
            this.tableLayoutPanel1.SetRowSpan(this.pictureBoxLapTop, 4);
            this.pictureBoxLapTop.TabStop = false;
            this.pictureBoxLapTop.Click += new System.EventHandler(this.pictureBoxLapTop_Click);
            // 
            // panel2
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.panel2, 4);
            this.panel2.Controls.Add(this.lblAddress);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.strChannel);
            this.panel2.Controls.Add(this.strWirelessMode);
            this.panel2.Controls.Add(this.strBSSID);
            this.panel2.Controls.Add(this.strSSID);
            this.panel2.Controls.Add(this.lblChannel);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.label5);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            this.tableLayoutPanel1.SetRowSpan(this.panel2, 8);
            // 
            // lblAddress
            // 
            resources.ApplyResources(this.lblAddress, "lblAddress");
            this.lblAddress.Name = "lblAddress";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // strChannel
            // 
            resources.ApplyResources(this.strChannel, "strChannel");
            this.strChannel.Name = "strChannel";
            // 
            // strWirelessMode
            // 
            resources.ApplyResources(this.strWirelessMode, "strWirelessMode");
            this.strWirelessMode.Name = "strWirelessMode";
            // 
            // strBSSID
            // 
            resources.ApplyResources(this.strBSSID, "strBSSID");
            this.strBSSID.Name = "strBSSID";
            // 
            // strSSID
            // 
            resources.ApplyResources(this.strSSID, "strSSID");
            this.strSSID.Name = "strSSID";
            // 
            // lblChannel
            // 
            resources.ApplyResources(this.lblChannel, "lblChannel");
            this.lblChannel.Name = "lblChannel";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // btnSettings
            // 
            resources.ApplyResources(this.btnSettings, "btnSettings");
            this.btnSettings.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.btnSettings, 4);
            this.btnSettings.FlatAppearance.BorderSize = 0;
            this.btnSettings.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSettings.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSettings.ForeColor = System.Drawing.Color.Blue;
            this.btnSettings.Name = "btnSettings";
            this.tableLayoutPanel1.SetRowSpan(this.btnSettings, 2);
            this.btnSettings.UseVisualStyleBackColor = false;
            this.btnSettings.Click += new System.EventHandler(this.myFlatButton1_Click);
            // 
            // lblIPAddress
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.lblIPAddress, 2);
            resources.ApplyResources(this.lblIPAddress, "lblIPAddress");
            this.lblIPAddress.Name = "lblIPAddress";
            // 
            // txtRadioState
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtRadioState, 3);
            resources.ApplyResources(this.txtRadioState, "txtRadioState");
            this.txtRadioState.Name = "txtRadioState";
            this.tableLayoutPanel1.SetRowSpan(this.txtRadioState, 2);
            // 
            // lblConnectoinMsg
            // 
            resources.ApplyResources(this.lblConnectoinMsg, "lblConnectoinMsg");
            this.lblConnectoinMsg.Name = "lblConnectoinMsg";
            // 
            // timerControl
            // 
            this.timerControl.Tick += new System.EventHandler(this.timerControl_Tick);
            // 
            // timerMsg
            // 
            this.timerMsg.Tick += new System.EventHandler(this.timerMsg_Tick);
            // 
            // picLaptop
            // 
            this.picLaptop.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.picLaptop, "picLaptop");
            this.picLaptop.Name = "picLaptop";
            this.picLaptop.TabStop = false;
            // 
            // picAp
            // 
            resources.ApplyResources(this.picAp, "picAp");
            this.picAp.Name = "picAp";
            this.picAp.TabStop = false;
            // 
            // imageListRadio
            // 
            this.imageListRadio.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListRadio.ImageStream")));
            this.imageListRadio.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListRadio.Images.SetKeyName(0, "radio_is_OFF.tif");
            this.imageListRadio.Images.SetKeyName(1, "radio_is_ON.tif");
            // 
            // UserCntlApStatus
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "UserCntlApStatus";
            this.Load += new System.EventHandler(this.UserCntlConnStatus_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCompanyLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLapTop)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLaptop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAp)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox picLaptop;
        private System.Windows.Forms.PictureBox picAp;
        private System.Windows.Forms.Label lblMachineName;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBoxLapTop;
        private System.Windows.Forms.Label lblAdapterName;
        private System.Windows.Forms.PictureBox picCompanyLogo;
        private MyFlatButton btnFullStatus;
        private System.Windows.Forms.Button btnRadio;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Timer timerControl;
        private System.Windows.Forms.Timer timerMsg;
        private System.Windows.Forms.Label lblConnectoinMsg;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label strChannel;
        private System.Windows.Forms.Label strWirelessMode;
        private System.Windows.Forms.Label strBSSID;
        private System.Windows.Forms.Label strSSID;
        private System.Windows.Forms.Label lblChannel;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private MyFlatButton btnSettings;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblIPAddress;
        private System.Windows.Forms.ImageList imageListRadio;
        private System.Windows.Forms.Label txtRadioState;
    }
}
