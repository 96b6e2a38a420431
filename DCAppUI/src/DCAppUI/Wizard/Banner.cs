/*
 * A header control that shows a large title and a smaller subtitle above an etched separator line
 * docked to its bottom edge. Title and Subtitle read and write the two labels' text directly, and
 * the Appearance category places them in the designer's property grid.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DCAppUI.Wizard
{
    public class Banner : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private DCAppUI.Wizard.Seperator bannerLine;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblSubTitle;


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblSubTitle = new System.Windows.Forms.Label();
            this.bannerLine = new DCAppUI.Wizard.Seperator();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(14, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(45, 24);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "Title";
            // 
            // lblSubTitle
            // 
            this.lblSubTitle.AutoSize = true;
            this.lblSubTitle.Location = new System.Drawing.Point(41, 50);
            this.lblSubTitle.Name = "lblSubTitle";
            this.lblSubTitle.Size = new System.Drawing.Size(46, 13);
            this.lblSubTitle.TabIndex = 2;
            this.lblSubTitle.Text = "SubTitle";
            // 
            // bannerLine
            // 
            this.bannerLine.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bannerLine.Edge = DCAppUI.Wizard.EtchEdge.Top;
            this.bannerLine.Location = new System.Drawing.Point(0, 72);
            this.bannerLine.Name = "bannerLine";
            this.bannerLine.Size = new System.Drawing.Size(501, 10);
            this.bannerLine.TabIndex = 0;
            // 
            // Banner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.lblSubTitle);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.bannerLine);
            this.Name = "Banner";
            this.Size = new System.Drawing.Size(501, 82);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public Banner()
        {
            InitializeComponent();
        }

        [System.ComponentModel.Category("Appearance")]
        public string Title
        {
            // The label text is the only store, so a read returns the designer's "Title" until a
            // value is set.
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }

        }

        [System.ComponentModel.Category("Appearance")]
        public string Subtitle
        {
            get { return lblSubTitle.Text; }
            set { lblSubTitle.Text = value; }
        }
    }


}
