namespace DCAppUI.DalriRo
{
    partial class UserCtrlNewProfile1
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserCtrlNewProfile1));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnNewProfileManual = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnNewProfileAdHoc = new System.Windows.Forms.Button();
            this.btnNewProfileAuto = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.btnNewProfileManual);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.btnNewProfileAdHoc);
            this.panel1.Controls.Add(this.btnNewProfileAuto);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnNewProfileManual
            // 
            resources.ApplyResources(this.btnNewProfileManual, "btnNewProfileManual");
            this.btnNewProfileManual.BackColor = System.Drawing.Color.Transparent;
            this.btnNewProfileManual.FlatAppearance.BorderColor = System.Drawing.SystemColors.Window;
            this.btnNewProfileManual.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Window;
            this.btnNewProfileManual.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnNewProfileManual.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnNewProfileManual.ForeColor = System.Drawing.Color.Blue;
            this.btnNewProfileManual.Image = global::DCAppUI.Properties.Resources.profile_48x48;
            this.btnNewProfileManual.Name = "btnNewProfileManual";
            this.btnNewProfileManual.UseVisualStyleBackColor = false;
            this.btnNewProfileManual.MouseLeave += new System.EventHandler(this.btnNewProfileManual_MouseLeave);
            this.btnNewProfileManual.Click += new System.EventHandler(this.btnNewProfileManual_Click);
            this.btnNewProfileManual.MouseHover += new System.EventHandler(this.btnNewProfileManual_MouseHover);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.RoyalBlue;
            this.label1.Name = "label1";
            // 
            // btnNewProfileAdHoc
            // 
            resources.ApplyResources(this.btnNewProfileAdHoc, "btnNewProfileAdHoc");
            this.btnNewProfileAdHoc.BackColor = System.Drawing.Color.Transparent;
            this.btnNewProfileAdHoc.FlatAppearance.BorderColor = System.Drawing.SystemColors.Window;
            this.btnNewProfileAdHoc.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Window;
            this.btnNewProfileAdHoc.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnNewProfileAdHoc.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnNewProfileAdHoc.ForeColor = System.Drawing.Color.Blue;
            this.btnNewProfileAdHoc.Image = global::DCAppUI.Properties.Resources.profile_ad_hoc_48x48;
            this.btnNewProfileAdHoc.Name = "btnNewProfileAdHoc";
            this.btnNewProfileAdHoc.UseVisualStyleBackColor = false;
            this.btnNewProfileAdHoc.MouseLeave += new System.EventHandler(this.btnNewProfileAdHoc_MouseLeave);
            this.btnNewProfileAdHoc.Click += new System.EventHandler(this.btnNewProfileAdHoc_Click);
            this.btnNewProfileAdHoc.MouseHover += new System.EventHandler(this.btnNewProfileAdHoc_MouseHover);
            // 
            // btnNewProfileAuto
            // 
            resources.ApplyResources(this.btnNewProfileAuto, "btnNewProfileAuto");
            this.btnNewProfileAuto.BackColor = System.Drawing.SystemColors.Window;
            this.btnNewProfileAuto.FlatAppearance.BorderColor = System.Drawing.SystemColors.Window;
            this.btnNewProfileAuto.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Window;
            this.btnNewProfileAuto.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnNewProfileAuto.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnNewProfileAuto.ForeColor = System.Drawing.Color.Blue;
            this.btnNewProfileAuto.Image = global::DCAppUI.Properties.Resources.profile_auto_48x48;
            this.btnNewProfileAuto.Name = "btnNewProfileAuto";
            this.btnNewProfileAuto.UseVisualStyleBackColor = false;
            this.btnNewProfileAuto.MouseLeave += new System.EventHandler(this.btnNewProfileAuto_MouseLeave);
            this.btnNewProfileAuto.Click += new System.EventHandler(this.btnNewProfileAuto_Click);
            this.btnNewProfileAuto.MouseHover += new System.EventHandler(this.btnNewProfileAuto_MouseHover);
            // 
            // UserCtrlNewProfile1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "UserCtrlNewProfile1";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnNewProfileAdHoc;
        private System.Windows.Forms.Button btnNewProfileAuto;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnNewProfileManual;
    }
}
