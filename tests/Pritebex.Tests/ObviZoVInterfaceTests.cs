/*
 * Drives ObviZoVInterface against the state that WlanStandIn.Reset writes. It covers profile XML
 * round trips, import with and without overwrite, connecting, radio off, and events reaching
 * ProcessEvent. Every test starts with Open, which resets the shared state folder and then builds
 * a new interface. The networks in range come from one-line descriptions like Office and Guest.
 * Events are raised from another thread, so handlers lock their lists and tests poll with WaitFor.
 */
using System;
using System.Collections.Generic;
using Pritebex.ObviZo;
using Xunit;

namespace Pritebex.Tests
{
    /// <summary>
    /// Pritebex through ObviZoVInterface, as WCU's DCApiHelper drives it, against the wlanapi
    /// stand-in.
    /// </summary>
    public class ObviZoVInterfaceTests
    {
        /// <summary>
        /// One network in range, in the order SSID, BSSID, channel, quality, auth, cipher, phy,
        /// type. The connect test expects channel 6 and this BSSID back, with dashes in place of
        /// colons.
        /// </summary>
        const string Office = "Office,00:11:22:33:44:01,6,80,WPA2PSK,AES,g,infrastructure";
        const string Guest = "Guest,00:11:22:33:44:02,1,45,open,none,g,infrastructure";

        /// <summary>
        /// Gives a profile whose SSID equals its name, with autoConnect on. keyIndex, networkType
        /// and the EAP fields keep their defaults, so round trips compare those defaults too.
        /// </summary>
        static DCProfile Profile(string name, DCAuthMethod auth, DCEncryptionMethod enc, string key)
        {
            DCProfile p = new DCProfile();
            p.profileName = name;
            p.ssid = name;
            p.authentication = auth;
            p.encryption = enc;
            p.WPA2PSK = key;
            p.autoConnect = true;
            return p;
        }

        /// <summary>
        /// The reset has to come before the constructor, so the new interface sees no profiles, the
        /// radio on, no connection and only the listed networks.
        /// </summary>
        static ObviZoVInterface Open(params string[] networks)
        {
            WlanStandIn.Reset(networks);
            return new ObviZoVInterface();
        }

