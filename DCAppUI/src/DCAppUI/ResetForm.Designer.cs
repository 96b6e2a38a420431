namespace DCAppUI
{
    partial class ResetForm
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
            this.curpswd_lbl = new System.Windows.Forms.Label();
            this.newpswd_lbl = new System.Windows.Forms.Label();
            this.confirm_lbl = new System.Windows.Forms.Label();
            this.curpswd_tb = new System.Windows.Forms.TextBox();
            this.newpswd_tb = new System.Windows.Forms.TextBox();
            this.confirm_tb = new System.Windows.Forms.TextBox();
            this.ok_btn = new System.Windows.Forms.Button();
            this.cancel_btn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // curpswd_lbl
            // 
            this.curpswd_lbl.Location = new System.Drawing.Point(31, 30);
            this.curpswd_lbl.Name = "curpswd_lbl";
            this.curpswd_lbl.Size = new System.Drawing.Size(130, 20);
            this.curpswd_lbl.TabIndex = 10;
            this.curpswd_lbl.Text = "Current Password :";
            // 
            // newpswd_lbl
            // 
            this.newpswd_lbl.Location = new System.Drawing.Point(31, 68);
            this.newpswd_lbl.Name = "newpswd_lbl";
            this.newpswd_lbl.Size = new System.Drawing.Size(130, 20);
            this.newpswd_lbl.TabIndex = 11;
            this.newpswd_lbl.Text = "New Password :";
            // 
            // confirm_lbl
            // 
            this.confirm_lbl.Location = new System.Drawing.Point(31, 106);
            this.confirm_lbl.Name = "confirm_lbl";
            this.confirm_lbl.Size = new System.Drawing.Size(130, 20);
            this.confirm_lbl.TabIndex = 12;
            this.confirm_lbl.Text = "Confirm Password :";
            // 
            // curpswd_tb
            // 
            this.curpswd_tb.Location = new System.Drawing.Point(174, 27);
            this.curpswd_tb.Name = "curpswd_tb";
            this.curpswd_tb.PasswordChar = '*';
            this.curpswd_tb.Size = new System.Drawing.Size(120, 20);
            this.curpswd_tb.TabIndex = 1;
            // 
            // newpswd_tb
            // 
            this.newpswd_tb.Location = new System.Drawing.Point(174, 65);
            this.newpswd_tb.Name = "newpswd_tb";
            this.newpswd_tb.PasswordChar = '*';
            this.newpswd_tb.Size = new System.Drawing.Size(120, 20);
            this.newpswd_tb.TabIndex = 2;
            // 
            // confirm_tb
            // 
            this.confirm_tb.Location = new System.Drawing.Point(174, 103);
            this.confirm_tb.Name = "confirm_tb";
            this.confirm_tb.PasswordChar = '*';
            this.confirm_tb.Size = new System.Drawing.Size(120, 20);
            this.confirm_tb.TabIndex = 3;
            this.confirm_tb.KeyDown += new System.Windows.Forms.KeyEventHandler(this.confirm_tb_KeyDown);
            // 
            // ok_btn
            // 
            this.ok_btn.Location = new System.Drawing.Point(60, 150);
            this.ok_btn.Name = "ok_btn";
            this.ok_btn.Size = new System.Drawing.Size(80, 30);
            this.ok_btn.TabIndex = 4;
            this.ok_btn.Text = "OK";
            this.ok_btn.Click += new System.EventHandler(this.ok_btn_Click);
            // 
            // cancel_btn
            // 
            this.cancel_btn.Location = new System.Drawing.Point(187, 150);
            this.cancel_btn.Name = "cancel_btn";
            this.cancel_btn.Size = new System.Drawing.Size(80, 30);
            this.cancel_btn.TabIndex = 5;
            this.cancel_btn.Text = "Cancel";
            this.cancel_btn.Click += new System.EventHandler(this.cancel_btn_Click);
            // 
            // ResetForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(327, 200);
            this.ControlBox = false;
            this.Controls.Add(this.curpswd_lbl);
            this.Controls.Add(this.newpswd_lbl);
            this.Controls.Add(this.confirm_lbl);
            this.Controls.Add(this.curpswd_tb);
            this.Controls.Add(this.newpswd_tb);
            this.Controls.Add(this.confirm_tb);
            this.Controls.Add(this.ok_btn);
            this.Controls.Add(this.cancel_btn);
            this.Name = "ResetForm";
            this.Text = "WCU Reset Form";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label curpswd_lbl;
        private System.Windows.Forms.Label newpswd_lbl;
        private System.Windows.Forms.Label confirm_lbl;
        private System.Windows.Forms.TextBox curpswd_tb;
        private System.Windows.Forms.TextBox newpswd_tb;
        private System.Windows.Forms.TextBox confirm_tb;
        private System.Windows.Forms.Button ok_btn;
        private System.Windows.Forms.Button cancel_btn;
    }
}
