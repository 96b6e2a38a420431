namespace DCAppUI.AAPCUVista
{
    partial class FrmAPConfiguration
    {
        private System.ComponentModel.IContainer components = null;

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
            this.lblSSID = new System.Windows.Forms.Label();
            this.textBoxSSID = new System.Windows.Forms.TextBox();
            this.lblSecurity = new System.Windows.Forms.Label();
            this.comboBoxSecurity = new System.Windows.Forms.ComboBox();
            this.lblKey = new System.Windows.Forms.Label();
            this.textBoxKey = new System.Windows.Forms.TextBox();
            this.lblBand = new System.Windows.Forms.Label();
            this.comboBoxBand = new System.Windows.Forms.ComboBox();
            this.lblChannel = new System.Windows.Forms.Label();
            this.comboBoxChannel = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblSSID
            // 
            this.lblSSID.AutoSize = true;
            this.lblSSID.Location = new System.Drawing.Point(12, 19);
            this.lblSSID.Name = "lblSSID";
            this.lblSSID.Text = "Network name (SSID):";
            // 
            // textBoxSSID
            // 
            this.textBoxSSID.Location = new System.Drawing.Point(150, 16);
            this.textBoxSSID.Name = "textBoxSSID";
            this.textBoxSSID.Size = new System.Drawing.Size(220, 21);
            this.textBoxSSID.TabIndex = 0;
            this.textBoxSSID.MaxLength = 32;
            // 
            // lblSecurity
            // 
            this.lblSecurity.AutoSize = true;
            this.lblSecurity.Location = new System.Drawing.Point(12, 51);
            this.lblSecurity.Name = "lblSecurity";
            this.lblSecurity.Text = "Security:";
            // 
            // comboBoxSecurity
            // 
            this.comboBoxSecurity.Location = new System.Drawing.Point(150, 48);
            this.comboBoxSecurity.Name = "comboBoxSecurity";
            this.comboBoxSecurity.Size = new System.Drawing.Size(220, 21);
            this.comboBoxSecurity.TabIndex = 1;
            this.comboBoxSecurity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSecurity.SelectedIndexChanged += new System.EventHandler(this.comboBoxSecurity_SelectedIndexChanged);
            // 
            // lblKey
            // 
            this.lblKey.AutoSize = true;
            this.lblKey.Location = new System.Drawing.Point(12, 83);
            this.lblKey.Name = "lblKey";
            this.lblKey.Text = "Security key:";
            // 
            // textBoxKey
            // 
            this.textBoxKey.Location = new System.Drawing.Point(150, 80);
            this.textBoxKey.Name = "textBoxKey";
            this.textBoxKey.Size = new System.Drawing.Size(220, 21);
            this.textBoxKey.TabIndex = 2;
            this.textBoxKey.PasswordChar = '*';
            // 
            // lblBand
            // 
            this.lblBand.AutoSize = true;
            this.lblBand.Location = new System.Drawing.Point(12, 115);
            this.lblBand.Name = "lblBand";
            this.lblBand.Text = "Band:";
            // 
            // comboBoxBand
            // 
            this.comboBoxBand.Location = new System.Drawing.Point(150, 112);
            this.comboBoxBand.Name = "comboBoxBand";
            this.comboBoxBand.Size = new System.Drawing.Size(220, 21);
            this.comboBoxBand.TabIndex = 3;
            this.comboBoxBand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBand.SelectedIndexChanged += new System.EventHandler(this.comboBoxBand_SelectedIndexChanged);
            // 
            // lblChannel
            // 
            this.lblChannel.AutoSize = true;
            this.lblChannel.Location = new System.Drawing.Point(12, 147);
            this.lblChannel.Name = "lblChannel";
            this.lblChannel.Text = "Channel:";
            // 
            // comboBoxChannel
            // 
            this.comboBoxChannel.Location = new System.Drawing.Point(150, 144);
            this.comboBoxChannel.Name = "comboBoxChannel";
            this.comboBoxChannel.Size = new System.Drawing.Size(220, 21);
            this.comboBoxChannel.TabIndex = 4;
            this.comboBoxChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(204, 184);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 28);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(290, 184);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 28);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FrmAPConfiguration
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 224);
            this.Controls.Add(this.lblSSID);
            this.Controls.Add(this.textBoxSSID);
            this.Controls.Add(this.lblSecurity);
            this.Controls.Add(this.comboBoxSecurity);
            this.Controls.Add(this.lblKey);
            this.Controls.Add(this.textBoxKey);
            this.Controls.Add(this.lblBand);
            this.Controls.Add(this.comboBoxBand);
            this.Controls.Add(this.lblChannel);
            this.Controls.Add(this.comboBoxChannel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAPConfiguration";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Access Point Settings";
            this.Load += new System.EventHandler(this.FrmAPConfiguration_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblSSID;
        private System.Windows.Forms.TextBox textBoxSSID;
        private System.Windows.Forms.Label lblSecurity;
        private System.Windows.Forms.ComboBox comboBoxSecurity;
        private System.Windows.Forms.Label lblKey;
        private System.Windows.Forms.TextBox textBoxKey;
        private System.Windows.Forms.Label lblBand;
        private System.Windows.Forms.ComboBox comboBoxBand;
        private System.Windows.Forms.Label lblChannel;
        private System.Windows.Forms.ComboBox comboBoxChannel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
