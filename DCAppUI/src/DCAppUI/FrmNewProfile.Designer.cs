namespace DCAppUI
{
    partial class FrmNewProfile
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmNewProfile));
            this.pagePanel = new System.Windows.Forms.Panel();
            this.typePage = new DCAppUI.Wizard.OuterPage();
            this.typeBanner = new DCAppUI.Wizard.Banner();
            this.namePage = new DCAppUI.Wizard.OuterPage();
            this.ssidTB = new System.Windows.Forms.TextBox();
            this.profileNameTB = new System.Windows.Forms.TextBox();
            this.ssidLbl = new System.Windows.Forms.Label();
            this.profileNameLbl = new System.Windows.Forms.Label();
            this.nameBanner = new DCAppUI.Wizard.Banner();
            this.buttonLine = new DCAppUI.Wizard.Seperator();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.backBtn = new System.Windows.Forms.Button();
            this.nextBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.pagePanel.SuspendLayout();
            this.typePage.SuspendLayout();
            this.namePage.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pagePanel
            // 
            this.pagePanel.Controls.Add(this.typePage);
            this.pagePanel.Controls.Add(this.namePage);
            this.pagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pagePanel.Location = new System.Drawing.Point(0, 0);
            this.pagePanel.Name = "pagePanel";
            this.pagePanel.Size = new System.Drawing.Size(480, 382);
            this.pagePanel.TabIndex = 0;
            // 
            // typePage
            // 
            this.typePage.Controls.Add(this.typeBanner);
            this.typePage.Name = "typePage";
            this.typePage.TabIndex = 0;
            // 
            // typeBanner
            // 
            this.typeBanner.Dock = System.Windows.Forms.DockStyle.Top;
            this.typeBanner.Location = new System.Drawing.Point(0, 0);
            this.typeBanner.Name = "typeBanner";
            this.typeBanner.Size = new System.Drawing.Size(480, 82);
            this.typeBanner.Subtitle = "Choose how the new profile connects.";
            this.typeBanner.TabIndex = 1;
            this.typeBanner.Title = "New Profile";
            // 
            // namePage
            // 
            this.namePage.Controls.Add(this.ssidTB);
            this.namePage.Controls.Add(this.profileNameTB);
            this.namePage.Controls.Add(this.ssidLbl);
            this.namePage.Controls.Add(this.profileNameLbl);
            this.namePage.Controls.Add(this.nameBanner);
            this.namePage.Name = "namePage";
            this.namePage.TabIndex = 1;
            // 
            // ssidTB
            // 
            this.ssidTB.Location = new System.Drawing.Point(180, 142);
            this.ssidTB.MaxLength = 32;
            this.ssidTB.Name = "ssidTB";
            this.ssidTB.Size = new System.Drawing.Size(220, 20);
            this.ssidTB.TabIndex = 4;
            // 
            // profileNameTB
            // 
            this.profileNameTB.Location = new System.Drawing.Point(180, 106);
            this.profileNameTB.Name = "profileNameTB";
            this.profileNameTB.Size = new System.Drawing.Size(220, 20);
            this.profileNameTB.TabIndex = 2;
            // 
            // ssidLbl
            // 
            this.ssidLbl.AutoSize = true;
            this.ssidLbl.Location = new System.Drawing.Point(40, 145);
            this.ssidLbl.Name = "ssidLbl";
            this.ssidLbl.Size = new System.Drawing.Size(117, 13);
            this.ssidLbl.TabIndex = 3;
            this.ssidLbl.Text = "Network name (SSID):";
            // 
            // profileNameLbl
            // 
            this.profileNameLbl.AutoSize = true;
            this.profileNameLbl.Location = new System.Drawing.Point(40, 109);
            this.profileNameLbl.Name = "profileNameLbl";
            this.profileNameLbl.Size = new System.Drawing.Size(70, 13);
            this.profileNameLbl.TabIndex = 1;
            this.profileNameLbl.Text = "Profile name:";
            // 
            // nameBanner
            // 
            this.nameBanner.Dock = System.Windows.Forms.DockStyle.Top;
            this.nameBanner.Location = new System.Drawing.Point(0, 0);
            this.nameBanner.Name = "nameBanner";
            this.nameBanner.Size = new System.Drawing.Size(480, 82);
            this.nameBanner.Subtitle = "Type a name for the profile and the name of the network.";
            this.nameBanner.TabIndex = 0;
            this.nameBanner.Title = "Network Name";
            // 
            // buttonLine
            // 
            this.buttonLine.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonLine.Edge = DCAppUI.Wizard.EtchEdge.Top;
            this.buttonLine.Location = new System.Drawing.Point(0, 382);
            this.buttonLine.Name = "buttonLine";
            this.buttonLine.Size = new System.Drawing.Size(480, 4);
            this.buttonLine.TabIndex = 1;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.backBtn);
            this.buttonPanel.Controls.Add(this.nextBtn);
            this.buttonPanel.Controls.Add(this.cancelBtn);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 386);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(480, 40);
            this.buttonPanel.TabIndex = 2;
            // 
            // backBtn
            // 
            this.backBtn.Location = new System.Drawing.Point(226, 8);
            this.backBtn.Name = "backBtn";
            this.backBtn.Size = new System.Drawing.Size(75, 23);
            this.backBtn.TabIndex = 0;
            this.backBtn.Text = "< Back";
            this.backBtn.UseVisualStyleBackColor = true;
            this.backBtn.Click += new System.EventHandler(this.backBtn_Click);
            // 
            // nextBtn
            // 
            this.nextBtn.Location = new System.Drawing.Point(307, 8);
            this.nextBtn.Name = "nextBtn";
            this.nextBtn.Size = new System.Drawing.Size(75, 23);
            this.nextBtn.TabIndex = 1;
            this.nextBtn.Text = "Next >";
            this.nextBtn.UseVisualStyleBackColor = true;
            this.nextBtn.Click += new System.EventHandler(this.nextBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(393, 8);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 2;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            // 
            // FrmNewProfile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(480, 426);
            this.Controls.Add(this.pagePanel);
            this.Controls.Add(this.buttonLine);
            this.Controls.Add(this.buttonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmNewProfile";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Profile";
            this.pagePanel.ResumeLayout(false);
            this.typePage.ResumeLayout(false);
            this.namePage.ResumeLayout(false);
            this.namePage.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pagePanel;
        private DCAppUI.Wizard.OuterPage typePage;
        private DCAppUI.Wizard.Banner typeBanner;
        private DCAppUI.Wizard.OuterPage namePage;
        private DCAppUI.Wizard.Banner nameBanner;
        private System.Windows.Forms.Label profileNameLbl;
        private System.Windows.Forms.Label ssidLbl;
        private System.Windows.Forms.TextBox profileNameTB;
        private System.Windows.Forms.TextBox ssidTB;
        private DCAppUI.Wizard.Seperator buttonLine;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button backBtn;
        private System.Windows.Forms.Button nextBtn;
        private System.Windows.Forms.Button cancelBtn;
    }
}
