/*
 * Shows a certificate picker and reports the user's choice through static state. The caller fills
 * the combo box with add_certlist and points pSelCertCmd at a native block whose per-certificate
 * friendly name, issuer and expiry strings are in the same order as the list. Changing the
 * selection reads the matching strings from that block. OK stores a 1-based index in selCert_No,
 * while Cancel and the 30-second timeout leave 0, which get_SelectedCertNo returns afterwards.
 * Load and Activated set the shared credentials event, and FormClosed resets it, so the EAP side
 * can tell whether a prompt is on screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using System.Drawing.Drawing2D;


namespace EAP_UserCredentialsPrompt
{
    public partial class Select_Certificate : Form
    {
        /// <summary>
        /// Static, so the value outlives the form instance; 0 means no choice and 1 is the first
        /// list entry.
        /// </summary>
        public static int selCert_No = 0;              /** Selected Certificate No in the list */
        /// <summary>
        /// Read by certsList_SelectedIndexChanged for the detail labels and released by
        /// free_certList through Module1.free.
        /// </summary>
        public static unsafe SEL_CERT_CMD* pSelCertCmd = null;   
        /// <summary>
        /// A single static timer shared by every instance; startTimer binds its Tick to the calling
        /// instance, so stopTimer has to run on that same instance to unbind it.
        /// </summary>
        public static System.Windows.Forms.Timer selCertTimer = new System.Windows.Forms.Timer();  /** Timer variable */

        private System.Windows.Forms.ComboBox certsList;
        private System.Windows.Forms.Label dCertFriendlyName;
        private System.Windows.Forms.Label dCertIssuer;
        private System.Windows.Forms.Label dCertExpirationDate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label certFriendlyName;
        private System.Windows.Forms.Label certIssuer;
        private System.Windows.Forms.Label certExpirationDate;
        private System.Windows.Forms.Button selCert_OKButton;
        private System.Windows.Forms.Button selCertCancel_Button;
        private System.ComponentModel.Container components;

        public Select_Certificate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Start selCertTimer
        /// </summary>
        public void startTimer()
        {
            string now;
                now = DateTime.Now.ToString();

            selCertTimer.Interval = 30000;     /** UI should Display for 30 sec to accomodate user         */
            // Each call adds one handler. stopTimer removes one equal delegate, because delegates
            // for the same method and instance compare equal, so every start needs a matching stop
            // or one tick runs the handler more than once.
            selCertTimer.Tick     += new EventHandler(selCertTimer_Tick);
            selCertTimer.Start();
            System.Diagnostics.Debug.WriteLine(String.Format("SelCert: Timer started:{0}.\n",now));
        }

        /// <summary>
        /// Stop selCertTimer
        /// </summary>
        public void stopTimer()
        {
            selCertTimer.Enabled   = false;
            selCertTimer.Stop();
            selCertTimer.Tick     -= new EventHandler(selCertTimer_Tick);
        }

        /// <summary>
        /// Add the Name of the Certificate to the list of Certificates in the Form
        /// </summary>
        public void add_certlist(String certName)
        
        {
            // Setting SelectedIndex to 0 raises SelectedIndexChanged only when the index actually
            // changes, normally on the first add, so pSelCertCmd should already be set by then or
            // the first entry's details stay blank.
            certsList.Items.Add(certName);
            certsList.SelectedIndex = 0;
        }

        /// <summary>
        /// Reset selCert_No 
        /// </summary>
        public void clear_SelectedCertNo()
        {
            // Leaves the "no choice" value, the same result Cancel and the timeout give.
            selCert_No = 0;
        }

        /// <summary>
        /// Free the Select Cert COnfiguration Structure
        /// </summary>
        public unsafe void free_certList()
        {
            /** If Command Structure is initialized then Free the list */
            if(pSelCertCmd != null)
                Module1.free(pSelCertCmd);
        }

        public void clear_certlist()
        {
            certsList.Items.Clear();
        }
        
        public int get_SelectedCertNo()
        {
            return selCert_No;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Select_Certificate));
            this.label1 = new System.Windows.Forms.Label();
            this.certFriendlyName = new System.Windows.Forms.Label();
            this.certIssuer = new System.Windows.Forms.Label();
            this.certExpirationDate = new System.Windows.Forms.Label();
            this.selCert_OKButton = new System.Windows.Forms.Button();
            this.selCertCancel_Button = new System.Windows.Forms.Button();
            this.certsList = new System.Windows.Forms.ComboBox();
            this.dCertFriendlyName = new System.Windows.Forms.Label();
            this.dCertIssuer = new System.Windows.Forms.Label();
            this.dCertExpirationDate = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(129, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "User name on Certificate :";
            // 
            // certFriendlyName
            // 
            this.certFriendlyName.AutoSize = true;
            this.certFriendlyName.Location = new System.Drawing.Point(16, 92);
            this.certFriendlyName.Name = "certFriendlyName";
            this.certFriendlyName.Size = new System.Drawing.Size(92, 13);
            this.certFriendlyName.TabIndex = 2;
            this.certFriendlyName.Text = "Friendly Name     :";
            // 
            // certIssuer
            // 
            this.certIssuer.AutoSize = true;
            this.certIssuer.Location = new System.Drawing.Point(16, 122);
            this.certIssuer.Name = "certIssuer";
            this.certIssuer.Size = new System.Drawing.Size(92, 13);
            this.certIssuer.TabIndex = 3;
            this.certIssuer.Text = "Issuer                  :";
            // 
            // certExpirationDate
            // 
            this.certExpirationDate.AutoSize = true;
            this.certExpirationDate.Location = new System.Drawing.Point(16, 153);
            this.certExpirationDate.Name = "certExpirationDate";
            this.certExpirationDate.Size = new System.Drawing.Size(91, 13);
            this.certExpirationDate.TabIndex = 4;
            this.certExpirationDate.Text = "Expiration Date   :";
            // 
            // selCert_OKButton
            // 
            this.selCert_OKButton.Location = new System.Drawing.Point(239, 179);
            this.selCert_OKButton.Name = "selCert_OKButton";
            this.selCert_OKButton.Size = new System.Drawing.Size(75, 23);
            this.selCert_OKButton.TabIndex = 5;
            this.selCert_OKButton.Text = "OK";
            this.selCert_OKButton.UseVisualStyleBackColor = true;
            this.selCert_OKButton.Click += new System.EventHandler(this.selCertOK_Button);
            // 
            // selCertCancel_Button
            // 
            this.selCertCancel_Button.Location = new System.Drawing.Point(346, 179);
            this.selCertCancel_Button.Name = "selCertCancel_Button";
            this.selCertCancel_Button.Size = new System.Drawing.Size(75, 23);
            this.selCertCancel_Button.TabIndex = 6;
            this.selCertCancel_Button.Text = "Cancel";
            this.selCertCancel_Button.UseVisualStyleBackColor = true;
            this.selCertCancel_Button.Click += new System.EventHandler(this.selCertCancel_ButtoClick);
            // 
            // certsList
            // 
            this.certsList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.certsList.FormattingEnabled = true;
            this.certsList.Location = new System.Drawing.Point(16, 40);
            this.certsList.Name = "certsList";
            this.certsList.Size = new System.Drawing.Size(402, 21);
            this.certsList.TabIndex = 7;
            this.certsList.SelectedIndexChanged += new System.EventHandler(this.certsList_SelectedIndexChanged);
            // 
            // dCertFriendlyName
            // 
            this.dCertFriendlyName.AutoSize = true;
            this.dCertFriendlyName.Location = new System.Drawing.Point(211, 92);
            this.dCertFriendlyName.Name = "dCertFriendlyName";
            this.dCertFriendlyName.Size = new System.Drawing.Size(10, 13);
            this.dCertFriendlyName.TabIndex = 8;
            this.dCertFriendlyName.Text = " ";
            // 
            // dCertIssuer
            // 
            this.dCertIssuer.AutoSize = true;
            this.dCertIssuer.Location = new System.Drawing.Point(211, 121);
            this.dCertIssuer.Name = "dCertIssuer";
            this.dCertIssuer.Size = new System.Drawing.Size(10, 13);
            this.dCertIssuer.TabIndex = 9;
            this.dCertIssuer.Text = " ";
            // 
            // dCertExpirationDate
            // 
            this.dCertExpirationDate.AutoSize = true;
            this.dCertExpirationDate.Location = new System.Drawing.Point(211, 152);
            this.dCertExpirationDate.Name = "dCertExpirationDate";
            this.dCertExpirationDate.Size = new System.Drawing.Size(10, 13);
            this.dCertExpirationDate.TabIndex = 10;
            this.dCertExpirationDate.Text = " ";
            // 
            // Select_Certificate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(433, 214);
            this.Controls.Add(this.dCertExpirationDate);
            this.Controls.Add(this.dCertIssuer);
            this.Controls.Add(this.dCertFriendlyName);
            this.Controls.Add(this.certsList);
            this.Controls.Add(this.selCertCancel_Button);
            this.Controls.Add(this.selCert_OKButton);
            this.Controls.Add(this.certExpirationDate);
            this.Controls.Add(this.certIssuer);
            this.Controls.Add(this.certFriendlyName);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "Select_Certificate";
            this.Text = "Honeywell Network Authentication";
            this.Load += new System.EventHandler(this.Select_Certificate_Load);
            this.Activated += new System.EventHandler(this.Select_Certificate_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Select_Certificate_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.selCert_key_down);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Cancel Button handler for Certificate Selection
        /// </summary>
        private void selCertCancel_ButtoClick(object sender, System.EventArgs e)
        {
            // Cancel moves the selection back to the first entry and empties the list, so the
            // dialog reports 0 whatever was highlighted; an empty list likewise gives 0.
            if (certsList.Items.Count > 0)
            {
                try
                {
                    selCert_No = 0;
                    certsList.SelectedIndex = selCert_No;
                }
                catch (Exception cert_index_ex)
                {
                    selCert_No = 0;
                }
                certsList.Items.Clear();
            }
            else
            {
                selCert_No = 0;
            }
            this.Close();
        }

        private void selCertOK_Button(object sender, System.EventArgs e)
        {
            // The stored number is the list index plus one. For example, choosing the third entry
            // gives SelectedIndex 2 and stores 3, and an empty list stores 0, which reads as no
            // choice.
            if (certsList.Items.Count > 0)
            {
                /** Selected cert Number & records in the list are different. So increment by 1 */
                selCert_No = certsList.SelectedIndex + 1;
            }
            else
            {
                selCert_No = 0;
            }
            this.Close();
        }

        private void selctedCert_Changed(object sender, System.EventArgs e)  
        {

        }

        /// <summary>
        /// Shows the friendly name, issuer and expiry of the chosen entry from pSelCertCmd, whose
        /// entries are in list order.
        /// </summary>
        private unsafe void certsList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // This is -1 when nothing is selected, which the range check sends to the blank
            // branch.
            int i = certsList.SelectedIndex;
            // The index is bounded by the block's own count, so a list longer than numCerts shows
            // blanks for the extra entries instead of reading past the arrays.
            if ((pSelCertCmd != null) && (i >= 0) && (i < pSelCertCmd->numCerts))
            {
                // Each field holds CERT_STR_LEN elements per certificate, back to back. Entry i
                // starts i * CERT_STR_LEN elements in; for example, i = 2 begins at 2 *
                // CERT_STR_LEN, and the string runs to its terminating zero.
                dCertFriendlyName.Text   = new String(pSelCertCmd->friendlyName + i * Module1.CERT_STR_LEN);
                dCertIssuer.Text         = new String(pSelCertCmd->issuer + i * Module1.CERT_STR_LEN);
                dCertExpirationDate.Text = new String(pSelCertCmd->expirationDate + i * Module1.CERT_STR_LEN);
            }
            else
            {
                // This is the same single-space placeholder that InitializeComponent sets, used
                // when there is no block or the index is out of range.
                dCertFriendlyName.Text   = " ";
                dCertIssuer.Text         = " ";
                dCertExpirationDate.Text = " ";
            }
        }

        /// <summary>
        /// Timer handler for Selecting Certificate UI
        /// </summary>
        private void selCertTimer_Tick(object sender, System.EventArgs e)
        {
            // Stopped before closing so the timeout acts only once per showing; the dialog then
            // reports 0, as Cancel does.
            selCertTimer.Enabled   = false;
            selCertTimer.Stop();
            this.Close();
            if (certsList.Items.Count > 0)
            {
                try
                {
                    certsList.SelectedIndex = 0;  /** Select 1st Item in the List */
                }
                catch (Exception cert_index_ex)
                {
                }
            }
            // Set after the selection change, so a timeout reports 0 whatever entry was
            // highlighted.
            selCert_No = 0;

            string now;
                now = DateTime.Now.ToString();

            System.Diagnostics.Debug.WriteLine(String.Format("SelCert: Timer expired:{0}.\n",now));
        }

        /// <summary>
        /// On Key Pressed in Selecting Certificate UI
        /// </summary>
        private void selCert_key_down(object sender, KeyEventArgs e)
        {
           // Marks F10 as handled. Because KeyPreview is on, the form sees the key before the
           // focused control.
           if (e.KeyCode == Keys.F10)
               {
                   e.Handled = true;
               }
        }

        private unsafe void Select_Certificate_Load(object sender, EventArgs e)
        {
            HWND__* hwndDlg = (HWND__*)Handle.ToPointer();
            uint handlerThread,oframeThread;
                // Takes the thread that owns the current foreground window and compares it with
                // this UI thread to decide whether input must be attached.
                oframeThread = Module1.GetWindowThreadProcessId(Module1.GetForegroundWindow(),null);
                handlerThread = Module1.GetCurrentThreadId();

            /** Set the Credentials Event */
            if(Module1.SetEvent(Module1.hCredentialsEvent) == 0)
            {
                System.Diagnostics.Debug.WriteLine(String.Format("Sel Cert Load: SetEvent failed for Credentials Event!! Error: {0}\n",Marshal.GetLastWin32Error()));
            }

            // When another thread owns the foreground, its input is attached to this thread only
            // while BringWindowToTop and ShowWindow run, so they can raise the dialog; it is
            // detached again straight after.
            if (oframeThread != handlerThread)
            {
                Module1.AttachThreadInput    (oframeThread,handlerThread,1);
                Module1.BringWindowToTop     (hwndDlg);
                Module1.ShowWindow           (hwndDlg,5);       /** SW_SHOW = 5(Displays the window in its current size and position.)*/
                Module1.AttachThreadInput    (oframeThread,handlerThread,0);
            }
            else
            {
                Module1.BringWindowToTop     (hwndDlg);
                Module1.ShowWindow           (hwndDlg,5);      /** SW_SHOW = 5(Displays the window in its current size and position.)*/
            }
                // Runs in both branches and raises Activated, which sets the credentials event
                // again.
                this.Activate();
        }

        /// <summary>
        /// Resets the event on every close (OK, Cancel, timeout or the window's close box), so the
        /// event is clear once no dialog is showing.
        /// </summary>
        private unsafe void Select_Certificate_FormClosed(object sender, FormClosedEventArgs e)
        {
            /** Reset the Credentials Event */
            if(Module1.ResetEvent(Module1.hCredentialsEvent) == 0)
            {
                System.Diagnostics.Debug.WriteLine(String.Format("Sel Cert: ResetEvent failed for Credentials Event!! Error: {0}\n",Marshal.GetLastWin32Error()));
            }
        }

        /// <summary>
        /// Sets the event again each time the dialog regains focus, not only on first Load.
        /// </summary>
        private unsafe void Select_Certificate_Activated(object sender, EventArgs e)
        {
            /** Set the Credentials Event */
            if(Module1.SetEvent(Module1.hCredentialsEvent) == 0)
            {
                System.Diagnostics.Debug.WriteLine(String.Format("Sel Cert: SetEvent failed for Credentials Event!! Error: {0}\n",Marshal.GetLastWin32Error()));
            }
        }
    }
}
