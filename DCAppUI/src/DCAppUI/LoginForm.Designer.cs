namespace DCAppUI
{
    partial class LoginForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
            this.reset_btn = new System.Windows.Forms.Button();
            this.pswd_lbl = new System.Windows.Forms.Label();
            this.username_lbl = new System.Windows.Forms.Label();
            this.pswd_tb = new System.Windows.Forms.TextBox();
            this.username_tb = new System.Windows.Forms.TextBox();
            this.cancel_btn = new System.Windows.Forms.Button();
            this.login_btn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // reset_btn
            // 
            this.reset_btn.Location = new System.Drawing.Point(210, 124);
            this.reset_btn.Name = "reset_btn";
            this.reset_btn.Size = new System.Drawing.Size(105, 30);
            this.reset_btn.TabIndex = 5;
            this.reset_btn.Text = "Reset Password";
            this.reset_btn.Click += new System.EventHandler(this.reset_btn_Click);
            // 
            // pswd_lbl
            // 
            this.pswd_lbl.Location = new System.Drawing.Point(51, 68);
            this.pswd_lbl.Name = "pswd_lbl";
            this.pswd_lbl.Size = new System.Drawing.Size(100, 20);
            this.pswd_lbl.TabIndex = 19;
            this.pswd_lbl.Text = "Password     :";
            // 
            // username_lbl
            // 
            this.username_lbl.Location = new System.Drawing.Point(51, 30);
            this.username_lbl.Name = "username_lbl";
            this.username_lbl.Size = new System.Drawing.Size(100, 20);
            this.username_lbl.TabIndex = 20;
            this.username_lbl.Text = "Username    :";
            // 
            // pswd_tb
            // 
            this.pswd_tb.Location = new System.Drawing.Point(174, 68);
            this.pswd_tb.Name = "pswd_tb";
            this.pswd_tb.PasswordChar = '*';
            this.pswd_tb.Size = new System.Drawing.Size(100, 20);
            this.pswd_tb.TabIndex = 2;
            this.pswd_tb.KeyDown += new System.Windows.Forms.KeyEventHandler(this.pswd_tb_KeyDown);
            // 
            // username_tb
            // 
            this.username_tb.Enabled = false;
            this.username_tb.Location = new System.Drawing.Point(174, 27);
            this.username_tb.Name = "username_tb";
            this.username_tb.Size = new System.Drawing.Size(100, 20);
            this.username_tb.TabIndex = 1;
            this.username_tb.Text = "WCU_Administrator";
            // 
            // cancel_btn
            // 
            this.cancel_btn.Location = new System.Drawing.Point(110, 124);
            this.cancel_btn.Name = "cancel_btn";
            this.cancel_btn.Size = new System.Drawing.Size(72, 30);
            this.cancel_btn.TabIndex = 4;
            this.cancel_btn.Text = "Cancel";
            this.cancel_btn.Click += new System.EventHandler(this.cancel_btn_Click);
            // 
            // login_btn
            // 
            this.login_btn.Location = new System.Drawing.Point(11, 124);
            this.login_btn.Name = "login_btn";
            this.login_btn.Size = new System.Drawing.Size(72, 30);
            this.login_btn.TabIndex = 3;
            this.login_btn.Text = "Login";
            this.login_btn.Click += new System.EventHandler(this.login_btn_Click);
            // 
            // LoginForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(327, 180);
            this.ControlBox = false;
            this.Controls.Add(this.reset_btn);
            this.Controls.Add(this.pswd_lbl);
            this.Controls.Add(this.username_lbl);
            this.Controls.Add(this.pswd_tb);
            this.Controls.Add(this.username_tb);
            this.Controls.Add(this.cancel_btn);
            this.Controls.Add(this.login_btn);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LoginForm";
            this.Text = "WCU Login Form";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button reset_btn;
        private System.Windows.Forms.Label pswd_lbl;
        private System.Windows.Forms.Label username_lbl;
        private System.Windows.Forms.TextBox pswd_tb;
        private System.Windows.Forms.TextBox username_tb;
        private System.Windows.Forms.Button cancel_btn;
        private System.Windows.Forms.Button login_btn;
    }
}
