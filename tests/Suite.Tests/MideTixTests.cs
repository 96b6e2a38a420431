using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.CSharp;
using Xunit;

// MideTix run as a process against an installed folder that the test makes, holding small
// programs under the names WCU.exe and Logging.exe that record how they were started.
public class MideTixTests
{
    [Fact]
    public void StartsLoggingWhenDebugIsEnabledAndWcuWithLauncher()
    {
        string root = Path.Combine(Path.GetTempPath(), "midetix-" + Guid.NewGuid().ToString("N"));
        string dir = Path.Combine(root, "Honeywell", "WCU");
        string launches = Path.Combine(root, "launches.txt");
        Directory.CreateDirectory(dir);
        // A call through a name that only the program's .config maps (as the suite's kernel32 calls
        // are) proves the program found its .config.
        string recorder = "class R { [System.Runtime.InteropServices.DllImport(\"mappedlib\")] static extern int getpid();" +
            " static void Main(string[] a) { System.IO.File.AppendAllText(@\"" + launches + "\", System.AppDomain.CurrentDomain.FriendlyName +" +
            " \" \" + string.Join(\" \", a) + \" config=\" + (getpid() > 0) + \"\\n\"); } }";
        foreach (string name in new[] { "WCU.exe", "Logging.exe" })
        {
            var options = new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(dir, name) };
            Assert.False(new CSharpCodeProvider().CompileAssemblyFromSource(options, recorder).Errors.HasErrors);
            File.WriteAllText(options.OutputAssembly + ".config", "<configuration><dllmap dll=\"mappedlib\" target=\"libc.so.6\"/></configuration>");
        }
        // Mono keeps HKCU under $HOME: the Debug key with Enable = 1 in a home of the test's own.
        string key = Path.Combine(root, "home", ".mono", "registry", "CurrentUser", "software", "pritebex", "wcu", "debug");
        Directory.CreateDirectory(key);
        File.WriteAllText(Path.Combine(key, "values.xml"), "<values><value name=\"Enable\" type=\"int\">1</value></values>");

        string installed = Path.Combine(Environment.GetEnvironmentVariable("ProgramFiles"), "Honeywell", "WCU", "MideTix.exe");
        var psi = new ProcessStartInfo("mono", "\"" + installed + "\"") { UseShellExecute = false };
        psi.EnvironmentVariables["ProgramFiles"] = root;
        psi.EnvironmentVariables["HOME"] = Path.Combine(root, "home");
        using (Process midetix = Process.Start(psi))
        {
            try
            {
                // Logging starts at once; WCU after the watchdog's 8 s wait.
                for (int i = 0; i < 40 && !(File.Exists(launches) && File.ReadAllText(launches).Contains("WCU.exe launcher")); i++)
                    Thread.Sleep(500);
                string seen = File.Exists(launches) ? File.ReadAllText(launches) : "";
                Assert.Contains("Logging.exe  config=True\n", seen);
                Assert.Contains("WCU.exe launcher config=True\n", seen);
            }
            finally
            {
                midetix.Kill();
                Directory.Delete(root, true);
            }
        }
    }
}
