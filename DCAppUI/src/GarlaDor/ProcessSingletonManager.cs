/*
 * Detects whether another instance of the application is already running through a named,
 * auto-reset EventWaitHandle, whose name is the id with spaces turned into underscores. The first
 * instance creates the event and starts a thread-pool waiter that restores the given form on its
 * UI thread each time the event is signalled. A later instance instead signals the event and
 * reports true, so the caller can exit.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace GarlaDor
{
    public class ProcessSingletonManager
    {
        public delegate void WaitForMessageFromOtherApp(EventWaitHandle waitHandle);
        delegate void maindel();
        Form _form = null;
        EventWaitHandle _ewh = null;
        string _idName = "";

        public ProcessSingletonManager(string idName, Form form)
        {
            _idName = idName;
            _form = form;
        }
        void BringUpWindow()
        {
            _form.Activate();
            _form.Visible = true;
            _form.WindowState = FormWindowState.Normal;
        }
        /// <summary>
        /// The event is created signalled, so the first WaitOne returns at once and consumes that
        /// initial state; each later signal then triggers one window restore. Form.BeginInvoke
        /// needs the form's handle to exist by then.
        /// </summary>
        void MyWaitForMessageFromOtherApp(EventWaitHandle waitHandle)
        {
            //wait first time
            waitHandle.WaitOne();

            //in loop
            while (true)
            {
                waitHandle.WaitOne();

                maindel del = new maindel(BringUpWindow);
                _form.BeginInvoke(del);
            }
        }

        public bool CheckProcessInstanceExists()
        {
            return CheckProcessInstanceExists(true);
        }
        public bool CheckProcessInstanceExists(bool wakeup)
        {
            //check to see if there is any other instance of this process
            string ewhname = _idName.Replace(' ', '_');

            bool createdNew = false;
            _ewh = new EventWaitHandle(true, EventResetMode.AutoReset, ewhname, out createdNew);

            if (createdNew == false)
            {
                if (wakeup)
                {
                    try
                    {
                        //signal the other instance
                        _ewh.Set();
                    }
                    catch
                    {
                    }
                }

                return true;
            }
            else
            {
                //start the thread
                WaitForMessageFromOtherApp waitForMessage = new WaitForMessageFromOtherApp(MyWaitForMessageFromOtherApp);
                waitForMessage.BeginInvoke(_ewh, null, null);
            }
            return false;
        }
    }
}
