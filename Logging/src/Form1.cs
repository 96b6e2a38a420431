/*
 * Runs a hidden Windows Forms window whose one checkbox turns logging on or off. Logging means a
 * worker thread running LoggingThread.ThreadProc plus a one-shot timer that re-arms itself each
 * hour. The constructor sets the log folder, initialises the timer and starts both directly, then
 * sets the checkbox with the starting flag raised so the change handler does not start them again.
 * On each tick, if the file named by LoggingThread.FullFileName exceeds a byte threshold, the
 * checkbox is cleared and set again on the UI thread, which replaces the worker thread. The load
 * and visibility handlers keep the window hidden.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Timers;
using System.IO;

namespace Logging
{
    public partial class Form1 : Form
    {
        public static string logFolder;
        public static int logPeriod = 2;
        public static short debuglevel;
        /// <summary>
        /// Raised only while the constructor's path sets the checkbox, so Log_CheckedChanged
        /// returns early instead of creating a second thread and restarting the timer.
        /// </summary>
        public static bool starting = false;
        private Thread loggingThread;
        /// <summary>
        /// Assigned in the constructor; SetLogFlag and the timer callback reach the window only
        /// through it, so a Form1 must be constructed before either runs.
        /// </summary>
        public static Form1 form;
        private System.Windows.Forms.CheckBox Log;
        private System.ComponentModel.Container components;

        public Form1()
        {
            form = this;
            form.Hide();
            InitializeComponent();
            logFolder = "c:\\WlanLogs";
            // Init must run before Start, because Start enables the timer object that Init
            // creates.
            Form1.LogTimer.Init();
            LoggingEnable_CheckedChanged();
        }

        private void LoggingEnable_CheckedChanged()
        {
            CreateLoggingThread();
            Form1.LogTimer.Start();
            starting = true;
            form.Log.Checked = true;
            starting = false;
        }
        private void CreateLoggingThread()
        {
            loggingThread = new Thread(Form1.LoggingThread.ThreadProc);
            loggingThread.Start();
        }

        /// <summary>
        /// Aborts the worker and then waits for it to end, so a later CreateLoggingThread does not
        /// run beside the old thread.
        /// </summary>
        private void DestroyLoggingThread()
        {
            if (loggingThread != null)
            {
                loggingThread.Abort();
                loggingThread.Join();
            }
        }


        /// <summary>
        /// Invoked from the timer callback on the UI thread; setting Checked raises
        /// Log_CheckedChanged, which starts or stops the thread and timer.
        /// </summary>
        static public void SetLogFlag(bool flag)
        {
            form.Hide();
            form.Log.Checked = flag;
        }

        /// <summary>
        /// Checked starts the logging thread (a new file) and the hourly check; unchecked stops
        /// both. While starting, LoggingEnable_CheckedChanged has already started them.
        /// </summary>
        private void Log_CheckedChanged(object sender, EventArgs e)
        {
            if (starting)
                return;
            if (Log.Checked)
            {
                CreateLoggingThread();
                Form1.LogTimer.Start();
            }
            else
            {
                Form1.LogTimer.Stop();
                DestroyLoggingThread();
            }
        }

        private void DisposeComponents()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeComponents();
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
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.Log = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // Log
            // 
            this.Log.AutoSize = true;
            this.Log.Location = new System.Drawing.Point(83, 60);
            this.Log.Name = "Log";
            this.Log.Size = new System.Drawing.Size(100, 17);
            this.Log.TabIndex = 0;
            this.Log.Text = "Logging Enable";
            this.Log.UseVisualStyleBackColor = true;
            this.Log.CheckedChanged += new System.EventHandler(this.Log_CheckedChanged);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 155);
            this.Controls.Add(this.Log);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.VisibleChanged += new System.EventHandler(this.Form1_VisibleChanged);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            form.Hide();
        }

        private void Form1_VisibleChanged(object sender, EventArgs e)
        {
            form.Visible = false;
        }

        public class LogTimer
        {
            private static System.Timers.Timer timer;
            static int elapsed = 0;
            private static DelegateSetLogFlag set;
            public static void Init()
            {
                timer = new System.Timers.Timer();
                timer.Elapsed += OnTimedEvent;
                // One hour in milliseconds; with AutoReset false the timer fires once, and
                // OnTimedEvent re-enables it after its size check.
                timer.Interval = 60 * 60 * 1000;
                timer.AutoReset = false;
                set = Form1.SetLogFlag;
            }

            public static void Start()
            {
                elapsed = 0;
                timer.Enabled = true;
            }

            public static void Stop()
            {
                elapsed = 0;
                timer.Enabled = false;
            }

            static private void OnTimedEvent(Object source, ElapsedEventArgs e)
            {
                // Runs on a thread-pool thread, so the checkbox is changed only through
                // form.Invoke.
                FileInfo fileInfo = new FileInfo(LoggingThread.FullFileName);
                if (fileInfo.Length > 0x6400000)
                {
                    // Clearing and then setting the flag stops the timer and destroys the thread,
                    // then creates a new thread and restarts the timer with elapsed reset to zero.
                    form.Invoke(set, new Object[] { false } );
                    form.Invoke(set, new Object[] { true });
                }
                // Re-arms for the next hour; after a restart above the timer is already enabled,
                // and this leaves it enabled.
                timer.Enabled = true;
            }

        }

        /// <summary>
        /// Matches SetLogFlag so form.Invoke can pass its single bool in an object array.
        /// </summary>
        public delegate void DelegateSetLogFlag(bool flag);

        public partial class LoggingThread
        {
            public static string FullFileName;
        }
    }
}
