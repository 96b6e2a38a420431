namespace DCAppUI.AAPCUVista
{
    partial class FrmDeviseProperty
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
            this.pictureBoxDevice = new System.Windows.Forms.PictureBox();
            this.lblDeviceName = new System.Windows.Forms.Label();
            this.panelProperty = new System.Windows.Forms.Panel();
            this.groupBoxProperty = new System.Windows.Forms.GroupBox();
            this.listViewProperty = new System.Windows.Forms.ListView();
            this.clmProperty = new System.Windows.Forms.ColumnHeader();
            this.clmValue = new System.Windows.Forms.ColumnHeader();
            this.btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDevice)).BeginInit();
            this.panelProperty.SuspendLayout();
            this.groupBoxProperty.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxDevice
            // 
            this.pictureBoxDevice.Location = new System.Drawing.Point(8, 8);
            this.pictureBoxDevice.Name = "pictureBoxDevice";
            this.pictureBoxDevice.Size = new System.Drawing.Size(48, 48);
            this.pictureBoxDevice.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxDevice.TabStop = false;
            // 
            // lblDeviceName
            // 
            this.lblDeviceName.AutoSize = true;
            this.lblDeviceName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblDeviceName.Location = new System.Drawing.Point(68, 24);
            this.lblDeviceName.Name = "lblDeviceName";
            // 
            // panelProperty
            // 
            this.panelProperty.Controls.Add(this.groupBoxProperty);
            this.panelProperty.Location = new System.Drawing.Point(8, 64);
            this.panelProperty.Name = "panelProperty";
            this.panelProperty.Size = new System.Drawing.Size(376, 220);
            this.panelProperty.TabIndex = 0;
            // 
            // groupBoxProperty
            // 
            this.groupBoxProperty.Controls.Add(this.listViewProperty);
            this.groupBoxProperty.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxProperty.Location = new System.Drawing.Point(0, 0);
            this.groupBoxProperty.Name = "groupBoxProperty";
            this.groupBoxProperty.Size = new System.Drawing.Size(376, 220);
            this.groupBoxProperty.TabIndex = 0;
            this.groupBoxProperty.TabStop = false;
            // 
            // listViewProperty
            // 
            this.listViewProperty.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmProperty,
            this.clmValue});
            this.listViewProperty.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewProperty.FullRowSelect = true;
            this.listViewProperty.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewProperty.MultiSelect = false;
            this.listViewProperty.Name = "listViewProperty";
            this.listViewProperty.TabIndex = 0;
            this.listViewProperty.UseCompatibleStateImageBehavior = false;
            this.listViewProperty.View = System.Windows.Forms.View.Details;
            // 
            // clmProperty
            // 
            this.clmProperty.Text = "Property";
            this.clmProperty.Width = 160;
            // 
            // clmValue
            // 
            this.clmValue.Text = "Value";
            this.clmValue.Width = 190;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(304, 292);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 28);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FrmDeviseProperty
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(392, 328);
            this.Controls.Add(this.pictureBoxDevice);
            this.Controls.Add(this.lblDeviceName);
            this.Controls.Add(this.panelProperty);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDeviseProperty";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Device Properties";
            this.Load += new System.EventHandler(this.FrmDeviseProperty_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDevice)).EndInit();
            this.panelProperty.ResumeLayout(false);
            this.groupBoxProperty.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pictureBoxDevice;
        private System.Windows.Forms.Label lblDeviceName;
        private System.Windows.Forms.Panel panelProperty;
        private System.Windows.Forms.GroupBox groupBoxProperty;
        private System.Windows.Forms.ListView listViewProperty;
        private System.Windows.Forms.ColumnHeader clmProperty;
        private System.Windows.Forms.ColumnHeader clmValue;
        private System.Windows.Forms.Button btnOK;
    }
}
