/*
 * Checks that Logging gathers OutputDebugString messages into a file under the LogDir read from
 * its Debug registry key. The first test runs the installed program under mono with HOME pointing
 * at a registry folder of its own. The second loads the program in-process, sets LogDir in the
 * test's own HKCU and calls the hourly size check directly. Both test folders get a unique name
 * and are removed at the end.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;
using Xunit;

// Logging collects what the suite sends through OutputDebugString (DBWIN objects of the
// kernel32 stand-in) into a new file of its log folder.
public class LoggingTests
{
    [DllImport("kernel32.dll")]
    static extern void OutputDebugString(string lpOutputString);

    /// <summary>
    /// The installed path is built from the ProgramFiles variable of this process.
    /// </summary>
    static string Installed(string exe)
    {
        return Path.Combine(Environment.GetEnvironmentVariable("ProgramFiles"), "Honeywell", "WCU", exe);
    }

    /// <summary>
    /// Polls every 100 ms up to ms/100 times, then checks once more.
    /// </summary>
    static bool WaitFor(Func<bool> cond, int ms = 10000)
    {
        for (int i = 0; i < ms / 100 && !cond(); i++)
            Thread.Sleep(100);
        return cond();
    }

    [Fact]
    public void MessageSentThroughOutputDebugStringLandsInTheLogFolderFromLogDir()
    {
        string root = Path.Combine(Path.GetTempPath(), "logging-" + Guid.NewGuid().ToString("N"));
        string logs = Path.Combine(root, "logs");
        // Mono keeps HKCU under $HOME: a Debug key of the test's own, LogDir naming the folder.
        string key = Path.Combine(root, "home", ".mono", "registry", "CurrentUser", "software", "pritebex", "wcu", "debug");
        Directory.CreateDirectory(key);
        // Enable = 1 turns logging on, and LogDir sends the file into this test's folder.
        File.WriteAllText(Path.Combine(key, "values.xml"),
            "<values><value name=\"Enable\" type=\"int\">1</value><value name=\"LogDir\" type=\"string\">" + logs + "</value></values>");

        var psi = new ProcessStartInfo("mono", "\"" + Installed("Logging.exe") + "\"") { UseShellExecute = false };
        // The child process reads HKCU from this HOME and so sees the key above.
        psi.EnvironmentVariables["HOME"] = Path.Combine(root, "home");
        using (Process logging = Process.Start(psi))
        {
            try
            {
                // Exactly one file must appear, and it is the one the rest of the test reads.
                Assert.True(WaitFor(() => Directory.Exists(logs) && Directory.GetFiles(logs).Length == 1), "no log file");
                string file = Directory.GetFiles(logs)[0];
                // The collector sets DBWIN_BUFFER_READY once it waits; a sender finds no objects before.
                Assert.True(WaitFor(() => { OutputDebugString("debug hello\n"); return File.ReadAllText(file).Contains("debug hello"); }));
                string line = File.ReadAllLines(file).First(l => l.Contains("debug hello"));
                // Each line ends with the sender's process id in brackets before the message. Here
                // the sender is this test process.
                Assert.EndsWith("[" + Process.GetCurrentProcess().Id + "] debug hello", line);
            }
            finally
            {
                // The collector is killed before its folder is deleted.
                logging.Kill();
                Directory.Delete(root, true);
            }
        }
    }

    [Fact]
    public void HourlyCheckStartsANewFileOnlyPast100MBAndUncheckingStops()
    {
        string logs = Path.Combine(Path.GetTempPath(), "logging-" + Guid.NewGuid().ToString("N"));
        // In-process, Logging reads the Debug key of the test's own HKCU: LogDir set for the test.
        RegistryKey debug = Registry.CurrentUser.CreateSubKey("SOFTWARE\\Pritebex\\WCU\\Debug");
        // The existing LogDir is kept so that finally can restore it.
        object oldDir = debug.GetValue("LogDir");
        debug.SetValue("LogDir", logs);
        Thread ui = null;
        try
        {
            // Cleared so the wait below notices the file this run creates.
            Logging.Form1.LoggingThread.FullFileName = null;
            ui = new Thread(() => typeof(Logging.Form1).Assembly.EntryPoint.Invoke(null, null));
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(WaitFor(() => Logging.Form1.LoggingThread.FullFileName != null && File.Exists(Logging.Form1.LoggingThread.FullFileName)));
            string first = Logging.Form1.LoggingThread.FullFileName;
            Assert.Equal(logs, Path.GetDirectoryName(first));
            Assert.True(WaitFor(() => Logging.Form1.form.IsHandleCreated));
            // The hourly handler is static and private. Calling it directly avoids waiting for the
            // timer.
            MethodInfo check = typeof(Logging.Form1.LogTimer).GetMethod("OnTimedEvent", BindingFlags.NonPublic | BindingFlags.Static);

            // exactly 100 MB: same file
            using (var f = new FileStream(first, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                f.SetLength(0x6400000);
            check.Invoke(null, new object[] { null, null });
            Assert.Equal(first, Logging.Form1.LoggingThread.FullFileName);

            // one byte more: the thread restarts with a new file
            using (var f = new FileStream(first, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                f.SetLength(0x6400001);
            check.Invoke(null, new object[] { null, null });
            Assert.True(WaitFor(() => Logging.Form1.LoggingThread.FullFileName != first && File.Exists(Logging.Form1.LoggingThread.FullFileName)));
            string second = Logging.Form1.LoggingThread.FullFileName;
            // Messages after the restart must reach the new file.
            Assert.True(WaitFor(() => { OutputDebugString("after restart"); return File.ReadAllText(second).Contains("after restart"); }));

            // unchecked: the collector is gone, a message goes nowhere
            Logging.Form1.form.Invoke(new Logging.Form1.DelegateSetLogFlag(Logging.Form1.SetLogFlag), false);
            OutputDebugString("after stop");
            // Nothing arrives to wait for, so a fixed pause stands in for the check.
            Thread.Sleep(500);
            Assert.DoesNotContain("after stop", File.ReadAllText(second));
        }
        finally
        {
            // Puts the previous LogDir back, or removes the value if there was none.
            if (oldDir != null) debug.SetValue("LogDir", oldDir); else debug.DeleteValue("LogDir", false);
            debug.Close();
            if (Logging.Form1.form != null && ui != null && Logging.Form1.form.IsHandleCreated)
            {
                // Logging is stopped before the form closes, so the UI thread can end and be
                // joined.
                Logging.Form1.form.Invoke(new Logging.Form1.DelegateSetLogFlag(Logging.Form1.SetLogFlag), false);
                Logging.Form1.form.Invoke(new Action(Logging.Form1.form.Close));
            }
            ui?.Join(5000);
            Directory.Delete(logs, true);
        }
    }
}
