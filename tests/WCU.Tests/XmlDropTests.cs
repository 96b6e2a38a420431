/*
 * Tests UserConfigXmlProfile, the config.xml drop folder: a watcher started as the Station view
 * does picks up config.xml from Drop, imports or deletes a profile through DCApiHelper and removes
 * the file, and with the registry value Enable set a refused file is kept as tmp-config.in with
 * its reason in error.txt. The other tests call the Verify methods directly on an instance built
 * by Checker, on samples from Sample with one piece changed at a time. Constructor and Dispose
 * empty the drop folder and clear Enable; the constructor also stops a watch thread an earlier
 * test left running, because that watch is static.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml;
using DCAppUI;
using DCAppUI.DalriRo;
using Microsoft.Win32;
using Pritebex.ObviZo;
using Xunit;

namespace WCU.Tests
{
    /// <summary>
    /// The XML drop folder (UserConfigXmlProfile) as the Station view starts it, importing
    /// into and deleting from the wlanapi stand-in (its profiles are restored afterwards), then the
    /// checks a dropped config.xml must pass.
    /// </summary>
    public class XmlDropTests : IDisposable
    {
        private static readonly string Dir = Environment.GetEnvironmentVariable("WINSTUB_DIR") ?? "/tmp/winstub";
        /// <summary>
        /// Key whose Enable value turns on keeping refused files; cleared before and after each
        /// test, so a test that sets it leaves no trace.
        /// </summary>
        private const string RegPath = "SOFTWARE\\EzConfig\\SaveCfgFiles";
        // C:\SmartSystems\WIFI_config is relative under Mono: it lands in the working folder, joined
        // to the path MONO_IOMAP maps its file names to, as run.sh does for WCU.
        private static readonly string Drop = Path.Combine(Environment.CurrentDirectory, "C:", "SmartSystems", "WIFI_config");
        /// <summary>
        /// Only the profiles folder is handed to StandInState, since imports and deletes change it.
        /// </summary>
        private readonly StandInState _state = new StandInState("profiles");
        /// <summary>
        /// One Api shared by the watcher and the assertions, initialised in the constructor.
        /// </summary>
        private readonly DCApiHelper _api = DCApiHelper.CreateObject();

        public XmlDropTests()
        {
            Directory.CreateDirectory(Drop);
            // Mono maps the literal name too, so the link is made by the shell.
            Process.Start("sh", "-c \"[ -L 'C:\\SmartSystems\\WIFI_config' ] || { rmdir 'C:\\SmartSystems\\WIFI_config'; ln -s C:/SmartSystems/WIFI_config 'C:\\SmartSystems\\WIFI_config'; } 2>/dev/null\"").WaitForExit();
            // Leftover files from an earlier run would be picked up as drops.
            foreach (string f in Directory.GetFiles(Drop))
                File.Delete(f);
            // false: no exception when the value is absent.
            Registry.LocalMachine.CreateSubKey(RegPath).DeleteValue("Enable", false);
            Assert.True(_api.Init(""));
            // The folder watch is one per process (static): stop one that a Station view of an
            // earlier test left running.
            Thread running = (Thread)typeof(UserConfigXmlProfile).GetField("xmlThd", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // DiposeXmlResource on a constructor-less instance stops the running watch because its
            // state is static; Join then waits up to 2 s for the thread to end.
            if (running != null && running.IsAlive)
            {
                Checker().DiposeXmlResource();
                running.Join(2000);
            }
        }

        public void Dispose()
        {
            // Enable cleared and drop files removed before the profiles are put back.
            Registry.LocalMachine.CreateSubKey(RegPath).DeleteValue("Enable", false);
            foreach (string f in Directory.GetFiles(Drop))
                File.Delete(f);
            _state.Dispose();
        }

        [Fact]
        public void DroppedProfileIsImportedAndANameOnlyFileDeletesIt()
        {
            UserConfigXmlProfile watcher = Start();
            try
            {
                // The drop counts as handled only once the profile exists and config.xml is gone;
                // the key is then read back from the exported profile.
                Assert.True(Put(ref watcher, Psk("Dropped", "secret123"), () => _api.GetProfile("Dropped") != null && !File.Exists(Path.Combine(Drop, "config.xml"))));
                Assert.Contains("<keyMaterial>secret123</keyMaterial>", _api.ExportProile(_api.GetProfile("Dropped")));

                // A file with only a name removes the profile of that name, and that file is
                // removed as well.
                Assert.True(Put(ref watcher, Head + "<name>Dropped</name></WLANProfile>", () => _api.GetProfile("Dropped") == null && !File.Exists(Path.Combine(Drop, "config.xml"))));
            }
            finally
            {
                // Stops the watch even when an assertion fails, so the next test does not find it
                // running.
                watcher.DiposeXmlResource();
            }
        }

        [Fact]
        public void RefusedFileIsKeptWithItsReasonWhenSavingIsOn()
        {
            // 1 turns saving of refused files on.
            Registry.LocalMachine.CreateSubKey(RegPath).SetValue("Enable", 1);
            UserConfigXmlProfile watcher = Start();
            try
            {
                // The PSK sample without its connectionType is refused; the drop counts as handled
                // once error.txt appears.
                Assert.True(Put(ref watcher, Psk("NoType", "secret123").Replace("<connectionType>ESS</connectionType>", ""), () => File.Exists(Path.Combine(Drop, "error.txt"))));
                Assert.Contains("<connectionType> tag not found", File.ReadAllText(Path.Combine(Drop, "error.txt")));
                // The refused XML is kept as tmp-config.in, config.xml is removed and nothing is
                // imported.
                Assert.Contains("<name>NoType</name>", File.ReadAllText(Path.Combine(Drop, "tmp-config.in")));
                Assert.False(File.Exists(Path.Combine(Drop, "config.xml")));
                Assert.Null(_api.GetProfile("NoType"));
            }
            finally
            {
                watcher.DiposeXmlResource();
            }
        }

        [Fact]
        public void WrittenProfileXmlPassesTheDropChecksWithItsKeyIndex()
        {
            UserConfigXmlProfile checker = Checker();
            DCProfile p = new DCProfile();
            // An ampersand and angle brackets in the name make the writer's output fail LoadXml in
            // Check unless they are escaped.
            p.profileName = p.ssid = "R&D <Peer>";
            p.networkType = DCNetworkType.DC_AdHoc;
            p.encryption = DCEncryptionMethod.DC_Encrypt_WEP104;
            p.WPA2PSK = "abcde";
            // Key index "2" must appear verbatim in keyIndex and lies within the 0-3 range the
            // IBSS check allows.
            p.keyIndex = "2";

            // Wpa2PskProfileToXmlStr writes the ad hoc WEP profile too; an empty string from the
            // check means it passed.
            string xml = checker.Wpa2PskProfileToXmlStr(p);
            Assert.Contains("<keyIndex>2</keyIndex>", xml);
            Assert.Equal("", Check("ibss", xml));

            // The same profile switched to infrastructure WPA2PSK with AES and a 9-character key
            // passes the psk check.
            p.networkType = DCNetworkType.DC_Infrastructure;
            p.authentication = DCAuthMethod.DC_Auth_WPA2PSK;
            p.encryption = DCEncryptionMethod.DC_Encrypt_AES;
            p.WPA2PSK = "secret123";
            Assert.Equal("", Check("psk", checker.Wpa2PskProfileToXmlStr(p)));
        }

        /// <summary>
        /// Each row gives the sample kind, a text to find, its replacement (empty deletes it) and
        /// the expected message; an empty find means the unchanged sample must pass. For example
        /// psk with "secret123" replaced by "short" leaves a 5-character key, under the 8 the
        /// message asks for.
        /// </summary>
        [Theory]
        [InlineData("ibss", "", "", "")]
        [InlineData("ibss", "<keyIndex>0</keyIndex>", "<keyIndex>5</keyIndex>", "<keyIndex> Length is not single digit, allowed 0-3")]
        [InlineData("open", "", "", "")]
        [InlineData("open", "<connectionType>ESS</connectionType>", "<connectionType>IBSS</connectionType>", "<connectionType> ESS type not found")]
        [InlineData("psk", "", "", "")]
        [InlineData("psk", "secret123", "short", "<keyMaterial> Length must be 8-64 digits, 0-9")]
        [InlineData("igxpeap", "", "", "")]
        [InlineData("igxpeap", "<enableFastReconnect><alwaysAttempt/></enableFastReconnect>", "", "<enableFastReconnect> or <disableFastReconnect> not found or empty")]
        [InlineData("igxtls", "", "", "")]
        [InlineData("igxtls", "<certificateFromUser/>", "", "<certificateSource> not found or empty")]
        [InlineData("igxttls", "", "", "")]
        [InlineData("igxttls", "<eapMschapv2/>", "", "<methods> or eapMschapv2 not found")]
        [InlineData("ciscofast", "", "", "")]
        [InlineData("ciscofast", "<autoGrouping>true</autoGrouping>", "", "<autoGrouping> not found or Empty")]
        [InlineData("ciscopeap", "", "", "")]
        [InlineData("ciscopeap", "<passwordFromLogon/>", "<passwordFromDisk/>", "<passwordFromUser>, <passwordFromLogon>, <passwordFromOtherToken> not found")]
        [InlineData("ciscoleap", "", "", "")]
        [InlineData("ciscoleap", "<passwordFromLogon/>", "<passwordFromDisk/>", "<passwordSource> does not contain passwordFromProfile")]
        [InlineData("mspeap", "", "", "")]
        [InlineData("mspeap", "<AnonymousUserName>anon</AnonymousUserName>", "", "<AnonymousUserName> not found or Empty")]
        [InlineData("mstls", "", "", "")]
        [InlineData("mstls", "<ServerNames>radius</ServerNames>", "", "<ServerNames> not found or Empty")]
        [InlineData("igxpeap", "<PMKCacheMode>enabled</PMKCacheMode>", "<PMKCacheMode>on</PMKCacheMode>", "<PMKCacheMode>, type enable/disable not found or Empty")]
        public void DroppedXmlChecks(string kind, string find, string replace, string message)
        {
            string xml = Sample(kind);
            if (find != "")
            {
                // Guards the row data: a find text absent from the sample would leave the row
                // testing nothing.
                Assert.Contains(find, xml);
                xml = xml.Replace(find, replace);
            }

            string found = Check(kind, xml);
            // An empty message means the check must pass; otherwise the returned text need only
            // contain the message.
            if (message == "")
                Assert.Equal("", found);
            else
                Assert.Contains(message, found);
        }

        // --- the samples: one valid config.xml of each kind ---

        private const string Head = "<?xml version=\"1.0\"?>\n<WLANProfile xmlns=\"http://www.microsoft.com/networking/WLAN/profile/v1\">";
        /// <summary>
        /// Namespace attribute repeated on each EapMethod child.
        /// </summary>
        private const string Ec = "xmlns=\"http://www.microsoft.com/provisioning/EapCommon\"";
        private const string Ccx = "xmlns=\"http://www.cisco.com/CCX\"";
        /// <summary>
        /// Shared inner settings of the password kinds; the igxpeap row deletes its
        /// enableFastReconnect.
        /// </summary>
        private const string Common = "<doNotValidateServerCertificate/><unprotectedIdentityPattern encryptContent=\"false\">anonymous</unprotectedIdentityPattern><enableFastReconnect><alwaysAttempt/></enableFastReconnect>";
        /// <summary>
        /// Used only by ciscofast, whose row deletes its autoGrouping.
        /// </summary>
        private const string Pac = "<usePac><allowUnauthPacProvisioning>true</allowUnauthPacProvisioning><autoGrouping>true</autoGrouping><userValidatesServerIdFromUnauthProv>true</userValidatesServerIdFromUnauthProv><unauthProvAllowedTilPacReceived>false</unauthProvAllowedTilPacReceived><validateWithSpecificPacs/></usePac>";
        private const string MsEap = "<Eap xmlns=\"http://www.microsoft.com/provisioning/BaseEapConnectionPropertiesV1\">";

        /// <summary>
        /// Non-EAP profile whose name doubles as SSID; key is raw XML placed after authEncryption
        /// inside security, and empty for open.
        /// </summary>
        private static string Basic(string name, string type, string auth, string enc, string key)
        {
            return Head + "<name>" + name + "</name><SSIDConfig><SSID><name>" + name + "</name></SSID><nonBroadcast>false</nonBroadcast></SSIDConfig>" +
                "<connectionType>" + type + "</connectionType><connectionMode>auto</connectionMode><autoSwitch>false</autoSwitch><MSM><security>" +
                "<authEncryption><authentication>" + auth + "</authentication><encryption>" + enc + "</encryption><useOneX>false</useOneX></authEncryption>" +
                key + "</security></MSM></WLANProfile>";
        }

        private static string Psk(string name, string key)
        {
            return Basic(name, "ESS", "WPA2PSK", "AES", "<sharedKey><keyType>passPhrase</keyType><protected>false</protected><keyMaterial>" + key + "</keyMaterial></sharedKey>");
        }

        private static string Password(string methods)
        {
            // passwordSource is fixed to passwordFromLogon, which the ciscopeap and ciscoleap rows
            // replace with passwordFromDisk.
            return "<authMethods><builtinMethods><authenticateWithPassword><passwordSource><passwordFromLogon/></passwordSource><methods>" + methods + "</methods></authenticateWithPassword></builtinMethods></authMethods>";
        }

        /// <summary>
        /// Corp profile with WPA2, AES and useOneX true; type and author fill EapMethod and config
        /// goes inside Config. Its PMKCacheMode is what the last theory row changes to "on".
        /// </summary>
        private static string Eap(string type, string author, string config)
        {
            return Head + "<name>Corp</name><SSIDConfig><SSID><name>Corp</name></SSID><nonBroadcast>false</nonBroadcast></SSIDConfig>" +
                "<connectionType>ESS</connectionType><connectionMode>auto</connectionMode><autoSwitch>false</autoSwitch><MSM><security>" +
                "<authEncryption><authentication>WPA2</authentication><encryption>AES</encryption><useOneX>true</useOneX></authEncryption>" +
                "<PMKCacheMode>enabled</PMKCacheMode><PMKCacheTTL>720</PMKCacheTTL><PMKCacheSize>128</PMKCacheSize><preAuthMode>disabled</preAuthMode>" +
                "<OneX xmlns=\"http://www.microsoft.com/networking/OneX/v1\"><EAPConfig><EapHostConfig xmlns=\"http://www.microsoft.com/provisioning/EapHostConfig\">" +
                "<EapMethod><Type " + Ec + ">" + type + "</Type><VendorId " + Ec + ">0</VendorId><VendorType " + Ec + ">0</VendorType><AuthorId " + Ec + ">" + author + "</AuthorId></EapMethod>" +
                "<Config xmlns=\"http://www.microsoft.com/provisioning/EapHostConfig\">" + config + "</Config></EapHostConfig></EAPConfig></OneX></security></MSM></WLANProfile>";
        }

        private static string Sample(string kind)
        {
            switch (kind)
            {
                case "ibss":
                    // The only sample with a keyIndex, 0, which the ibss row replaces with 5.
                    return Basic("Peer", "IBSS", "open", "WEP", "<sharedKey><keyType>networkKey</keyType><protected>false</protected><keyMaterial>abcde</keyMaterial></sharedKey><keyIndex>0</keyIndex>");
                case "open":
                    return Basic("Guest", "ESS", "open", "none", "");
                case "psk":
                    return Psk("Home", "secret123");
                case "igxpeap":
                    return Eap("25", "32", "<eapPeap " + Ccx + ">" + Common + Password("<eapMschapv2/>") + "</eapPeap>");
                case "igxtls":
                    return Eap("13", "32", "<eapTls " + Ccx + "><doNotValidateServerCertificate/><enableFastReconnect><alwaysAttempt/></enableFastReconnect>" +
                        "<authMethods><builtinMethods><authenticateWithCertificate><certificateSource><certificateFromUser/></certificateSource>" +
                        "<sendViaInnerMethod><eapTls/></sendViaInnerMethod></authenticateWithCertificate></builtinMethods></authMethods></eapTls>");
                case "igxttls":
                    return Eap("21", "32", "<eapTtls " + Ccx + ">" + Common + Password("<eapMschapv2/>") + "</eapTtls>");
                case "ciscofast":
                    return Eap("43", "9", "<eapFast " + Ccx + ">" + Common + Pac + Password("<eapMschapv2/>") + "</eapFast>");
                case "ciscopeap":
                    return Eap("25", "9", "<eapPeap " + Ccx + ">" + Common + Password("<eapGtc/>") + "</eapPeap>");
                case "ciscoleap":
                    return Eap("17", "9", "<eapLeap " + Ccx + "><passwordSource><passwordFromLogon/></passwordSource></eapLeap>");
                case "mspeap":
                    return Eap("25", "0", MsEap + "<Type>25</Type><EapType xmlns=\"http://www.microsoft.com/provisioning/MsPeapConnectionPropertiesV1\">" +
                        "<ServerValidation><DisableUserPromptForServerValidation>false</DisableUserPromptForServerValidation><TrustedRootCA>ab cd</TrustedRootCA></ServerValidation>" +
                        "<FastReconnect>true</FastReconnect><InnerEapOptional>false</InnerEapOptional>" + MsEap + "<Type>26</Type>" +
                        "<EapType xmlns=\"http://www.microsoft.com/provisioning/MsChapV2ConnectionPropertiesV1\"><UseWinLogonCredentials>false</UseWinLogonCredentials></EapType></Eap>" +
                        "<EnableQuarantineChecks>false</EnableQuarantineChecks><RequireCryptoBinding>false</RequireCryptoBinding><PeapExtensions>" +
                        "<PerformServerValidation>true</PerformServerValidation><AcceptServerName>false</AcceptServerName></PeapExtensions>" +
                        "<EnableIdentityPrivacy>true</EnableIdentityPrivacy><AnonymousUserName>anon</AnonymousUserName></EapType></Eap>");
                // Any other kind, mstls in the rows, gets the certificate sample.
                default:
                    return Eap("13", "0", MsEap + "<Type>13</Type><EapType xmlns=\"http://www.microsoft.com/provisioning/EapTlsConnectionPropertiesV1\">" +
                        "<CredentialsSource><CertificateStore><SimpleCertSelection>true</SimpleCertSelection></CertificateStore></CredentialsSource>" +
                        "<ServerValidation><DisableUserPromptForServerValidation>false</DisableUserPromptForServerValidation><ServerNames>radius</ServerNames><TrustedRootCA>ab cd</TrustedRootCA></ServerValidation>" +
                        "<DifferentUsername>false</DifferentUsername><PerformServerValidation>true</PerformServerValidation><AcceptServerName>false</AcceptServerName></EapType></Eap>");
            }
        }

        /// <summary>
        /// Runs the check that ImportXmlProfile picks for the kind.
        /// </summary>
        private static string Check(string kind, string xml)
        {
            // LoadXml throws on text that is not well-formed, before any check runs; ibss and open
            // share one method told apart by the expected connection type, and every other kind
            // goes to the EAP check.
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            UserConfigXmlProfile c = Checker();
            if (kind == "ibss")
                return c.VerifyIbssEssOpenProfile(doc.DocumentElement, xml, "IBSS");
            if (kind == "open")
                return c.VerifyIbssEssOpenProfile(doc.DocumentElement, xml, "ESS");
            if (kind == "psk")
                return c.VerifyEssWpa2pskProfile(doc.DocumentElement, xml);
            return c.VerifyEssWpa2EapProfile(doc.DocumentElement, xml);
        }

        /// <summary>
        /// The checks use no state; an instance built without its constructor starts no folder
        /// watch.
        /// </summary>
        private static UserConfigXmlProfile Checker()
        {
            // GetUninitializedObject runs no constructor and no field initialisers.
            return (UserConfigXmlProfile)FormatterServices.GetUninitializedObject(typeof(UserConfigXmlProfile));
        }

        /// <summary>
        /// As the Station view starts it; a file dropped before the folder watch is up is taken
        /// for one already there, so the drop waits for the watch.
        /// </summary>
        private UserConfigXmlProfile Start()
        {
            UserConfigXmlProfile watcher = new UserConfigXmlProfile(_api, null);
            FieldInfo watch = typeof(UserConfigXmlProfile).GetField("xmlWatch", BindingFlags.NonPublic | BindingFlags.Static);
            // The watch is a static FileSystemWatcher; wait until it exists and raises events,
            // then 500 ms more before the first drop.
            Assert.True(Until(() => watch.GetValue(null) != null && ((FileSystemWatcher)watch.GetValue(null)).EnableRaisingEvents));
            Thread.Sleep(500);
            return watcher;
        }

        /// <summary>
        /// Drops config.xml and waits for done. Mono's polling file watch now and then misses a
        /// file when it was started just after an earlier watch stopped; the watch is then
        /// started again and the file dropped once more.
        /// </summary>
        private bool Put(ref UserConfigXmlProfile watcher, string xml, Func<bool> done)
        {
            // The first try waits 8 s; on failure the watch is stopped, the file removed so the
            // new watch does not take it for one already there, the watch restarted and the file
            // written again with 12 s to finish. watcher is passed by ref so the caller's finally
            // stops the restarted watch.
            File.WriteAllText(Path.Combine(Drop, "config.xml"), xml);
            if (Until(done, 8000))
                return true;
            watcher.DiposeXmlResource();
            File.Delete(Path.Combine(Drop, "config.xml"));
            watcher = Start();
            File.WriteAllText(Path.Combine(Drop, "config.xml"), xml);
            return Until(done, 12000);
        }

        /// <summary>
        /// Polls every 100 ms for up to ms (20 s by default) and tests once more after time runs
        /// out, so a condition met during the last sleep still counts.
        /// </summary>
        private static bool Until(Func<bool> done, int ms = 20000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms)
            {
                if (done())
                    return true;
                Thread.Sleep(100);
            }
            return done();
        }
    }
}
