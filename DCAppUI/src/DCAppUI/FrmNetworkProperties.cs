/*
 * Shows a saved wireless profile in a two-tab dialog, lets the user change connection and security
 * settings, and on OK saves a rebuilt profile through one of three parents: formMain's Api,
 * FrmNewProfile's Api, or a DCApiHelper. A constructor stores the parent and the profile, then
 * configureWindow fills the controls and calls a setup method chosen by authentication type. Those
 * setup methods select items in the combo boxes, and each selection raises a handler that rebuilds
 * dependent lists and visibility, so the order of selections matters. For WPA2-Enterprise and CCKM
 * the offered EAP methods come from the service as name, method and author id strings, kept in
 * eapMethodInWcu in step with enterpriseCB. The EAP XML in Eapxml comes from the service, from the
 * settings dialog or from ConstructEapXml. A stored key is shown only as a fixed mask, and OK
 * reads that mask as "keep the stored key".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Pritebex.ObviZo;
using DCAppUI.DalriRo;

namespace DCAppUI
{
    /// <summary>
    /// Dialog that shows a saved profile and saves an edited copy through whichever parent it was
    /// opened from.
    /// </summary>
    public class FrmNetworkProperties : Form
    {
        /// <summary>
        /// Size of eapMethodInWcu in strings, not in methods.
        /// </summary>
        public const int MAX_EAPMETHODS = 50;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl propertiesTabControl;
        private System.Windows.Forms.TabPage connTab;
        private System.Windows.Forms.TabPage securityTab;
        private System.Windows.Forms.Label nameLbl;
        private System.Windows.Forms.Label netTypeLbl;
        private System.Windows.Forms.Label ssidLbl;
        private System.Windows.Forms.Label netAvailLbl;
        private System.Windows.Forms.Label nameValLbl;
        private System.Windows.Forms.Label netAvailValLbl;
        private System.Windows.Forms.Label netTypeValLbl;
        private System.Windows.Forms.Label ssidValLbl;
        private System.Windows.Forms.CheckBox nonBroadcastCB;
        /// <summary>
        /// Starts disabled in the designer. Only configureWindow and autoCB_CheckedChanged enable
        /// it, and both do so only while autoCB is checked.
        /// </summary>
        private System.Windows.Forms.CheckBox preferredCB;
        private System.Windows.Forms.CheckBox autoCB;
        private System.Windows.Forms.ComboBox encryptionCB;
        private System.Windows.Forms.ComboBox securityCB;
        private System.Windows.Forms.Label encryptionLbl;
        private System.Windows.Forms.Label securityLbl;
        private System.Windows.Forms.Label passwordLbl;
        private System.Windows.Forms.TextBox passwordValTB;
        private System.Windows.Forms.Label keyindexLbl;
        private System.Windows.Forms.ComboBox keyindexCB;
        private System.Windows.Forms.Label enterpriseLbl;
        private System.Windows.Forms.Button enterpriseSettingsBtn;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        /// <summary>
        /// Hidden in the designer and hidden again by every setup path in this class. Its handler
        /// switches the key box between clear text and the bullet mask.
        /// </summary>
        private System.Windows.Forms.CheckBox pswdCB;
        private System.Windows.Forms.ComboBox enterpriseCB;
        private System.Windows.Forms.CheckBox AthConnCB;
        private System.Windows.Forms.Button Advancedbutton1;

        /// <summary>
        /// Set only by the formMain constructor. When it is non-null it takes precedence over the
        /// other two parents in every service call.
        /// </summary>
        public formMain _topParent;
        private FrmNewProfile _newProfileParent;
        /// <summary>
        /// The profile given to the constructor. The setup methods and OK read it, and
        /// securityCB_SelectedIndexChanged writes PMK cache settings into it for profiles not
        /// stored as WPA2.
        /// </summary>
        private DCProfile globalprofile;
        /// <summary>
        /// This class never assigns it. When it is non-null, OK copies the enterprise extras from
        /// it; when it is null, OK copies them from globalprofile.
        /// </summary>
        public DCProfile Eprofile;
        /// <summary>
        /// Set from the advanced dialog. When true, OK blanks the saved EAP user data for this
        /// profile.
        /// </summary>
        private bool delEapData;
        /// <summary>
        /// Flat list of triples: [3n] is the display name, [3n+1] the method number and [3n+2] the
        /// author id, for entry n. Entry n matches item n of enterpriseCB because both are filled
        /// in the same order. eapMethodCount counts strings, not entries, so two entries give 6.
        /// </summary>
        public string[] eapMethodInWcu;
        /// <summary>
        /// Reset to 0 and raised by 3 for each kept entry in securityCB_SelectedIndexChanged. Every
        /// loop over eapMethodInWcu stops at (i + 2) &lt; eapMethodCount, so unfilled slots are
        /// never read.
        /// </summary>
        public int eapMethodCount;

        /// <summary>
        /// Disposes the designer components only on an explicit Dispose, not from a finalizer, and
        /// then lets Form release the window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds both tabs and wires the handlers. The item lists set here are only starting
        /// values: the setup methods and securityCB_SelectedIndexChanged clear and refill
        /// encryptionCB and enterpriseCB, and the ad hoc paths refill securityCB. The handlers
        /// choose branches by comparing item text, so the texts here must stay in step with those
        /// comparisons.
        /// </summary>
        private void InitializeComponent()
        {
            this.propertiesTabControl = new System.Windows.Forms.TabControl();
            this.connTab = new System.Windows.Forms.TabPage();
            this.AthConnCB = new System.Windows.Forms.CheckBox();
            this.nonBroadcastCB = new System.Windows.Forms.CheckBox();
            this.preferredCB = new System.Windows.Forms.CheckBox();
            this.autoCB = new System.Windows.Forms.CheckBox();
            this.netAvailValLbl = new System.Windows.Forms.Label();
            this.netTypeValLbl = new System.Windows.Forms.Label();
            this.ssidValLbl = new System.Windows.Forms.Label();
            this.nameValLbl = new System.Windows.Forms.Label();
            this.netAvailLbl = new System.Windows.Forms.Label();
            this.netTypeLbl = new System.Windows.Forms.Label();
            this.ssidLbl = new System.Windows.Forms.Label();
            this.nameLbl = new System.Windows.Forms.Label();
            this.securityTab = new System.Windows.Forms.TabPage();
            this.Advancedbutton1 = new System.Windows.Forms.Button();
            this.enterpriseCB = new System.Windows.Forms.ComboBox();
            this.pswdCB = new System.Windows.Forms.CheckBox();
            this.enterpriseSettingsBtn = new System.Windows.Forms.Button();
            this.enterpriseLbl = new System.Windows.Forms.Label();
            this.keyindexCB = new System.Windows.Forms.ComboBox();
            this.keyindexLbl = new System.Windows.Forms.Label();
            this.passwordValTB = new System.Windows.Forms.TextBox();
            this.passwordLbl = new System.Windows.Forms.Label();
            this.encryptionCB = new System.Windows.Forms.ComboBox();
            this.securityCB = new System.Windows.Forms.ComboBox();
            this.encryptionLbl = new System.Windows.Forms.Label();
            this.securityLbl = new System.Windows.Forms.Label();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.propertiesTabControl.SuspendLayout();
            this.connTab.SuspendLayout();
            this.securityTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // propertiesTabControl
            // 
            this.propertiesTabControl.Controls.Add(this.connTab);
            this.propertiesTabControl.Controls.Add(this.securityTab);
            this.propertiesTabControl.Location = new System.Drawing.Point(5, 5);
            this.propertiesTabControl.Name = "propertiesTabControl";
            this.propertiesTabControl.SelectedIndex = 0;
            this.propertiesTabControl.Size = new System.Drawing.Size(370, 433);
            this.propertiesTabControl.TabIndex = 0;
            // 
            // connTab
            // 
            this.connTab.Controls.Add(this.AthConnCB);
            this.connTab.Controls.Add(this.nonBroadcastCB);
            this.connTab.Controls.Add(this.preferredCB);
            this.connTab.Controls.Add(this.autoCB);
            this.connTab.Controls.Add(this.netAvailValLbl);
            this.connTab.Controls.Add(this.netTypeValLbl);
            this.connTab.Controls.Add(this.ssidValLbl);
            this.connTab.Controls.Add(this.nameValLbl);
            this.connTab.Controls.Add(this.netAvailLbl);
            this.connTab.Controls.Add(this.netTypeLbl);
            this.connTab.Controls.Add(this.ssidLbl);
            this.connTab.Controls.Add(this.nameLbl);
            this.connTab.Location = new System.Drawing.Point(4, 22);
            this.connTab.Name = "connTab";
            this.connTab.Padding = new System.Windows.Forms.Padding(3);
            this.connTab.Size = new System.Drawing.Size(362, 407);
            this.connTab.TabIndex = 0;
            this.connTab.Text = "Connection";
            this.connTab.UseVisualStyleBackColor = true;
            // 
            // AthConnCB
            // 
            this.AthConnCB.AutoSize = true;
            this.AthConnCB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AthConnCB.Location = new System.Drawing.Point(15, 187);
            this.AthConnCB.Name = "AthConnCB";
            this.AthConnCB.Size = new System.Drawing.Size(196, 17);
            this.AthConnCB.TabIndex = 12;
            this.AthConnCB.Text = "Enable Pritebex Connection Settings";
            this.AthConnCB.UseVisualStyleBackColor = true;
            // 
            // nonBroadcastCB
            // 
            this.nonBroadcastCB.AutoSize = true;
            this.nonBroadcastCB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nonBroadcastCB.Location = new System.Drawing.Point(15, 167);
            this.nonBroadcastCB.Name = "nonBroadcastCB";
            this.nonBroadcastCB.Size = new System.Drawing.Size(334, 17);
            this.nonBroadcastCB.TabIndex = 11;
            this.nonBroadcastCB.Text = "Connect even if  the network is not  broadcasting its name (SSID)";
            this.nonBroadcastCB.UseVisualStyleBackColor = true;
            // 
            // preferredCB
            // 
            this.preferredCB.AutoSize = true;
            this.preferredCB.Enabled = false;
            this.preferredCB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.preferredCB.Location = new System.Drawing.Point(15, 147);
            this.preferredCB.Name = "preferredCB";
            this.preferredCB.Size = new System.Drawing.Size(255, 17);
            this.preferredCB.TabIndex = 10;
            this.preferredCB.Text = "Connect to a more preferred  network if available";
            this.preferredCB.UseVisualStyleBackColor = true;
            // 
            // autoCB
            // 
            this.autoCB.AutoSize = true;
            this.autoCB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoCB.Location = new System.Drawing.Point(15, 127);
            this.autoCB.Name = "autoCB";
            this.autoCB.Size = new System.Drawing.Size(270, 17);
            this.autoCB.TabIndex = 9;
            this.autoCB.Text = "Connect automatically when this network is in range";
            this.autoCB.UseVisualStyleBackColor = true;
            this.autoCB.CheckedChanged += new System.EventHandler(this.autoCB_CheckedChanged);
            // 
            // netAvailValLbl
            // 
            this.netAvailValLbl.AutoSize = true;
            this.netAvailValLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netAvailValLbl.Location = new System.Drawing.Point(131, 90);
            this.netAvailValLbl.Name = "netAvailValLbl";
            this.netAvailValLbl.Size = new System.Drawing.Size(0, 13);
            this.netAvailValLbl.TabIndex = 8;
            // 
            // netTypeValLbl
            // 
            this.netTypeValLbl.AutoSize = true;
            this.netTypeValLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netTypeValLbl.Location = new System.Drawing.Point(131, 71);
            this.netTypeValLbl.Name = "netTypeValLbl";
            this.netTypeValLbl.Size = new System.Drawing.Size(0, 13);
            this.netTypeValLbl.TabIndex = 7;
            // 
            // ssidValLbl
            // 
            this.ssidValLbl.AutoSize = true;
            this.ssidValLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ssidValLbl.Location = new System.Drawing.Point(131, 52);
            this.ssidValLbl.Name = "ssidValLbl";
            this.ssidValLbl.Size = new System.Drawing.Size(0, 13);
            this.ssidValLbl.TabIndex = 6;
            // 
            // nameValLbl
            // 
            this.nameValLbl.AutoSize = true;
            this.nameValLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nameValLbl.Location = new System.Drawing.Point(131, 33);
            this.nameValLbl.Name = "nameValLbl";
            this.nameValLbl.Size = new System.Drawing.Size(0, 13);
            this.nameValLbl.TabIndex = 5;
            // 
            // netAvailLbl
            // 
            this.netAvailLbl.AutoSize = true;
            this.netAvailLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netAvailLbl.Location = new System.Drawing.Point(15, 90);
            this.netAvailLbl.Name = "netAvailLbl";
            this.netAvailLbl.Size = new System.Drawing.Size(100, 13);
            this.netAvailLbl.TabIndex = 4;
            this.netAvailLbl.Text = "Network Availablity:";
            // 
            // netTypeLbl
            // 
            this.netTypeLbl.AutoSize = true;
            this.netTypeLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.netTypeLbl.Location = new System.Drawing.Point(15, 71);
            this.netTypeLbl.Name = "netTypeLbl";
            this.netTypeLbl.Size = new System.Drawing.Size(77, 13);
            this.netTypeLbl.TabIndex = 3;
            this.netTypeLbl.Text = "Network Type:";
            // 
            // ssidLbl
            // 
            this.ssidLbl.AutoSize = true;
            this.ssidLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ssidLbl.Location = new System.Drawing.Point(15, 52);
            this.ssidLbl.Name = "ssidLbl";
            this.ssidLbl.Size = new System.Drawing.Size(35, 13);
            this.ssidLbl.TabIndex = 2;
            this.ssidLbl.Text = "SSID:";
            // 
            // nameLbl
            // 
            this.nameLbl.AutoSize = true;
            this.nameLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nameLbl.Location = new System.Drawing.Point(15, 33);
            this.nameLbl.Name = "nameLbl";
            this.nameLbl.Size = new System.Drawing.Size(38, 13);
            this.nameLbl.TabIndex = 1;
            this.nameLbl.Text = "Name:";
            // 
            // securityTab
            // 
            this.securityTab.Controls.Add(this.Advancedbutton1);
            this.securityTab.Controls.Add(this.enterpriseCB);
            this.securityTab.Controls.Add(this.pswdCB);
            this.securityTab.Controls.Add(this.enterpriseSettingsBtn);
            this.securityTab.Controls.Add(this.enterpriseLbl);
            this.securityTab.Controls.Add(this.keyindexCB);
            this.securityTab.Controls.Add(this.keyindexLbl);
            this.securityTab.Controls.Add(this.passwordValTB);
            this.securityTab.Controls.Add(this.passwordLbl);
            this.securityTab.Controls.Add(this.encryptionCB);
            this.securityTab.Controls.Add(this.securityCB);
            this.securityTab.Controls.Add(this.encryptionLbl);
            this.securityTab.Controls.Add(this.securityLbl);
            this.securityTab.Location = new System.Drawing.Point(4, 22);
            this.securityTab.Name = "securityTab";
            this.securityTab.Padding = new System.Windows.Forms.Padding(3);
            this.securityTab.Size = new System.Drawing.Size(362, 407);
            this.securityTab.TabIndex = 1;
            this.securityTab.Text = "Security";
            this.securityTab.UseVisualStyleBackColor = true;
            // 
            // Advancedbutton1
            // 
            this.Advancedbutton1.Location = new System.Drawing.Point(30, 287);
            this.Advancedbutton1.Name = "Advancedbutton1";
            this.Advancedbutton1.Size = new System.Drawing.Size(110, 23);
            this.Advancedbutton1.TabIndex = 13;
            this.Advancedbutton1.Text = "Advanced settings";
            this.Advancedbutton1.UseVisualStyleBackColor = true;
            this.Advancedbutton1.Click += new System.EventHandler(this.Advancedbutton1_Click);
            // 
            // enterpriseCB
            // 
            this.enterpriseCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.enterpriseCB.FormattingEnabled = true;
            this.enterpriseCB.Items.AddRange(new object[] {
            "Cisco: LEAP",
            "Cisco: PEAP",
            "Cisco: EAP-FAST",
            "Honeywell: EAP-TLS",
            "Honeywell: EAP-TTLS",
            "Honeywell: PEAP-MSCHAPv2"});
            this.enterpriseCB.Location = new System.Drawing.Point(25, 158);
            this.enterpriseCB.Name = "enterpriseCB";
            this.enterpriseCB.Size = new System.Drawing.Size(213, 21);
            this.enterpriseCB.TabIndex = 12;
            this.enterpriseCB.SelectedIndexChanged += new System.EventHandler(this.enterpriseCB_SelectedIndexChanged);
            // 
            // pswdCB
            // 
            this.pswdCB.AutoSize = true;
            this.pswdCB.Location = new System.Drawing.Point(177, 3);
            this.pswdCB.Name = "pswdCB";
            this.pswdCB.Size = new System.Drawing.Size(106, 17);
            this.pswdCB.TabIndex = 11;
            this.pswdCB.Text = "Show characters";
            this.pswdCB.UseVisualStyleBackColor = true;
            this.pswdCB.Visible = false;
            this.pswdCB.CheckStateChanged += new System.EventHandler(this.pswdCB_CheckStateChanged);
            // 
            // enterpriseSettingsBtn
            // 
            this.enterpriseSettingsBtn.Location = new System.Drawing.Point(258, 158);
            this.enterpriseSettingsBtn.Name = "enterpriseSettingsBtn";
            this.enterpriseSettingsBtn.Size = new System.Drawing.Size(75, 23);
            this.enterpriseSettingsBtn.TabIndex = 10;
            this.enterpriseSettingsBtn.Text = "Settings";
            this.enterpriseSettingsBtn.UseVisualStyleBackColor = true;
            this.enterpriseSettingsBtn.Click += new System.EventHandler(this.enterpriseSettingsBtn_Click);
            // 
            // enterpriseLbl
            // 
            this.enterpriseLbl.AutoSize = true;
            this.enterpriseLbl.Location = new System.Drawing.Point(22, 140);
            this.enterpriseLbl.Name = "enterpriseLbl";
            this.enterpriseLbl.Size = new System.Drawing.Size(204, 13);
            this.enterpriseLbl.TabIndex = 8;
            this.enterpriseLbl.Text = "Choose a network authentication method:";
            // 
            // keyindexCB
            // 
            this.keyindexCB.FormattingEnabled = true;
            this.keyindexCB.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4"});
            this.keyindexCB.Location = new System.Drawing.Point(146, 116);
            this.keyindexCB.Name = "keyindexCB";
            this.keyindexCB.Size = new System.Drawing.Size(38, 21);
            this.keyindexCB.TabIndex = 7;
            // 
            // keyindexLbl
            // 
            this.keyindexLbl.AutoSize = true;
            this.keyindexLbl.Location = new System.Drawing.Point(22, 119);
            this.keyindexLbl.Name = "keyindexLbl";
            this.keyindexLbl.Size = new System.Drawing.Size(57, 13);
            this.keyindexLbl.TabIndex = 6;
            this.keyindexLbl.Text = "Key Index:";
            // 
            // passwordValTB
            // 
            this.passwordValTB.Location = new System.Drawing.Point(145, 85);
            this.passwordValTB.Name = "passwordValTB";
            this.passwordValTB.PasswordChar = '•';
            this.passwordValTB.Size = new System.Drawing.Size(172, 20);
            this.passwordValTB.TabIndex = 5;
            this.passwordValTB.MouseClick += new System.Windows.Forms.MouseEventHandler(this.passwordValTB_MouseClick);
            // 
            // passwordLbl
            // 
            this.passwordLbl.AutoSize = true;
            this.passwordLbl.Location = new System.Drawing.Point(22, 88);
            this.passwordLbl.Name = "passwordLbl";
            this.passwordLbl.Size = new System.Drawing.Size(109, 13);
            this.passwordLbl.TabIndex = 4;
            this.passwordLbl.Text = "Network Security Key";
            // 
            // encryptionCB
            // 
            this.encryptionCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.encryptionCB.FormattingEnabled = true;
            this.encryptionCB.Items.AddRange(new object[] {
            "None",
            "WEP"});
            this.encryptionCB.Location = new System.Drawing.Point(146, 58);
            this.encryptionCB.Name = "encryptionCB";
            this.encryptionCB.Size = new System.Drawing.Size(173, 21);
            this.encryptionCB.TabIndex = 3;
            this.encryptionCB.SelectedIndexChanged += new System.EventHandler(this.encryptionCB_SelectedIndexChanged);
            // 
            // securityCB
            // 
            this.securityCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.securityCB.FormattingEnabled = true;
            this.securityCB.Items.AddRange(new object[] {
            "No authentication (Open)",
            "WPA2-Personal",
            "WPA2-Enterprise",
            "CCKM"});
            this.securityCB.Location = new System.Drawing.Point(145, 31);
            this.securityCB.Name = "securityCB";
            this.securityCB.Size = new System.Drawing.Size(173, 21);
            this.securityCB.TabIndex = 2;
            this.securityCB.SelectedIndexChanged += new System.EventHandler(this.securityCB_SelectedIndexChanged);
            // 
            // encryptionLbl
            // 
            this.encryptionLbl.AutoSize = true;
            this.encryptionLbl.Location = new System.Drawing.Point(22, 61);
            this.encryptionLbl.Name = "encryptionLbl";
            this.encryptionLbl.Size = new System.Drawing.Size(83, 13);
            this.encryptionLbl.TabIndex = 1;
            this.encryptionLbl.Text = "Encryption type:";
            // 
            // securityLbl
            // 
            this.securityLbl.AutoSize = true;
            this.securityLbl.Location = new System.Drawing.Point(22, 34);
            this.securityLbl.Name = "securityLbl";
            this.securityLbl.Size = new System.Drawing.Size(71, 13);
            this.securityLbl.TabIndex = 0;
            this.securityLbl.Text = "Security type:";
            // 
            // okBtn
            // 
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBtn.Location = new System.Drawing.Point(202, 442);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 11;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(283, 442);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 12;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // FrmNetworkProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(380, 477);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.propertiesTabControl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmNetworkProperties";
            this.ShowIcon = false;
            this.Text = "Wireless Network Properties";
            this.propertiesTabControl.ResumeLayout(false);
            this.connTab.ResumeLayout(false);
            this.connTab.PerformLayout();
            this.securityTab.ResumeLayout(false);
            this.securityTab.PerformLayout();
            this.ResumeLayout(false);
        }

        enum authenticate
        {
            OPEN,
            WPA2PSK,
            WPA2
        };
        /// <summary>
        /// Name of the method last sent to the settings dialog. enterpriseSettingsBtn_Click sets it
        /// from the selected enterpriseCB item and keeps it when nothing is selected.
        /// </summary>
        public String eapType = "";
        /// <summary>
        /// EAP configuration XML sent with SaveProfile. "" means none has been loaded or built yet.
        /// </summary>
        String Eapxml = "";
        /// <summary>
        /// User name from the advanced dialog. OK stores it, with pswd, only after a successful
        /// save and only when the PEAP MSCHAP entry is selected.
        /// </summary>
        String user = "";
        /// <summary>
        /// Password from the advanced dialog. Advancedbutton1_Click resets it to "" on Cancel.
        /// </summary>
        String pswd = "";

        /// <summary>
        /// Builds the controls only. configureWindow is not called, so globalprofile stays null and
        /// no parent is set.
        /// </summary>
        public FrmNetworkProperties()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Exactly one parent reference is set by each constructor. Every service call checks
        /// _topParent, then _newProfileParent, and otherwise uses _apiParent.
        /// </summary>
        public FrmNetworkProperties(FrmNewProfile topParent, DCProfile profile)
        {
            InitializeComponent();
            // A failure while loading the profile is swallowed, so the dialog can open only partly
            // filled.
            try
            {
                // The parent is assigned before configureWindow because WPA2Profile, and the
                // securityCB handler it triggers, call the service through this reference.
                _newProfileParent = topParent;
                configureWindow(profile);
            }
            catch (Exception)
            {
                
                
            }


        }

        /// <summary>
        /// Same steps as the FrmNewProfile constructor, with formMain as the parent. Loading errors
        /// are swallowed here too.
        /// </summary>
        public FrmNetworkProperties(formMain topParent, DCProfile profile)
        {
            InitializeComponent();

            try
            {
                _topParent = topParent;
                configureWindow(profile);
            }
            catch (Exception)
            {
            }
        }

        public FrmNetworkProperties(DCApiHelper parent, DCProfile profile)
        {
            InitializeComponent();
            try
            {
                // Used when neither form parent is set. Each service call then goes to the helper
                // directly rather than through an Api property.
                _apiParent = parent;
                configureWindow(profile);
            }
            catch (Exception)
            {
                
                
            }
        }

        /// <summary>
        /// Maps an EapType to its (method, author id) pair and looks up the display name the
        /// service gave that pair in eapMethodInWcu. The result depends on the last fill of that
        /// list, so before Enterprise or CCKM has been selected, eapMethodCount is 0 and every call
        /// returns "". OK uses this method to turn the selected name back into a DCEapType and to
        /// recognise the PEAP MSCHAP entry.
        /// </summary>
        public string GetEapMethodName(DCEapType eaptype)
        {
            string eapmethod = "";
            int method = 0;
            int authorid = 0;

            // EapType values without a case keep method 0 and author id 0.
            switch (eaptype)
            {
                case DCEapType.DC_TLS:
                    method = EAP.TLS; break;
                case DCEapType.DC_TTLS:
                    method = EAP.TTLS; break;
                case DCEapType.DC_EapSim:
                    method = 18; break;
                // DC_PeapMSChap keeps author id 0, so it matches only an entry whose author id
                // string parses to 0.
                case DCEapType.DC_PeapMSChap:
                    method = EAP.PEAP; break;
                case DCEapType.DC_CiscoLeap:
                    method = EAP.LEAP;
                    authorid = AUTH_IDS.CISCO; ; break;
                case DCEapType.DC_CiscoPeapGTC:
                    method = EAP.PEAP;
                    authorid = AUTH_IDS.CISCO; break;
                case DCEapType.DC_CiscoFast:
                    method = EAP.FAST;
                    authorid = AUTH_IDS.CISCO; break;
                case DCEapType.DC_IgxTLS:
                    method = EAP.TLS;
                    authorid = AUTH_IDS.IGX; break;
                case DCEapType.DC_IgxTTLS:
                    method = EAP.TTLS;
                    authorid = AUTH_IDS.IGX; break;
                case DCEapType.DC_IgxPeap:
                    method = EAP.PEAP;
                    authorid = AUTH_IDS.IGX; break;
            }

            // Returns the display name of the first entry whose method and author id match, or ""
            // when nothing matches or the list is empty.
            for (int i = 0; (i + 2) < eapMethodCount; i += 3)
            {
                // The stored strings are parsed on every call. Only strings that already parsed in
                // securityCB_SelectedIndexChanged are ever stored, and the cast truncates, so "7"
                // and "7.9" both compare as 7.
                if (method == (int)Convert.ToDecimal((eapMethodInWcu[(i + 1)])) &&
                    authorid == (int)Convert.ToDecimal((eapMethodInWcu[(i + 2)])))
                {
                    // If two entries share a pair, the first one wins because the break stops
                    // there.
                    eapmethod = eapMethodInWcu[i];
                    break;
                }
            }
            return eapmethod;
        }

        /// <summary>
        /// Fills the controls from the profile and then shapes the security tab by authentication
        /// type. WPA, WPAPSK, WPANONE and OPENSYSTEM leave the tab as the designer set it.
        /// </summary>
        private void configureWindow(DCProfile profile)
        {
            globalprofile = profile;
            // With an empty name, nameValLbl keeps its empty designer text, and OK saves that text
            // as the profile name.
            if (profile.profileName != "")
            {
                nameValLbl.Text = profile.profileName;
            }
            // The name is put in front of the designer title. For example, a profile named
            // "Office" gives "Office Wireless Network Properties".
            this.Text = profile.profileName + " " + this.Text;
            ssidValLbl.Text = profile.ssid;
            netTypeValLbl.Text = DCUIHelper.GetStringNetworkType(profile.networkType);
            netAvailValLbl.Text = DCUIHelper.GetStringUserType(profile.userType);
            nonBroadcastCB.Checked = profile.nonBroadcast;
            // Setting Checked raises autoCB_CheckedChanged when the value changes. The block below
            // sets preferredCB either way and also loads autoSwitch, which the handler does not.
            autoCB.Checked = profile.autoConnect;
            AthConnCB.Checked = profile.athConnEnabled;
            // "Connect to a more preferred network" is only offered when auto connect is on. Its
            // stored value is shown only in that case.
            if (autoCB.Checked)
            {
                preferredCB.Enabled = true;
                preferredCB.Checked = profile.autoSwitch;
            }
            else
                preferredCB.Enabled = false;

            switch (profile.authentication)
            {
                case DCAuthMethod.DC_Auth_Open:
                    OpenProfile();
                    break;
                case DCAuthMethod.DC_Auth_WPA2PSK:
                    WPA2PSKProfile();
                    break;
                case DCAuthMethod.DC_Auth_WPA2:
                case DCAuthMethod.DC_Auth_CCKM:
                    WPA2Profile();
                    break;
                // An unknown method is shown the same way as Open.
                case DCAuthMethod.DC_Auth_Unknown:
                    OpenProfile();
                    break;
                case DCAuthMethod.DC_Auth_WPA:
                case DCAuthMethod.DC_Auth_WPAPSK:
                case DCAuthMethod.WPANONE:
                case DCAuthMethod.OPENSYSTEM:
                    // These cases select nothing in securityCB, so OK's switch leaves
                    // prof.authentication as the new DCProfile sets it.
                    break;
            }
        }

        /// <summary>
        /// Ad hoc networks hide the connection options and offer only Open. Infrastructure networks
        /// keep the full security list.
        /// </summary>
        private void OpenProfile()
        {
            if (globalprofile.networkType == Pritebex.ObviZo.DCNetworkType.DC_AdHoc)
            {
                autoCB.Visible = false;
                preferredCB.Visible = false;
                nonBroadcastCB.Visible = false;
                AthConnCB.Visible = false;
                // Clearing and refilling leaves "No authentication (Open)" as the only choice.
                // Selecting it raises securityCB_SelectedIndexChanged, whose last branch resets
                // the encryption list to "none" and "WEP".
                securityCB.Items.Clear();
                securityCB.Items.Add("No authentication (Open)");
                securityCB.SelectedIndex = 0;
                encryptionCB.SelectedIndex = 0;
            }
            else
            {
                // Selecting index 0 of the full list raises securityCB_SelectedIndexChanged, which
                // already hides the key index and enterprise controls. The lines after it repeat
                // part of that.
                securityCB.SelectedIndex = 0;
                keyindexLbl.Visible = false;
                keyindexCB.Visible = false;
                enterpriseLbl.Visible = false;
                enterpriseCB.Visible = false;
                Advancedbutton1.Visible = false;
            }
            // Rebuilt with "none" at index 0 and "WEP" at index 1. The WEP branch below relies on
            // this order when it selects index 1.
            encryptionCB.Items.Clear();
            encryptionCB.Items.Add("none");
            encryptionCB.Items.Add("WEP");
            passwordLbl.Visible = false;
            passwordValTB.Visible = false;
            pswdCB.Visible = false;
            // Both WEP key sizes are shown as WEP, and every other encryption is shown as none.
            if (DCUIHelper.GetEncryptionMethodName(globalprofile.encryption) == "WEP40"
                || DCUIHelper.GetEncryptionMethodName(globalprofile.encryption) == "WEP104")
            {
                passwordLbl.Visible = true;
                encryptionCB.SelectedIndex = 1;
                passwordValTB.Visible = true;
                // A stored key is shown only as the mask text. OK treats that text as "keep the
                // stored key".
                if (globalprofile != null)
                {
                    // For WEP the key is also kept in the WPA2PSK field. Here the mask is shown
                    // for any non-null value, even an empty one, unlike WPA2PSKProfile, which also
                    // treats "" as no key.
                    if (globalprofile.WPA2PSK != null)
                    {
                        passwordValTB.Text = "•••••••••••";
                    }
                    else
                    {
                        passwordValTB.Clear();
                    }

                    // The network type is compared by its display text, the same text
                    // configureWindow put in netTypeValLbl.
                    if (DCUIHelper.GetStringNetworkType(globalprofile.networkType) == "Ad hoc")
                    {
                        keyindexLbl.Visible = false;
                        keyindexCB.Visible = false;
                    }
                    else
                    {
                        keyindexLbl.Visible = true;
                        keyindexCB.Visible = true;
                        // keyIndex is stored zero-based, so "0" selects item "1". This runs after
                        // encryptionCB.SelectedIndex = 1, whose handler resets the index to 0
                        // first.
                        keyindexCB.SelectedIndex = int.Parse(globalprofile.keyIndex);
                    }
                }
            }
            else encryptionCB.SelectedIndex = 0;
        }

        /// <summary>
        /// Ad hoc networks offer only Open and WPA2-Personal. WPA2-Personal always shows AES as its
        /// only encryption.
        /// </summary>
        private void WPA2PSKProfile()
        {
            if (globalprofile.networkType == DCNetworkType.DC_AdHoc)
            {
                autoCB.Visible = false;
                preferredCB.Visible = false;
                nonBroadcastCB.Visible = false;
                AthConnCB.Visible = false;
                securityCB.Items.Clear();
                securityCB.Items.Add("No authentication (Open)");
                securityCB.Items.Add("WPA2-Personal");
                // Selecting WPA2-Personal raises securityCB_SelectedIndexChanged, which clears the
                // key box and sets AES. The box is filled again further down, after that handler
                // has run.
                securityCB.SelectedIndex = 1;
                encryptionCB.SelectedIndex = 0;
            }
            else
            {
                // Same selection on the full list, with the same handler effect. The enterprise
                // controls are hidden again explicitly.
                securityCB.SelectedIndex = 1;
                keyindexLbl.Visible = false;
                keyindexCB.Visible = false;
                enterpriseLbl.Visible = false;
                enterpriseCB.Visible = false;
                Advancedbutton1.Visible = false;
                enterpriseSettingsBtn.Visible = false;
                
            }           
            // The list is rebuilt with a single item, so index 0 is always AES.
            encryptionCB.Items.Clear();
            encryptionCB.Items.Add("AES");
            passwordLbl.Visible = true;
            // An empty stored key counts as no key, so the box starts empty and OK will require a
            // new key.
            if (!String.IsNullOrEmpty(globalprofile.WPA2PSK))
            {
                // Shows the mask so that pressing OK without editing keeps the stored key.
                passwordValTB.Text = "•••••••••••";
            }
            else
            {
                passwordValTB.Clear();
            }
            passwordValTB.Visible = true;
            if (globalprofile != null)
            {
                // For non-infrastructure types the single AES item is rebuilt. In both cases
                // selecting index 0 raises encryptionCB_SelectedIndexChanged, whose AES branch
                // shows the key box.
                if (DCUIHelper.GetStringNetworkType(globalprofile.networkType) != "Infrastructure")
                {
                    encryptionCB.Items.Clear();
                    encryptionCB.Items.Add("AES");
                    
                }
                encryptionCB.SelectedIndex = 0;
            }
        }
        
        /// <summary>
        /// Ad hoc networks return early with only the two personal entries, and no security type is
        /// selected.
        /// </summary>
        private void WPA2Profile()
        {
            // index walks the flat list in steps of 3, and found counts entries, so found equals
            // the combo position of the triple at index.
            int index = 0;
            int found = 0;
            if (globalprofile.networkType == Pritebex.ObviZo.DCNetworkType.DC_AdHoc)
            {
                autoCB.Visible = false;
                preferredCB.Visible = false;
                nonBroadcastCB.Visible = false;
                AthConnCB.Visible = false;
                securityCB.Items.Clear();
                securityCB.Items.Add("No authentication (Open)");
                securityCB.Items.Add("WPA2-Personal");
                // The return also skips the XML fetch, so Eapxml stays "" for ad hoc profiles.
                return;
            }
            // Setting securityCB.SelectedIndex raises securityCB_SelectedIndexChanged. That
            // handler refills eapMethodInWcu and enterpriseCB, so the match loop below must run
            // after this selection.
            if (globalprofile.athConnParamsCCKM)
            {
                // In the designer list, index 3 is CCKM and index 2 is WPA2-Enterprise. Both reach
                // the same handler branch, which reloads the method list.
                securityCB.SelectedIndex = 3;
            }
            else
                securityCB.SelectedIndex = 2;
            keyindexLbl.Visible = false;
            keyindexCB.Visible = false;
            encryptionCB.Items.Clear();
            encryptionCB.Items.Add("AES");
            encryptionCB.SelectedIndex = 0;
            // For example, with triples at 0, 3 and 6 and eapMethodCount 9, a match on the second
            // triple stops with index 3 and found 1. If nothing matches, enterpriseCB keeps index
            // 0 from the handler.
            while ((index + 2) < eapMethodCount)
            {
                // The profile's stored eapType and eapAuthorId are compared as numbers with the
                // parsed strings of each triple.
                if (globalprofile.eapType == (int)Convert.ToDecimal((eapMethodInWcu[(index + 1)])) &&
                    globalprofile.eapAuthorId == (int)Convert.ToDecimal((eapMethodInWcu[(index + 2)])))
                {
                    // This selection raises enterpriseCB_SelectedIndexChanged, which clears
                    // Eapxml. The stored XML is therefore fetched only after it.
                    enterpriseCB.SelectedIndex = found;
                    break;
                }
                index += 3;
                found++;
            }

            // Only the formMain path swallows a failure here. On that path Eapxml stays "", and OK
            // then builds a default XML.
            if (_topParent != null)
            {
                try {
                    Eapxml = _topParent.Api.getEAPConfigXML(globalprofile.profileName);
                }
                catch(Exception){
                }
            }
            else if (_newProfileParent != null)
            {
                // On the other two parent paths a failure propagates to the constructor's catch.
                // That also skips the visibility settings below, so the tab keeps whatever state
                // it had reached.
                Eapxml = _newProfileParent.Api.getEAPConfigXML(globalprofile.profileName);
            }
            else
            {
                Eapxml = _apiParent.getEAPConfigXML(globalprofile.profileName);
            }
            // The enterprise controls are shown and the key controls hidden, after the handler has
            // run, so this state is the final one.
            enterpriseLbl.Visible = true;
            enterpriseCB.Visible = true;
            Advancedbutton1.Visible = true;
            passwordLbl.Visible = false;
            passwordValTB.Visible = false;
            pswdCB.Visible = false;
            enterpriseSettingsBtn.Visible = true;
        }

        /// <summary>
        /// Rebuilds the encryption and key controls for the chosen security type. For Enterprise
        /// and CCKM it also reloads the method list from the service.
        /// </summary>
        private void securityCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null before any choice is made, and then nothing changes.
            if (securityCB.SelectedItem != null)
            {
                enterpriseSettingsBtn.Visible = false;
                // Branches are chosen by item text, so renaming an item in the designer or in the
                // setup methods changes which branch runs.
                if (securityCB.SelectedItem.ToString() == "WPA2-Personal")
                {
                    keyindexLbl.Visible = false;
                    keyindexCB.Visible = false;
                    enterpriseLbl.Visible = false;
                    enterpriseCB.Visible = false;
                    Advancedbutton1.Visible = false;
                    enterpriseSettingsBtn.Visible = false;
                    encryptionCB.Items.Clear();
                    // Clearing the box drops the mask, so a switch to WPA2-Personal requires a new
                    // key unless WPA2PSKProfile fills the box again afterwards.
                    passwordValTB.Clear();
                    encryptionCB.Items.Add("AES");
                    // Raises encryptionCB_SelectedIndexChanged, whose AES branch shows the key
                    // box.
                    encryptionCB.SelectedIndex = 0;
                    passwordLbl.Visible = true;
                    passwordValTB.Visible = true;
                }
                else if (securityCB.SelectedItem.ToString() == "WPA2-Enterprise" || securityCB.SelectedItem.ToString() == "CCKM")
                {
                    keyindexLbl.Visible = false;
                    keyindexCB.Visible = false;
                    encryptionCB.Items.Clear();
                    encryptionCB.Items.Add("AES");
                    encryptionCB.SelectedIndex = 0;
                    // This selection uses the old list. The list is refilled below and index 0 is
                    // selected again, and each selection raises enterpriseCB_SelectedIndexChanged,
                    // which clears Eapxml.
                    if (enterpriseCB.Items.Count > 0)
                        enterpriseCB.SelectedIndex = 0;
                    enterpriseLbl.Visible = true;
                    enterpriseCB.Visible = true;
                    Advancedbutton1.Visible = true;
                    passwordLbl.Visible = false;

                    //To enable/disable pmkcaching for wpa2 and CCKM security types
                    if (globalprofile.authentication != DCAuthMethod.DC_Auth_WPA2)
                    {
                        // Applies to any loaded profile not stored as WPA2, for example a
                        // WPA2-Personal profile switched to Enterprise. The values go into
                        // globalprofile, and OK copies its fastRoaming when Eprofile is null.
                        globalprofile.fastRoaming.PMKCacheMode = true;
                        globalprofile.fastRoaming.PMKCacheSize = "1";
                        globalprofile.fastRoaming.PMKCacheTTL = "720";
                    }

                    String[] tempEapList = new string[0];
                    // Holds 50 strings, which is 16 complete triples.
                    eapMethodInWcu = new string[MAX_EAPMETHODS];
                    eapMethodCount = 0;

                    // Each parent exposes the same list of name, method and author id triples.
                    if (_topParent != null)
                    {
                        // The list is fetched again on every switch to Enterprise or CCKM, so it
                        // reflects what the service reports at that moment.
                        tempEapList = _topParent.Api.EAPtyp();
                    }
                    else if (_newProfileParent != null)
                    {
                        tempEapList = _newProfileParent.Api.EAPtyp();
                    }
                    else
                    {
                        tempEapList = _apiParent.EAPtyp();
                    }
                    // Drops the designer items. From here on, item n of enterpriseCB and triple n
                    // of eapMethodInWcu are added together.
                    enterpriseCB.Items.Clear();
                    // Next free slot in eapMethodInWcu. It advances only for kept entries, so the
                    // slots stay packed with no gaps.
                    int index = 0;
                    // Only complete triples are read, so a trailing one or two strings are
                    // ignored. A triple whose numbers fail to parse is skipped by the catch.
                    for (int i = 0; (i + 2) < tempEapList.Length; i += 3)
                    {
                        try
                        {
                            string tempeapName = tempEapList[i];
                            // The cast truncates the decimal, so "7" and "7.9" both give 7. A
                            // string that does not parse throws, and the catch skips the whole
                            // triple.
                            int eapMethod = (int)Convert.ToDecimal(tempEapList[(i + 1)]);
                            int authorId = (int)Convert.ToDecimal(tempEapList[(i + 2)]);

                            //TLS
                            if (eapMethod == EAP.TLS && authorId == AUTH_IDS.MSFT)
                                tempeapName = String.Copy("Microsoft: Smart Card or other certificate");
                            else if (eapMethod == EAP.PEAP && authorId == AUTH_IDS.MSFT)
                                tempeapName = String.Copy("Microsoft: Protected EAP (PEAP)");

                            // Only these (method, author id) pairs are offered. Other entries from
                            // the service are skipped, and their slots are not consumed.
                            if ((eapMethod == EAP.TLS && authorId == AUTH_IDS.MSFT) ||
                                (eapMethod == EAP.PEAP && authorId == AUTH_IDS.MSFT) ||
                                (eapMethod == EAP.LEAP && authorId == AUTH_IDS.CISCO) ||
                                (eapMethod == EAP.PEAP && authorId == AUTH_IDS.CISCO) ||
                                (eapMethod == EAP.FAST && authorId == AUTH_IDS.CISCO) ||
                                (eapMethod == EAP.TLS && authorId == AUTH_IDS.IGX) ||
                                (eapMethod == EAP.TTLS && authorId == AUTH_IDS.IGX) ||
                                (eapMethod == EAP.PEAP && authorId == AUTH_IDS.IGX))
                            {
                                // The same name goes to the combo and to the list, which keeps the
                                // two positions aligned for GetEapMethodName, WPA2Profile and OK.
                                enterpriseCB.Items.Add(tempeapName);
                                eapMethodInWcu[index] = String.Copy(tempeapName);
                                eapMethodInWcu[(index + 1)] = String.Copy(tempEapList[(i + 1)]);
                                eapMethodInWcu[(index + 2)] = String.Copy(tempEapList[(i + 2)]);
                                index += 3;
                                // Always three times the number of kept entries. For example, two
                                // kept entries give 6.
                                eapMethodCount = index;
                            }
                        }
                        catch (Exception)
                        {
                            
                            
                        }
                    }
                    // Selecting the first method raises enterpriseCB_SelectedIndexChanged and
                    // clears Eapxml. WPA2Profile makes its own selection and fetches the XML after
                    // this.
                    if (enterpriseCB.Items.Count > 0)
                        enterpriseCB.SelectedIndex = 0;
                    passwordValTB.Visible = false;
                    pswdCB.Visible = false;
                    enterpriseSettingsBtn.Visible = true;
                }
                else
                {
                    // Open, and any item text not matched above, reset encryption to "none" and
                    // "WEP" and hide the key and enterprise controls.
                    keyindexLbl.Visible = false;
                    keyindexCB.Visible = false;
                    enterpriseLbl.Visible = false;
                    enterpriseCB.Visible = false;
                    Advancedbutton1.Visible = false;
                    encryptionCB.Items.Clear();
                    encryptionCB.Items.Add("none");
                    encryptionCB.Items.Add("WEP");
                    // Selecting "none" raises encryptionCB_SelectedIndexChanged, whose last branch
                    // hides the key controls again.
                    encryptionCB.SelectedIndex = 0;
                    passwordLbl.Visible = false;
                    passwordValTB.Visible = false;
                    pswdCB.Visible = false;
                }
            }
        }

        /// <summary>
        /// WEP shows a key index except on ad hoc networks. AES hides the key for WPA2-Enterprise.
        /// Any other choice hides both.
        /// </summary>
        private void encryptionCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The branch is chosen by item text. "none" and any other text fall to the last
            // branch.
            if (encryptionCB.SelectedItem.ToString() == "WEP")
            {
                passwordLbl.Visible = true;
                passwordValTB.Visible = true;
                if (globalprofile != null)
                {
                    if (DCUIHelper.GetStringNetworkType(globalprofile.networkType) == "Ad hoc")
                    {
                        keyindexLbl.Visible = false;
                        keyindexCB.Visible = false;
                    }
                    else
                    {
                        keyindexLbl.Visible = true;
                        keyindexCB.Visible = true;
                        // A new WEP choice always starts at the first key index.
                        keyindexCB.SelectedIndex = 0;
                    }
                }

            }
            else if (encryptionCB.SelectedItem.ToString() == "AES")
            {
                passwordLbl.Visible = true;
                passwordValTB.Visible = true;
                keyindexLbl.Visible = false;
                keyindexCB.Visible = false;
                // With CCKM the key box is shown here. securityCB_SelectedIndexChanged hides the
                // label and box again after it selects AES.
                if (securityCB.SelectedItem.ToString() == "WPA2-Enterprise")
                {
                    passwordLbl.Visible = false;
                    passwordValTB.Visible = false;
                    pswdCB.Visible = false;
                }
            }
            else
            {
                passwordLbl.Visible = false;
                passwordValTB.Visible = false;
                pswdCB.Visible = false;
                keyindexLbl.Visible = false;
                keyindexCB.Visible = false;
            }
        }

        /// <summary>
        /// Builds EapHostConfig XML for the given type. The method and author id fill Type and
        /// AuthorId, and VendorId and VendorType are always 0. Inside Config, peaptype names the
        /// element that wraps the method settings.
        /// </summary>
        private string ConstructEapXml(DCEapType eap)
        {
            string tempEap;
            int method = 0;
            int authorid = 0;

            // Types without a case, such as DC_PeapMSChap and DC_TLS, put method 0 and author id 0
            // into the XML.
            switch (eap)
            {
                case DCEapType.DC_CiscoLeap:
                    method = EAP.LEAP;
                    authorid = AUTH_IDS.CISCO; ; break;
                case DCEapType.DC_CiscoPeapGTC:
                    method = EAP.PEAP;
                    authorid = AUTH_IDS.CISCO; break;
                case DCEapType.DC_CiscoFast:
                    method = EAP.FAST;
                    authorid = AUTH_IDS.CISCO; break;
                case DCEapType.DC_IgxTLS:
                    method = EAP.TLS;
                    authorid = AUTH_IDS.IGX; break;
                case DCEapType.DC_IgxTTLS:
                    method = EAP.TTLS;
                    authorid = AUTH_IDS.IGX; break;
                case DCEapType.DC_IgxPeap:
                    method = EAP.PEAP;
                    authorid = AUTH_IDS.IGX; break;
            }
            // The wrapper is eapPeap for every type except DC_CiscoFast and DC_CiscoLeap.
            string peaptype = "eapPeap";
            if (eap == DCEapType.DC_CiscoFast)
            {
                peaptype = "eapFast";
            }
            else if (eap == DCEapType.DC_CiscoLeap)
            {
                peaptype = "eapLeap";
            }
            // This prefix opens Config and the wrapper element, and each branch below closes both.
            // For DC_IgxTTLS, for example, Type holds EAP.TTLS, AuthorId holds AUTH_IDS.IGX, and
            // the wrapper is eapPeap.
            tempEap = String.Format("<EapHostConfig xmlns=\"http://www.microsoft.com/provisioning/EapHostConfig\"><EapMethod><Type xmlns=\"http://www.microsoft.com/provisioning/EapCommon\">{0}</Type><VendorId xmlns=\"http://www.microsoft.com/provisioning/EapCommon\">0</VendorId><VendorType xmlns=\"http://www.microsoft.com/provisioning/EapCommon\">0</VendorType><AuthorId xmlns=\"http://www.microsoft.com/provisioning/EapCommon\">{1}</AuthorId></EapMethod><Config xmlns=\"http://www.microsoft.com/provisioning/EapHostConfig\"><{2} xmlns=\"http://www.cisco.com/CCX\">",
                method,authorid,peaptype);

            // DC_CiscoLeap gets only a password source. Every other type gets server
            // certificate settings, an identity pattern, fast reconnect and an inner method list.
            if (eap == DCEapType.DC_CiscoLeap)
            {
                tempEap += String.Format("<passwordSource><passwordFromLogon/></passwordSource></{0}></Config></EapHostConfig>",peaptype);
            }
            else
            {

            // Only DC_CiscoFast adds the PAC and posture block.
            if (eap == DCEapType.DC_CiscoFast)
            {

                 // FAST gets the same certificate block as the other types, plus PAC provisioning
                 // with automatic grouping and posture turned off.
                 tempEap += "<validateServerCertificate><anyServerName/><validateChainWithSpecificCa/><userValidatesUntrustedServerCertificate>true</userValidatesUntrustedServerCertificate></validateServerCertificate><usePac><allowUnauthPacProvisioning>true</allowUnauthPacProvisioning><autoGrouping>true</autoGrouping><userValidatesServerIdFromUnauthProv>true</userValidatesServerIdFromUnauthProv><unauthProvAllowedTilPacReceived>false</unauthProvAllowedTilPacReceived><validateWithSpecificPacs/></usePac><enablePosture>false</enablePosture>";
            }
             else
             {

                  tempEap += "<validateServerCertificate><anyServerName/><validateChainWithSpecificCa/><userValidatesUntrustedServerCertificate>true</userValidatesUntrustedServerCertificate></validateServerCertificate>";

             }
            // Both inner methods are listed unless the type narrows the list to one.
            string methods = "<eapGtc/><eapMschapv2/>";
            // DC_CiscoPeapGTC keeps only GTC and DC_IgxTTLS keeps only MSCHAPv2. DC_IgxTLS,
            // DC_IgxPeap and DC_CiscoFast list both.
            if (eap == DCEapType.DC_CiscoPeapGTC)
            {
                methods = "<eapGtc/>";
            }
            else if (eap == DCEapType.DC_IgxTTLS)
            {
                methods = "<eapMschapv2/>";
            }
            // Closes the wrapper with the same peaptype that opened it. Anonymous is the outer
            // identity, and the inner password comes from logon.
            tempEap += string.Format("<unprotectedIdentityPattern encryptContent=\"false\">anonymous</unprotectedIdentityPattern><enableFastReconnect><alwaysAttempt/></enableFastReconnect><authMethods><builtinMethods><authenticateWithPassword><passwordSource><passwordFromLogon/></passwordSource><methods>{0}</methods></authenticateWithPassword></builtinMethods></authMethods></{1}></Config></EapHostConfig>",methods,peaptype);
            }

            return tempEap;
        }

        /// <summary>
        /// Validates the key, fills a new DCProfile from the controls, saves it with Eapxml through
        /// the parent, and then stores or blanks the EAP credentials. A rejected key sets
        /// DialogResult to Retry and returns before any save. A non-zero retcode is not reported
        /// here: the credentials are not stored, and the blanking check still runs.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            uint retcode = 0;
            // A fresh profile is filled from the controls. Only network type and the enterprise
            // extras are taken from the loaded profile.
            DCProfile prof = new DCProfile();
            prof.autoConnect = autoCB.Checked;
            prof.ssid = ssidValLbl.Text;
            prof.profileName = nameValLbl.Text;
            prof.networkType = globalprofile.networkType;
            prof.nonBroadcast = nonBroadcastCB.Checked;
            // Defaults to "0". Only the WEP paths and the reused-key path change it.
            prof.keyIndex = "0";

            // Unchecking autoCB also unchecks this box, so autoSwitch is true only together with
            // autoConnect.
            prof.autoSwitch = preferredCB.Checked;
            // Index 3 (CCKM) is not set here. It is turned into WPA2 further down, which is why
            // the checks before that point also test for SelectedIndex == 3.
            switch (securityCB.SelectedIndex)
            {
                case 0:
                    prof.authentication = DCAuthMethod.DC_Auth_Open;
                    break;
                case 2:
                    prof.authentication = DCAuthMethod.DC_Auth_WPA2;
                    break;
                case 1:
                    prof.authentication = DCAuthMethod.DC_Auth_WPA2PSK;
                    break;
            }
            // Encryption is chosen by the text of the selected item. This matches the lowercase
            // "none" that OpenProfile and securityCB_SelectedIndexChanged add.
            if (encryptionCB.Items[encryptionCB.SelectedIndex].ToString() == "AES")
            {
                prof.encryption = DCEncryptionMethod.DC_Encrypt_AES;
            }
            else if (encryptionCB.Items[encryptionCB.SelectedIndex].ToString() == "none")
            {
                prof.encryption = DCEncryptionMethod.DC_Encrypt_None;
            }
            else
            {
                // Any other item, which in these lists is "WEP", maps to DC_Encrypt_WEP104.
                prof.encryption = DCEncryptionMethod.DC_Encrypt_WEP104;
            }
            // The mask text is a sentinel. If it is still there, the user did not retype the key,
            // and the stored key is reused below instead of being checked as new input.
            if (passwordValTB.Text != "•••••••••••")
            {
                // Only WEP and WPA2-Personal keys are checked. Every other combination takes the
                // else branch at the end of this block.
                if (prof.encryption == DCEncryptionMethod.DC_Encrypt_WEP104 || prof.authentication == DCAuthMethod.DC_Auth_WPA2PSK)
                {
                    if (prof.encryption == DCEncryptionMethod.DC_Encrypt_WEP104)
                    {
                        // WEP accepts 5 or 13 characters as typed, or 10 or 26 characters when all
                        // of them are hex digits. For example, "abcde" and "0123456789" both pass,
                        // while "012345678g" fails the hex test.
                        if ((passwordValTB.Text.Length == 5 || passwordValTB.Text.Length == 13))
                        {
                            prof.WPA2PSK = passwordValTB.Text;
                            prof.protectedVal = false;
                            // Ad hoc profiles always save key index "0" because the index box is
                            // hidden for them.
                            if (prof.networkType != Pritebex.ObviZo.DCNetworkType.DC_AdHoc)
                            {
                                // The zero-based combo position is saved, the same form that
                                // OpenProfile parses back into SelectedIndex.
                                prof.keyIndex = keyindexCB.SelectedIndex.ToString();
                            }
                            else
                                prof.keyIndex = "0";
                        }
                        else if (passwordValTB.Text.Length == 10 || passwordValTB.Text.Length == 26)
                        {
                            // The whole text must be hex digits because \A and \Z anchor both
                            // ends. For example, "0123456789" passes and "0123 45678" fails.
                            if (System.Text.RegularExpressions.Regex.IsMatch(passwordValTB.Text, "\\A\\b[0-9a-fA-F]+\\b\\Z"))
                            {
                                prof.WPA2PSK = passwordValTB.Text;
                                prof.protectedVal = false;
                                if (prof.networkType != Pritebex.ObviZo.DCNetworkType.DC_AdHoc)
                                {
                                    prof.keyIndex = keyindexCB.SelectedIndex.ToString();
                                }
                                else
                                    prof.keyIndex = "0";
                            }
                            else
                            {
                                MessageBox.Show("The Network Key you entered is invalid. \n Type the key again using 5 or 13 characters; or 10 or 26 characters using digits 0-9 and letters A-F");
                                // A Button's DialogResult is copied to the form before Click runs,
                                // so this replaces that OK with Retry. The return skips the save,
                                // and the caller can tell that the key was rejected.
                                this.DialogResult = DialogResult.Retry;
                                return;
                            }
                        }
                        else
                        {
                            // Lengths other than 5, 10, 13 and 26 end here. An 8-character WEP
                            // key, for example, is rejected.
                            MessageBox.Show("The Network Key you entered is invalid. \n Type the key again using 5 or 13 characters ; or 10 or 26 characters using digits 0-9 and letters A-F");
                            this.DialogResult = DialogResult.Retry;
                            return;
                        }
                    }
                    else
                    {
                        // A WPA2-Personal key must be 8 to 64 characters. A key of all hex digits
                        // passes at any length in that range. Any other key must be 63 characters
                        // or fewer, so 64 hex digits pass but 64 characters that include a "g" are
                        // rejected.
                        if (passwordValTB.Text.Length >= 8 && passwordValTB.Text.Length <= 64)
                        {
                            // For example, a 12-character or a 64-character all-hex key passes
                            // here without the 63-character limit.
                            if (System.Text.RegularExpressions.Regex.IsMatch(passwordValTB.Text, "\\A\\b[0-9a-fA-F]+\\b\\Z"))
                            {
                                prof.WPA2PSK = passwordValTB.Text;
                                prof.protectedVal = false;
                            }
                            else
                            {
                                if (passwordValTB.Text.Length <= 63)
                                {
                                    prof.WPA2PSK = passwordValTB.Text;
                                    prof.protectedVal = false;
                                }
                                else
                                {
                                    MessageBox.Show("The Network you entered is invalid. \n Type the key again using atleast 8 characters and using a max length of 63 characters or 64 characters using 0-9 and A-F characters ");
                                    this.DialogResult = DialogResult.Retry;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show("The Network you entered is invalid. \n Type the key again using atleast 8 characters and using a max length of 63 characters or 64 characters using 0-9 and A-F characters ");
                            this.DialogResult = DialogResult.Retry;
                            return;
                        }
                    }
                }
                else
                {
                    prof.WPA2PSK = "dfhsg";
                }
            }
            else
            {
                // The stored key is reused unchanged and is marked protectedVal true. Newly typed
                // keys are marked false.
                if(globalprofile.WPA2PSK != "" && globalprofile.WPA2PSK != null)
                {
                    prof.WPA2PSK = globalprofile.WPA2PSK;
                    // The key index comes from the combo, which OpenProfile set from the profile
                    // for WEP. With no selection (-1), Math.Max turns it into "0".
                    prof.keyIndex = Math.Max(keyindexCB.SelectedIndex, 0).ToString();
                    prof.protectedVal = true;
                }
                else prof.WPA2PSK = "dfhsg";         
            }
            // Enterprise extras come from the profile edited in the advanced dialog when there is
            // one. Otherwise they come from the profile loaded at open.
            if (prof.authentication == DCAuthMethod.DC_Auth_WPA2 || securityCB.SelectedIndex == 3)
            {
                // These are copied only for WPA2 and CCKM. Other profiles keep the defaults of the
                // new DCProfile.
                if (Eprofile != null)
                {
                    prof.fastRoaming = Eprofile.fastRoaming;
                    prof.singleSignOn = Eprofile.singleSignOn;
                    prof.authMode = Eprofile.authMode;
                    prof.FIPSMode = Eprofile.FIPSMode;
                }
                else
                {
                    prof.fastRoaming = globalprofile.fastRoaming;
                    prof.singleSignOn = globalprofile.singleSignOn;
                    prof.authMode = globalprofile.authMode;
                    prof.FIPSMode = globalprofile.FIPSMode;
                }
            }
            // CCKM is saved as WPA2 with athConnParamsCCKM set. WPA2Profile reads that flag back
            // to select the CCKM entry again.
            if (securityCB.SelectedIndex == 3)
            {
                prof.authentication = DCAuthMethod.DC_Auth_WPA2;
                prof.athConnParamsCCKM = true;
            }
            else
                prof.athConnParamsCCKM = false;
            // A default EAP XML is built only when neither the service nor the settings dialog
            // supplied one. This runs after the CCKM mapping, so it covers CCKM too.
            if (Eapxml == "" && prof.authentication == DCAuthMethod.DC_Auth_WPA2)
            {
                int index = enterpriseCB.SelectedIndex;

                // Turns the combo position into the start of its triple. For example, the third
                // item starts at 6 and reads strings 6, 7 and 8.
                index *= 3;

                // A selection past the last complete triple builds no XML, so Eapxml stays empty.
                if ((index + 2) < eapMethodCount)
                {
                    string method = eapMethodInWcu[index];
                    // The method chosen is the one the profile names (SetEapType writes prof.eap).
                    foreach (DCEapType eap in Enum.GetValues(typeof(DCEapType)))
                        if (GetEapMethodName(eap) == method)
                            prof.eap = eap;
                    // The numbers come from the same triple as the name, so they describe the
                    // selected item.
                    int eapMethod = (int)Convert.ToDecimal(eapMethodInWcu[(index + 1)]);
                    int authorId = (int)Convert.ToDecimal(eapMethodInWcu[(index + 2)]);
                    // Only pairs kept by the securityCB filter can appear here. The two
                    // AUTH_IDS.MSFT pairs match no branch, so they leave Eapxml empty.
                    if (eapMethod == EAP.LEAP && authorId == AUTH_IDS.CISCO)
                    {
                        Eapxml = ConstructEapXml(DCEapType.DC_CiscoLeap);
                    }
                    else if (eapMethod == EAP.PEAP && authorId == AUTH_IDS.CISCO)
                    {
                        Eapxml = ConstructEapXml(DCEapType.DC_CiscoPeapGTC);
                    }
                    else if (eapMethod == EAP.FAST && authorId == AUTH_IDS.CISCO)
                    {
                        Eapxml = ConstructEapXml(DCEapType.DC_CiscoFast);
                    }
                    else if (eapMethod == EAP.TLS && authorId == AUTH_IDS.IGX)
                    {
                        Eapxml = ConstructEapXml(DCEapType.DC_IgxTLS);
                    }
                    else if (eapMethod == EAP.TTLS && authorId == AUTH_IDS.IGX)
                    {
                        Eapxml = ConstructEapXml(DCEapType.DC_IgxTTLS);
                    }
                    else if (eapMethod == EAP.PEAP && authorId == AUTH_IDS.IGX)
                    {
                        Eapxml = ConstructEapXml(DCEapType.DC_IgxPeap);
                    }
                    else if (eapMethod == EAP.MSCHAPv2 && authorId == AUTH_IDS.IGX)
                    {
                        // MSCHAPv2 with the IGX author id also builds the IGX PEAP XML.
                        Eapxml = ConstructEapXml(DCEapType.DC_IgxPeap);
                    }
                }
            }
            // Taken from the connection tab for every security type.
            prof.athConnEnabled = AthConnCB.Checked;

            if (_topParent != null)
            {
                // A return of 0 counts as success. Every other value skips the credential storage.
                retcode = _topParent.Api.SaveProfile(prof, Eapxml);
                if (retcode == 0)
                {
                    // Credentials typed in the advanced dialog are stored only after a successful
                    // save (retcode 0). The return skips the clearing block below.
                    if (prof.authentication == DCAuthMethod.DC_Auth_WPA2 || securityCB.SelectedIndex == 3)
                    {
                        if (user != null && user != "")
                        {
                            // The selected text is compared with the service's name for PEAP
                            // MSCHAP. When GetEapMethodName finds no entry it returns "", and that
                            // matches only an empty item text.
                            if (enterpriseCB.SelectedItem.ToString() == GetEapMethodName(DCEapType.DC_PeapMSChap))
                            {
                                _topParent.Api.saveeapuserdata(prof.profileName, user, pswd);
                                return;
                            }
                        }
                    }
                }

                // Stored EAP credentials are blanked when the profile keeps saved credentials but
                // the new settings no longer use them, or when the user asked for them to be
                // deleted.
                if ((globalprofile.saveEapUserCred && prof.authMode != "user") ||
                    (globalprofile.saveEapUserCred && globalprofile.eap == DCEapType.DC_PeapMSChap && enterpriseCB.SelectedIndex != 1) ||
                    (globalprofile.saveEapUserCred && delEapData))
                {
                    // An empty user and password are sent to blank the stored credentials for this
                    // profile name.
                    _topParent.Api.saveeapuserdata(prof.profileName, "", "");
                }
            }
            else if (_newProfileParent != null)
            {
                // Same sequence as the formMain branch, through FrmNewProfile's Api.
                retcode = _newProfileParent.Api.SaveProfile(prof, Eapxml);
                if (retcode == 0)
                {
                    if (prof.authentication == DCAuthMethod.DC_Auth_WPA2 || securityCB.SelectedIndex == 3)
                    {
                        if (user != null && user != "")
                        {
                            if (enterpriseCB.SelectedItem.ToString() == GetEapMethodName(DCEapType.DC_PeapMSChap))
                            {
                                _newProfileParent.Api.saveeapuserdata(prof.profileName, user, pswd);
                                return;
                            }
                        }
                    }
                }
                if ((globalprofile.saveEapUserCred && prof.authMode != "user") ||
                   (globalprofile.saveEapUserCred && globalprofile.eap == DCEapType.DC_PeapMSChap && enterpriseCB.SelectedIndex != 1) ||
                   (globalprofile.saveEapUserCred && delEapData))
                {
                    _newProfileParent.Api.saveeapuserdata(prof.profileName, "", "");
                }
            }
            else
            {
                // Same sequence again, calling the helper directly.
                retcode = _apiParent.SaveProfile(prof, Eapxml);
                if (retcode == 0)
                {
                    if (prof.authentication == DCAuthMethod.DC_Auth_WPA2 || securityCB.SelectedIndex == 3)
                    {
                        if (user != null && user != "")
                        {
                            if (enterpriseCB.SelectedItem.ToString() == GetEapMethodName(DCEapType.DC_PeapMSChap))
                            {
                                _apiParent.saveeapuserdata(prof.profileName, user, pswd);
                                return;
                            }
                        }
                    }
                }
                if ((globalprofile.saveEapUserCred && prof.authMode != "user") ||
                    (globalprofile.saveEapUserCred && globalprofile.eap == DCEapType.DC_PeapMSChap && enterpriseCB.SelectedIndex != 1) ||
                    (globalprofile.saveEapUserCred && delEapData))
                {
                    _apiParent.saveeapuserdata(prof.profileName, "", "");
                }
            }
        }

        /// <summary>
        /// The button's DialogResult is Cancel, so the dialog closes without saving. Nothing else
        /// is done here.
        /// </summary>
        private void cancelBtn_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Editing starts from the current XML when there is some. Otherwise the service is asked
        /// to start from the saved profile by name. The result replaces Eapxml and is what OK
        /// saves.
        /// </summary>
        private void enterpriseSettingsBtn_Click(object sender, EventArgs e)
        {
            // With no selection, the method name from the previous call is reused.
            if (enterpriseCB.SelectedIndex >= 0)
                eapType = (string)enterpriseCB.SelectedItem;
            // If no method has ever been selected, eapType is "" and the click does nothing.
            if (eapType != "")
            {
                // Null and empty XML both take the profile-name path below.
                if (Eapxml != "" && Eapxml != null)
                {
                    if (_topParent != null)
                    {
                        // Starts from the current XML. this.Handle is passed as the window handle
                        // for the service's configuration UI.
                        Eapxml = _topParent.Api.EAPConfigUItemp(Eapxml, eapType, this.Handle);
                    }
                    else if (_newProfileParent != null)
                    {
                        Eapxml = _newProfileParent.Api.EAPConfigUItemp(Eapxml, eapType, this.Handle);
                    }
                    else
                    {
                        Eapxml = _apiParent.EAPConfigUItemp(Eapxml, eapType, this.Handle);
                    }
                }
                else
                {
                    if (_topParent != null)
                    {
                        // No XML yet, so the service starts from the saved profile by name. An
                        // unsaved profile name starts from whatever the service holds for it.
                        Eapxml = _topParent.Api.EAPConfigUI(globalprofile.profileName, eapType, this.Handle);
                    }
                    else if (_newProfileParent != null)
                    {
                        Eapxml = _newProfileParent.Api.EAPConfigUI(globalprofile.profileName, eapType, this.Handle);
                    }
                    else
                    {
                        Eapxml = _apiParent.EAPConfigUI(globalprofile.profileName, eapType, this.Handle);
                    }
                }
            }
        }

        private void pswdCB_CheckStateChanged(object sender, EventArgs e)
        {
            if (pswdCB.CheckState == CheckState.Checked)
            {
                // '\0' turns masking off so the text is shown. Unchecking puts the bullet mask
                // back.
                passwordValTB.PasswordChar = '\0';
                if (globalprofile.WPA2PSK != null)
                {
                    byte[] PSKval = Encoding.ASCII.GetBytes(globalprofile.WPA2PSK);
                    int PSKlen = PSKval.Length;
                }
            }
            else passwordValTB.PasswordChar = '•';
        }

        /// <summary>
        /// Any click erases the box, which removes the mask so the key is retyped in full. It also
        /// erases a partly typed key.
        /// </summary>
        private void passwordValTB_MouseClick(object sender, MouseEventArgs e)
        {
            passwordValTB.Clear();
        }

        /// <summary>
        /// Unchecking auto connect also unchecks preferred, so autoSwitch is saved true only
        /// together with autoConnect.
        /// </summary>
        private void autoCB_CheckedChanged(object sender, EventArgs e)
        {
            if (autoCB.Checked)
            {
                preferredCB.Enabled = true;
            }
            else
            {
                preferredCB.Enabled = false;
                // Clearing Checked here is what keeps a disabled preferredCB from saving true.
                preferredCB.Checked = false;
            }
        }

        /// <summary>
        /// Any change of method discards the loaded or edited XML. After that, OK builds a default
        /// XML and the settings button starts from the profile through EAPConfigUI instead of
        /// EAPConfigUItemp.
        /// </summary>
        private void enterpriseCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no profile loaded the XML is left as it is. configureWindow sets globalprofile
            // before any setup selection.
            if (globalprofile != null)
                Eapxml = "";
        }

        /// <summary>
        /// Set only by the DCApiHelper constructor. Every service call falls back to it when both
        /// form parents are null, so it must be set on that path.
        /// </summary>
        public DCApiHelper _apiParent;

        /// <summary>
        /// On Cancel the typed credentials are dropped, so OK will not store them. delEapData keeps
        /// its value from the last OK.
        /// </summary>
        private void Advancedbutton1_Click(object sender, EventArgs e)
        {
            DialogResult result;
            // The dialog gets the loaded profile, this form and the selected method name.
            // SelectedItem must be non-null, which holds once the enterprise list has a selection.
            using (AdvancedSettings settingsForm = new AdvancedSettings(globalprofile, this, enterpriseCB.SelectedItem.ToString()))
            {
                result = settingsForm.ShowDialog();
                if (result == DialogResult.OK)
                {
                    user = settingsForm.userName;
                    pswd = settingsForm.password;
                    // Stored until OK. When true, OK's blanking check clears the saved
                    // credentials, provided the profile had saved ones.
                    delEapData = settingsForm.deletepassword;
                }
                else
                {
                    user = "";
                    pswd = "";
                }
            }
        }
    }
}
