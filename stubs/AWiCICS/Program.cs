// Stand-in for the suite's Internet Connection Sharing helper (AWiCICS.exe, not in this
// repository). WCU starts it from its own folder as  AWiCICS.exe "<adapter GUID>" open|disable:
// "open" shares the connection through the soft AP, "disable" stops sharing. Here it appends its
// command line to $WINSTUB_DIR/awicics.log and sets the state of the Windows ICS service
// (SharedAccess) that the System.ServiceProcess stand-in reads from $WINSTUB_DIR/services/:
// Running after "open", Stopped after "disable". Exits 0.
using System;
using System.IO;

namespace AWiCICS
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string dir = Environment.GetEnvironmentVariable("WINSTUB_DIR");
            if (string.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(Path.GetTempPath(), "winstub");
            }
            Directory.CreateDirectory(Path.Combine(dir, "services"));
            File.AppendAllText(Path.Combine(dir, "awicics.log"), string.Join(" ", args) + "\n");

            string action = args.Length > 1 ? args[1] : "";
            if (action == "open")
            {
                File.WriteAllText(Path.Combine(dir, "services", "SharedAccess"), "Running\n");
            }
            else if (action == "disable")
            {
                File.WriteAllText(Path.Combine(dir, "services", "SharedAccess"), "Stopped\n");
            }
            return 0;
        }
    }
}
