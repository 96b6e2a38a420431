/*
 * Shows an expired-password form that displays a given user name read-only and collects the old
 * password, a new password and its confirmation into public string fields. OK or Return accepts
 * the input only when all three entries are non-empty, the new and confirmation entries match, and
 * the old entry equals oldPwdFromEAP. Each failed check shows a message box and leaves the form
 * open. Cancel, Escape and the timeout empty the three result strings. The timer works as in
 * Network_Authentication: a 30-second deadline grows by 2000 ms per other keypress. The event is
 * set on load and activation and reset on close, also as in that form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Diagnostics;

namespace EAP_UserCredentialsPrompt
{
    public class Password_Expiry : Form
    {
        /// <summary>
        /// Static like start_time and pwdExpTimer, so all Password_Expiry instances share one
        /// deadline.
        /// </summary>
        public static uint additionalTime = 0;
        public static uint start_time = 0;
        public static Timer pwdExpTimer = new Timer();
        /// <summary>
        /// Set by the caller; setUserName copies it into the read-only box.
        /// </summary>
        public string userName;
        /// <summary>
        /// Value the old-password entry must equal for OK to succeed; while it is null, every entry
        /// fails that check because string.Compare orders null below any string.
        /// </summary>
        public string oldPwdFromEAP;
        /// <summary>
        /// Result fields; startTimer, Cancel, Escape and the timeout set them to empty strings, and
        /// a successful OK leaves the typed values in them.
        /// </summary>
        public string oldPwdStr;
        public string newPwdStr;
        public string confirmPwdStr;

        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Button button1;
        private Button button2;
        private TextBox eapUserName;
        private TextBox oldPasswordInput;
        private TextBox newPasswordInput;
        private TextBox confirmPasswordInput;
        private TextBox textBox1;
        private System.ComponentModel.Container components;

        public Password_Expiry()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears the three password boxes so entries from an earlier showing do not carry over,
        /// then shows userName.
        /// </summary>
        public void setUserName()
        {
            this.confirmPasswordInput.Text = "";
            this.newPasswordInput.Text = "";
            this.oldPasswordInput.Text = "";
            this.eapUserName.Text = this.userName;
            return;
        }

        public void setOldPwdStrFromEAP()
        {
            oldPwdFromEAP = "oldPwdStrFromEAP";
            return;
        }

        /// <summary>
        /// Empties the result strings as well as resetting the deadline; each call adds another
        /// Tick handler to the static timer, so each call should be paired with stopTimer.
        /// </summary>
        public void startTimer()
        {
            additionalTime = 0;
            start_time = 0;
            this.oldPwdStr = "";
            this.newPwdStr = "";
            this.confirmPwdStr = "";
            string myTime;
            myTime = System.DateTime.Now.ToString();
            pwdExpTimer.Interval = 30000; /* 30 sec */
            pwdExpTimer.Tick += new EventHandler(pwdExpTimer_Tick);
            pwdExpTimer.Start();
            start_time = Module1.GetTickCount();
            Debug.WriteLine(string.Format("PwdExp: Timer started:{0}.\n", myTime));
        }

        public void stopTimer()
        {
            pwdExpTimer.Enabled = false;
            pwdExpTimer.Stop();
            // A fresh delegate for the same method and instance matches and removes the one added
            // by startTimer.
            pwdExpTimer.Tick -= new EventHandler(pwdExpTimer_Tick);
        }

        private void DisposeComponents()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Password_Expiry));
            

            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.button1 = new Button();
            this.button2 = new Button();
            this.eapUserName = new TextBox();
            this.oldPasswordInput = new TextBox();
            this.newPasswordInput = new TextBox();
            this.confirmPasswordInput = new TextBox();
            this.textBox1 = new TextBox();
            this.SuspendLayout();

            this.label1.AutoSize = true;

            this.label1.Location = new System.Drawing.Point(9, 74);
            this.label1.Name = "label1";
 
            this.label1.Size = new System.Drawing.Size(129, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "User Name                      :";
            this.label2.AutoSize = true;

            this.label2.Location = new System.Drawing.Point(9, 109);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(129, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Old Password                  :";
            this.label3.AutoSize = true;

            this.label3.Location = new System.Drawing.Point(9, 142);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(129, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "New Password                :";
            this.label4.AutoSize = true;
            
            this.label4.Location = new System.Drawing.Point(9, 173);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(127, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Confirm Password           :";
            
            this.button1.Location = new System.Drawing.Point(226, 209);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 4;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(ntw_auth_ok_click);
            
            this.button2.Location = new System.Drawing.Point(314, 209);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 5;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(ntw_auth_cancel_click);
            
            this.eapUserName.Location = new System.Drawing.Point(162, 71);
            this.eapUserName.Name = "eapUserName";
            this.eapUserName.ReadOnly = true;
            this.eapUserName.Size = new System.Drawing.Size(227, 20);
            this.eapUserName.TabIndex = 6;
            
            this.oldPasswordInput.Location = new System.Drawing.Point(162, 106);
            this.oldPasswordInput.Name = "oldPasswordInput";
            this.oldPasswordInput.PasswordChar = '*';
            this.oldPasswordInput.Size = new System.Drawing.Size(227, 20);
            this.oldPasswordInput.TabIndex = 7;
            
            this.newPasswordInput.Location = new System.Drawing.Point(162, 139);
            this.newPasswordInput.Name = "newPasswordInput";
            this.newPasswordInput.PasswordChar = '*';
            this.newPasswordInput.Size = new System.Drawing.Size(227, 20);
            this.newPasswordInput.TabIndex = 8;
            
            this.confirmPasswordInput.Location = new System.Drawing.Point(162, 170);
            this.confirmPasswordInput.Name = "confirmPasswordInput";
            this.confirmPasswordInput.PasswordChar = '*';
            this.confirmPasswordInput.Size = new System.Drawing.Size(227, 20);
            this.confirmPasswordInput.TabIndex = 9;
            
            this.textBox1.Location = new System.Drawing.Point(12, 12);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.ScrollBars = ScrollBars.Vertical;
            this.textBox1.Size = new System.Drawing.Size(377, 44);
            this.textBox1.TabIndex = 10; 
            this.textBox1.Text = "Windows user password has expired";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;

            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(399, 242);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.confirmPasswordInput);
            this.Controls.Add(this.newPasswordInput);
            this.Controls.Add(this.oldPasswordInput);
            this.Controls.Add(this.eapUserName);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Password_Expiry";
            this.Text = "Honeywell Network Authentication";
            this.Load += new EventHandler(Password_Expiry_Load);
            this.Activated +=new System.EventHandler(Password_Expiry_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(Password_Expiry_FormClosed);
            this.KeyDown += new KeyEventHandler(ntw_auth_key_down);
            this.ResumeLayout(false);
            this.PerformLayout();

            return;
        }

        /// <summary>
        /// Checks run in order: empty entries, then new against confirmation, then old against
        /// oldPwdFromEAP, and only the first failure is reported. string.Compare here is
        /// case-sensitive and culture-aware, so "Abc" and "abc" differ.
        /// </summary>
        private void ntw_auth_ok_click(object sender, EventArgs e)
        {
            this.oldPwdStr = this.oldPasswordInput.Text;
            this.newPwdStr = this.newPasswordInput.Text;
            this.confirmPwdStr = this.confirmPasswordInput.Text;

            if ((oldPwdStr.Length !=0 ) && (newPwdStr.Length != 0) && (confirmPwdStr.Length != 0))
            {
                if (string.Compare(newPwdStr, confirmPwdStr) != 0)
                {
                    MessageBox.Show("New password and Confirmation password should be same\n", "Invalid input", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else if (string.Compare(this.oldPwdFromEAP, oldPwdStr) != 0)
                {
                    MessageBox.Show("Wrong Old Password\n", "Invalid input", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    Debug.WriteLine("New password accepted\n");
                    // The result strings keep the accepted values; only the boxes are cleared,
                    // after Close.
                    this.Close();
                    eapUserName.Text = "";
                    oldPasswordInput.Text = "";
                    newPasswordInput.Text = "";
                    confirmPasswordInput.Text = "";
                }
            }
            else
            {
                // Shown when any one of the three boxes is empty.
                MessageBox.Show("Password Can't be empty\n", "Invalid input", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            
            return;
        }

        /// <summary>
        /// Clears both the boxes and the result strings, so the caller reads no passwords.
        /// </summary>
        private void ntw_auth_cancel_click(object sender, EventArgs e)
        {
            Close();
            eapUserName.Text = "";
            oldPasswordInput.Text = "";
            newPasswordInput.Text = "";
            confirmPasswordInput.Text = "";
            newPwdStr = "";
            oldPwdStr = "";
            confirmPwdStr = "";

            return;
        }

        /// <summary>
        /// KeyPreview routes keys here first. Return runs the same checks as OK, Escape matches
        /// Cancel, F10 is swallowed, and any other key adds 2000 ms to the deadline.
        /// </summary>
        private void ntw_auth_key_down(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ntw_auth_ok_click(sender, null);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                eapUserName.Text = "";
                oldPasswordInput.Text = "";
                newPasswordInput.Text = "";
                confirmPasswordInput.Text = "";
                newPwdStr = "";
                oldPwdStr = "";
                confirmPwdStr = "";
                Close();
            }
            else if (e.KeyCode == Keys.F10)
            {
                e.Handled = true;
            }
            else
            {
                additionalTime += 2000;
                Debug.WriteLine("additionalTime {0}.\n", additionalTime);
            }

            return;
        }

        /// <summary>
        /// Uses the same deadline rule as Network_Authentication: with additionalTime 2000, a tick
        /// at elapsed 30000 re-arms with an interval of 2000+30000-30000 = 2000, and a tick at or
        /// past 32000 closes the form.
        /// </summary>
        private void pwdExpTimer_Tick(object sender, EventArgs e)
        {
            string myTime;
            UInt32 timeElapsed;
            myTime = System.DateTime.Now.ToString();
            timeElapsed = Module1.GetTickCount() - start_time;
            Debug.WriteLine("Timer Fired:{0}: additionalTime {1}, timeElapsed={2}\n", myTime, additionalTime, timeElapsed);
            if (timeElapsed >= (additionalTime + 30000))
            {
                pwdExpTimer.Enabled = false;
                pwdExpTimer.Stop();
                // On timeout the result strings and the user name box are emptied; the three
                // password boxes are left as they are, and setUserName is what clears them.
                Close();
                eapUserName.Text = "";
                newPwdStr = "";
                oldPwdStr = "";
                confirmPwdStr = "";
            }
            else
            {
                pwdExpTimer.Enabled = false;
                pwdExpTimer.Stop();
                pwdExpTimer.Interval = (int)additionalTime + 30000 - (int)timeElapsed;
                pwdExpTimer.Enabled = true;
                pwdExpTimer.Start();
            }

            return;
        }

        /// <summary>
        /// Sets hCredentialsEvent and raises this form; fgpWindowHwnd holds this form's own handle,
        /// not the foreground window's.
        /// </summary>
        private unsafe void Password_Expiry_Load(object sender, EventArgs e)
        {
            HWND__* fgpWindowHwnd; /* foreground id */
            UInt32 fgThreadPID, ourThreadPID;
            IntPtr ourHWND = base.Handle;

            fgpWindowHwnd = (HWND__*)ourHWND.ToPointer();
            fgThreadPID = Module1.GetWindowThreadProcessId(Module1.GetForegroundWindow(), null); // foreground thread owner
            ourThreadPID = Module1.GetCurrentThreadId();
            if (Module1.SetEvent(Module1.hCredentialsEvent) == 0)
            {
                Debug.WriteLine("P/W Expiry Load: SetEvent failed for Credentials Event!! Error: {0}\n", Marshal.GetLastWin32Error());
            }

            if (fgThreadPID != ourThreadPID)
            {
                // The foreground window's thread input is joined to this thread only around the
                // two raise calls.
                Module1.AttachThreadInput(fgThreadPID, ourThreadPID, 1);
                Module1.BringWindowToTop(fgpWindowHwnd);
                Module1.ShowWindow(fgpWindowHwnd, 5);
                Module1.AttachThreadInput(fgThreadPID, ourThreadPID, 0);
            }
            else
            {
                Module1.BringWindowToTop(fgpWindowHwnd);
                Module1.ShowWindow(fgpWindowHwnd, 5);
            }

            this.Activate();

            return;
        }

        /// <summary>
        /// Undoes the SetEvent from Load and Activated.
        /// </summary>
        private unsafe void Password_Expiry_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (Module1.ResetEvent(Module1.hCredentialsEvent) == 0)
            {
                Debug.WriteLine("P/W Expiry: ResetEvent failed for Credentials Event!! Error: {0}\n", Marshal.GetLastWin32Error());
            }

            return;
        }

        /// <summary>
        /// Sets the event on every activation, not only on the first load.
        /// </summary>
        private unsafe void Password_Expiry_Activated(object sender, EventArgs e)
        {
            // forground and Alt+tab
            if (Module1.SetEvent(Module1.hCredentialsEvent) == 0)
            {
                Debug.WriteLine("P/W Expiry: SetEvent failed for Credentials Event!! Error: {0}\n", Marshal.GetLastWin32Error());
            }

            return;
        }

	    /// <summary>
	    /// base.Dispose runs in finally so the form is released even if disposing components
	    /// throws.
	    /// </summary>
	    protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
            
            return;
        }
    }
}
