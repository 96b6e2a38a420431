/*
 * Keeps a Windows utility process running in the background. Main first starts a logging helper if
 * a per-user registry debug value is 1 and no helper is running. It then starts the utility once
 * if no process of that name exists, arms a thread-pool timer and idles. Each timer tick calls
 * MonitorWCU, which relaunches the utility when it is gone and counts consecutive relaunches; the
 * count resets whenever the process is seen. Once the count reaches MaxRetries, MonitorWCU clears
 * keepMonitoring, which ends Main's loop and disposes the timer.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Threading;
using System.Diagnostics;
using System.ComponentModel;
using System.IO;

namespace MideTix
{
    class Program
    {

        /// <summary>
        /// P/Invoke bindings whose DLL and entry point names come from Const.
        /// </summary>
        [DllImport(Const.DLL_user32, EntryPoint = Const.DLL_FindWindow)]
        private static extern IntPtr FindWindow(string sClass, string sWindow);

        [DllImport(Const.DLL_user32, EntryPoint = Const.DLL_ShowWindow)]
        private static extern IntPtr ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Relaunches since the utility was last seen running; reset to 0 on any tick that finds
        /// it.
        /// </summary>
        static int count = 0;
        /// <summary>
        /// Gates relaunching in MonitorWCU and the idle loop in Main; set true only in Main, before
        /// the timer is armed.
        /// </summary>
        static bool keepMonitoring = false;
         static int pid = 0;
        static private System.Threading.Timer tm;

        static private void MonitorWCU()
        {
            // Matched by process name only, so any process named WCU counts as the utility
            // running.
            Process[] wcuProcess = Process.GetProcessesByName(Const.WCU_process);
          
            if (wcuProcess.Length > 0)
                count = 0;

            if (count >= Const.MaxRetries)
            {
                // Clearing keepMonitoring ends the wait loop in Main, so the launcher exits after three
                // relaunches in a row without WCU surviving to the next tick.
                keepMonitoring = false;
            }
            else if ((keepMonitoring == true) && (wcuProcess.Length == 0) && (count < Const.MaxRetries))
            {
                // Counted before the launch attempt, so a missing executable or a failed start
                // still uses up a retry.
                count++;
                try
                {
                    string pfiles = Environment.GetEnvironmentVariable(Const.ProgramFiles);
                    string appname;
                    // Inserting at the end appends the relative install path to the Program Files
                    // folder.
                    appname = pfiles.Insert(pfiles.Length, Const.WCU_appname);
                    if (File.Exists(appname))
                    {
                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        startInfo.UseShellExecute = true;
                        startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        // Mono finds a program's .config only through the system's own separators;
                        // on Windows this changes nothing.
                        startInfo.FileName = appname.Replace('\\', Path.DirectorySeparatorChar);
                        startInfo.Arguments=Const.WCU_appArg;

                        Process wP=Process.Start(startInfo);
                        pid = wP.Id; 
                    }
                }
                catch (Exception ) { }
             }
       }

        /// <summary>
        /// Runs on a thread-pool thread; MonitorWCU shares count and keepMonitoring with the main thread
        /// without locking.
        /// </summary>
        static private void timer_ticks(Object stateinfo)
        {
            MonitorWCU();
        }
        static void Main(string[] args)
        {
            int dbglogging = 0;

            RegistryKey rd = Registry.CurrentUser.OpenSubKey(Const.WCU_Debug_reg_key,false);
            if (rd != null)
            {
                // Convert.ToDecimal turns a missing value (null) into 0, leaving logging off; only
                // a value equal to 1 enables it.
                dbglogging = (int)Convert.ToDecimal(rd.GetValue(Const.DebugRegVal_Enable));
                rd.Close();
            }

            if (dbglogging == Const.Enable)
            {
                Boolean loggingproc = false;
                Process[] processes = Process.GetProcesses();
                foreach (Process process in processes)
                {
                    if (process.ProcessName == Const.Logging_process)
                        loggingproc = true;
                }

                // The helper is started only when no process named Logging exists, so repeated
                // runs do not start a second copy.
                if (!loggingproc)
                {
                    string pfiles = Environment.GetEnvironmentVariable(Const.ProgramFiles);
                    string appname;
                    appname = pfiles.Insert(pfiles.Length, Const.Logging_appname);
                    if (File.Exists(appname))
                    {
                        try
                        {
                            ProcessStartInfo startInfo = new ProcessStartInfo();
                            startInfo.UseShellExecute = true;
                            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            startInfo.FileName = appname.Replace('\\', Path.DirectorySeparatorChar);

                            Process.Start(startInfo);
                        }
                        catch (Win32Exception ) { }
                        catch (Exception ) { }
                    }
                    
                }
            }

            Process[] objProcesses = Process.GetProcessesByName(Const.WCU_process);
            if (objProcesses.Length == 0)
            {
                // Waits 8 s before starting the utility; the process list is not read again after
                // this pause.
                Thread.Sleep(Const.ThreadDelay);
                string pfiles = Environment.GetEnvironmentVariable(Const.ProgramFiles);
                string appname;
                appname = pfiles.Insert(pfiles.Length, Const.WCU_appname);
                if (File.Exists(appname))
                {
                    try
                    {
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.UseShellExecute = true;
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    startInfo.FileName = appname.Replace('\\', Path.DirectorySeparatorChar);
                    startInfo.Arguments = Const.WCU_appArg;

                    Process wP=Process.Start(startInfo);
                    pid = wP.Id;
                     }
                    catch (Win32Exception ) { }
                    catch (Exception ) { }
                }
            }
             count = 0;
            keepMonitoring = true;
            try
            {
                tm = new System.Threading.Timer(new TimerCallback(timer_ticks));
                // The timer is created unarmed; Change makes the first tick fire after 20 s and
                // then every 10 s. If the utility never appears, ticks at 20, 30 and 40 s relaunch
                // it, the tick at 50 s clears keepMonitoring, and Main notices within one 8 s
                // sleep.
                tm.Change(Const.TimerDelay, Const.TimerPeriodicity);
            }
            catch (Exception ) { }
            
            keepMonitoring = true;
            // Keeps the process alive for the timer; exits only when MonitorWCU clears keepMonitoring.
            while (keepMonitoring)
            {
                Thread.Sleep(Const.ThreadDelay);
            }
            // tm stays null only if creating the timer threw.
            if (tm != null)
                tm.Dispose();
        }
    }
}
