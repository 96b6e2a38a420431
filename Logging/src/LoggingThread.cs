/*
 * Collects the messages that processes send through the debug output channel and writes each one
 * to a log file as a timestamped line tagged with the sender's process id. ThreadProc first reads
 * the folder and level from the current user's debug registry key. It then creates a new log file
 * and the named DBWIN events and shared mapping. After that it loops: it signals that the buffer
 * is free, waits for data, reads the process id and text, and writes the line. Leaving the loop,
 * by abort or by a setup failure, passes through the finally block, which closes the file and
 * every handle that was opened.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Logging
{
    public partial class Form1
    {
        /// <summary>
        /// The suite's debug-output collector: the receiving side of OutputDebugString (the DBWIN
        /// protocol). Each message is written with its time and the sender's process id into a new
        /// file of the log folder.
        /// </summary>
        public partial class LoggingThread
        {
            /// <summary>
            /// Read from HKEY_CURRENT_USER; both values are optional, and a missing key keeps
            /// logFolder and the current debuglevel.
            /// </summary>
            const string DebugKey = "SOFTWARE\\Pritebex\\WCU\\Debug";
            const string DebugRegVal_LogDir = "LogDir";
            const string DebugRegVal_Level = "Level";

            /** DBWIN objects: a sender waits for BUFFER_READY, writes its process id and the text
                into the 4096-byte buffer, then sets DATA_READY. */
            const string DBWIN_BUFFER = "DBWIN_BUFFER";
            const string DBWIN_BUFFER_READY = "DBWIN_BUFFER_READY";
            const string DBWIN_DATA_READY = "DBWIN_DATA_READY";
            /// <summary>
            /// Buffer layout: a 4-byte process id at offset 0, then zero-terminated ANSI text in
            /// the remaining bytes.
            /// </summary>
            const uint DBWIN_BUFFER_SIZE = 4096;
            const uint PAGE_READWRITE = 0x04;
            const uint FILE_MAP_READ = 0x0004;
            const uint WAIT_OBJECT_0 = 0;

            [DllImport("kernel32.dll", SetLastError = true)]
            static extern IntPtr CreateEvent(IntPtr lpEventAttributes, int bManualReset, int bInitialState, string lpName);

            [DllImport("kernel32.dll", SetLastError = true)]
            static extern int SetEvent(IntPtr hEvent);

            [DllImport("kernel32.dll", SetLastError = true)]
            static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

            [DllImport("kernel32.dll", SetLastError = true)]
            static extern IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpAttributes, uint flProtect, uint dwMaximumSizeHigh, uint dwMaximumSizeLow, string lpName);

            [DllImport("kernel32.dll", SetLastError = true)]
            static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject, uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, UIntPtr dwNumberOfBytesToMap);

            [DllImport("kernel32.dll", SetLastError = true)]
            static extern int UnmapViewOfFile(IntPtr lpBaseAddress);

            [DllImport("kernel32.dll", SetLastError = true)]
            static extern int CloseHandle(IntPtr hObject);

            /// <summary>
            /// Runs until the thread is aborted (DestroyLoggingThread). It waits a second at a
            /// time, because an abort takes effect only once the thread is back from native code.
            /// </summary>
            public static void ThreadProc()
            {
                string folder = logFolder;
                RegistryKey key = Registry.CurrentUser.OpenSubKey(DebugKey);
                if (key != null)
                {
                    // Only a non-empty LogDir string replaces the folder; a missing, empty or
                    // non-string value keeps logFolder.
                    string dir = key.GetValue(DebugRegVal_LogDir) as string;
                    if (!String.IsNullOrEmpty(dir))
                        folder = dir;
                    object level = key.GetValue(DebugRegVal_Level);
                    // Level is converted to a 16-bit value, so a number outside -32768 to 32767
                    // makes Convert.ToInt16 throw before any file is created.
                    if (level != null)
                        debuglevel = Convert.ToInt16(level);
                    key.Close();
                }

                Directory.CreateDirectory(folder);
                // The name carries the start time down to milliseconds, so each run gets its own
                // file; FileMode.CreateNew throws rather than append if that name already exists.
                FullFileName = Path.Combine(folder, "WlanLog_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".log");
                // FileShare.ReadWrite lets other programs open the log while it is being written;
                // AutoFlush pushes each line to disk at once, so an abort loses no buffered text.
                StreamWriter writer = new StreamWriter(new FileStream(FullFileName, FileMode.CreateNew, FileAccess.Write, FileShare.ReadWrite));
                writer.AutoFlush = true;

                // Both events are auto-reset (bManualReset 0) and start unsignaled; each
                // successful wait releases exactly one waiter and clears the event.
                IntPtr hBufferReady = CreateEvent(IntPtr.Zero, 0, 0, DBWIN_BUFFER_READY);
                IntPtr hDataReady = CreateEvent(IntPtr.Zero, 0, 0, DBWIN_DATA_READY);
                // A file handle of -1 backs the mapping with the paging file instead of a disk
                // file.
                IntPtr hBuffer = CreateFileMapping(new IntPtr(-1), IntPtr.Zero, PAGE_READWRITE, 0, DBWIN_BUFFER_SIZE, DBWIN_BUFFER);
                // The view is mapped only when the mapping exists, so pBuffer stays zero if
                // CreateFileMapping failed.
                IntPtr pBuffer = (hBuffer != IntPtr.Zero) ? MapViewOfFile(hBuffer, FILE_MAP_READ, 0, 0, (UIntPtr)DBWIN_BUFFER_SIZE) : IntPtr.Zero;
                try
                {
                    // Any missing handle ends the thread after recording the last Win32 error in
                    // the log; the return still runs the finally block.
                    if ((hBufferReady == IntPtr.Zero) || (hDataReady == IntPtr.Zero) || (pBuffer == IntPtr.Zero))
                    {
                        writer.WriteLine("{0} cannot open the debug output buffer (error {1})", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Marshal.GetLastWin32Error());
                        return;
                    }
                    while (true)
                    {
                        // Setting BUFFER_READY lets one sender write into the buffer; the buffer
                        // is not read again until DATA_READY is signaled.
                        SetEvent(hBufferReady);
                        while (WaitForSingleObject(hDataReady, 1000) != WAIT_OBJECT_0)
                        {
                        }
                        int pid = Marshal.ReadInt32(pBuffer);
                        // The text begins right after the 4-byte process id; trailing CR and LF
                        // are trimmed because WriteLine adds its own line end.
                        string text = Marshal.PtrToStringAnsi(new IntPtr(pBuffer.ToInt64() + 4));
                        writer.WriteLine("{0} [{1}] {2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), pid, text.TrimEnd('\r', '\n'));
                    }
                }
                finally
                {
                    // The writer is closed first, and the view is unmapped before the mapping
                    // handle is closed.
                    writer.Close();
                    if (pBuffer != IntPtr.Zero)
                        UnmapViewOfFile(pBuffer);
                    if (hBuffer != IntPtr.Zero)
                        CloseHandle(hBuffer);
                    if (hDataReady != IntPtr.Zero)
                        CloseHandle(hDataReady);
                    if (hBufferReady != IntPtr.Zero)
                        CloseHandle(hBufferReady);
                }
            }
        }
    }
}
