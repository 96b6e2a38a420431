/*
 * Shows a username and password prompt and hands the typed values back through the public userStr
 * and pwdStr fields. OK or Return accepts the input only when both boxes are non-empty. Cancel,
 * Escape and the timeout leave both strings empty. startTimer arms a static 30-second timer, each
 * other keypress pushes its deadline out by 2000 ms, and stopTimer disarms it. The shared
 * hCredentialsEvent in Module1 is set when the form loads or is activated and reset when it
 * closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Diagnostics;

namespace EAP_UserCredentialsPrompt
{
    public class Network_Authentication : Form
    {
        /// <summary>
        /// Milliseconds added to the 30-second deadline, 2000 per keypress; static, so every
        /// instance of this form shares it, start_time and MyTimer.
        /// </summary>
        public static uint additionalTime = 0;
        /// <summary>
        /// Tick count read when the timer starts; MyTimer_Tick measures elapsed time against it.
        /// </summary>
        public static uint start_time = 0;
        public static Timer MyTimer = new Timer();

        private Label label1;
        private Label label2;
        private TextBox userName;
        private TextBox password;
        private Button net_auth_ok;
        private Button net_aith_cancel;
        /// <summary>
        /// Result fields read after the form closes; they hold the typed text only after an OK with
        /// both boxes filled.
        /// </summary>
        public string userStr;
        public string pwdStr;
        private System.ComponentModel.Container components;

        public Network_Authentication()
        {
            InitializeComponent();
        }
        private void DisposeComponents()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Resets the deadline and starts counting; each call adds one more Tick handler to the
        /// static timer, so each call should be paired with stopTimer.
        /// </summary>
        public void startTimer()
        {
            additionalTime = 0;
            start_time = 0;
            string myTime;
            myTime = System.DateTime.Now.ToString();

            MyTimer.Interval = 30000; /* 30 sec */
            MyTimer.Tick += new EventHandler(MyTimer_Tick);
            MyTimer.Start();
            start_time = Module1.GetTickCount();
            Debug.WriteLine(string.Format("Timer started:{0}.\n", myTime));
        }

        public void stopTimer()
        {
            MyTimer.Enabled = false;
            MyTimer.Stop();
            // Removing a new delegate for the same method and instance detaches the handler added
            // in startTimer, because delegates compare equal by target and method.
            MyTimer.Tick -= new EventHandler(MyTimer_Tick);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Network_Authentication));

            this.label1 = new Label();
            this.label2 = new Label();
            this.userName = new TextBox();
            this.password = new TextBox();
            this.net_auth_ok = new Button();
            this.net_aith_cancel = new Button();

            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "User Name     :";
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Password       :";
            this.userName.Location = new System.Drawing.Point(114, 28);
            this.userName.Name = "userName";
            this.userName.Size = new System.Drawing.Size(166, 20);
            this.userName.TabIndex = 2;
            this.password.Location = new System.Drawing.Point(114, 89);
            this.password.Name = "password";
            this.password.PasswordChar = '*';
            this.password.Size = new System.Drawing.Size(166, 20);
            this.password.TabIndex = 3;
            this.net_auth_ok.Location = new System.Drawing.Point(115, 139);
            this.net_auth_ok.Name = "net_auth_ok";
            this.net_auth_ok.Size = new System.Drawing.Size(75, 23);
            this.net_auth_ok.TabIndex = 4;
            this.net_auth_ok.Text = "OK";
            this.net_auth_ok.UseVisualStyleBackColor = true;
            this.net_auth_ok.Click += new EventHandler(net_auth_ok_Click);
            this.net_aith_cancel.Location = new System.Drawing.Point(205, 139);
            this.net_aith_cancel.Name = "net_aith_cancel";
            this.net_aith_cancel.Size = new System.Drawing.Size(75, 23);
            this.net_aith_cancel.TabIndex = 5;
            this.net_aith_cancel.Text = "Cancel";
            this.net_aith_cancel.UseVisualStyleBackColor = true;
            this.net_aith_cancel.Click += new EventHandler(net_aith_cancel_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;

            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(293, 174);
            this.Controls.Add(this.net_aith_cancel);
            this.Controls.Add(this.net_auth_ok);
            this.Controls.Add(this.password);
            this.Controls.Add(this.userName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;

            this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Network_Authentication";
            this.Text = "Honeywell Network Authentication";
            this.Load += new EventHandler(Network_Authentication_Load);
            this.Activated += new System.EventHandler(Network_Authentication_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(Network_Authentication_FormClosed);
            this.KeyDown += new KeyEventHandler(net_auth_key_down);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Reads both boxes into the result fields; when either is empty nothing else happens, the
        /// form stays open and the partial text stays in the fields.
        /// </summary>
        private void net_auth_ok_Click(object sender, EventArgs e)
        { 
            userStr = this.userName.Text;
            pwdStr = this.password.Text;

            if ((userStr.Length != 0) && (pwdStr.Length != 0))
            {
                Debug.WriteLine(string.Format("Username:{0,1}\n", userStr));
                // The boxes are cleared after Close, while userStr and pwdStr keep the values for
                // the caller.
                Close();
                userName.Text = "";
                password.Text = "";
            }

            return;
        }

        /// <summary>
        /// Cancel empties the strings as well as the boxes, so the caller reads no credentials.
        /// </summary>
        private void net_aith_cancel_Click(object sender, EventArgs e)
        {
            userStr = "";
            pwdStr = "";
            Close();
            userName.Text = "";
            password.Text = "";

            return;
        }

        /// <summary>
        /// With KeyPreview set in InitializeComponent, the form sees keys before the focused box
        /// does, so Return and Escape work from either box.
        /// </summary>
        private void net_auth_key_down(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Return goes through the same check as the OK button; that handler does not use
                // the null EventArgs.
                net_auth_ok_Click(sender, null);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // Escape empties the strings, as Cancel does, so the caller reads no credentials.
                userStr = "";
                pwdStr = "";
                userName.Text = "";
                password.Text = "";
                Close();
            }
            else if (e.KeyCode == Keys.F10)
            {
                // F10 is marked handled and adds no time.
                e.Handled = true;
            }
            else
            {
                // Any other key, including each typed character, extends the deadline by 2000 ms;
                // for example, five keys make additionalTime 10000 and the deadline 40000 ms.
                additionalTime += 2000;
                Debug.WriteLine("additionalTime {0}.\n", additionalTime);
            }

            return;
        }

        private void net_auth_key_press(object sender, KeyPressEventArgs e)
        {
           return;
        }

        /// <summary>
        /// Closes with empty results once the deadline has passed, otherwise re-arms for the
        /// remaining time. Example: three keys make additionalTime 6000; a tick at elapsed 30000 is
        /// below 36000, so the interval becomes 6000+30000-30000 = 6000, and the next tick at about
        /// 36000 meets the deadline and closes.
        /// </summary>
        private void MyTimer_Tick(object sender, EventArgs e)
        {
            string myTime;
            UInt32 timeElapsed;
            myTime = System.DateTime.Now.ToString();
            timeElapsed = Module1.GetTickCount() - start_time;
            Debug.WriteLine("Timer Fired:{0}: additionalTime {1}, timeElapsed={2}\n", myTime, additionalTime, timeElapsed);

            if (timeElapsed >= (additionalTime + 30000))
            {
                MyTimer.Enabled = false;
                MyTimer.Stop();
                userStr = "";
                pwdStr = "";
                Close();
            }
            else
            {
                MyTimer.Enabled = false;
                MyTimer.Stop();
                MyTimer.Interval = (int)additionalTime + 30000 - (int)timeElapsed;
                MyTimer.Enabled = true;
                MyTimer.Start();
            }

            return;
        }

        /// <summary>
        /// Sets hCredentialsEvent, then raises this form above other windows and activates it.
        /// </summary>
        private unsafe void Network_Authentication_Load(object sender, EventArgs e)
        {
            HWND__* fgpWindowHwnd; /* foreground id */
            UInt32 fgThreadPID, ourThreadPID;
            IntPtr ourHWND = base.Handle;

            // Despite its name, this pointer is this form's own handle, so the calls below raise
            // this form.
            fgpWindowHwnd = (HWND__*)ourHWND.ToPointer();
            // A null out pointer is passed, so only the thread id returned by the call is kept.
            fgThreadPID = Module1.GetWindowThreadProcessId(Module1.GetForegroundWindow(), null); // foreground thread owner
            ourThreadPID = Module1.GetCurrentThreadId();
            if (Module1.SetEvent(Module1.hCredentialsEvent) == 0)
            {
                Debug.WriteLine("N/W Auth Load: SetEvent failed for Credentials Event!! Error: {0}\n", Marshal.GetLastWin32Error());
            }

            if (fgThreadPID != ourThreadPID)
            {
                // When another thread owns the foreground window, that thread's input is attached
                // to this thread only around the two raise calls.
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
        private unsafe void Network_Authentication_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (Module1.ResetEvent(Module1.hCredentialsEvent) == 0)
            {
                Debug.WriteLine("N/W Auth: ResetEvent failed for Credentials Event!! Error: {0}\n", Marshal.GetLastWin32Error());
            }

            return;
        }

        private unsafe void Network_Authentication_Activated(object sender, EventArgs e)
        {
            // forground and Alt+tab
            if (Module1.SetEvent(Module1.hCredentialsEvent) == 0)
            {
                Debug.WriteLine("N/W Auth: SetEvent failed for Credentials Event!! Error: {0}\n", Marshal.GetLastWin32Error());
            }

            return;
        }

	    /// <summary>
	    /// The finally block makes base.Dispose run even if disposing components throws.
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
