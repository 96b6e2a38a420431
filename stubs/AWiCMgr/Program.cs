// Stand-in for the suite's manager program (AWiCMgr.exe, not in this repository), which the AP
// view's "Manage" task starts from WCU's working folder, without arguments. Here it appends its
// command line (one line a start, empty when there are no arguments) to $WINSTUB_DIR/awicmgr.log
// and exits 0.
using System;
using System.IO;

namespace AWiCMgr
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
            Directory.CreateDirectory(dir);
            File.AppendAllText(Path.Combine(dir, "awicmgr.log"), string.Join(" ", args) + "\n");
            return 0;
        }
    }
}