        [Fact]
        public void ProfilesRoundTripThroughTheProfileXml()
        {
            ObviZoVInterface wlan = Open(Office);
            DCProfile wep = Profile("Wep", DCAuthMethod.DC_Auth_Open, DCEncryptionMethod.DC_Encrypt_WEP104, "0123456789");
            wep.keyIndex = "2";
            // Has no key, so its read-back copy must report protectedVal false.
            DCProfile eap = Profile("Corp", DCAuthMethod.DC_Auth_WPA2, DCEncryptionMethod.DC_Encrypt_AES, null);
            eap.eap = DCEapType.DC_PeapMSChap;
            eap.authMode = "user";
            eap.fastRoaming.PMKCacheMode = true;
            eap.fastRoaming.PMKCacheSize = "1";
            eap.fastRoaming.PMKCacheTTL = "720";
            DCProfile adhoc = Profile("Peers", DCAuthMethod.DC_Auth_WPA2PSK, DCEncryptionMethod.DC_Encrypt_AES, "peer-passphrase");
            adhoc.networkType = DCNetworkType.DC_AdHoc;
            adhoc.autoConnect = false;
            DCProfile[] profiles = {
                Profile("Guest", DCAuthMethod.DC_Auth_Open, DCEncryptionMethod.DC_Encrypt_None, null),
                wep,
                Profile("Office", DCAuthMethod.DC_Auth_WPA2PSK, DCEncryptionMethod.DC_Encrypt_AES, "office-passphrase"),
                Profile("Psk", DCAuthMethod.DC_Auth_WPAPSK, DCEncryptionMethod.DC_Encrypt_Tkip, "psk-passphrase"),
                eap,
                adhoc };

            foreach (DCProfile p in profiles)
            {
                wlan.CreateProfile(p);
                DCProfile back = wlan.GetProfile(p.profileName);
                Assert.Equal(p.ssid, back.ssid);
                Assert.Equal(p.authentication, back.authentication);
                Assert.Equal(p.encryption, back.encryption);
                Assert.Equal(p.networkType, back.networkType);
                Assert.Equal(p.autoConnect, back.autoConnect);
                // The key comes back protected; saved back, it stays the same key.
                Assert.Equal(p.WPA2PSK != null, back.protectedVal);
                // Saves the protected copy back. The export below must then still hold the
                // original passphrase in plain keyMaterial.
                wlan.CreateProfile(back);
                if (p.WPA2PSK != null)
                    Assert.Contains("<keyMaterial>" + p.WPA2PSK + "</keyMaterial>", wlan.ExportProfile(p.profileName));
                Assert.Equal(p.keyIndex, back.keyIndex);
            }
            // Read after the loop, so these fields have been through a second save.
            DCProfile corp = wlan.GetProfile("Corp");
            Assert.Equal(DCEapType.DC_PeapMSChap, corp.eap);
            Assert.Equal(25, corp.eapType);
            Assert.Equal("user", corp.authMode);
            Assert.True(corp.fastRoaming.PMKCacheMode);
            Assert.Equal("1", corp.fastRoaming.PMKCacheSize);
            Assert.Contains("<useOneX>true</useOneX>", wlan.ExportProfile("Corp"));
            // Exports are compared with CR, LF and double spaces removed, so the check does not
            // depend on line endings or indentation.
            Assert.Contains("<connectionType>IBSS</connectionType><connectionMode>manual</connectionMode>",
                wlan.ExportProfile("Peers").Replace("\r", "").Replace("\n", "").Replace("  ", ""));
            // A plain profile carries no empty vendor or 802.1X parts; the key keeps its schema names.
            Assert.DoesNotContain("<IHV", wlan.ExportProfile("Guest"));
            Assert.DoesNotContain("<OneX", wlan.ExportProfile("Guest"));
            // After the protected copy was saved back, the export shows the key unprotected.
            Assert.Contains("<protected>false</protected>", wlan.ExportProfile("Office"));
            Assert.Equal(new[] { "Guest", "Wep", "Office", "Psk", "Corp", "Peers" },
                Array.ConvertAll(wlan.GetProfileArray(), p => p.profileName));
        }

        [Fact]
        public void ImportWithoutOverwriteFailsWith183AndWithOverwriteReplaces()
        {
            ObviZoVInterface wlan = Open(Office);
            wlan.CreateProfile(Profile("Office", DCAuthMethod.DC_Auth_Open, DCEncryptionMethod.DC_Encrypt_None, null));
            // Renames only the name inside the SSID element, whose closing tag follows it, and
            // leaves the profile name as Office. Both the CRLF and the LF layouts are tried, so
            // the import targets the existing Office profile with a different SSID.
            string xml = wlan.ExportProfile("Office").Replace("<name>Office</name>\r\n    </SSID>", "<name>Other</name>\r\n    </SSID>")
                                                    .Replace("<name>Office</name>\n    </SSID>", "<name>Other</name>\n    </SSID>");

            // Without overwrite the import must fail with error code 183 and leave the stored
            // profile untouched.
            DCException e = Assert.Throws<DCException>(() => wlan.ImportProfile(xml, false));
            Assert.Equal(183, e.GetErrorCode());
            Assert.Equal("Office", wlan.GetProfile("Office").ssid);

            wlan.ImportProfile(xml, true);
            Assert.Equal("Other", wlan.GetProfile("Office").ssid);
        }

