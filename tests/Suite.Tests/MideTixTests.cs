using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.CSharp;
using Xunit;

// J19: MideTix run as a process against an installed folder that the test makes, holding small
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
        string recorder = "class R { static void Main(string[] a) { System.IO.File.AppendAllText(@\"" + launches +
            "\", System.AppDomain.CurrentDomain.FriendlyName + \" \" + string.Join(\" \", a) + \"\\n\"); } }";
        foreach (string name in new[] { "WCU.exe", "Logging.exe" })
        {
            var options = new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(dir, name) };
            Assert.False(new CSharpCodeProvider().CompileAssemblyFromSource(options, recorder).Errors.HasErrors);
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
                Assert.Contains("Logging.exe \n", seen);
                Assert.Contains("WCU.exe launcher\n", seen);
            }
            finally
            {
                midetix.Kill();
                Directory.Delete(root, true);
            }
        }
    }
}
