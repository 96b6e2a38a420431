using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace EAP_UserCredentialsPrompt
{
    public partial class Form1 : Form
    {
        /** Global EAP Credentials form local variable(part of Form1 class) */
        public static Form1 form;
        Thread eapCreds_MonThr;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Main form of the EAP UI DLL
        /// </summary>
        public Form1()
        {
            // Static reference to this main form.
            form = this;
            // Hidden before InitializeComponent; the Load and VisibleChanged handlers keep it
            // hidden afterwards.
            form.Hide();

            InitializeComponent();
            // Starts the monitor thread on EAP_Mon_Thread.EAPCredMon_Thread.
            Create_EAPCredMon_Thread();
            CreateCredentialsEvent();
        }

        private void Create_EAPCredMon_Thread()
        {
            eapCreds_MonThr = new Thread(EAP_Mon_Thread.EAPCredMon_Thread);
            eapCreds_MonThr.Start();
        }

        /// <summary>
        /// Named manual-reset event that tells the EAP side a prompt is on screen: each dialog sets
        /// it on Load/Activated and resets it on close. The monitor shows no dialog before this
        /// form's handle exists, so the event is there before any dialog uses it.
        /// </summary>
        private void CreateCredentialsEvent()
        {
            Module1.hCredentialsEvent = Module1.CreateEvent(IntPtr.Zero, 1, 0, Module1.EAP_CREDENTIALS_EVENT);
            if (Module1.hCredentialsEvent == IntPtr.Zero)
            {
                System.Diagnostics.Debug.WriteLine(String.Format("CreateEvent failed for Credentials Event!! Error: {0}\n", System.Runtime.InteropServices.Marshal.GetLastWin32Error()));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialization Code
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize          = new System.Drawing.Size(284, 262);
            this.Icon                = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview          = true;
            this.Name                = "Form1";
            this.Text                = "Honeywell Network Authentication";
            this.Load                += new System.EventHandler(this.IGX_EAP_Service_Load);
            this.VisibleChanged      += new System.EventHandler(this.IGX_EAP_Service_VisibleChanged);
            this.KeyDown             += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            this.ResumeLayout(false);
        }

        private void button1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Load the EAP Service UI
        /// </summary>
        private void IGX_EAP_Service_Load(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Keep the EAP Service UI hidden
        /// </summary>
        private void IGX_EAP_Service_VisibleChanged(object sender, EventArgs e)
        {
            // Forcing Visible to false on every change keeps this window from ever appearing. Once
            // it is already hidden, no further change is raised.
            this.Visible = false;
        }

        private void EAP_Service_Key_Down(object sender, KeyEventArgs e)
        {
        }


        /// <summary>
        /// On Key Pressed in EAP Service UI
        /// </summary>
        private void Form1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // F10 is swallowed here just as in the dialogs.
            if (e.KeyCode == Keys.F10)
            {
                e.Handled = true;
            }
        }

        private partial class EAP_Mon_Thread
        {
            static public string str;
        }
    }
}
