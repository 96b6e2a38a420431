/*
 * Asks the user whether to accept a server whose name or root CA did not match, and reports the
 * answer through the static userResp. The caller fills the text with one of three add_ methods,
 * each of which replaces the whole text, then calls startTimer, which clears userResp to 0 and
 * arms a shared 30-second timer. Yes stores 1. No, the timeout and any other close leave 0, which
 * get_UserResponse returns. Load and Activated set the shared credentials event and FormClosed
 * resets it, so the event is set only while this prompt is up.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace EAP_UserCredentialsPrompt
{
    /// <summary>
    /// Declared without partial, so the designer setup in InitializeComponent lives in this same
    /// class.
    /// </summary>
    public class Verify_Certificate : Form
    {
        /// <summary>
        /// Static and shared by all instances. startTimer sets it to No for each showing, and a
        /// click or the timeout sets it again.
        /// </summary>
        public static int userResp = 0; /** 0- No, 1- Yes */
        /// <summary>
        /// Static and shared. Its Tick is bound to whichever instance called startTimer, so
        /// stopTimer must run on that instance.
        /// </summary>
        public static System.Windows.Forms.Timer  verifyCertTimer = new System.Windows.Forms.Timer();   /** Timer variable */

        private System.Windows.Forms.RichTextBox VerifyCert_TextBox;
        private System.Windows.Forms.Button VerifyCert_Yes;
        private System.Windows.Forms.Button VerifyCert_No;
        private System.ComponentModel.Container components;

        public Verify_Certificate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Start verifyCertTimer
        /// </summary>
        public void startTimer()
        {
            string now;
                now = DateTime.Now.ToString();

            verifyCertTimer.Interval = 30000;     /** UI should Display for 30 sec to accomodate user         */
            // Closing the window otherwise than by Yes answers No, not an earlier prompt's answer.
            userResp = 0;
            // Each call adds one handler, and stopTimer removes one equal delegate, so starts and
            // stops have to pair up or a single tick runs the handler more than once.
            verifyCertTimer.Tick     += new EventHandler(verifyCertTimer_Tick);
            verifyCertTimer.Start();
            System.Diagnostics.Debug.WriteLine(String.Format("VerifyCer:Timer started:{0}.\n",now));
        }

        /// <summary>
        /// Stop verifyCertTimer
        /// </summary>
        public void stopTimer()
        {
            verifyCertTimer.Enabled   = false;
            verifyCertTimer.Stop();
            verifyCertTimer.Tick     -= new EventHandler(verifyCertTimer_Tick);
        }

        /// <summary>
        /// Add Servername and CA Details to Verify Certificate UI
        /// </summary>
        public void add_verifyCertCA_Info(String caName, String serverName)
        {
            // Used when both the server name and the root CA mismatch; caName and serverName are
            // inserted as given.
            VerifyCert_TextBox.Text = "You have connected to a server with the following server name:\n"
                                    + serverName
                                    + "\n\nThis server name does not match the specified server name(s).\n"
                                    + "\nIn addition, the server certificate is signed by the following Root Certification Authority (CA):\n"
                                    + caName
                                    + "\n\nThis Root CA does not match the specified trusted Root CA(s).\n"
                                    + "Do you want to accept this connection?\n"
                                    + "\nWarning: You might compromise your security if you connect to an unsecured server that is signed by an untrusted Root CA.";
        }

        public void add_verifyCertServerName_Info(String serverName)
        {
            // Used for a server-name mismatch alone; no CA appears in this text.
            VerifyCert_TextBox.Text = "You have connected to a server with the following server name:\n"
                                    + serverName
                                    + "\n\nThis server name does not match the specified server name(s)."
                                    + "\nDo you want to accept this connection?\n"
                                    + "\n\n\nWarning: You might compromise your security if you connect to an unsecured server.";
		}

        public void add_verifyCertCAandServerName_Info(String caName, String serverName)
        {
            // The text reports only the root CA as unmatched; the server name is shown for
            // context, with no mismatch statement for it.
            VerifyCert_TextBox.Text = "You have connected to a server with the following server name:\n"
                                    + serverName
                                    + "\n\nThe server certificate is signed by the following Root Certification Authority (CA):\n"
                                    + caName
                                    + "\nThis Root CA does not match the specified trusted Root CA(s).\n"
                                    + "Do you want to accept this connection?\n"
                                    + "\r\nWarning: You might compromise your security if you connect to an unsecured server that is signed by an untrusted Root CA.";
        }

        /// <summary>
        /// Get the user Response
        /// </summary>
        public int get_UserResponse()
        {
            // 1 means Yes, and 0 covers No, timeout and closing by any other means.
            return userResp;
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Verify_Certificate));
            this.VerifyCert_TextBox = new System.Windows.Forms.RichTextBox();
            this.VerifyCert_Yes     = new System.Windows.Forms.Button();
            this.VerifyCert_No      = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // CA_TextBox
            // 
            this.VerifyCert_TextBox.Location   = new System.Drawing.Point(13, 13);
            this.VerifyCert_TextBox.Name       = "VerifyCert_TextBox";
            this.VerifyCert_TextBox.Size       = new System.Drawing.Size(369, 185);
            this.VerifyCert_TextBox.TabIndex   = 0;
            this.VerifyCert_TextBox.Text       = "";
            // 
            // YesButton
            // 
            this.VerifyCert_Yes.Location       = new System.Drawing.Point(214, 208);
            this.VerifyCert_Yes.Name           = "VerifyCert_Yes";
            this.VerifyCert_Yes.Size           = new System.Drawing.Size(75, 23);
            this.VerifyCert_Yes.TabIndex       = 1;
            this.VerifyCert_Yes.Text           = "Yes";
            this.VerifyCert_Yes.UseVisualStyleBackColor = true;
            this.VerifyCert_Yes.Click          += new System.EventHandler(this.VerifyCert_YesButtonClick);
            // 
            // NoButton
            // 
            this.VerifyCert_No.Location        = new System.Drawing.Point(307, 208);
            this.VerifyCert_No.Name            = "VerifyCert_No";
            this.VerifyCert_No.Size            = new System.Drawing.Size(75, 23);
            this.VerifyCert_No.TabIndex        = 2;
            this.VerifyCert_No.Text            = "No";
            this.VerifyCert_No.UseVisualStyleBackColor = true;
            this.VerifyCert_No.Click           += new System.EventHandler(this.VerifyCert_NoButtonClick);
            // 
            // Verify_Certificate
            // 
            this.AutoScaleDimensions           = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode                 = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor                     = System.Drawing.Color.White;
            this.ClientSize                    = new System.Drawing.Size(394, 239);
            this.Controls.Add(this.VerifyCert_No);
            this.Controls.Add(this.VerifyCert_Yes);
            this.Controls.Add(this.VerifyCert_TextBox);
            this.Icon                          = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview                    = true;
            this.Name                          = "Verify_Certificate";
            this.Text                          = "Honeywell Network Authentication";
            this.Load                          += new System.EventHandler(this.Verify_Certificate_Load);
            this.Activated                     += new System.EventHandler(this.Verify_Certificate_Activated);
            this.FormClosed                    += new System.Windows.Forms.FormClosedEventHandler(this.Verify_Certificate_FormClosed);
            this.KeyDown                       += new System.Windows.Forms.KeyEventHandler(this.verifyCert_key_down);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// This is the only path that yields 1. Close then raises FormClosed, which resets the
        /// credentials event.
        /// </summary>
        private void VerifyCert_YesButtonClick(object sender, System.EventArgs e)
        {
            userResp = 1;
            this.Close();
        }

        private void VerifyCert_NoButtonClick(object sender, System.EventArgs e)
        {
            // Sets 0 explicitly, even though startTimer already cleared userResp for this showing.
            userResp = 0;
            this.Close();
        }

        /// <summary>
        /// Timer handler for Verify Certificate UI
        /// </summary>
        private void verifyCertTimer_Tick(object sender, System.EventArgs e)
        {
            // Disabled before closing so the timeout fires once, and userResp is forced to 0 so a
            // timeout reads as No.
            verifyCertTimer.Enabled   = false;
            verifyCertTimer.Stop();
            userResp                  = 0;
            this.Close();

			string now;
                now = DateTime.Now.ToString();

            System.Diagnostics.Debug.WriteLine(String.Format("VerifyCert: Timer expired:{0}.\n",now));
        }

        /// <summary>
        /// On Key Pressed in Verify Certificate UI
        /// </summary>
        private void verifyCert_key_down(object sender, KeyEventArgs e)
        {
           // Marks F10 as handled. With KeyPreview on, the form sees the key before the focused
           // control.
           if (e.KeyCode == Keys.F10)
               {
                   e.Handled = true;
               }
        }

        private unsafe void Verify_Certificate_Load(object sender, EventArgs e)
        {
            HWND__* hwndDlg            = (HWND__*)Handle.ToPointer();
            uint handlerThread;
            uint oframeThread;

            // Takes the thread owning the foreground window, so the check below knows whether
            // input must be shared to raise this dialog.
            oframeThread = Module1.GetWindowThreadProcessId(Module1.GetForegroundWindow(),null);
            handlerThread = Module1.GetCurrentThreadId();

            /** Set the Credentials Event */
            if(Module1.SetEvent(Module1.hCredentialsEvent) == 0)
            {
                System.Diagnostics.Debug.WriteLine(String.Format("Verify Cert Load: SetEvent failed for Credentials Event!! Error: {0}\n",Marshal.GetLastWin32Error()));
            }

            // When another thread owns the foreground, its input is attached only for the
            // BringWindowToTop and ShowWindow calls, then detached; on the same thread both calls
            // run directly.
            if (oframeThread != handlerThread)
            {
                
                    Module1.AttachThreadInput(oframeThread, handlerThread, 1);
                    Module1.BringWindowToTop(hwndDlg);
                    Module1.ShowWindow(hwndDlg, 5);      /** SW_SHOW = 5(Displays the window in its current size and position.)*/
                    Module1.AttachThreadInput(oframeThread, handlerThread, 0);
                }
                else
                {
                    Module1.BringWindowToTop(hwndDlg);
                    Module1.ShowWindow(hwndDlg, 5);     /** SW_SHOW = 5(Displays the window in its current size and position.)*/
                }

            // Runs in both branches and raises Activated, which sets the credentials event again.
            this.Activate();
        }

        /// <summary>
        /// Resets the event on any close (Yes, No, timeout or the close box), so it is clear once
        /// the prompt is gone.
        /// </summary>
        private unsafe void Verify_Certificate_FormClosed(object sender, FormClosedEventArgs e)
        {
            /** Reset the Credentials Event */
            if(Module1.ResetEvent(Module1.hCredentialsEvent) == 0)
            {
                System.Diagnostics.Debug.WriteLine(String.Format("Verify Cert: ResetEvent failed for Credentials Event!! Error: {0}\n",Marshal.GetLastWin32Error()));
            }

        }

        /// <summary>
        /// Sets the event again whenever the dialog regains focus, matching what Load did at first
        /// display.
        /// </summary>
        private unsafe void Verify_Certificate_Activated(object sender, EventArgs e)
        {
            /** Set the Credentials Event */
            if(Module1.SetEvent(Module1.hCredentialsEvent) == 0)
            {
                System.Diagnostics.Debug.WriteLine(String.Format("Verify Cert: SetEvent failed for Credentials Event!! Error: {0}\n",Marshal.GetLastWin32Error()));
            }

        }

    }

}