        [Fact]
        public void ConnectsToANetworkInRangeOnly()
        {
            ObviZoVInterface wlan = Open(Office);
            wlan.CreateProfile(Profile("Office", DCAuthMethod.DC_Auth_WPA2PSK, DCEncryptionMethod.DC_Encrypt_AES, "office-passphrase"));
            wlan.CreateProfile(Profile("Away", DCAuthMethod.DC_Auth_Open, DCEncryptionMethod.DC_Encrypt_None, null));

            // Office is listed in networks.txt, so the connection succeeds. Channel 6 and the
            // Excellent strength follow from its line.
            wlan.ApplyProfile("Office");
            Assert.Equal(DCConnectionStatus.DC_Connected, wlan.connectionStatus);
            Assert.Equal("Office", wlan.currentSSID);
            Assert.Equal("00-11-22-33-44-01", wlan.currentBSSID);
            Assert.Equal(6u, wlan.currentChannel);
            Assert.Equal(DCSignalStrength.Excellent, wlan.currentSignal.strength);
            Assert.Equal("Office", wlan.GetCurrentActiveProfile());

            // Away is in no network line, so applying it ends in Disconnected instead of keeping
            // the previous connection.
            wlan.ApplyProfile("Away");
            Assert.Equal(DCConnectionStatus.DC_Disconnected, wlan.connectionStatus);
        }

        [Fact]
        public void RadioOffMakesScanAndConnectDoNothing()
        {
            ObviZoVInterface wlan = Open(Office, Guest);
            wlan.CreateProfile(Profile("Guest", DCAuthMethod.DC_Auth_Open, DCEncryptionMethod.DC_Encrypt_None, null));
            List<DCEventType> events = new List<DCEventType>();
            // Notifications arrive on a polling thread, so the list is only touched under its
            // lock.
            wlan.ProcessEvent += (s, e) => { lock (events) events.Add(e.type); };

            wlan.SetSoftwareRadioState(0, DCRadioState.DC_Radio_Off);
            Assert.Equal(DCRadioState.DC_Radio_Off, wlan.radios[0].state);
            // Waits for the radio change to be reported before scanning, so the scan and connect
            // below run with the radio already off.
            Assert.True(WlanStandIn.WaitFor(() => { lock (events) return events.Contains(DCEventType.DC_Event_Radio_Change); }));
            wlan.ScanNetwork();
            wlan.ApplyProfile("Guest");

            Assert.Equal(DCConnectionStatus.DC_Disconnected, wlan.connectionStatus);
            // A scan that ran with the radio off would have failed with a notification.
            System.Threading.Thread.Sleep(500);
            lock (events)
            {
                Assert.DoesNotContain(DCEventType.DC_Event_Auto_Scan_Fail, events);
                Assert.DoesNotContain(DCEventType.DC_Event_Connection_Complete, events);
            }
            // Turns the radio back on before the test ends.
            wlan.SetSoftwareRadioState(0, DCRadioState.DC_Radio_On);
        }

        [Fact]
        public void EventsReachProcessEvent()
        {
            ObviZoVInterface wlan = Open(Office);
            wlan.CreateProfile(Profile("Office", DCAuthMethod.DC_Auth_WPA2PSK, DCEncryptionMethod.DC_Encrypt_AES, "office-passphrase"));
            List<DCEventArgs> events = new List<DCEventArgs>();
            wlan.ProcessEvent += (s, e) => { lock (events) events.Add(e); };
            // Checks under the lock whether an event of type t has been received.
            Func<DCEventType, bool> seen = t => { lock (events) return events.Exists(e => e.type == t); };

            wlan.ScanNetwork();
            wlan.ApplyProfile("Office");
            wlan.Disconnect();

            // An earlier test's events may still come first, so each kind is waited for.
            Assert.True(WlanStandIn.WaitFor(() => seen(DCEventType.DC_Event_Scan_Complete) && seen(DCEventType.DC_Event_Connection_Start)
                && seen(DCEventType.DC_Event_Connection_Complete) && seen(DCEventType.DC_Event_Disconnected)));
            lock (events)
            {
                // Find returns the first Connection_Complete received, and its description must be
                // the SSID.
                Assert.Equal("Office", events.Find(e => e.type == DCEventType.DC_Event_Connection_Complete).description);
            }
        }
    }
}
