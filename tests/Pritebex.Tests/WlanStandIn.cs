using System;
using System.IO;
using System.Threading;

namespace Pritebex.Tests
{
    /// <summary>
    /// The wlanapi stand-in's state folder for this test run. The stand-in binds notifications to
    /// the folder that was current when the library registered for them, so the whole run uses one
    /// temporary folder (emptied at the start of the run), set before the library is first used;
    /// Reset clears the interface state between tests.
    /// </summary>
    static class WlanStandIn
    {
        public static readonly string Dir;

        static WlanStandIn()
        {
            Dir = Path.Combine(Path.GetTempPath(), "pritebex-tests");
            if (Directory.Exists(Dir))
            {
                Directory.Delete(Dir, true);
            }
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("WINSTUB_DIR", Dir);
        }

        /// <summary>
        /// Radio on, disconnected, no profiles, and these networks in range (stand-in format:
        /// SSID,BSSID,channel,quality,auth,cipher,phy,type).
        /// </summary>
        public static void Reset(params string[] networks)
        {
            foreach (string f in new[] { "wlan_state", "scan.txt", "hostednetwork" })
            {
                File.Delete(Path.Combine(Dir, f));
            }
            if (Directory.Exists(Path.Combine(Dir, "profiles")))
            {
                Directory.Delete(Path.Combine(Dir, "profiles"), true);
            }
            File.WriteAllLines(Path.Combine(Dir, "networks.txt"), networks);
        }

        /// <summary>
        /// Waits up to two seconds for condition (notifications arrive from a polling thread).
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 40 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            return condition();
        }
    }
}
