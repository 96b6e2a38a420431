/*
 * Exercises the library end to end as a console program: DCAdaptersManager only supplies the
 * adapter list that is printed, while a separate ObviZoVInterface does the rest, from scan results
 * through profile creation to connect and disconnect. The exit code is 1 when no suitable network
 * is seen and 0 when the run reaches its end.
 */
using System;
using System.Threading;
using Pritebex.ObviZo;

namespace PritebexExample
{
    /// <summary>
    /// Opens the WLAN adapter, scans, lists the networks, creates a WPA2-Personal profile for the
    /// first one that uses it, connects, shows the connection, disconnects and prints the profile.
    /// Usage: PritebexExample [passphrase]
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            // Without an argument the built-in passphrase is used; it becomes the profile's
            // WPA2PSK key.
            string passphrase = (args.Length > 0) ? args[0] : "example-passphrase";
            foreach (DCAdapter a in new DCAdaptersManager().m_adapters)
            {
                Console.WriteLine("Found adapter: {0} {1}", a.name, a.guid);
            }
            ObviZoVInterface wlan = new ObviZoVInterface();
            Console.WriteLine("Adapter: {0} {1}", wlan.dcAdapterName, wlan.dcAdapterGuid);

            wlan.ScanNetwork();
            DCNetwork target = null;
            Console.WriteLine("Networks:");
            foreach (DCNetwork n in wlan.GetNetworkList())
            {
                Console.WriteLine("  {0,-20} {1} ch {2,3} {3,-15} {4,-12} signal {5} ({6} dBm)",
                    n.ssid.ssidStr, BitConverter.ToString(n.bssid), n.channel, n.authentication,
                    n.type, n.signal.strength, n.signal.signalDB);
                // The null check keeps the first matching network in list order; later
                // WPA2-Personal infrastructure networks are still printed but ignored.
                if (target == null && n.authentication == DCAuthMethod.DC_Auth_WPA2PSK && n.type == DCNetworkType.DC_Infrastructure)
                {
                    target = n;
                }
            }
            if (target == null)
            {
                Console.WriteLine("No WPA2-Personal network in range.");
                return 1;
            }

            DCProfile profile = new DCProfile();
            // The profile takes the SSID as its name, so ApplyProfile and ExportProfile below find
            // it by that same string.
            profile.profileName = target.ssid.ssidStr;
            profile.ssid = target.ssid.ssidStr;
            profile.networkType = DCNetworkType.DC_Infrastructure;
            profile.authentication = DCAuthMethod.DC_Auth_WPA2PSK;
            profile.encryption = DCEncryptionMethod.DC_Encrypt_AES;
            profile.WPA2PSK = passphrase;
            profile.autoConnect = false;
            wlan.CreateProfile(profile);
            Console.WriteLine("Created profile {0}", profile.profileName);

            wlan.ApplyProfile(profile.profileName);
            // The service connects in the background; wait for the outcome.
            for (int i = 0; i < 50 && wlan.connectionStatus != DCConnectionStatus.DC_Connected; i++)
            {
                Thread.Sleep(100);
            }
            // After at most 50 polls of 100 ms, about 5 seconds, the status is printed whether or
            // not the connection came up.
            Console.WriteLine("Status: {0}", wlan.connectionStatus);
            Console.WriteLine("SSID: {0}  BSSID: {1}  channel: {2}  signal: {3}",
                wlan.currentSSID, wlan.currentBSSID, wlan.currentChannel, wlan.currentSignal.strength);

            wlan.Disconnect();
            Console.WriteLine("Status after disconnect: {0}", wlan.connectionStatus);
            Console.WriteLine("Exported profile:");
            // The profile outlives the disconnect, so it can still be exported by name.
            Console.WriteLine(wlan.ExportProfile(profile.profileName));
            return 0;
        }
    }
}
