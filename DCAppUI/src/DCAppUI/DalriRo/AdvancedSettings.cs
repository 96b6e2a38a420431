/*
 * A dialog that edits a network profile's 802.1X authentication mode, its single sign-on options
 * and its 802.11 fast-roaming choice. The profile constructor loads the parent's pending edited
 * profile (or, failing that, the profile passed in) into the controls after defaults and the mode
 * list are set up. Handlers enable or disable dependent controls as boxes and selections change,
 * and the save button gathers a user name and password through a credentials dialog. OK builds a
 * fresh profile from the control states, hands it back to the parent as Eprofile, and records the
 * delete-credentials choice in deletepassword.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Pritebex.ObviZo;
using DCAppUI;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DCAppUI.DalriRo
{
    /// <summary>
    /// This form contains advanced connection settings for different network types
    /// </summary>
    public class AdvancedSettings : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox Delete_credentials_checkBox2;
        private System.Windows.Forms.CheckBox Specify_Auth_Mode_checkBox1;
        private System.Windows.Forms.ComboBox Authentication_mode_comboBox1;
        private System.Windows.Forms.Button save_credential_Button;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox sign_on_checkBox3;
        private System.Windows.Forms.NumericUpDown Max_Delay_numericUpDown1;
        private System.Windows.Forms.CheckBox checkBox5;
        private System.Windows.Forms.Label Delay_label1;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button OK_button1;
        private System.Windows.Forms.ToolTip toolTip2;
        private System.Windows.Forms.ToolTip toolTip3;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolTip toolTip4;
        private System.Windows.Forms.RadioButton PMKRB;
        private System.Windows.Forms.RadioButton OKCRB;

        protected override void Dispose(bool disposing)
        {
            // The container owns the four tool tips created with it, so disposing it releases
            // them; when called from the finalizer (disposing false), managed cleanup is skipped.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: most single sign-on and credential controls start disabled, the delay
        /// box is limited to 1..120, and checkBox4 and radioButton1 start checked; the combo's
        /// literal items are later replaced by the key/value binding.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Delete_credentials_checkBox2 = new System.Windows.Forms.CheckBox();
            this.Specify_Auth_Mode_checkBox1 = new System.Windows.Forms.CheckBox();
            this.Authentication_mode_comboBox1 = new System.Windows.Forms.ComboBox();
            this.save_credential_Button = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.sign_on_checkBox3 = new System.Windows.Forms.CheckBox();
            this.Max_Delay_numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.Delay_label1 = new System.Windows.Forms.Label();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.OKCRB = new System.Windows.Forms.RadioButton();
            this.PMKRB = new System.Windows.Forms.RadioButton();
            this.button2 = new System.Windows.Forms.Button();
            this.OK_button1 = new System.Windows.Forms.Button();
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip3 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip4 = new System.Windows.Forms.ToolTip(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Max_Delay_numericUpDown1)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(12, 18);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(352, 413);
            this.tabControl1.TabIndex = 1;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(344, 387);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "802.1X settings";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupBox1.Controls.Add(this.Delete_credentials_checkBox2);
            this.groupBox1.Controls.Add(this.Specify_Auth_Mode_checkBox1);
            this.groupBox1.Controls.Add(this.Authentication_mode_comboBox1);
            this.groupBox1.Controls.Add(this.save_credential_Button);
            this.groupBox1.Location = new System.Drawing.Point(16, 18);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(322, 86);
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            // 
            // Delete_credentials_checkBox2
            // 
            this.Delete_credentials_checkBox2.AutoSize = true;
            this.Delete_credentials_checkBox2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Delete_credentials_checkBox2.Enabled = false;
            this.Delete_credentials_checkBox2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Delete_credentials_checkBox2.Location = new System.Drawing.Point(16, 50);
            this.Delete_credentials_checkBox2.Name = "Delete_credentials_checkBox2";
            this.Delete_credentials_checkBox2.Size = new System.Drawing.Size(167, 17);
            this.Delete_credentials_checkBox2.TabIndex = 4;
            this.Delete_credentials_checkBox2.Text = "Delete credentials for all users\r\n";
            this.Delete_credentials_checkBox2.UseVisualStyleBackColor = false;
            // 
            // Specify_Auth_Mode_checkBox1
            // 
            this.Specify_Auth_Mode_checkBox1.AutoSize = true;
            this.Specify_Auth_Mode_checkBox1.Location = new System.Drawing.Point(16, 0);
            this.Specify_Auth_Mode_checkBox1.Name = "Specify_Auth_Mode_checkBox1";
            this.Specify_Auth_Mode_checkBox1.Size = new System.Drawing.Size(160, 17);
            this.Specify_Auth_Mode_checkBox1.TabIndex = 0;
            this.Specify_Auth_Mode_checkBox1.Text = "Specify authentication mode";
            this.Specify_Auth_Mode_checkBox1.UseVisualStyleBackColor = true;
            this.Specify_Auth_Mode_checkBox1.CheckStateChanged += new System.EventHandler(this.Specify_Auth_Mode_checkBox1_CheckedChanged);
            // 
            // Authentication_mode_comboBox1
            // 
            this.Authentication_mode_comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Authentication_mode_comboBox1.Enabled = false;
            this.Authentication_mode_comboBox1.FormattingEnabled = true;
            this.Authentication_mode_comboBox1.Items.AddRange(new object[] {
            "User or computer authentication ",
            "Computer authentication ",
            "User authentication ",
            "Guest authentication "});
            this.Authentication_mode_comboBox1.Location = new System.Drawing.Point(16, 23);
            this.Authentication_mode_comboBox1.Name = "Authentication_mode_comboBox1";
            this.Authentication_mode_comboBox1.Size = new System.Drawing.Size(178, 21);
            this.Authentication_mode_comboBox1.TabIndex = 1;
            this.Authentication_mode_comboBox1.Tag = DcMainRes._strGroup6;
            this.Authentication_mode_comboBox1.SelectedIndexChanged += new System.EventHandler(this.Authentication_mode_comboBox1_SelectedIndexChanged);
            // 
            // save_credential_Button
            // 
            this.save_credential_Button.Enabled = false;
            this.save_credential_Button.Location = new System.Drawing.Point(206, 21);
            this.save_credential_Button.Name = "save_credential_Button";
            this.save_credential_Button.Size = new System.Drawing.Size(110, 23);
            this.save_credential_Button.TabIndex = 2;
            this.save_credential_Button.Text = "Save credentials";
            this.save_credential_Button.UseVisualStyleBackColor = true;
            this.save_credential_Button.Click += new System.EventHandler(this.save_credential_Button_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.groupBox2.Controls.Add(this.sign_on_checkBox3);
            this.groupBox2.Controls.Add(this.Max_Delay_numericUpDown1);
            this.groupBox2.Controls.Add(this.checkBox5);
            this.groupBox2.Controls.Add(this.Delay_label1);
            this.groupBox2.Controls.Add(this.checkBox4);
            this.groupBox2.Controls.Add(this.radioButton1);
            this.groupBox2.Controls.Add(this.radioButton2);
            this.groupBox2.Location = new System.Drawing.Point(16, 110);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(322, 190);
            this.groupBox2.TabIndex = 16;
            this.groupBox2.TabStop = false;
            // 
            // sign_on_checkBox3
            // 
            this.sign_on_checkBox3.AutoSize = true;
            this.sign_on_checkBox3.Location = new System.Drawing.Point(16, 0);
            this.sign_on_checkBox3.Name = "sign_on_checkBox3";
            this.sign_on_checkBox3.Size = new System.Drawing.Size(201, 17);
            this.sign_on_checkBox3.TabIndex = 4;
            this.sign_on_checkBox3.Text = "Enable single sign on for this network";
            this.sign_on_checkBox3.UseVisualStyleBackColor = true;
            this.sign_on_checkBox3.CheckStateChanged += new System.EventHandler(this.sign_on_checkBox3_CheckedChanged);
            // 
            // Max_Delay_numericUpDown1
            // 
            this.Max_Delay_numericUpDown1.Enabled = false;
            this.Max_Delay_numericUpDown1.Location = new System.Drawing.Point(216, 83);
            this.Max_Delay_numericUpDown1.Maximum = new decimal(new int[] {
            120,
            0,
            0,
            0});
            this.Max_Delay_numericUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Max_Delay_numericUpDown1.Name = "Max_Delay_numericUpDown1";
            this.Max_Delay_numericUpDown1.Size = new System.Drawing.Size(82, 20);
            this.Max_Delay_numericUpDown1.TabIndex = 9;
            this.Max_Delay_numericUpDown1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Max_Delay_numericUpDown1.ValueChanged += new System.EventHandler(this.Max_Delay_numericUpDown1_ValueChanged);
            // 
            // checkBox5
            // 
            this.checkBox5.AutoSize = true;
            this.checkBox5.Enabled = false;
            this.checkBox5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBox5.Location = new System.Drawing.Point(16, 141);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Size = new System.Drawing.Size(274, 43);
            this.checkBox5.TabIndex = 8;
            this.checkBox5.Text = "\r\nThis network uses separate virtual LANs for machine\r\nand user authentication";
            this.checkBox5.UseVisualStyleBackColor = true;
            // 
            // Delay_label1
            // 
            this.Delay_label1.AutoSize = true;
            this.Delay_label1.Enabled = false;
            this.Delay_label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Delay_label1.Location = new System.Drawing.Point(13, 83);
            this.Delay_label1.Name = "Delay_label1";
            this.Delay_label1.Size = new System.Drawing.Size(131, 13);
            this.Delay_label1.TabIndex = 10;
            this.Delay_label1.Text = "Maximum delay (seconds):";
            // 
            // checkBox4
            // 
            this.checkBox4.AutoSize = true;
            this.checkBox4.Checked = true;
            this.checkBox4.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox4.Enabled = false;
            this.checkBox4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.checkBox4.Location = new System.Drawing.Point(16, 99);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(274, 43);
            this.checkBox4.TabIndex = 7;
            this.checkBox4.Text = "\r\nAllow additional dialogs to be displayed during single \r\nsign on";
            this.checkBox4.UseVisualStyleBackColor = true;
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Enabled = false;
            this.radioButton1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.radioButton1.Location = new System.Drawing.Point(16, 32);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(203, 17);
            this.radioButton1.TabIndex = 5;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "Perform immediately before user logon";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Enabled = false;
            this.radioButton2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.radioButton2.Location = new System.Drawing.Point(16, 55);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(194, 17);
            this.radioButton2.TabIndex = 6;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "Perform immediately after user logon";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(344, 387);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "802.11 settings";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.OKCRB);
            this.groupBox3.Controls.Add(this.PMKRB);
            this.groupBox3.Location = new System.Drawing.Point(6, 30);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(332, 86);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Fast roaming";
            // 
            // OKCRB
            // 
            this.OKCRB.AutoSize = true;
            this.OKCRB.Location = new System.Drawing.Point(21, 52);
            this.OKCRB.Name = "OKCRB";
            this.OKCRB.Size = new System.Drawing.Size(83, 17);
            this.OKCRB.TabIndex = 9;
            this.OKCRB.TabStop = true;
            this.OKCRB.Text = "Enable OKC";
            this.OKCRB.UseVisualStyleBackColor = true;
            // 
            // PMKRB
            // 
            this.PMKRB.AutoSize = true;
            this.PMKRB.Location = new System.Drawing.Point(21, 29);
            this.PMKRB.Name = "PMKRB";
            this.PMKRB.Size = new System.Drawing.Size(243, 17);
            this.PMKRB.TabIndex = 8;
            this.PMKRB.TabStop = true;
            this.PMKRB.Text = "Enable Standard Pairwise Master Key caching";
            this.PMKRB.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(285, 440);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 5;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // OK_button1
            // 
            this.OK_button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK_button1.Location = new System.Drawing.Point(204, 440);
            this.OK_button1.Name = "OK_button1";
            this.OK_button1.Size = new System.Drawing.Size(75, 23);
            this.OK_button1.TabIndex = 4;
            this.OK_button1.Text = "OK";
            this.OK_button1.UseVisualStyleBackColor = true;
            this.OK_button1.Click += new System.EventHandler(this.OK_button1_Click_1);
            // 
            // toolTip2
            // 
            this.toolTip2.IsBalloon = true;
            this.toolTip2.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            this.toolTip2.ToolTipTitle = "Unacceptable Character";
            // 
            // toolTip3
            // 
            this.toolTip3.IsBalloon = true;
            this.toolTip3.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            this.toolTip3.ToolTipTitle = "Unacceptable Character";
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            this.toolTip1.ToolTipTitle = "Unacceptable Character";
            // 
            // toolTip4
            // 
            this.toolTip4.IsBalloon = true;
            this.toolTip4.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            this.toolTip4.ToolTipTitle = "Unacceptable Character";
            // 
            // AdvancedSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(376, 475);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.OK_button1);
            this.Controls.Add(this.tabControl1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvancedSettings";
            this.ShowIcon = false;
            this.Text = "Advanced settings";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Max_Delay_numericUpDown1)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Initializes a new instance of the AdvancedSettings class.
        /// </summary>
        public AdvancedSettings()
        {
            // With no parent here, Assigned takes its first branch and leaves the
            // authentication-mode controls disabled and unchecked.
            InitializeComponent();
            authmode_KeyValuePairs();
            Assigned();
            
        }
        /// <summary>
        /// Initializes a new instance of the AdvancedSettings class.
        /// </summary>
        public AdvancedSettings(DCProfile profile,FrmNetworkProperties parent, string enterprise)
        {
            InitializeComponent();
            
            _parent = parent;
            eaptype = enterprise;

            // A pending edited profile on the parent wins over the one passed in, so reopening the
            // dialog after OK shows those edits; the parameter is repointed too so every read
            // below uses it.
            if (_parent.Eprofile != null)
            {
                gprofile = _parent.Eprofile;
                profile = _parent.Eprofile;
            }
            else
            {
                gprofile = profile;
            }
            //Saved values is determined here
            Assigned();
            // The binding comes after Assigned here, so the key/value list is in place before
            // SelectedValue is set below.
            authmode_KeyValuePairs();
            if (profile.authMode != null)
            {

                // Only these two EAP types load a stored mode; for any other type the box stays
                // unchecked and disabled as Assigned left it.
                if (eaptype == _parent.GetEapMethodName(DCEapType.DC_PeapMSChap) || eaptype == _parent.GetEapMethodName(DCEapType.DC_TLS))
                {
                    // Checking the box fires its CheckStateChanged handler, which enables the
                    // combo.
                    Specify_Auth_Mode_checkBox1.Checked = true;
                    // Selection is by key, e.g. "user" picks index 2; this fires
                    // SelectedIndexChanged, which may enable the save button and disables single
                    // sign-on for "machine" or "guest".
                    Authentication_mode_comboBox1.SelectedValue = profile.authMode;
                    // With saved credentials and "user" mode, the button becomes a replace action
                    // and deletion is offered.
                    if (profile.saveEapUserCred == true && profile.authMode == "user")
                    {
                        this.save_credential_Button.Text = "Replace credentials";
                        save_credential_Button.Enabled = true;
                        Delete_credentials_checkBox2.Enabled = true;

                    }

                    // The stored user name and password prefill the credentials dialog opened by
                    // the save button. The helper is the one every parent of _parent holds.
                    userName = DCApiHelper.CreateObject().getEapUserName(profile.profileName);
                    password = DCApiHelper.CreateObject().getEapUserPassword(profile.profileName);
                }
            }
            else
            {
                Specify_Auth_Mode_checkBox1.Checked = false;

            }
            // This runs after the mode is loaded, so checking the box fires the single sign-on
            // handler, which resets the save button text and disables it.
            if (profile.singleSignOn.type != null)
            {
                sign_on_checkBox3.Checked = true;
                // "preLogon" selects the before-logon option and "postLogon" the after-logon one;
                // any other type leaves both unchecked.
                if (profile.singleSignOn.type == "preLogon")
                {
                    radioButton1.Checked = true;
                }
                else
                {
                    radioButton1.Checked = false;
                }
                if (profile.singleSignOn.type == "postLogon")
                {
                    radioButton2.Checked = true;

                }
                else
                {
                    radioButton2.Checked = false;
                }
            }
            if (profile.singleSignOn.maxDelay != null)
            {
                // The text must parse as an integer within the 1..120 range set at design time,
                // otherwise the parse or the assignment throws.
                Max_Delay_numericUpDown1.Value = int.Parse(profile.singleSignOn.maxDelay);
            }
            checkBox4.Checked = profile.singleSignOn.allowAdditionalDialogs;
            checkBox5.Checked = profile.singleSignOn.userBasedVirtualLan;
            // A cache size of "1" is what OK writes for the OKC option, so it maps back to that
            // button; any other size maps to standard PMK caching, and with cache mode off neither
            // button is checked.
            if (profile.fastRoaming.PMKCacheMode == true)
            {
                if (profile.fastRoaming.PMKCacheSize == "1")
                {
                    OKCRB.Checked = true;
                }
                else
                {
                    PMKRB.Checked = true;
                }
            }

        }

        /// <summary>
        /// Dictionary for the authmode
        /// </summary>
        public void authmode_KeyValuePairs()
        {
            // Order fixes the indexes the handlers rely on: 0 machineOrUser, 1 machine, 2 user, 3
            // guest.
            List<KeyValuePair<string, string>> CmbAuthValues = new List<KeyValuePair<string, string>>();

            //Datasource via dictionary
            CmbAuthValues.Add(new KeyValuePair<string, string>("machineOrUser", "User or computer authentication"));
            CmbAuthValues.Add(new KeyValuePair<string, string>("machine", "Computer authentication"));
            CmbAuthValues.Add(new KeyValuePair<string, string>("user", "User authentication"));
            CmbAuthValues.Add(new KeyValuePair<string, string>("guest", "Guest authentication"));
            // Items cannot be changed while a data source is bound, so the binding is dropped
            // before the clear.
            Authentication_mode_comboBox1.DataSource = null;
            
            //So the dictionary would not be appended
            Authentication_mode_comboBox1.Items.Clear();
            Authentication_mode_comboBox1.DataSource = new BindingSource(CmbAuthValues, null);
            Authentication_mode_comboBox1.DisplayMember = "Value";
            // With Key as the value member, SelectedValue yields keys such as "machine", which the
            // constructor matches and OK stores as authMode.
            Authentication_mode_comboBox1.ValueMember = "Key";

        }
        /// <summary>
        /// Assigns default value for checkbox
        /// </summary>
        public void Assigned()
        {           
            // 10 lies within the 1..120 range; the profile constructor may overwrite it with the
            // stored maxDelay.
            Max_Delay_numericUpDown1.Value = 10;
            Authentication_mode_comboBox1.SelectedIndex = 0;
            // For EAP types other than PEAP and TLS, and without a parent to name them, the
            // authentication mode, save and delete controls are disabled and cleared.
            if (_parent == null || (eaptype != _parent.GetEapMethodName(DCEapType.DC_PeapMSChap) && eaptype != _parent.GetEapMethodName(DCEapType.DC_TLS)))
            {
                Specify_Auth_Mode_checkBox1.Checked = false;
                Specify_Auth_Mode_checkBox1.Enabled = false;
                Authentication_mode_comboBox1.Enabled = false;

                save_credential_Button.Enabled = false;
                Delete_credentials_checkBox2.Enabled = false;
                Delete_credentials_checkBox2.Checked = false;

            }

        }
        /// <summary>
        /// Event Handling for the check box authmode
        /// </summary>
        private void Specify_Auth_Mode_checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Only the combo follows this box; the save button's state is left to the combo and
            // single sign-on handlers.
            if (Specify_Auth_Mode_checkBox1.Checked == true)
            {
                Authentication_mode_comboBox1.Enabled = true;
            }
            else
            {
                Authentication_mode_comboBox1.Enabled = false;
            }
        }
        /// <summary>
        /// Event handler for the single sign on check box
        /// </summary>
        private void sign_on_checkBox3_CheckedChanged(object sender, EventArgs e)
        {
            //When check enable single sign
            if (sign_on_checkBox3.Checked == true)
            {
                // The single sign-on sub-options become editable together, and credential saving
                // is turned off while single sign-on is on.
                radioButton1.Enabled = true;
                radioButton2.Enabled = true;
                Delay_label1.Enabled = true;
                checkBox4.Enabled = true;
                checkBox5.Enabled = true;
                Max_Delay_numericUpDown1.Enabled = true;
                save_credential_Button.Text = "Save Credentials";
                save_credential_Button.Enabled = false; ;
            }
            //When uncheck enable single sign
            else if (sign_on_checkBox3.Checked == false)
            {
                // Unchecking disables all sub-options but keeps their values; OK ignores them
                // unless single sign-on is checked.
                radioButton1.Enabled = false;
                radioButton2.Enabled = false;
                Delay_label1.Enabled = false;
                checkBox4.Enabled = false;
                checkBox5.Enabled = false;
                Max_Delay_numericUpDown1.Enabled = false;
                
                // Saving stays available only as a replacement when the profile already holds
                // saved user credentials and the mode is still user authentication.
                if (gprofile.saveEapUserCred == true && Authentication_mode_comboBox1.SelectedIndex == 2)
                {
                    save_credential_Button.Text = "Replace Credentials";
                    save_credential_Button.Enabled = true;
                }

            }
        }

        private void Enable_save_button(object sender, EventArgs e)
        {
            object item = Authentication_mode_comboBox1.SelectedItem;

            // KeyValuePair renders as "[Key, Value]", so this matches only the "user" entry bound
            // by authmode_KeyValuePairs.
            if (item.ToString() == "[user, User authentication]")
            {
                save_credential_Button.Enabled = true;
            }
            else
            {
                save_credential_Button.Enabled = false;
            }

        }
        /// <summary>
        /// When the maximum delay is changed
        /// </summary>
        private void Max_Delay_numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            // The control's value is turned into text and checked for digits only; for example
            // "10" passes, while text with a sign or decimal point fails and the tip is attached.
            string str = Max_Delay_numericUpDown1.Value.ToString();
            bool IsValidInterger = IsValid(str);
            if (!IsValidInterger)
            {

                toolTip1.ShowAlways = true;
                toolTip1.SetToolTip(Max_Delay_numericUpDown1, "You can only type a number here.");
            }
        }
        public static bool IsValid(string Value) 
        {

            // One or more digits from start to end; the empty string fails and "007" passes.
            const string SPurePositiveIntrgerReg = @"^\d+$";

            Regex PositiveInteger = new Regex(SPurePositiveIntrgerReg);
            return PositiveInteger.IsMatch(Value);

        }

        /// <summary>
        /// Supplies Eprofile, which OK writes back, and GetEapMethodName, whose results are
        /// compared with eaptype.
        /// </summary>
        private FrmNetworkProperties _parent;
        private string eaptype;

        /// <summary>
        /// Sets the user name of the user who is trying to log in.
        /// </summary>
        public string userName { get; set; }
        /// <summary>
        /// Sets the password of the user who is trying to log in.
        /// </summary>
        public string password { get; set; }
        /// <summary>
        /// Bool variable used for deleting and replacing user credentials.
        /// </summary>
        public bool deletepassword;

        /// <summary>
        /// public variable to assign profile to the property page form
        /// </summary>
        public DCProfile gprofile;

        /// <summary>
        /// The radio buttons share one group, so at most one fast-roaming branch runs; with neither
        /// checked, fastRoaming keeps its defaults.
        /// </summary>
        private void OK_button1_Click_1(object sender, EventArgs e)
        {
            // A fresh profile is built on every OK, so any field not set below keeps its default;
            // the name and the saved-credential flag are those of the profile edited.
            // An unchecked mode box leaves authMode null, and the constructor reads that as no
            // mode specified.
            _parent.Eprofile = new DCProfile();
            _parent.Eprofile.profileName = gprofile.profileName;
            _parent.Eprofile.saveEapUserCred = gprofile.saveEapUserCred;
            _parent.Eprofile.fastRoaming = new FastRoaming();
            _parent.Eprofile.singleSignOn = new SingleSignOn();
            if (Specify_Auth_Mode_checkBox1.Checked == true)
            {
                _parent.Eprofile.authMode = Authentication_mode_comboBox1.SelectedValue.ToString();

            }
            if (sign_on_checkBox3.Checked == true)
            {
                // Any state other than the before-logon option is stored as "postLogon".
                if (radioButton1.Checked == true)
                {
                    _parent.Eprofile.singleSignOn.type = "preLogon";

                }
                else
                {
                    _parent.Eprofile.singleSignOn.type = "postLogon";

                }
                // Stored as text, e.g. 10 becomes "10", which the constructor parses back.
                _parent.Eprofile.singleSignOn.maxDelay =Max_Delay_numericUpDown1.Value.ToString(); 
                _parent.Eprofile.singleSignOn.allowAdditionalDialogs = checkBox4.Checked;
                _parent.Eprofile.singleSignOn.userBasedVirtualLan = checkBox5.Checked;
            }

            if (PMKRB.Checked == true)
            {
                _parent.Eprofile.fastRoaming.PMKCacheMode = true;
                // Standard caching is written with size "128"; OKC below uses size "1", the value
                // the constructor uses to tell the two apart.
                _parent.Eprofile.fastRoaming.PMKCacheSize = "128";
                _parent.Eprofile.fastRoaming.PMKCacheTTL = "720";
                _parent.Eprofile.fastRoaming.preAuthMode = false;
            }
            if (OKCRB.Checked == true)
            {
                _parent.Eprofile.fastRoaming.PMKCacheMode = true;
                _parent.Eprofile.fastRoaming.PMKCacheSize = "1";
                _parent.Eprofile.fastRoaming.PMKCacheTTL = "720";
                _parent.Eprofile.fastRoaming.preAuthMode = false;
               
            }
            _parent.Eprofile.FIPSMode = false;
            // Read by the caller after OK to decide whether stored credentials are removed.
            deletepassword = Delete_credentials_checkBox2.Checked;

        }

        /// <summary>
        /// Event Handler for the authmode selection change.
        /// </summary>
        private void Authentication_mode_comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Saving credentials is offered only for user mode with PEAP-MSCHAP; TLS does not
            // enable it here.
            if (Authentication_mode_comboBox1.SelectedIndex == 2 && (eaptype == _parent.GetEapMethodName(DCEapType.DC_PeapMSChap)))
            {
                save_credential_Button.Enabled = true;

            }
            else
            {
                save_credential_Button.Enabled = false;
            }
            // Computer and guest modes rule out single sign-on; unchecking fires its handler,
            // which disables its sub-options.
            if (Authentication_mode_comboBox1.SelectedIndex == 1 || Authentication_mode_comboBox1.SelectedIndex == 3)
            {
                sign_on_checkBox3.Enabled = false;
                sign_on_checkBox3.Checked = false;
            }
            else
            {
                sign_on_checkBox3.Enabled = true;
            }
            

        }

        /// <summary>
        /// Saves user credentials.
        /// </summary>
        private void save_credential_Button_Click(object sender, EventArgs e)
        {
            DialogResult ValidateCred;
            // The dialog is prefilled with the current values, and one instance is reused across
            // attempts.
            using (UserCredentials UserForm = new UserCredentials(this.userName, this.password))
            do
            {
                // Retry reopens the dialog; OK keeps the entered values; any other result, Retry
                // included, clears both to empty strings.
                ValidateCred = UserForm.ShowDialog();
                if (ValidateCred == DialogResult.OK)
                {
                    userName = UserForm.UserName;
                    password = UserForm.Password;
                }
                else
                {
                    userName = "";
                    password = "";
                }
            } while (ValidateCred == DialogResult.Retry);
        }


    }
}
