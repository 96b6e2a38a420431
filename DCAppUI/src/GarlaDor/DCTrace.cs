/*
 * Writes timestamped trace lines with a level to a log file, and starts a new file when the
 * current one gets too large. A single instance is created on the first TRACE call and reads its
 * settings once through RegLib: enabled flag, level, maximum size, stack depth and folder. Each
 * line is written by reopening the file in append mode. When the running size goes past the limit,
 * the file is renamed to a backup named after the current time, and a new file begins. Any failure
 * while configuring or writing turns logging off for the rest of the process.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;

namespace GarlaDor
{
    /// <summary>
    /// Lower values are more severe; a line is written when its level is at or below the configured
    /// level.
    /// </summary>
    public enum TR_LVL
    { // trace level
        ERR = 0,
        WRN = 1,
        DBG1 = 2,
        DBG2 = 3
    }
    // Write debug log and exceptions into log file with backup
    public class DCTrace
    {
        /// <summary>
        /// Used only when no folder comes from the registry and the local application data path is
        /// also empty.
        /// </summary>
        private string  _LogFileDir = "C:\\";
        /// <summary>
        /// Defaults to ERR, so only error lines are written until Init sets a level.
        /// </summary>
        private TR_LVL  _Loglevel;
        private int     _LogEnabled;
        /// <summary>
        /// Used as the size limit unless the registry gives a positive number of megabytes.
        /// </summary>
        private long    _MaxFileSize = 1000000;
        /// <summary>
        /// Starts from the existing file's byte length, then grows by the character count of each
        /// message, without the line break.
        /// </summary>
        private long    _CurSize;
        /// <summary>
        /// Number of stack frames examined when tracing an exception; the first two are skipped.
        /// </summary>
        private int     _StackLevel = 5;
        private string  _CurLogFile = "CurrentLog.log";
        private int     _MaxStackLevel = 25;
     
        /// <summary>
        /// Created on the first call to either TRACE overload; Init runs only then, so later
        /// registry changes are not seen.
        /// </summary>
        private static DCTrace me;

        public static void TRACE(TR_LVL level, string msg)
        {
            if (me == null)  //First call
            {
                me = new DCTrace();
                me.Init();
            } 
            me.Trace(level, msg);            
        }
        // To log an exception
        public static void TRACE(Exception e)
        {
            if (me == null)
            {
                me = new DCTrace();
                me.Init();
            }
            // Only the exception's message is logged; the frames that follow come from the current
            // call stack, not from the exception.
            me.TraceStack(e.Message);
        }

        private void TraceStack(string sMessage)
        {
            string text = sMessage + " at\r\n";
            StackTrace st = new StackTrace(true);
            int n = st.FrameCount > _StackLevel ? _StackLevel : st.FrameCount;
            // Starts at 2 to skip this method and the TRACE overload, so the default of 5 lists
            // the three frames starting at the caller.
            for (int i = 2; i < n; i++)
            {
                StackFrame sf = st.GetFrame(i);
                text += sf.GetMethod() + "\r\n";
            }
            me.Trace(TR_LVL.ERR, text);
        }        

        private void Init()
        {
            try
            {
                bool created = false;
                _LogEnabled = RegLib.RegGetDebugEnabled(out created);
                // When logging is disabled, Init returns early, leaving _LogEnabled at 0, and
                // Trace then drops every line.
                if (_LogEnabled == 0)
                {
                    if (created)  
                    {
                        string testfolder = RegLib.RegGetDebugDir();
                        int testlevel = RegLib.RegGetDebugLeve();
                        int testSize = RegLib.RegGetDebugMaxSize();
                    }

                    return;
                }

                
                int level = RegLib.RegGetDebugLeve();
                // Out-of-range registry levels are clamped; for example 7 becomes DBG2 and -1
                // becomes ERR.
                if (level > (int)TR_LVL.DBG2)
                {
                    _Loglevel = TR_LVL.DBG2;
                }
                else if (level < (int)TR_LVL.ERR)
                {
                    _Loglevel = TR_LVL.ERR;
                }
                else
                {
                    _Loglevel = (TR_LVL)level;
                }
                //Get Max file size here
                int MaxFileSizeMB = RegLib.RegGetDebugMaxSize();
                // The registry value is in megabytes of 1,000,000 bytes, so 3 gives 3,000,000.
                if (MaxFileSizeMB > 0)
                    _MaxFileSize = MaxFileSizeMB * 1000000L;

                int stacklevel = RegLib.RegGetStackLevel();
                // Only depths from 1 to 24 are accepted; any other value keeps 5.
                if (stacklevel > 0 && stacklevel < _MaxStackLevel)
                {
                    _StackLevel = stacklevel;
                }
                string dir = RegLib.RegGetDebugDir();
                // With no folder configured, logs go under local application data in a folder for
                // the company short name and then the exe name, created if needed.
                if (dir == "")
                {
                    dir =  System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    if (dir != "")
                    {
                        if (!dir.EndsWith("\\") && !dir.EndsWith("/")) dir += "\\";

                        dir = dir + GarlaDor.CustomizeLib.CompanyNameShort("Pritebex")+"\\"; 
                        dir += GarlaDor.RegLib.GetExeName();
                        _LogFileDir = dir + "\\";
                        Directory.CreateDirectory(_LogFileDir);
                    }
                }
                else
                {
                    if (!dir.EndsWith("\\") && !dir.EndsWith("/"))
                    {
                        dir += "\\";
                    }
                    _LogFileDir =  dir;
                }
                if (File.Exists(_LogFileDir + _CurLogFile))
                {
                    StreamReader sr = new StreamReader(_LogFileDir + _CurLogFile);
                    _CurSize = sr.BaseStream.Length;
                    sr.Close();
                    // An existing file already at the limit is rotated before anything is written
                    // to it.
                    if (_CurSize >= _MaxFileSize)
                    {
                        BackupLogFile();
                        _CurSize = 0;
                    }
                }
                else
                {
                    _CurSize = 0;
                }
            }
            catch
            {
                // Any exception during setup disables logging instead of reaching the caller.
                _LogEnabled = 0;
                return;
            }
        }

        private void BackupLogFile()
        {
            try
            {
                if (File.Exists(_LogFileDir + _CurLogFile))
                {
                    string backfile = BackFileName();
                    File.Move(_LogFileDir + _CurLogFile, _LogFileDir + backfile);
                }
            }
            catch
            {
                return;
            }
        }        

        private void Trace(TR_LVL level, string msg)
        {

            // The line is skipped if its level is more verbose than the configured one or if
            // logging is disabled.
            if ((level > _Loglevel) || (_LogEnabled == 0))
            {
                return;
            }
            int threadID = Thread.CurrentThread.ManagedThreadId;
            DateTime now = DateTime.Now;
            // The date and time are followed by the millisecond count, then the level name and the
            // managed thread id in parentheses.
            String str = now.ToString("yy/MM/dd hh:mm:ss.") + now.Millisecond;
            str = str + "(" + level +"," + threadID + ") " + msg;
            Write(str);
        }        

        private bool Write(string msg)
        {
             string filename = _LogFileDir + _CurLogFile;
            try
            {
                StreamWriter sw = new StreamWriter(filename, true);

                if (sw != null)
                {
                    // Closed before a rotation, which moves the file, and when the write fails.
                    try
                    {
                        sw.WriteLine(msg);
                    }
                    finally
                    {
                        sw.Close();
                    }
                    _CurSize += msg.Length;
                    // Rotation happens after the line that passes the limit, so a file can end up
                    // slightly larger than _MaxFileSize.
                    if (_CurSize > _MaxFileSize)
                    {
                        BackupLogFile();
                        _CurSize = 0;
                    }
                }
            }
            catch
            {
                // A failed write turns logging off for good; later calls return at the level
                // check.
                _LogEnabled = 0;
                return false;
            } 
            return true;
        }

        private string BackFileName()
        {
            DateTime time = DateTime.Now;
            // The backup name uses a two-digit year, month, day, 24-hour hour and minute, joined
            // by hyphens.
            string str = time.ToString("yy-MM-dd-HH-mm");
            str = str+ ".log";
            return str;
        }
    }
}
