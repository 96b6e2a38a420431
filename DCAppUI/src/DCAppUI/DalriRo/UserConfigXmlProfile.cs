/*
 * Watches a fixed folder on a background thread for a newly created config.xml, then either
 * deletes a wireless profile by name or validates the XML and imports it through the API helper.
 * Each validator returns CRLF-terminated problem lines, where an empty string means none;
 * ImportXmlProfile picks one by connection type and authentication, and the enterprise check picks
 * a further EAP validator by Type and AuthorId. After each file, a registry value decides whether
 * config.xml is deleted or renamed to a backup beside an error report. The watcher, its thread and
 * the keepWatching flag are static, started by the constructor and stopped by DiposeXmlResource.
 */
using DCAppUI.ACUVista;
using System.IO;
using System;
using System.Threading;
using System.Xml;
using Pritebex.ObviZo;
using Microsoft.Win32;
using System.Diagnostics;
using System.Timers;
using Microsoft.VisualBasic;
using System.Windows.Forms;

namespace DCAppUI.DalriRo
{
    /// <summary>
    /// This class contains methods to import/export WLAN profiles using a XML file
    /// </summary>
    public class UserConfigXmlProfile
    {
        /// <summary>
        /// Created anew on each pass of the ThreadConfigXml loop and disposed before a file is
        /// processed, so it is null while a file is being handled. DiposeXmlResource also disposes
        /// it and sets it to null.
        /// </summary>
        private static System.IO.FileSystemWatcher xmlWatch = null;
        /// <summary>
        /// Assigned by every constructor call. A second instance replaces the reference, so
        /// DiposeXmlResource reaches only the thread started most recently.
        /// </summary>
        private static System.Threading.Thread xmlThd = null;
        /// <summary>
        /// Raised by ThreadConfigXml just before its loop and cleared by DiposeXmlResource. Because
        /// it is static, one value governs the loop no matter which instance asks it to stop.
        /// </summary>
        private static bool keepWatching = false;
        /// <summary>
        /// Subkey under HKEY_LOCAL_MACHINE, opened read-only twice for each processed file. If the
        /// subkey is missing, that is not reported as an error; backups simply stay off.
        /// </summary>
        private static string regPath = "SOFTWARE\\EzConfig\\SaveCfgFiles";
        /// <summary>
        /// Value name read from regPath after processing. Only the integer 1 keeps config.xml as a
        /// backup and writes error.txt. Any other value, or no value, deletes config.xml.
        /// </summary>
        private static string regKey = "Enable";
        /// <summary>
        /// Folder that is watched and that holds every file this class reads, renames, deletes or
        /// writes. ThreadConfigXml tries to create it before its loop starts.
        /// </summary>
        private static string xmlPath = "C:\\SmartSystems\\WIFI_config";
        /// <summary>
        /// Serves both as the watcher filter and as the name compared with the reported event, so
        /// only this exact file name triggers processing.
        /// </summary>
        private static string xmlFile = "config.xml";
        /// <summary>
        /// Name that config.xml is renamed to when backups are on. Any earlier file of this name is
        /// deleted in the cleanup loop before the rename.
        /// </summary>
        private static string xmlBkup = "tmp-config.in";
        /// <summary>
        /// Report file that holds the collected messages for the last processed file. It is written
        /// only when backups are on and there is at least one message.
        /// </summary>
        private static string xmlErr = "error.txt";

        /// <summary>
        /// Imports and deletes both go through this helper. When it is null, an import adds the
        /// failure line to the report, while a delete does nothing and adds no message.
        /// </summary>
        private DCApiHelper _Api;
        /// <summary>
        /// Receives a timestamp in _lastProfileChange after each successful import or delete. A
        /// null value only skips that step.
        /// </summary>
        private UserCntlAcuMain _acuMain;

        /// <summary>
        /// Stops the watcher loop. keepWatching is cleared first so that an event already waking
        /// WaitForChanged is not processed. The blocked thread is then aborted.
        /// </summary>
        public void DiposeXmlResource()
        {
            keepWatching = false;

            // Events are turned off before Dispose so that no further notifications reach the
            // watcher while it is being torn down. There is none while a file is processed.
            if (xmlWatch != null)
            {
                xmlWatch.EnableRaisingEvents = false;
                xmlWatch.Dispose();
                // Clearing the field lets the null checks in ThreadConfigXml skip a second Dispose
                // of the same watcher.
                xmlWatch = null;
            }
            // WaitForChanged is called without a timeout, so the loop would otherwise see the
            // cleared flag only after the next file event. Abort ends the thread without waiting
            // for one. The constructor always assigns xmlThd, so it is set once any instance
            // exists.
            xmlThd.Abort();
        }

        /// <summary>
        /// This function converte Profile to its xml string equivalent
        /// </summary>
        /// <param name="profile">profile with IBSS/ESS, Open/Wepe, WPA2</param>
        /// <returns>string</returns>
        public string Wpa2PskProfileToXmlStr(DCProfile profile)
        {
            // A null profile yields an empty string rather than an exception.
            string xmlStr = "";
            if (profile == null) return xmlStr;

            // Placeholders {0} to {11} fill, in order: name, SSID, nonBroadcast, connectionType,
            // connectionMode, autoSwitch, authentication, encryption, useOneX, keyType,
            // keyMaterial and keyIndex, the texts escaped for XML. <protected> is always false, so
            // the key material is written as plain text.
            const String strAuto = @"<?xml version=""1.0""?><WLANProfile xmlns=""http://www.microsoft.com/networking/WLAN/profile/v1""><name>{0}</name><SSIDConfig><SSID><name>{1}</name></SSID><nonBroadcast>{2}</nonBroadcast></SSIDConfig><connectionType>{3}</connectionType><connectionMode>{4}</connectionMode><autoSwitch>{5}</autoSwitch><MSM><security><authEncryption><authentication>{6}</authentication><encryption>{7}</encryption><useOneX>{8}</useOneX></authEncryption><sharedKey><keyType>{9}</keyType><protected>false</protected><keyMaterial>{10}</keyMaterial></sharedKey><keyIndex>{11}</keyIndex></security></MSM></WLANProfile>" + "\n";

            // Authentication maps OPEN to open, WPA2PSK to WPA2PSK, and every other value to WPA2.
            // Encryption maps NONE to none, WEP to WEP, and every other value to AES. useOneX is
            // true only for WPA2.
            xmlStr = String.Format(strAuto,
                System.Security.SecurityElement.Escape(profile.profileName),
                System.Security.SecurityElement.Escape(profile.ssid),
                (profile.nonBroadcast ? "true" : "false"),
                (profile.networkType == DCNetworkType.DC_AdHoc ? "IBSS" : "ESS"),
                (profile.autoConnect ? "auto" : "manual"),
                (profile.autoSwitch ? "true" : "false"),
                (profile.authentication == DCAuthMethod.DC_Auth_Open ? "open" : (profile.authentication == DCAuthMethod.DC_Auth_WPA2PSK) ? "WPA2PSK" : "WPA2"),
                (profile.encryption == DCEncryptionMethod.DC_Encrypt_None ? "none" : (profile.encryption == DCEncryptionMethod.DC_Encrypt_WEP104) ? "WEP" : "AES"),
                ((profile.authentication == DCAuthMethod.DC_Auth_WPA2) ? "true" : "false"),
                ((profile.encryption == DCEncryptionMethod.DC_Encrypt_WEP104) ? "networkKey" : "passPhrase"),
                System.Security.SecurityElement.Escape(profile.WPA2PSK), (profile.keyIndex)
                );

            // Example: an ESS profile with autoConnect true, autoSwitch false, authentication
            // DC_Auth_WPA2PSK and an encryption that is neither None nor WEP104 yields ESS, auto,
            // false, WPA2PSK, AES, useOneX false and keyType passPhrase. The returned text ends
            // with the newline appended to the template.
            return xmlStr;
        }

        /// <summary>
        /// Checks an open or WEP profile for IBSS or ESS, where conntype must match
        /// &lt;connectionType&gt; exactly. Returns one CRLF-terminated message per problem; an
        /// empty string means the profile passed. Tag presence in the outer structure is tested on
        /// the raw text, while values are read through the DOM.
        /// </summary>
        public string VerifyIbssEssOpenProfile(XmlNode xnode, string str, string conntype)
        {
            // Each problem is appended as its own CRLF-terminated line. A single call therefore
            // reports every problem at once instead of stopping at the first.
            string tmpStr = "";
            // Holds the value of the element under test. Every later lookup resets it to an empty
            // string when the element is absent, so a value from one check never leaks into the
            // next.
            string str1 = "";
            // Opening tags are searched without their closing bracket, so WLANProfile still
            // matches when it carries an xmlns attribute. The raw-text tests match any occurrence,
            // including one inside an XML comment.
            try
            {
                // Verify WLANProfile
                if (!(str.Contains("<WLANProfile") && str.Contains("</WLANProfile>")))
                {
                    tmpStr += "<WLANProfile> not found or Empty" + '\r' + '\n';
                }

                // The indexer returns the first child element of that name directly under the
                // root. The SSID's own name element, nested inside SSIDConfig, is therefore not
                // picked up here.
                if (xnode["name"] != null)
                {
                    str1 = xnode["name"].InnerText;
                }
                // An element that is present but empty gets the same message as a missing one, so
                // the report does not tell the two apart.
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "Profile <name> not found or Empty" + '\r' + '\n';
                }

                if (!(str.Contains("<SSIDConfig") && str.Contains("</SSIDConfig>")))
                {
                    tmpStr += "<SSIDConfig> not found or Empty" + '\r' + '\n';
                }

                // "<SSID" also matches "<SSIDConfig", so this check passes whenever <SSIDConfig is
                // present. Only the closing "</SSID>" adds anything.
                if (!(str.Contains("<SSID") && str.Contains("</SSID>")))
                {
                    tmpStr += "<SSID> not found or Empty" + '\r' + '\n';
                }

                // el is reused for each section. Here it is the SSIDConfig child of the root; when
                // that is missing, both the SSID name and nonBroadcast report as not found.
                XmlElement el = xnode["SSIDConfig"];
                // GetElementsByTagName searches all descendants, so [0] is the first <name> under
                // SSIDConfig in document order.
                if ((el != null) && (el.GetElementsByTagName("name")[0] != null))
                    str1 = el.GetElementsByTagName("name")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<ssid> not found or Empty" + '\r' + '\n';
                }

                // The comparison is exact and case-sensitive: true and false pass, while True,
                // TRUE or any padded value add the true,false message.
                if ((el != null) && (el.GetElementsByTagName("nonBroadcast")[0] != null))
                    str1 = el.GetElementsByTagName("nonBroadcast")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<nonBroadcast> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Equals("true") || str1.Equals("false")))
                {
                    tmpStr += "<nonBroadcast> true,false not found" + '\r' + '\n';
                }


                // ImportXmlProfile passes IBSS for an IBSS profile and ESS for an ESS open
                // profile, so the same checks serve both network types.
                if (xnode["connectionType"] != null)
                    str1 = xnode["connectionType"].InnerText;
                else
                    str1 = string.Copy("");
                // Example: with conntype IBSS, a file that declares ESS adds the IBSS type line.
                // With conntype ESS, a file that declares IBSS adds the ESS one.
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<connectionType> not found or Empty" + '\r' + '\n';
                }
                else if (!str1.Equals(conntype))
                {
                    tmpStr += "<connectionType> " + conntype + " type not found" + '\r' + '\n';
                }
                // Only auto or manual, written exactly, are accepted; anything else adds the
                // auto/manual line.
                if (xnode["connectionMode"] != null)
                    str1 = xnode["connectionMode"].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<connectionMode> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Equals("auto") || str1.Equals("manual")))
                {
                    tmpStr += "<connectionMode>, auto/manual not found" + '\r' + '\n';
                }

                if (xnode["autoSwitch"] != null)
                    str1 = xnode["autoSwitch"].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<autoSwitch> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Equals("true") || str1.Equals("false")))
                {
                    tmpStr += "<autoSwitch> true,false not found" + '\r' + '\n';
                }

                // Unlike the WLANProfile test, these three searches include the closing bracket.
                // An MSM opening tag with any attribute therefore fails the text test, even though
                // the DOM lookup below still finds the element.
                if (!(str.Contains("<MSM>") && str.Contains("</MSM>")))
                {
                    tmpStr += "<MSM> not found or Empty" + '\r' + '\n';
                }
                if (!(str.Contains("<security>") && str.Contains("</security>")))
                {
                    tmpStr += "<security> not found or Empty" + '\r' + '\n';
                }
                if (!(str.Contains("<authEncryption>") && str.Contains("</authEncryption>")))
                {
                    tmpStr += "<authEncryption> not found or Empty" + '\r' + '\n';
                }

                // From here on, values come from the first matching element anywhere under <MSM>.
                el = xnode["MSM"];
                // ImportXmlProfile sends every IBSS profile here, whatever its authentication. An
                // IBSS profile with any value other than open gets the type=open line.
                if ((el != null) && (el.GetElementsByTagName("authentication")[0] != null))
                    str1 = el.GetElementsByTagName("authentication")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<authentication> not found or Empty" + '\r' + '\n';
                }
                else if (!str1.Equals("open"))
                {
                    tmpStr += "<authentication>, type=open not found" + '\r' + '\n';
                }
                // encrypType stays empty unless encryption is exactly WEP or none. The key checks
                // below apply only when it is WEP.
                string encrypType = "";
                // Example: WEP sets encrypType and turns on the key checks, and none leaves them
                // off. AES adds the WEP,none line and also leaves encrypType empty, so no key
                // checks run.
                if ((el != null) && (el.GetElementsByTagName("encryption")[0] != null))
                    str1 = el.GetElementsByTagName("encryption")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<encryption> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Equals("WEP") || str1.Equals("none")))
                {
                    tmpStr += "<encryption>, WEP,none type not found or Empty" + '\r' + '\n';
                }
                else
                {
                    // Only a valid encryption value is remembered, which ties every key check
                    // below to the WEP case.
                    encrypType = str1;
                }

                //valid only for encryption type WEP
                if (encrypType.Equals("WEP"))
                {
                    // The search is for the bare word sharedKey anywhere in the text, without
                    // angle brackets, so the word appearing in any value or name satisfies it.
                    if (!str.Contains("sharedKey"))
                    {
                        tmpStr += "<sharedKey> not found or Empty" + '\r' + '\n';
                    }
                }

                // keyType is read for every profile but judged only when encrypType is WEP. A
                // profile without encryption may omit the whole sharedKey block.
                if ((el != null) && (el.GetElementsByTagName("keyType")[0] != null))
                    str1 = el.GetElementsByTagName("keyType")[0].InnerText;
                else
                    str1 = string.Copy("");

                // Both branches require WEP, so for none, or for a rejected encryption value,
                // neither message can be added.
                if (encrypType.Equals("WEP") && string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<keyType> not found or Empty" + '\r' + '\n';
                }
                else if (encrypType.Equals("WEP") && !str1.Equals("networkKey"))
                {
                    tmpStr += "<keyType>, type=networkKey not found" + '\r' + '\n';
                }
                // For WEP the key must be stored unprotected: only the exact text false passes.
                if ((el != null) && (el.GetElementsByTagName("protected")[0] != null))
                    str1 = el.GetElementsByTagName("protected")[0].InnerText;
                else
                    str1 = string.Copy("");

                if (encrypType.Equals("WEP") && string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<protected> not found or Empty" + '\r' + '\n';
                }
                else if (encrypType.Equals("WEP") && !str1.Equals("false"))
                {
                    tmpStr += "<protected>, type=false not found" + '\r' + '\n';
                }
                // Only Length is tested; the characters themselves are not inspected. Example: a
                // 13-character key passes and a 12-character key adds the length line. Any text of
                // length 5, 10, 13 or 26 is accepted.
                if ((el != null) && (el.GetElementsByTagName("keyMaterial")[0] != null))
                    str1 = el.GetElementsByTagName("keyMaterial")[0].InnerText;
                else
                    str1 = string.Copy("");

                if (encrypType.Equals("WEP") && string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<keyMaterial> not found or Empty" + '\r' + '\n';
                }
                else if (encrypType.Equals("WEP") &&
                        (str1.Length != 5 && str1.Length != 13 && str1.Length != 10 && str1.Length != 26))
                {
                    tmpStr += "<keyMaterial> Length must be (5 or 13), (10 or 26) char 0-9" + '\r' + '\n';
                }

                // Because encrypType is tested first, Convert never runs for a profile that is not
                // WEP, even when keyIndex is missing. For WEP, a value of 5 adds the 0-3 line,
                // while text such as x makes Convert.ToInt32 throw FormatException, which the
                // catch reports.
                if ((el != null) && (el.GetElementsByTagName("keyIndex")[0] != null))
                    str1 = el.GetElementsByTagName("keyIndex")[0].InnerText;
                else
                    str1 = string.Copy("");

                if (encrypType.Equals("WEP") && string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<keyIndex> not found or Empty" + '\r' + '\n';
                }
                else if (encrypType.Equals("WEP") && (
                    (Convert.ToInt32(str1) != 0) &&
                    (Convert.ToInt32(str1) != 1) &&
                    (Convert.ToInt32(str1) != 2) &&
                    (Convert.ToInt32(str1) != 3)))
                {
                    tmpStr += "<keyIndex> Length is not single digit, allowed 0-3" + '\r' + '\n';
                }
            }
            catch (System.Exception ex)
            {
                // Every exception is caught and turned into message text, so callers only ever see
                // a non-empty string and never an exception.
                tmpStr += "\r\n" + "Message: " + '\r' + '\n' + ex.Message + '\r' + '\n';
                tmpStr += "Bad config.xml Format" + '\r' + '\n' + '\r' + '\n';
                // The full exception, stack included, goes only to the trace output; the report
                // carries just its message.
                Trace.WriteLine(string.Format("{0}", ex.ToString()));
            }

            // Sits after the catch, so it is traced on both the normal and the exception path.
            Trace.WriteLine("VerifyIbssEssOpenProfile() exit" + "\r\n");

            // An empty result tells ImportXmlProfile that this profile passed; anything else
            // blocks the import.
            return tmpStr;
        }

        /// <summary>
        /// Validates the PEAP settings for EAP type 25 with author 32. Server validation must be
        /// present unless "doNotValidateServerCertificate" appears anywhere in the text. Either a
        /// token or a password method must be supplied.
        /// </summary>
        public string ValidateEapIgxPeap(XmlNode xnode, string str)
        {
            // Starts empty. VerifyEssWpa2EapProfile appends whatever this returns after its own
            // messages.
            string tmpStr = "";
            string str1;
            try
            {
                // Every lookup below searches the whole MSM subtree and takes the first match in
                // document order. If a same-named element appears earlier anywhere under MSM, that
                // one is tested.
                XmlElement el = xnode["MSM"];
                // InnerXml of an empty or self-closing element is an empty string, so such an
                // element counts as missing here.
                if ((el != null) && (el.GetElementsByTagName("validateServerCertificate")[0] != null))
                    str1 = el.GetElementsByTagName("validateServerCertificate")[0].InnerXml;
                else
                    str1 = string.Copy("");
                // Server-certificate details are checked only when <validateServerCertificate> has
                // content and the opt-out text is absent.
                if (!string.IsNullOrEmpty(str1) && !str.Contains("doNotValidateServerCertificate"))
                {
                    // serverNameValidationRules is optional. Only when it has content must both
                    // matchSubject and matchSubjectAlternativeName have text.
                    if ((el != null) && (el.GetElementsByTagName("serverNameValidationRules")[0] != null))
                        str1 = el.GetElementsByTagName("serverNameValidationRules")[0].InnerXml;
                    else
                        str1 = string.Copy("");
                    if (!string.IsNullOrEmpty(str1))
                    {
                        if ((el != null) && (el.GetElementsByTagName("matchSubject")[0] != null))
                            str1 = el.GetElementsByTagName("matchSubject")[0].InnerText;
                        else
                            str1 = string.Copy("");
                        // matchSubject and matchSubjectAlternativeName are checked for text only;
                        // their content is not compared with anything.
                        if (string.IsNullOrEmpty(str1))
                            tmpStr += "<matchSubject> not found or Empty" + '\r' + '\n';

                        if ((el != null) && (el.GetElementsByTagName("matchSubjectAlternativeName")[0] != null))
                            str1 = el.GetElementsByTagName("matchSubjectAlternativeName")[0].InnerText;
                        else
                            str1 = string.Copy("");
                        if (string.IsNullOrEmpty(str1))
                            tmpStr += "<matchSubjectAlternativeName> not found or Empty" + '\r' + '\n';
                    }
                    // Required whenever the server checks run; a present block must also contain a
                    // certificateId with text.
                    if ((el != null) && (el.GetElementsByTagName("validateChainWithSpecificCa")[0] != null))
                        str1 = el.GetElementsByTagName("validateChainWithSpecificCa")[0].InnerXml;
                    else
                        str1 = string.Copy("");
                    if (!string.IsNullOrEmpty(str1))
                    {
                        if ((el != null) && (el.GetElementsByTagName("certificateId")[0] != null))
                            str1 = el.GetElementsByTagName("certificateId")[0].InnerText;
                        else
                            str1 = string.Copy("");
                        if (string.IsNullOrEmpty(str1))
                            tmpStr += "<certificateId> not found or Empty" + '\r' + '\n';
                    }
                    else
                        tmpStr += "<validateChainWithSpecificCa> not found or empty" + '\r' + '\n';

                    // Only the exact words true and false pass.
                    if ((el != null) && (el.GetElementsByTagName("userValidatesUntrustedServerCertificate")[0] != null))
                        str1 = el.GetElementsByTagName("userValidatesUntrustedServerCertificate")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                        tmpStr += "<userValidatesUntrustedServerCertificate> not found or Empty" + '\r' + '\n';
                    else if (!(str1.Equals("true") || str1.Equals("false")))
                        tmpStr += "<userValidatesUntrustedServerCertificate> true/false not found or Empty" + '\r' + '\n';
                }
                else if (string.IsNullOrEmpty(str1) && !str.Contains("doNotValidateServerCertificate"))
                    tmpStr += "<validateServerCertificate> or <doNotValidateServerCertificate> not found or empty" + '\r' + '\n';


                // When doNotValidateServerCertificate appears anywhere in the text, no server
                // check ran and none of the lines above was added, whatever
                // validateServerCertificate holds. From here, the unprotected identity must have
                // text.
                if ((el != null) && (el.GetElementsByTagName("unprotectedIdentityPattern")[0] != null))
                    str1 = el.GetElementsByTagName("unprotectedIdentityPattern")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<unprotectedIdentityPattern> not found or Empty" + '\r' + '\n';
                }

                // This read has no null guard, so a missing <MSM> or <unprotectedIdentityPattern>
                // throws. The catch turns that into a "Bad config.xml Format" message.
                string str2 = el.GetElementsByTagName("unprotectedIdentityPattern")[0].OuterXml;
                // The string test requires the literal attribute text encryptContent="false" with
                // double quotes. Single quotes or extra spaces fail the test.
                if (!string.IsNullOrEmpty(str2) && !str2.Contains("encryptContent=\"false\""))
                {
                    tmpStr += "<unprotectedIdentityPattern> encrypteContent=false, not found" + '\r' + '\n';
                }


                // Example: an enableFastReconnect element holding alwaysAttempt passes. One
                // holding other content adds the alwaysAttempt line unless disableFastReconnect
                // appears somewhere. An empty or missing element passes only when
                // disableFastReconnect appears.
                if ((el != null) && (el.GetElementsByTagName("enableFastReconnect")[0] != null))
                    str1 = el.GetElementsByTagName("enableFastReconnect")[0].InnerXml;
                else
                    str1 = string.Copy("");
                // Either an <enableFastReconnect> containing alwaysAttempt, or the text
                // "disableFastReconnect" anywhere in the file, is accepted.
                if (!string.IsNullOrEmpty(str1) && !str.Contains("disableFastReconnect"))
                {
                    if (!str1.Contains("alwaysAttempt"))
                        tmpStr += "In <enableFastReconnect>, expected alwaysAttempt" + '\r' + '\n';
                }
                else if (string.IsNullOrEmpty(str1) && !str.Contains("disableFastReconnect"))
                    tmpStr += "<enableFastReconnect> or <disableFastReconnect> not found or empty" + '\r' + '\n';


                // authMethods and builtinMethods only need content. Their parts are inspected
                // through the token and password blocks below.
                if ((el != null) && (el.GetElementsByTagName("authMethods")[0] != null))
                    str1 = el.GetElementsByTagName("authMethods")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<authMethods> not found or Empty" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("builtinMethods")[0] != null))
                    str1 = el.GetElementsByTagName("builtinMethods")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<builtinMethods> not found or Empty" + '\r' + '\n';
                }

                // When the token block has content, it must carry a tokenSource, a
                // passwordFromOtherToken, a methods element and at least one of eapGtc or
                // eapMschapv2. Each missing part adds its own line.
                if ((el != null) && (el.GetElementsByTagName("authenticateWithToken")[0] != null))
                    str1 = el.GetElementsByTagName("authenticateWithToken")[0].InnerXml;
                else
                    str1 = string.Copy("");
                // atleastOne ends up holding the inner XML of whichever of token or password was
                // found last. If it is still empty at the end, neither was supplied.
                string atleastOne = "";
                if (!string.IsNullOrEmpty(str1))
                {
                    atleastOne = string.Copy(str1);
                    // The opening fragment and the closing tag must both appear in the raw inner
                    // XML, so a self-closing tokenSource adds this line.
                    if (!str1.Contains("<tokenSource") || !str1.Contains("</tokenSource>"))
                    {
                        tmpStr += "<tokenSource> not found" + '\r' + '\n';
                    }

                    // Tested by its opening fragment only, so the self-closing form passes.
                    if (!str1.Contains("<passwordFromOtherToken"))
                    {
                        tmpStr += "<passwordFromOtherToken> not found" + '\r' + '\n';
                    }

                    if (!str1.Contains("<methods") || !str1.Contains("</methods>"))
                    {
                        tmpStr += "<methods> not found" + '\r' + '\n';
                    }
                    // Example: methods that list eapGtc pass; methods that list only some other
                    // inner method add this line.
                    if (!str1.Contains("<eapGtc") && !str1.Contains("<eapMschapv2"))
                    {
                        tmpStr += "<methods> type eapGtc or eapMschapv2 not found" + '\r' + '\n';
                    }
                }
                // Read after the token block, so when both blocks exist, atleastOne ends up
                // holding the password block.
                if ((el != null) && (el.GetElementsByTagName("authenticateWithPassword")[0] != null))
                    str1 = el.GetElementsByTagName("authenticateWithPassword")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (!string.IsNullOrEmpty(str1))
                {
                    // Example of the source rule: passwordFromProfile alone checks identity and
                    // password. passwordFromUser alone, or passwordFromLogon alone, passes with no
                    // further checks. Any two sources together add the passwordSource line.
                    atleastOne = string.Copy(str1);
                    // Only a profile-stored password, with no user or logon source, needs an
                    // identity and a password inside the file.
                    if (str1.Contains("<passwordFromProfile") && !(str1.Contains("passwordFromUser") || str1.Contains("passwordFromLogon")))
                    {
                        // The identity comes from the first protectedIdentityPattern anywhere
                        // under MSM, not only from inside the password block.
                        if ((el != null) && (el.GetElementsByTagName("protectedIdentityPattern")[0] != null))
                            str1 = el.GetElementsByTagName("protectedIdentityPattern")[0].InnerXml;
                        else
                            str1 = string.Copy("");

                        if (!string.IsNullOrEmpty(str1))
                        {
                            // Reached only when the lookup above found the element, so index 0
                            // exists here. Example: with encryptContent set to true, the content
                            // is not inspected, so an empty encrypted identity adds no message.
                            string tmpStr1 = el.GetElementsByTagName("protectedIdentityPattern")[0].OuterXml;
                            if (string.IsNullOrEmpty(tmpStr1) || tmpStr1.Contains("encryptContent=\"false\""))
                            {
                                // The plain-text identity must be non-empty only when
                                // encryptContent="false". Encrypted content is not inspected.
                                if (!string.IsNullOrEmpty(tmpStr1) && tmpStr1.Contains("encryptContent=\"false\""))
                                {
                                    string tempStr = el.GetElementsByTagName("protectedIdentityPattern")[0].InnerText;
                                    if (string.IsNullOrEmpty(tempStr))
                                        tmpStr += "<protectedIdentityPattern> is empty, provide username in plain text" + '\r' + '\n';
                                }
                            }
                        }
                        else if (string.IsNullOrEmpty(str1))
                        {
                            tmpStr += "<protectedIdentityPattern> not found or empty" + '\r' + '\n';
                        }

                        // The password follows the identity's pattern: an empty plain-text
                        // password adds a line, an encrypted one is not inspected, and a missing
                        // or empty element adds the not-found line.
                        if ((el != null) && (el.GetElementsByTagName("passwordFromProfile")[0] != null))
                            str1 = el.GetElementsByTagName("passwordFromProfile")[0].InnerXml;
                        else
                            str1 = string.Copy("");

                        if (!string.IsNullOrEmpty(str1))
                        {
                            string tmpStr2 = el.GetElementsByTagName("passwordFromProfile")[0].OuterXml;
                            if (string.IsNullOrEmpty(tmpStr2) || tmpStr2.Contains("encryptContent=\"false\""))
                            {
                                if (!string.IsNullOrEmpty(tmpStr2) && tmpStr2.Contains("encryptContent=\"false\""))
                                {
                                    string tempStr = el.GetElementsByTagName("passwordFromProfile")[0].InnerText;
                                    if (string.IsNullOrEmpty(tempStr))
                                        tmpStr += "<passwordFromProfile> is empty, provide password in plain text" + '\r' + '\n';
                                }
                            }
                        }
                        else if (string.IsNullOrEmpty(str1))
                        {
                            tmpStr += "<passwordFromProfile> not found or empty" + '\r' + '\n';
                        }
                    }
                    else if (!str1.Contains("passwordFromUser") ||
                        (str1.Contains("passwordFromProfile") || str1.Contains("passwordFromLogon")))
                    {
                        // Reached when the sources are not passwordFromProfile alone; str1 still
                        // holds the password block here. No line results only for passwordFromUser
                        // alone, where the outer test is false, or passwordFromLogon alone, where
                        // the inner test is false.
                        if (!str1.Contains("passwordFromLogon") ||
                            (str1.Contains("passwordFromProfile") || str1.Contains("passwordFromUser")))
                        {
                            tmpStr += "<passwordSource> does not contain onn of these > passwordFromProfile, passwordFromUser, passwordFromLogon" + '\r' + '\n';
                        }
                    }
                    // A password block also needs a methods element that lists eapMschapv2.
                    if (string.IsNullOrEmpty(atleastOne) ||
                        !atleastOne.Contains("methods") ||
                        !atleastOne.Contains("eapMschapv2"))
                    {
                        tmpStr += "<methods> or eapMschapv2 not found" + '\r' + '\n';
                    }
                }
                // Example: a profile with neither a token nor a password block gets this line. One
                // with only a token block passes this test, and its methods were already checked
                // under the token rules.
                if (string.IsNullOrEmpty(atleastOne))
                {
                    tmpStr += "Either <authenticateWithPassword> or <authenticateWithToken> not found or empty" + '\r' + '\n';
                }
            }
            catch (System.Exception ex)
            {
                tmpStr += "\r\n" + "Message: " + '\r' + '\n' + ex.Message + '\r' + '\n';
                tmpStr += "Bad config.xml Format" + '\r' + '\n' + '\r' + '\n';
                Trace.WriteLine(string.Format("{0}", ex.ToString()));
            }
            Trace.WriteLine("ValidateEapIgxPeap() exit" + "\r\n");

            return tmpStr;
        }

        /// <summary>
        /// Validates TLS settings for EAP type 13 with author 32.
        /// &lt;authenticateWithCertificate&gt; is required, and it must name a user certificate
        /// source sent via inner eapTls.
        /// </summary>
        public string ValidateEapIgxTls(XmlNode xnode, string str)
        {
            // Collects messages in the same CRLF-line form as the other validators. Server
            // validation and fast reconnect follow the same rules as ValidateEapIgxPeap.
            string tmpStr = "";
            string str1;
            try
            {
                // Every lookup searches the MSM subtree and takes the first match in document
                // order.
                XmlElement el = xnode["MSM"];
                if ((el != null) && (el.GetElementsByTagName("validateServerCertificate")[0] != null))
                    str1 = el.GetElementsByTagName("validateServerCertificate")[0].InnerXml;
                else
                    str1 = string.Copy("");
                // When doNotValidateServerCertificate appears anywhere in the text, none of the
                // server checks run and no line is added for them.
                if (!string.IsNullOrEmpty(str1) && !str.Contains("doNotValidateServerCertificate"))
                {
                    if ((el != null) && (el.GetElementsByTagName("serverNameValidationRules")[0] != null))
                        str1 = el.GetElementsByTagName("serverNameValidationRules")[0].InnerXml;
                    else
                        str1 = string.Copy("");
                    if (!string.IsNullOrEmpty(str1))
                    {
                        if ((el != null) && (el.GetElementsByTagName("matchSubject")[0] != null))
                            str1 = el.GetElementsByTagName("matchSubject")[0].InnerText;
                        else
                            str1 = string.Copy("");
                        if (string.IsNullOrEmpty(str1))
                            tmpStr += "<matchSubject> not found or Empty" + '\r' + '\n';

                        if ((el != null) && (el.GetElementsByTagName("matchSubjectAlternativeName")[0] != null))
                            str1 = el.GetElementsByTagName("matchSubjectAlternativeName")[0].InnerText;
                        else
                            str1 = string.Copy("");
                        if (string.IsNullOrEmpty(str1))
                            tmpStr += "<matchSubjectAlternativeName> not found or Empty" + '\r' + '\n';
                    }
                    // Required once the server checks run, and a present block needs a
                    // certificateId with text.
                    if ((el != null) && (el.GetElementsByTagName("validateChainWithSpecificCa")[0] != null))
                        str1 = el.GetElementsByTagName("validateChainWithSpecificCa")[0].InnerXml;
                    else
                        str1 = string.Copy("");
                    if (!string.IsNullOrEmpty(str1))
                    {
                        if ((el != null) && (el.GetElementsByTagName("certificateId")[0] != null))
                            str1 = el.GetElementsByTagName("certificateId")[0].InnerText;
                        else
                            str1 = string.Copy("");
                        if (string.IsNullOrEmpty(str1))
                            tmpStr += "<certificateId> not found or Empty" + '\r' + '\n';
                    }
                    else
                        tmpStr += "<validateChainWithSpecificCa> not found or empty" + '\r' + '\n';

                    if ((el != null) && (el.GetElementsByTagName("userValidatesUntrustedServerCertificate")[0] != null))
                        str1 = el.GetElementsByTagName("userValidatesUntrustedServerCertificate")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                        tmpStr += "<userValidatesUntrustedServerCertificate> not found or Empty" + '\r' + '\n';
                    else if (!(str1.Equals("true") || str1.Equals("false")))
                        tmpStr += "<userValidatesUntrustedServerCertificate> true/false not found or Empty" + '\r' + '\n';
                }
                else if (string.IsNullOrEmpty(str1) && !str.Contains("doNotValidateServerCertificate"))
                    tmpStr += "<validateServerCertificate> or <doNotValidateServerCertificate> not found or empty" + '\r' + '\n';

                // alwaysAttempt is found by substring, so it may appear anywhere inside the
                // element's inner XML.
                if ((el != null) && (el.GetElementsByTagName("enableFastReconnect")[0] != null))
                    str1 = el.GetElementsByTagName("enableFastReconnect")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (!string.IsNullOrEmpty(str1) && !str.Contains("disableFastReconnect"))
                {
                    if (!str1.Contains("alwaysAttempt"))
                        tmpStr += "In <enableFastReconnect>, expected alwaysAttempt" + '\r' + '\n';
                }
                else if (string.IsNullOrEmpty(str1) && !str.Contains("disableFastReconnect"))
                    tmpStr += "<enableFastReconnect> or <disableFastReconnect> not found or empty" + '\r' + '\n';


                // No identity-pattern check is made here, unlike the PEAP and TTLS validators.
                // authMethods and builtinMethods only need content.
                if ((el != null) && (el.GetElementsByTagName("authMethods")[0] != null))
                    str1 = el.GetElementsByTagName("authMethods")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<authMethods> not found or Empty" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("builtinMethods")[0] != null))
                    str1 = el.GetElementsByTagName("builtinMethods")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<builtinMethods> not found or Empty" + '\r' + '\n';
                }

                // Certificate authentication is the only credential block examined here. Token or
                // password blocks, if present, are neither required nor checked.
                if ((el != null) && (el.GetElementsByTagName("authenticateWithCertificate")[0] != null))
                    str1 = el.GetElementsByTagName("authenticateWithCertificate")[0].InnerXml;
                else
                    str1 = string.Copy("");
                string atleastOne = "";
                if (!string.IsNullOrEmpty(str1))
                {
                    atleastOne = str1;
                    // All three fragments must appear in the raw inner XML. A missing
                    // certificateFromUser produces the same certificateSource message.
                    if (!atleastOne.Contains("<certificateSource") || !atleastOne.Contains("<certificateFromUser") || !atleastOne.Contains("</certificateSource>"))
                    {
                        tmpStr += "<certificateSource> not found or empty" + '\r' + '\n';
                    }
                    // Example: an inner-method block that lists eapTls passes; one that lists only
                    // eapMschapv2 adds the sendViaInnerMethod line.
                    if (!atleastOne.Contains("<sendViaInnerMethod") || !atleastOne.Contains("<eapTls") || !atleastOne.Contains("</sendViaInnerMethod>"))
                    {
                        tmpStr += "<sendViaInnerMethod> not found or empty" + '\r' + '\n';
                    }
                }
                else if (string.IsNullOrEmpty(str1))
                {
                    // Reached when authenticateWithCertificate is missing or has no content, so
                    // such a profile fails this validator.
                    tmpStr += "<authenticateWithCertificate> not found or empty" + '\r' + '\n';
                }
            }
            catch (System.Exception ex)
            {
                tmpStr += "\r\n" + "Message: " + '\r' + '\n' + ex.Message + '\r' + '\n';
                tmpStr += "Bad config.xml Format" + '\r' + '\n' + '\r' + '\n';
                Trace.WriteLine(string.Format("{0}", ex.ToString()));
            }
            Trace.WriteLine("ValidateEapIgxTls() exit" + "\r\n");

            return tmpStr;
        }

        /// <summary>
        /// Validates TTLS settings for EAP type 21 with author 32. Password authentication is
        /// required, with an inner eapMschapv2 or eapGtc method.
        /// </summary>
        public string ValidateEapIgxTtls(XmlNode xnode, string str)
        {
            // Follows the PEAP pattern for server validation, identity and fast reconnect, then
            // requires a password block.
            string tmpStr = "";
            string str1;
            try
            {
                // Every lookup takes the first match in document order anywhere under MSM.
                XmlElement el = xnode["MSM"];
                if ((el != null) && (el.GetElementsByTagName("validateServerCertificate")[0] != null))
                    str1 = el.GetElementsByTagName("validateServerCertificate")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (!string.IsNullOrEmpty(str1) && !str.Contains("doNotValidateServerCertificate"))
                {
                    if ((el != null) && (el.GetElementsByTagName("serverNameValidationRules")[0] != null))
                        str1 = el.GetElementsByTagName("serverNameValidationRules")[0].InnerXml;
                    else
                        str1 = string.Copy("");
                    if (!string.IsNullOrEmpty(str1))
                    {
                        if ((el != null) && (el.GetElementsByTagName("matchSubject")[0] != null))
                            str1 = el.GetElementsByTagName("matchSubject")[0].InnerText;
                        else
                            str1 = string.Copy("");
                        if (string.IsNullOrEmpty(str1))
                            tmpStr += "<matchSubject> not found or Empty" + '\r' + '\n';

                        if ((el != null) && (el.GetElementsByTagName("matchSubjectAlternativeName")[0] != null))
                            str1 = el.GetElementsByTagName("matchSubjectAlternativeName")[0].InnerText;
                        else
                            str1 = string.Copy("");
                        if (string.IsNullOrEmpty(str1))
                            tmpStr += "<matchSubjectAlternativeName> not found or Empty" + '\r' + '\n';
                    }
                    if ((el != null) && (el.GetElementsByTagName("validateChainWithSpecificCa")[0] != null))
                        str1 = el.GetElementsByTagName("validateChainWithSpecificCa")[0].InnerXml;
                    else
                        str1 = string.Copy("");
                    if (!string.IsNullOrEmpty(str1))
                    {
                        if ((el != null) && (el.GetElementsByTagName("certificateId")[0] != null))
                            str1 = el.GetElementsByTagName("certificateId")[0].InnerText;
                        else
                            str1 = string.Copy("");
                        if (string.IsNullOrEmpty(str1))
                            tmpStr += "<certificateId> not found or Empty" + '\r' + '\n';
                    }
                    else
                        tmpStr += "<validateChainWithSpecificCa> not found or empty" + '\r' + '\n';

                    if ((el != null) && (el.GetElementsByTagName("userValidatesUntrustedServerCertificate")[0] != null))
                        str1 = el.GetElementsByTagName("userValidatesUntrustedServerCertificate")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                        tmpStr += "<userValidatesUntrustedServerCertificate> not found or Empty" + '\r' + '\n';
                    else if (!(str1.Equals("true") || str1.Equals("false")))
                        tmpStr += "<userValidatesUntrustedServerCertificate> true/false not found or Empty" + '\r' + '\n';
                }
                else if (string.IsNullOrEmpty(str1) && !str.Contains("doNotValidateServerCertificate"))
                    tmpStr += "<validateServerCertificate> or <doNotValidateServerCertificate> not found or empty" + '\r' + '\n';


                if ((el != null) && (el.GetElementsByTagName("unprotectedIdentityPattern")[0] != null))
                    str1 = el.GetElementsByTagName("unprotectedIdentityPattern")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<unprotectedIdentityPattern> not found or Empty" + '\r' + '\n';
                }

                // As in ValidateEapIgxPeap, a missing MSM or unprotectedIdentityPattern makes this
                // read throw. The catch below then reports it together with the full exception
                // text.
                string str2 = el.GetElementsByTagName("unprotectedIdentityPattern")[0].OuterXml;
                if (!string.IsNullOrEmpty(str2) && !str2.Contains("encryptContent=\"false\""))
                {
                    tmpStr += "<unprotectedIdentityPattern> encrypteContent=false, not found" + '\r' + '\n';
                }


                if ((el != null) && (el.GetElementsByTagName("enableFastReconnect")[0] != null))
                    str1 = el.GetElementsByTagName("enableFastReconnect")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (!string.IsNullOrEmpty(str1) && !str.Contains("disableFastReconnect"))
                {
                    if (!str1.Contains("alwaysAttempt"))
                        tmpStr += "In <enableFastReconnect>, expected alwaysAttempt" + '\r' + '\n';
                }
                else if (string.IsNullOrEmpty(str1) && !str.Contains("disableFastReconnect"))
                    tmpStr += "<enableFastReconnect> or <disableFastReconnect> not found or empty" + '\r' + '\n';


                if ((el != null) && (el.GetElementsByTagName("authMethods")[0] != null))
                    str1 = el.GetElementsByTagName("authMethods")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<authMethods> not found or Empty" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("builtinMethods")[0] != null))
                    str1 = el.GetElementsByTagName("builtinMethods")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<builtinMethods> not found or Empty" + '\r' + '\n';
                }
                // Only the password block can meet the credential requirement here; a token block
                // is not considered.
                if ((el != null) && (el.GetElementsByTagName("authenticateWithPassword")[0] != null))
                    str1 = el.GetElementsByTagName("authenticateWithPassword")[0].InnerXml;
                else
                    str1 = string.Copy("");
                // atleastOne keeps the original password-block XML, because str1 is reused for
                // nested lookups further down.
                string atleastOne = str1;
                if (!string.IsNullOrEmpty(str1))
                {
                    // A profile-stored password needs an identity and a password under MSM.
                    // Content marked as encrypted is accepted without inspection.
                    if (str1.Contains("<passwordFromProfile") && !(str1.Contains("passwordFromUser") || str1.Contains("passwordFromLogon")))
                    {
                        if ((el != null) && (el.GetElementsByTagName("protectedIdentityPattern")[0] != null))
                            str1 = el.GetElementsByTagName("protectedIdentityPattern")[0].InnerXml;
                        else
                            str1 = string.Copy("");

                        if (!string.IsNullOrEmpty(str1))
                        {
                            string tmpStr1 = el.GetElementsByTagName("protectedIdentityPattern")[0].OuterXml;
                            if (string.IsNullOrEmpty(tmpStr1) || tmpStr1.Contains("encryptContent=\"false\""))
                            {
                                if (!string.IsNullOrEmpty(tmpStr1) && tmpStr1.Contains("encryptContent=\"false\""))
                                {
                                    string tempStr = el.GetElementsByTagName("protectedIdentityPattern")[0].InnerText;
                                    if (string.IsNullOrEmpty(tempStr))
                                        tmpStr += "<protectedIdentityPattern> is empty, provide username in plain text" + '\r' + '\n';
                                }
                            }
                        }
                        else if (string.IsNullOrEmpty(str1))
                        {
                            tmpStr += "<protectedIdentityPattern> not found or empty" + '\r' + '\n';
                        }

                        if ((el != null) && (el.GetElementsByTagName("passwordFromProfile")[0] != null))
                            str1 = el.GetElementsByTagName("passwordFromProfile")[0].InnerXml;
                        else
                            str1 = string.Copy("");

                        if (!string.IsNullOrEmpty(str1))
                        {
                            string tmpStr2 = el.GetElementsByTagName("passwordFromProfile")[0].OuterXml;
                            if (string.IsNullOrEmpty(tmpStr2) || tmpStr2.Contains("encryptContent=\"false\""))
                            {
                                if (!string.IsNullOrEmpty(tmpStr2) && tmpStr2.Contains("encryptContent=\"false\""))
                                {
                                    string tempStr = el.GetElementsByTagName("passwordFromProfile")[0].InnerText;
                                    if (string.IsNullOrEmpty(tempStr))
                                        tmpStr += "<passwordFromProfile> is empty, provide password in plain text" + '\r' + '\n';
                                }
                            }
                        }
                        else if (string.IsNullOrEmpty(str1))
                        {
                            tmpStr += "<passwordFromProfile> not found or empty" + '\r' + '\n';
                        }
                    }
                    else if (!str1.Contains("passwordFromUser") ||
                        (str1.Contains("passwordFromProfile") || str1.Contains("passwordFromLogon")))
                    {
                        // As in the PEAP validator, passwordFromUser alone or passwordFromLogon
                        // alone passes. Any mix of sources, or a block naming none of them, adds
                        // the passwordSource line.
                        if (!str1.Contains("passwordFromLogon") ||
                            (str1.Contains("passwordFromProfile") || str1.Contains("passwordFromUser")))
                        {
                            tmpStr += "<passwordSource> does not contain onn of these > passwordFromProfile, passwordFromUser, passwordFromLogon" + '\r' + '\n';
                        }
                    }
                    // Example: methods listing eapGtc pass, and so do methods listing eapMschapv2;
                    // methods listing neither add the line. atleastOne cannot be empty here,
                    // because this branch runs only for a non-empty block.
                    if (string.IsNullOrEmpty(atleastOne) ||
                        !atleastOne.Contains("methods") ||
                        (!atleastOne.Contains("<eapMschapv2") && !atleastOne.Contains("<eapGtc")))
                    {
                        tmpStr += "<methods> or eapMschapv2 not found" + '\r' + '\n';
                    }
                }
                else if (string.IsNullOrEmpty(str1))
                {
                    // A missing or empty password block fails this validator outright, with this
                    // single line.
                    tmpStr += "<authenticateWithPassword> not found or empty" + '\r' + '\n';
                }
            }
            catch (System.Exception ex)
            {
                tmpStr += "\r\n" + "Message: " + '\r' + '\n' + ex.Message + '\r' + '\n';
                tmpStr += "Bad config.xml Format" + '\r' + '\n' + '\r' + '\n';
                Trace.WriteLine(string.Format("{0}", ex.ToString()));

                // Unlike the other validators, this one also appends the full exception text,
                // stack included, to the report.
                tmpStr += "\r\n" + "Exception:" + '\r' + '\n' + ex.ToString() + '\r' + '\n';
            }
            Trace.WriteLine("ValidateEapIgxTtls() exit" + "\r\n");

            return tmpStr;
        }

        /// <summary>
        /// Validates FAST settings for EAP type 43 with author 9. It accepts a certificate, a token
        /// or a password block, and checks the PAC options when &lt;usePac&gt; has content.
        /// </summary>
        public string ValidateEapCiscoFast(XmlNode xnode, string str)
        {
            // Checks server validation, identity and fast reconnect as the PEAP validators do,
            // then the PAC options, then the credential blocks.
            string tmpStr = "";
            string str1;
            try
            {
                XmlElement el = xnode["MSM"];
                if ((el != null) && (el.GetElementsByTagName("validateServerCertificate")[0] != null))
                    str1 = el.GetElementsByTagName("validateServerCertificate")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (!string.IsNullOrEmpty(str1) && !str.Contains("doNotValidateServerCertificate"))
                {
                    if ((el != null) && (el.GetElementsByTagName("serverNameValidationRules")[0] != null))
                        str1 = el.GetElementsByTagName("serverNameValidationRules")[0].InnerXml;
                    else
                        str1 = string.Copy("");
                    if (!string.IsNullOrEmpty(str1))
                    {
                        if ((el != null) && (el.GetElementsByTagName("matchSubject")[0] != null))
                            str1 = el.GetElementsByTagName("matchSubject")[0].InnerText;
                        else
                            str1 = string.Copy("");
                        if (string.IsNullOrEmpty(str1))
                            tmpStr += "<matchSubject> not found or Empty" + '\r' + '\n';

                        if ((el != null) && (el.GetElementsByTagName("matchSubjectAlternativeName")[0] != null))
                            str1 = el.GetElementsByTagName("matchSubjectAlternativeName")[0].InnerText;
                        else
                            str1 = string.Copy("");
                        if (string.IsNullOrEmpty(str1))
                            tmpStr += "<matchSubjectAlternativeName> not found or Empty" + '\r' + '\n';
                    }
                    if ((el != null) && (el.GetElementsByTagName("validateChainWithSpecificCa")[0] != null))
                        str1 = el.GetElementsByTagName("validateChainWithSpecificCa")[0].InnerXml;
                    else
                        str1 = string.Copy("");
                    if (!string.IsNullOrEmpty(str1))
                    {
                        if ((el != null) && (el.GetElementsByTagName("certificateId")[0] != null))
                            str1 = el.GetElementsByTagName("certificateId")[0].InnerText;
                        else
                            str1 = string.Copy("");
                        if (string.IsNullOrEmpty(str1))
                            tmpStr += "<certificateId> not found or Empty" + '\r' + '\n';
                    }
                    else
                        tmpStr += "<validateChainWithSpecificCa> not found or empty" + '\r' + '\n';

                    if ((el != null) && (el.GetElementsByTagName("userValidatesUntrustedServerCertificate")[0] != null))
                        str1 = el.GetElementsByTagName("userValidatesUntrustedServerCertificate")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                        tmpStr += "<userValidatesUntrustedServerCertificate> not found or Empty" + '\r' + '\n';
                    else if (!(str1.Equals("true") || str1.Equals("false")))
                        tmpStr += "<userValidatesUntrustedServerCertificate> true/false not found or Empty" + '\r' + '\n';
                }
                else if (string.IsNullOrEmpty(str1) && !str.Contains("doNotValidateServerCertificate"))
                    tmpStr += "<validateServerCertificate> or <doNotValidateServerCertificate> not found or empty" + '\r' + '\n';


                if ((el != null) && (el.GetElementsByTagName("unprotectedIdentityPattern")[0] != null))
                    str1 = el.GetElementsByTagName("unprotectedIdentityPattern")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<unprotectedIdentityPattern> not found or Empty" + '\r' + '\n';
                }

                string str2 = el.GetElementsByTagName("unprotectedIdentityPattern")[0].OuterXml;
                if (!string.IsNullOrEmpty(str2) && !str2.Contains("encryptContent=\"false\""))
                {
                    tmpStr += "<unprotectedIdentityPattern> encrypteContent=false, not found" + '\r' + '\n';
                }


                if ((el != null) && (el.GetElementsByTagName("enableFastReconnect")[0] != null))
                    str1 = el.GetElementsByTagName("enableFastReconnect")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (!string.IsNullOrEmpty(str1) && !str.Contains("disableFastReconnect"))
                {
                    if (!str1.Contains("alwaysAttempt"))
                        tmpStr += "In <enableFastReconnect>, expected alwaysAttempt" + '\r' + '\n';
                }
                else if (string.IsNullOrEmpty(str1) && !str.Contains("disableFastReconnect"))
                    tmpStr += "<enableFastReconnect> or <disableFastReconnect> not found or empty" + '\r' + '\n';



                // usePac is required. When it has content, its four flags are checked; when it is
                // missing or empty, the usePac line is added.
                if ((el != null) && (el.GetElementsByTagName("usePac")[0] != null))
                    str1 = el.GetElementsByTagName("usePac")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (!string.IsNullOrEmpty(str1))
                {
                    // Each of the four PAC flags must be exactly true or false. Each is looked up
                    // separately, so every flag that fails adds its own line.
                    if ((el != null) && (el.GetElementsByTagName("allowUnauthPacProvisioning")[0] != null))
                        str1 = el.GetElementsByTagName("allowUnauthPacProvisioning")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                        tmpStr += "<allowUnauthPacProvisioning> not found or Empty" + '\r' + '\n';
                    else if (!(str1.Equals("true") || str1.Equals("false")))
                        tmpStr += "<allowUnauthPacProvisioning> true/false not found or Empty" + '\r' + '\n';

                    if ((el != null) && (el.GetElementsByTagName("autoGrouping")[0] != null))
                        str1 = el.GetElementsByTagName("autoGrouping")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                        tmpStr += "<autoGrouping> not found or Empty" + '\r' + '\n';
                    else if (!(str1.Equals("true") || str1.Equals("false")))
                        tmpStr += "<autoGrouping> true/false not found or Empty" + '\r' + '\n';

                    if ((el != null) && (el.GetElementsByTagName("userValidatesServerIdFromUnauthProv")[0] != null))
                        str1 = el.GetElementsByTagName("userValidatesServerIdFromUnauthProv")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                        tmpStr += "<userValidatesServerIdFromUnauthProv> not found or Empty" + '\r' + '\n';
                    else if (!(str1.Equals("true") || str1.Equals("false")))
                        tmpStr += "<userValidatesServerIdFromUnauthProv> true/false not found or Empty" + '\r' + '\n';

                    if ((el != null) && (el.GetElementsByTagName("unauthProvAllowedTilPacReceived")[0] != null))
                        str1 = el.GetElementsByTagName("unauthProvAllowedTilPacReceived")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                        tmpStr += "<unauthProvAllowedTilPacReceived> not found or Empty" + '\r' + '\n';
                    else if (!(str1.Equals("true") || str1.Equals("false")))
                        tmpStr += "<unauthProvAllowedTilPacReceived> true/false not found or Empty" + '\r' + '\n';


                    // OuterXml always begins with "<validateWithSpecificPacs", so the inner branch
                    // cannot run. Only an absent element produces a message here.
                    if ((el != null) && (el.GetElementsByTagName("validateWithSpecificPacs")[0] != null))
                        str1 = el.GetElementsByTagName("validateWithSpecificPacs")[0].OuterXml;
                    else
                        str1 = string.Copy("");
                    if (!string.IsNullOrEmpty(str1) && !str1.Contains("<validateWithSpecificPacs"))
                    {
                        if (!str1.Contains("<trustPacFromGlobalPacStoreWithThisId"))
                            tmpStr += "In <validateWithSpecificPacs>, this <trustPacFromGlobalPacStoreWithThisId> not found or empty" + '\r' + '\n';
                        else
                        {
                            if ((el != null) && (el.GetElementsByTagName("trustPacFromGlobalPacStoreWithThisId")[0] != null))
                                str1 = el.GetElementsByTagName("trustPacFromGlobalPacStoreWithThisId")[0].InnerText;
                            else
                                str1 = string.Copy("");
                            if (string.IsNullOrEmpty(str1))
                                tmpStr += "<trustPacFromGlobalPacStoreWithThisId> not found or Empty" + '\r' + '\n';
                        }
                    }
                    else if (string.IsNullOrEmpty(str1) && !str1.Contains("validateWithSpecificPacs/"))
                        tmpStr += "<validateWithSpecificPacs> not found or empty" + '\r' + '\n';
                }
                else if (string.IsNullOrEmpty(str1))
                    tmpStr += "<usePac> is empty" + '\r' + '\n';

                // authMethods and builtinMethods only need content; their parts are tested through
                // the credential blocks below.
                if ((el != null) && (el.GetElementsByTagName("authMethods")[0] != null))
                    str1 = el.GetElementsByTagName("authMethods")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<authMethods> not found or Empty" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("builtinMethods")[0] != null))
                    str1 = el.GetElementsByTagName("builtinMethods")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<builtinMethods> not found or Empty" + '\r' + '\n';
                }

                // Any of three credential blocks satisfies the final requirement. They are
                // examined in the order certificate, token, password, and each one found
                // overwrites atleastOne.
                if ((el != null) && (el.GetElementsByTagName("authenticateWithCertificate")[0] != null))
                    str1 = el.GetElementsByTagName("authenticateWithCertificate")[0].InnerXml;
                else
                    str1 = string.Copy("");
                string atleastOne = "";
                if (!string.IsNullOrEmpty(str1))
                {
                    // The later blocks overwrite atleastOne, so the final methods check applies to
                    // the password block when one is present.
                    atleastOne = str1;
                    if (!str1.Contains("<certificateSource") || !str1.Contains("</certificateSource>"))
                    {
                        tmpStr += "<certificateSource> not found" + '\r' + '\n';
                    }
                    // Unlike ValidateEapIgxTls, a missing certificateFromUser gets a line of its
                    // own, and the eapTls test is separate too.
                    if (!str1.Contains("<certificateFromUser"))
                    {
                        tmpStr += "<certificateFromUser> not found" + '\r' + '\n';
                    }
                    if (!str1.Contains("<sendViaInnerMethod") || !str1.Contains("</sendViaInnerMethod>"))
                    {
                        tmpStr += "<sendViaInnerMethod> not found" + '\r' + '\n';
                    }
                    if (!str1.Contains("<eapTls"))
                    {
                        tmpStr += "<sendViaInnerMethod> type eapTls not found" + '\r' + '\n';
                    }
                }
                // The token block follows the same rules as in ValidateEapIgxPeap.
                if ((el != null) && (el.GetElementsByTagName("authenticateWithToken")[0] != null))
                    str1 = el.GetElementsByTagName("authenticateWithToken")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (!string.IsNullOrEmpty(str1))
                {
                    atleastOne = string.Copy(str1);
                    if (!str1.Contains("<tokenSource") || !str1.Contains("</tokenSource>"))
                    {
                        tmpStr += "<tokenSource> not found" + '\r' + '\n';
                    }

                    if (!str1.Contains("<passwordFromOtherToken"))
                    {
                        tmpStr += "<passwordFromOtherToken> not found" + '\r' + '\n';
                    }

                    if (!str1.Contains("<methods") || !str1.Contains("</methods>"))
                    {
                        tmpStr += "<methods> not found" + '\r' + '\n';
                    }
                    if (!str1.Contains("<eapGtc") && !str1.Contains("<eapMschapv2"))
                    {
                        tmpStr += "<methods> type eapGtc or eapMschapv2 not found" + '\r' + '\n';
                    }
                }
                if ((el != null) && (el.GetElementsByTagName("authenticateWithPassword")[0] != null))
                    str1 = el.GetElementsByTagName("authenticateWithPassword")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (!string.IsNullOrEmpty(str1))
                {
                    atleastOne = string.Copy(str1);
                    // The source rules match ValidateEapIgxPeap: passwordFromProfile alone checks
                    // identity and password, passwordFromUser alone or passwordFromLogon alone
                    // passes, and any mix adds the passwordSource line.
                    if (str1.Contains("<passwordFromProfile") && !(str1.Contains("passwordFromUser") || str1.Contains("passwordFromLogon")))
                    {
                        if ((el != null) && (el.GetElementsByTagName("protectedIdentityPattern")[0] != null))
                            str1 = el.GetElementsByTagName("protectedIdentityPattern")[0].InnerXml;
                        else
                            str1 = string.Copy("");

                        if (!string.IsNullOrEmpty(str1))
                        {
                            string tmpStr1 = el.GetElementsByTagName("protectedIdentityPattern")[0].OuterXml;
                            if (string.IsNullOrEmpty(tmpStr1) || tmpStr1.Contains("encryptContent=\"false\""))
                            {
                                if (!string.IsNullOrEmpty(tmpStr1) && tmpStr1.Contains("encryptContent=\"false\""))
                                {
                                    string tempStr = el.GetElementsByTagName("protectedIdentityPattern")[0].InnerText;
                                    if (string.IsNullOrEmpty(tempStr))
                                        tmpStr += "<protectedIdentityPattern> is empty, provide username in plain text" + '\r' + '\n';
                                }
                            }
                        }
                        else if (string.IsNullOrEmpty(str1))
                        {
                            tmpStr += "<protectedIdentityPattern> not found or empty" + '\r' + '\n';
                        }

                        if ((el != null) && (el.GetElementsByTagName("passwordFromProfile")[0] != null))
                            str1 = el.GetElementsByTagName("passwordFromProfile")[0].InnerXml;
                        else
                            str1 = string.Copy("");

                        if (!string.IsNullOrEmpty(str1))
                        {
                            string tmpStr2 = el.GetElementsByTagName("passwordFromProfile")[0].OuterXml;
                            if (string.IsNullOrEmpty(tmpStr2) || tmpStr2.Contains("encryptContent=\"false\""))
                            {
                                if (!string.IsNullOrEmpty(tmpStr2) && tmpStr2.Contains("encryptContent=\"false\""))
                                {
                                    string tempStr = el.GetElementsByTagName("passwordFromProfile")[0].InnerText;
                                    if (string.IsNullOrEmpty(tempStr))
                                        tmpStr += "<passwordFromProfile> is empty, provide password in plain text" + '\r' + '\n';
                                }
                            }
                        }
                        else if (string.IsNullOrEmpty(str1))
                        {
                            tmpStr += "<passwordFromProfile> not found or empty" + '\r' + '\n';
                        }
                    }
                    else if (!str1.Contains("passwordFromUser") ||
                        (str1.Contains("passwordFromProfile") || str1.Contains("passwordFromLogon")))
                    {
                        if (!str1.Contains("passwordFromLogon") ||
                            (str1.Contains("passwordFromProfile") || str1.Contains("passwordFromUser")))
                        {
                            tmpStr += "<passwordSource> does not contain passwordFromProfile, passwordFromUser, passwordFromLogon" + '\r' + '\n';
                        }
                    }
                    // atleastOne was just set to the password block, so it is not empty here.
                    // Example: methods listing eapGtc pass, while methods listing neither eapGtc
                    // nor eapMschapv2 add this line.
                    if (!atleastOne.Contains("<methods") ||
                        (!atleastOne.Contains("<eapMschapv2") && !atleastOne.Contains("<eapGtc")))
                    {
                        tmpStr += "In <methods>, <eapMschapv2/> <eapGtc/> not found" + '\r' + '\n';
                    }
                }
                // Example: a profile with only a certificate block passes this test; one with none
                // of the three blocks gets this line.
                if (string.IsNullOrEmpty(atleastOne))
                {
                    tmpStr += "Either <authenticateWithCertificate> or <authenticateWithPassword> or <authenticateWithToken> not found or empty" + '\r' + '\n';
                }
            }
            catch (System.Exception ex)
            {
                tmpStr += "\r\n" + "Message: " + '\r' + '\n' + ex.Message + '\r' + '\n';
                tmpStr += "Bad config.xml Format" + '\r' + '\n' + '\r' + '\n';
                Trace.WriteLine(string.Format("{0}", ex.ToString()));
            }
            Trace.WriteLine("ValidateEapCiscoFast() exit" + "\r\n");

            return tmpStr;
        }

        /// <summary>
        /// Validates PEAP settings for EAP type 25 with author 9. The password source is read from
        /// &lt;builtinMethods&gt;, and passwordFromOtherToken is accepted as a fourth option that
        /// needs a &lt;tokenSource&gt;.
        /// </summary>
        public string ValidateEapCiscoPeap(XmlNode xnode, string str)
        {
            // Follows the PEAP pattern for server checks, identity and fast reconnect, but reads
            // the password source from builtinMethods instead of authenticateWithPassword.
            string tmpStr = "";
            string str1;
            try
            {
                XmlElement el = xnode["MSM"];
                if ((el != null) && (el.GetElementsByTagName("validateServerCertificate")[0] != null))
                    str1 = el.GetElementsByTagName("validateServerCertificate")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (!string.IsNullOrEmpty(str1) && !str.Contains("doNotValidateServerCertificate"))
                {
                    if ((el != null) && (el.GetElementsByTagName("serverNameValidationRules")[0] != null))
                        str1 = el.GetElementsByTagName("serverNameValidationRules")[0].InnerXml;
                    else
                        str1 = string.Copy("");
                    if (!string.IsNullOrEmpty(str1))
                    {
                        if ((el != null) && (el.GetElementsByTagName("matchSubject")[0] != null))
                            str1 = el.GetElementsByTagName("matchSubject")[0].InnerText;
                        else
                            str1 = string.Copy("");
                        if (string.IsNullOrEmpty(str1))
                            tmpStr += "<matchSubject> not found or Empty" + '\r' + '\n';

                        if ((el != null) && (el.GetElementsByTagName("matchSubjectAlternativeName")[0] != null))
                            str1 = el.GetElementsByTagName("matchSubjectAlternativeName")[0].InnerText;
                        else
                            str1 = string.Copy("");
                        if (string.IsNullOrEmpty(str1))
                            tmpStr += "<matchSubjectAlternativeName> not found or Empty" + '\r' + '\n';
                    }
                    if ((el != null) && (el.GetElementsByTagName("validateChainWithSpecificCa")[0] != null))
                        str1 = el.GetElementsByTagName("validateChainWithSpecificCa")[0].InnerXml;
                    else
                        str1 = string.Copy("");
                    if (!string.IsNullOrEmpty(str1))
                    {
                        if ((el != null) && (el.GetElementsByTagName("certificateId")[0] != null))
                            str1 = el.GetElementsByTagName("certificateId")[0].InnerText;
                        else
                            str1 = string.Copy("");
                        if (string.IsNullOrEmpty(str1))
                            tmpStr += "<certificateId> not found or Empty" + '\r' + '\n';
                    }
                    else
                        tmpStr += "<validateChainWithSpecificCa> not found or empty" + '\r' + '\n';

                    if ((el != null) && (el.GetElementsByTagName("userValidatesUntrustedServerCertificate")[0] != null))
                        str1 = el.GetElementsByTagName("userValidatesUntrustedServerCertificate")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                        tmpStr += "<userValidatesUntrustedServerCertificate> not found or Empty" + '\r' + '\n';
                    else if (!(str1.Equals("true") || str1.Equals("false")))
                        tmpStr += "<userValidatesUntrustedServerCertificate> true/false not found or Empty" + '\r' + '\n';
                }
                else if (string.IsNullOrEmpty(str1) && !str.Contains("doNotValidateServerCertificate"))
                    tmpStr += "<validateServerCertificate> or <doNotValidateServerCertificate> not found or empty" + '\r' + '\n';

                if ((el != null) && (el.GetElementsByTagName("unprotectedIdentityPattern")[0] != null))
                    str1 = el.GetElementsByTagName("unprotectedIdentityPattern")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<unprotectedIdentityPattern> not found or Empty" + '\r' + '\n';
                }

                string str2 = el.GetElementsByTagName("unprotectedIdentityPattern")[0].OuterXml;
                if (!string.IsNullOrEmpty(str2) && !str2.Contains("encryptContent=\"false\""))
                {
                    tmpStr += "<unprotectedIdentityPattern> encrypteContent=false, not found" + '\r' + '\n';
                }


                if ((el != null) && (el.GetElementsByTagName("enableFastReconnect")[0] != null))
                    str1 = el.GetElementsByTagName("enableFastReconnect")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (!string.IsNullOrEmpty(str1) && !str.Contains("disableFastReconnect"))
                {
                    if (!str1.Contains("alwaysAttempt"))
                        tmpStr += "In <enableFastReconnect>, expected alwaysAttempt" + '\r' + '\n';
                }
                else if (string.IsNullOrEmpty(str1) && !str.Contains("disableFastReconnect"))
                    tmpStr += "<enableFastReconnect> or <disableFastReconnect> not found or empty" + '\r' + '\n';


                if ((el != null) && (el.GetElementsByTagName("authMethods")[0] != null))
                    str1 = el.GetElementsByTagName("authMethods")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<authMethods> not found or Empty" + '\r' + '\n';
                }

                // The source names below are searched in the whole inner XML of builtinMethods, so
                // this text drives every source rule that follows.
                if ((el != null) && (el.GetElementsByTagName("builtinMethods")[0] != null))
                    str1 = el.GetElementsByTagName("builtinMethods")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<builtinMethods> not found or Empty" + '\r' + '\n';
                }
                // atleastOne holds the builtinMethods XML. Its methods and eapGtc check runs only
                // for the token path.
                string atleastOne = string.Copy(str1);
                // Example of the source rules: passwordFromProfile alone checks identity and
                // password. passwordFromUser alone or passwordFromLogon alone passes.
                // passwordFromOtherToken alone needs a token block and a tokenSource. Any mix adds
                // the not-found line.
                if (!string.IsNullOrEmpty(str1))
                {
                    bool isTokenSource = false;
                    // A profile-stored password counts only when none of the user, logon or
                    // other-token sources is present.
                    if (str1.Contains("<passwordFromProfile") && !(str1.Contains("passwordFromUser") || str1.Contains("passwordFromLogon") || str1.Contains("passwordFromOtherToken")))
                    {
                        if ((el != null) && (el.GetElementsByTagName("protectedIdentityPattern")[0] != null))
                            str1 = el.GetElementsByTagName("protectedIdentityPattern")[0].InnerXml;
                        else
                            str1 = string.Copy("");

                        if (!string.IsNullOrEmpty(str1))
                        {
                            string tmpStr1 = el.GetElementsByTagName("protectedIdentityPattern")[0].OuterXml;
                            if (string.IsNullOrEmpty(tmpStr1) || tmpStr1.Contains("encryptContent=\"false\""))
                            {
                                if (!string.IsNullOrEmpty(tmpStr1) && tmpStr1.Contains("encryptContent=\"false\""))
                                {
                                    string tempStr = el.GetElementsByTagName("protectedIdentityPattern")[0].InnerText;
                                    if (string.IsNullOrEmpty(tempStr))
                                        tmpStr += "<protectedIdentityPattern> is empty, provide username in plain text" + '\r' + '\n';
                                }
                            }
                        }
                        else if (string.IsNullOrEmpty(str1))
                        {
                            tmpStr += "<protectedIdentityPattern> not found or empty" + '\r' + '\n';
                        }

                        if ((el != null) && (el.GetElementsByTagName("passwordFromProfile")[0] != null))
                            str1 = el.GetElementsByTagName("passwordFromProfile")[0].InnerXml;
                        else
                            str1 = string.Copy("");

                        if (!string.IsNullOrEmpty(str1))
                        {
                            string tmpStr2 = el.GetElementsByTagName("passwordFromProfile")[0].OuterXml;
                            if (string.IsNullOrEmpty(tmpStr2) || tmpStr2.Contains("encryptContent=\"false\""))
                            {
                                if (!string.IsNullOrEmpty(tmpStr2) && tmpStr2.Contains("encryptContent=\"false\""))
                                {
                                    string tempStr = el.GetElementsByTagName("passwordFromProfile")[0].InnerText;
                                    if (string.IsNullOrEmpty(tempStr))
                                        tmpStr += "<passwordFromProfile> is empty, provide password in plain text" + '\r' + '\n';
                                }
                            }
                        }
                        else if (string.IsNullOrEmpty(str1))
                        {
                            tmpStr += "<passwordFromProfile> not found or empty" + '\r' + '\n';
                        }
                    }
                    else if (!str1.Contains("passwordFromUser") ||
                        (str1.Contains("passwordFromProfile") || str1.Contains("passwordFromLogon") || str1.Contains("passwordFromOtherToken")))
                    {
                        if (!str1.Contains("passwordFromLogon") ||
                            (str1.Contains("passwordFromProfile") || str1.Contains("passwordFromUser") || str1.Contains("passwordFromOtherToken")))
                        {
                            // passwordFromOtherToken must be the only source listed. Any mix of
                            // sources adds the "not found" message.
                            if (str1.Contains("passwordFromOtherToken") && !(str1.Contains("passwordFromProfile") || str1.Contains("passwordFromUser") || str1.Contains("passwordFromLogon")))
                            {
                                // When authenticateWithToken has content, it must include a
                                // tokenSource fragment; when it is missing or empty, the other
                                // line is added. In either case the tokenSource lookup below still
                                // runs.
                                if ((el != null) && (el.GetElementsByTagName("authenticateWithToken")[0] != null))
                                    str1 = el.GetElementsByTagName("authenticateWithToken")[0].InnerXml;
                                else
                                    str1 = string.Copy("");
                                if (!string.IsNullOrEmpty(str1) && !str1.Contains("<tokenSource"))
                                {
                                    tmpStr += "<authenticateWithToken> or <tokenSource> not found" + '\r' + '\n';
                                }
                                else if (string.IsNullOrEmpty(str1))
                                {
                                    tmpStr += "<authenticateWithToken> not found" + '\r' + '\n';
                                }
                                // tokenSource is searched across the whole MSM subtree, so one
                                // found outside authenticateWithToken also sets isTokenSource.
                                if ((el != null) && (el.GetElementsByTagName("tokenSource")[0] != null))
                                    str1 = el.GetElementsByTagName("tokenSource")[0].InnerXml;
                                else
                                    str1 = string.Copy("");
                                if (string.IsNullOrEmpty(str1))
                                {
                                    tmpStr += "<tokenSource> not found or Empty" + '\r' + '\n';
                                }
                                else
                                {
                                    isTokenSource = true;
                                }
                            }
                            else
                            {
                                tmpStr += "<passwordFromProfile>, <passwordFromUser>, <passwordFromLogon>, <passwordFromOtherToken> not found" + '\r' + '\n';
                            }
                        }
                    }
                    // Only the token path checks the methods list, and it then requires eapGtc;
                    // eapMschapv2 on its own does not satisfy it.
                    if (isTokenSource)
                    {
                        if (!atleastOne.Contains("<methods") ||
                        (!atleastOne.Contains("<eapGtc")))
                        {
                            tmpStr += "<methods> or <eapGtc/> type not found" + '\r' + '\n';
                        }
                    }
                }
                else if (string.IsNullOrEmpty(str1))
                {
                    // Reached when builtinMethods has no content. That case has already added its
                    // own line above, so such a profile gets two lines.
                    tmpStr += "<authenticateWithPassword> not found or empty" + '\r' + '\n';
                }
            }
            catch (System.Exception ex)
            {
                tmpStr += "\r\n" + "Message: " + '\r' + '\n' + ex.Message + '\r' + '\n';
                tmpStr += "Bad config.xml Format" + '\r' + '\n' + '\r' + '\n';
                Trace.WriteLine(string.Format("{0}", ex.ToString()));

                // Like ValidateEapIgxTtls, this validator also appends the full exception text to
                // the report.
                tmpStr += "\r\n" + "Exception:" + '\r' + '\n' + ex.ToString() + '\r' + '\n';
            }
            Trace.WriteLine("ValidateEapCiscoPeap() exit" + "\r\n");

            return tmpStr;
        }

        /// <summary>
        /// Validates LEAP settings for EAP type 17 with author 9. For a profile-stored password,
        /// the identity is taken from &lt;unprotectedIdentityPattern&gt;.
        /// </summary>
        public string ValidateEapCiscoLeap(XmlNode xnode, string str)
        {
            // LEAP settings are read from eapLeap. No server-validation, fast-reconnect or methods
            // checks are made here.
            string tmpStr = "";
            string str1;
            try
            {
                XmlElement el = xnode["MSM"];
                // The source rules below read the whole inner XML of eapLeap.
                if ((el != null) && (el.GetElementsByTagName("eapLeap")[0] != null))
                    str1 = el.GetElementsByTagName("eapLeap")[0].InnerXml;
                else
                    str1 = string.Copy("");

                if (!string.IsNullOrEmpty(str1))
                {
                    if (str1.Contains("<passwordFromProfile") && !(str1.Contains("passwordFromUser") || str1.Contains("passwordFromLogon")))
                    {
                        // The identity comes from the first unprotectedIdentityPattern anywhere
                        // under MSM. With encryptContent set to false it must have text; other
                        // content is accepted without inspection.
                        if ((el != null) && (el.GetElementsByTagName("unprotectedIdentityPattern")[0] != null))
                            str1 = el.GetElementsByTagName("unprotectedIdentityPattern")[0].InnerXml;
                        else
                            str1 = string.Copy("");

                        if (!string.IsNullOrEmpty(str1))
                        {
                            string tmpStr1 = el.GetElementsByTagName("unprotectedIdentityPattern")[0].OuterXml;
                            if (string.IsNullOrEmpty(tmpStr1) || tmpStr1.Contains("encryptContent=\"false\""))
                            {
                                if (!string.IsNullOrEmpty(tmpStr1) && tmpStr1.Contains("encryptContent=\"false\""))
                                {
                                    string tempStr = el.GetElementsByTagName("unprotectedIdentityPattern")[0].InnerText;
                                    if (string.IsNullOrEmpty(tempStr))
                                        tmpStr += "<unprotectedIdentityPattern> is empty, provide username in plain text" + '\r' + '\n';
                                }
                            }
                        }
                        else if (string.IsNullOrEmpty(str1))
                        {
                            tmpStr += "<unprotectedIdentityPattern> not found or empty" + '\r' + '\n';
                        }

                        if ((el != null) && (el.GetElementsByTagName("passwordFromProfile")[0] != null))
                            str1 = el.GetElementsByTagName("passwordFromProfile")[0].InnerXml;
                        else
                            str1 = string.Copy("");

                        if (!string.IsNullOrEmpty(str1))
                        {
                            string tmpStr2 = el.GetElementsByTagName("passwordFromProfile")[0].OuterXml;
                            if (string.IsNullOrEmpty(tmpStr2) || tmpStr2.Contains("encryptContent=\"false\""))
                            {
                                if (!string.IsNullOrEmpty(tmpStr2) && tmpStr2.Contains("encryptContent=\"false\""))
                                {
                                    string tempStr = el.GetElementsByTagName("passwordFromProfile")[0].InnerText;
                                    if (string.IsNullOrEmpty(tempStr))
                                        tmpStr += "<passwordFromProfile> is empty, provide password in plain text" + '\r' + '\n';
                                }
                            }
                        }
                        else if (string.IsNullOrEmpty(str1))
                        {
                            tmpStr += "<passwordFromProfile> not found or empty" + '\r' + '\n';
                        }
                    }
                    else if ((!str1.Contains("passwordFromUser") ||
                        (str1.Contains("passwordFromProfile") || str1.Contains("passwordFromLogon"))) &&
                        (!str1.Contains("passwordFromLogon") ||
                        (str1.Contains("passwordFromProfile") || str1.Contains("passwordFromUser"))))
                    {
                        // Reached when the sources are neither passwordFromProfile alone, nor
                        // passwordFromUser alone, nor passwordFromLogon alone, for example when
                        // User and Logon both appear.
                        tmpStr += "<passwordSource> does not contain passwordFromProfile, passwordFromUser, passwordFromLogon" + '\r' + '\n';
                    }
                }
                else if (string.IsNullOrEmpty(str1))
                {
                    // A missing or empty eapLeap fails this validator with this single line.
                    tmpStr += "<eapLeap> not found or empty" + '\r' + '\n';
                }
            }
            catch (System.Exception ex)
            {
                tmpStr += "\r\n" + "Message: " + '\r' + '\n' + ex.Message + '\r' + '\n';
                tmpStr += "Bad config.xml Format" + '\r' + '\n' + '\r' + '\n';
                Trace.WriteLine(string.Format("{0}", ex.ToString()));
            }
            Trace.WriteLine("ValidateEapCiscoLeap() exit" + "\r\n");

            return tmpStr;
        }

        /// <summary>
        /// Validates Microsoft PEAP settings for EAP type 25 with author 0. The outer method must
        /// be 25 and the inner method must be 26.
        /// </summary>
        public string ValidateEapMsPeap(XmlNode xnode, string str)
        {
            // Checks the EapHost layout: fixed Type positions, the outer PEAP settings, and then
            // the inner method settings.
            string tmpStr = "";
            string str1;
            try
            {
                // The opening fragments lack their closing bracket, so Config and Eap match even
                // when they carry namespace attributes.
                if (!(str.Contains("<Config") && str.Contains("<Eap") && str.Contains("</Config") && str.Contains("</Eap>")))
                {
                    tmpStr += "<Config> or <Eap> not found" + '\r' + '\n';
                }

                XmlElement el = xnode["MSM"];
                // Eap at index 0 is the outer method element; index 1, read further down, is the
                // inner one.
                if ((el != null) && (el.GetElementsByTagName("Eap")[0] != null))
                    str1 = el.GetElementsByTagName("Eap")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<Eap> not found or Empty" + '\r' + '\n';
                }

                // Type elements are counted in document order under <MSM>. Index 0 is the
                // EapMethod Type, index 1 the outer Eap Type, and index 2 the inner Eap Type.
                if ((el != null) && (el.GetElementsByTagName("Type")[1] != null))
                    str1 = el.GetElementsByTagName("Type")[1].InnerText;
                else
                    str1 = string.Copy("");
                // Example: a value of 25 at Type index 1 passes. A value of 13 adds the PEAP=25
                // line, and so does a file with fewer than two Type elements under MSM.
                if (string.IsNullOrEmpty(str1) || !str1.Equals("25"))
                {
                    tmpStr += "<Type> PEAP=25 not found or Empty" + '\r' + '\n';
                }

                // Only content is required; the children of EapType are not inspected.
                if ((el != null) && (el.GetElementsByTagName("EapType")[0] != null))
                    str1 = el.GetElementsByTagName("EapType")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<EapType> not found or Empty" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("ServerValidation")[0] != null))
                    str1 = el.GetElementsByTagName("ServerValidation")[0].InnerXml;
                else
                    str1 = string.Copy("");
                // ServerValidation is required. With content, its prompt flag and TrustedRootCA
                // are checked; when it is missing or empty, the is-empty line is added.
                if (!string.IsNullOrEmpty(str1))
                {
                    if ((el != null) && (el.GetElementsByTagName("DisableUserPromptForServerValidation")[0] != null))
                        str1 = el.GetElementsByTagName("DisableUserPromptForServerValidation")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    // The check uses Contains, so values such as "falsey" or "untrue" also pass as
                    // true or false.
                    if (string.IsNullOrEmpty(str1))
                        tmpStr += "<DisableUserPromptForServerValidation> not found or Empty" + '\r' + '\n';
                    else if (!(str1.Contains("true") || str1.Contains("false")))
                        tmpStr += "<DisableUserPromptForServerValidation> true,false not found" + '\r' + '\n';

                    if ((el != null) && (el.GetElementsByTagName("TrustedRootCA")[0] != null))
                        str1 = el.GetElementsByTagName("TrustedRootCA")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                        tmpStr += "<TrustedRootCA> not found or Empty" + '\r' + '\n';
                }
                else if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<ServerValidation> is empty" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("FastReconnect")[0] != null))
                    str1 = el.GetElementsByTagName("FastReconnect")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<FastReconnect> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Contains("true") || str1.Contains("false")))
                {
                    tmpStr += "<FastReconnect> true,false not found" + '\r' + '\n';
                }

                // Contains is used, so any text holding false passes, while true adds the
                // value=false line.
                if ((el != null) && (el.GetElementsByTagName("InnerEapOptional")[0] != null))
                    str1 = el.GetElementsByTagName("InnerEapOptional")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<InnerEapOptional> not found or Empty" + '\r' + '\n';
                }
                else if (!str1.Contains("false"))
                {
                    tmpStr += "<InnerEapOptional> value=false not found" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("Eap")[1] != null))
                    str1 = el.GetElementsByTagName("Eap")[1].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<Eap> not found or Empty" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("Type")[2] != null))
                    str1 = el.GetElementsByTagName("Type")[2].InnerText;
                else
                    str1 = string.Copy("");
                // Example: an inner Type of 26 passes; any other value, or no third Type element,
                // adds the line.
                if (string.IsNullOrEmpty(str1) || !str1.Equals("26"))
                {
                    tmpStr += "<Type> MS-EAP-Authentication (=26) not found or Empty" + '\r' + '\n';
                }

                // Index 0 is read again, so this repeats the earlier <EapType> check rather than
                // inspecting the inner one.
                if ((el != null) && (el.GetElementsByTagName("EapType")[0] != null))
                    str1 = el.GetElementsByTagName("EapType")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<EapType> not found or Empty" + '\r' + '\n';
                }

                // These five flags each need text containing true or false as a substring, so
                // their exact spelling is not enforced.
                if ((el != null) && (el.GetElementsByTagName("UseWinLogonCredentials")[0] != null))
                    str1 = el.GetElementsByTagName("UseWinLogonCredentials")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<UseWinLogonCredentials> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Contains("true") || str1.Contains("false")))
                {
                    tmpStr += "<UseWinLogonCredentials> true,false not found" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("EnableQuarantineChecks")[0] != null))
                    str1 = el.GetElementsByTagName("EnableQuarantineChecks")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<EnableQuarantineChecks> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Contains("true") || str1.Contains("false")))
                {
                    tmpStr += "<EnableQuarantineChecks> true,false not found" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("RequireCryptoBinding")[0] != null))
                    str1 = el.GetElementsByTagName("RequireCryptoBinding")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<RequireCryptoBinding> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Contains("true") || str1.Contains("false")))
                {
                    tmpStr += "<RequireCryptoBinding> true,false not found" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("PerformServerValidation")[0] != null))
                    str1 = el.GetElementsByTagName("PerformServerValidation")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<PerformServerValidation> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Contains("true") || str1.Contains("false")))
                {
                    tmpStr += "<PerformServerValidation> true,false not found" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("AcceptServerName")[0] != null))
                    str1 = el.GetElementsByTagName("AcceptServerName")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<AcceptServerName> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Contains("true") || str1.Contains("false")))
                {
                    tmpStr += "<AcceptServerName> true,false not found" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("EnableIdentityPrivacy")[0] != null))
                    str1 = el.GetElementsByTagName("EnableIdentityPrivacy")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<EnableIdentityPrivacy> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Contains("false") || str1.Contains("true")))
                {
                    tmpStr += "<EnableIdentityPrivacy> true,false not found" + '\r' + '\n';
                }

                // AnonymousUserName only needs text; its value is not inspected.
                if ((el != null) && (el.GetElementsByTagName("AnonymousUserName")[0] != null))
                    str1 = el.GetElementsByTagName("AnonymousUserName")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<AnonymousUserName> not found or Empty" + '\r' + '\n';
                }
            }
            catch (System.Exception ex)
            {
                tmpStr += "\r\n" + "Message: " + '\r' + '\n' + ex.Message + '\r' + '\n';
                tmpStr += "Bad config.xml Format" + '\r' + '\n' + '\r' + '\n';
                Trace.WriteLine(string.Format("{0}", ex.ToString()));
            }
            Trace.WriteLine("ValidateEapMsPeap() exit" + "\r\n");

            return tmpStr;
        }

        /// <summary>
        /// Validates Microsoft TLS settings for EAP type 13 with author 0. The credential source
        /// must be a certificate store or a smart card.
        /// </summary>
        public string ValidateEapMsTls(XmlNode xnode, string str)
        {
            // Same layout as ValidateEapMsPeap, except that Type index 1 must be 13 and a
            // credential-source check replaces the inner method.
            string tmpStr = "";
            string str1;
            try
            {
                if (!(str.Contains("<Config") && str.Contains("<Eap") && str.Contains("</Config") && str.Contains("</Eap>")))
                {
                    tmpStr += "<Config> or <Eap> not found" + '\r' + '\n';
                }

                XmlElement el = xnode["MSM"];
                if ((el != null) && (el.GetElementsByTagName("Eap")[0] != null))
                    str1 = el.GetElementsByTagName("Eap")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<Eap> not found or Empty" + '\r' + '\n';
                }

                // Example: 13 passes; 25, or a file with fewer than two Type elements under MSM,
                // adds the Type line.
                if ((el != null) && (el.GetElementsByTagName("Type")[1] != null))
                    str1 = el.GetElementsByTagName("Type")[1].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1) || !str1.Equals("13"))
                {
                    tmpStr += "<Type> not found or Empty" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("EapType")[0] != null))
                    str1 = el.GetElementsByTagName("EapType")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<EapType> not found or Empty" + '\r' + '\n';
                }

                // OuterXml includes the CredentialsSource element itself, so atleastOne holds the
                // element together with its children.
                if ((el != null) && (el.GetElementsByTagName("CredentialsSource")[0] != null))
                    str1 = el.GetElementsByTagName("CredentialsSource")[0].OuterXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<CredentialsSource> not found or Empty" + '\r' + '\n';
                }

                // Example: an opening tag written exactly as CertificateStore in brackets takes
                // the first branch. A self-closing CertificateStore fails that test but matches
                // the fragment in the next, so it passes with no SimpleCertSelection check. A
                // missing CredentialsSource yields two lines.
                string atleastOne = str1;
                // Only a certificate store requires <SimpleCertSelection>. A smart card needs no
                // further elements.
                if (atleastOne.Contains("<CertificateStore>"))
                {
                    if ((el != null) && (el.GetElementsByTagName("SimpleCertSelection")[0] != null))
                        str1 = el.GetElementsByTagName("SimpleCertSelection")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                    {
                        tmpStr += "<SimpleCertSelection> not found or Empty" + '\r' + '\n';
                    }
                    else if (!(str1.Contains("true") || str1.Contains("false")))
                    {
                        tmpStr += "<SimpleCertSelection> true,false not found" + '\r' + '\n';
                    }
                }
                else if (!atleastOne.Contains("SmartCard") && (!atleastOne.Contains("<CertificateStore") && !atleastOne.Contains("<SmartCard")))
                {
                    tmpStr += "<CertificateStore> or <SmartCard> not found" + '\r' + '\n';
                }

                // Required as in ValidateEapMsPeap, but here ServerNames must also have text.
                if ((el != null) && (el.GetElementsByTagName("ServerValidation")[0] != null))
                    str1 = el.GetElementsByTagName("ServerValidation")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (!string.IsNullOrEmpty(str1))
                {
                    if ((el != null) && (el.GetElementsByTagName("DisableUserPromptForServerValidation")[0] != null))
                        str1 = el.GetElementsByTagName("DisableUserPromptForServerValidation")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                    {
                        tmpStr += "<DisableUserPromptForServerValidation> not found or Empty" + '\r' + '\n';
                    }
                    else if (!(str1.Contains("true") || str1.Contains("false")))
                    {
                        tmpStr += "<DisableUserPromptForServerValidation> true,false not found" + '\r' + '\n';
                    }

                    if ((el != null) && (el.GetElementsByTagName("ServerNames")[0] != null))
                        str1 = el.GetElementsByTagName("ServerNames")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                    {
                        tmpStr += "<ServerNames> not found or Empty" + '\r' + '\n';
                    }

                    if ((el != null) && (el.GetElementsByTagName("TrustedRootCA")[0] != null))
                        str1 = el.GetElementsByTagName("TrustedRootCA")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                    {
                        tmpStr += "<TrustedRootCA> not found or Empty" + '\r' + '\n';
                    }
                }
                else if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<ServerValidation> is empty" + '\r' + '\n';
                }

                // DifferentUsername, PerformServerValidation and AcceptServerName each need text
                // containing true or false.
                if ((el != null) && (el.GetElementsByTagName("DifferentUsername")[0] != null))
                    str1 = el.GetElementsByTagName("DifferentUsername")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<DifferentUsername> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Contains("true") || str1.Contains("false")))
                {
                    tmpStr += "<DifferentUsername> true,false not found" + '\r' + '\n';
                }


                if ((el != null) && (el.GetElementsByTagName("PerformServerValidation")[0] != null))
                    str1 = el.GetElementsByTagName("PerformServerValidation")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<PerformServerValidation> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Contains("true") || str1.Contains("false")))
                {
                    tmpStr += "<PerformServerValidation> true,false not found" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("AcceptServerName")[0] != null))
                    str1 = el.GetElementsByTagName("AcceptServerName")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<AcceptServerName> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Contains("true") || str1.Contains("false")))
                {
                    tmpStr += "<AcceptServerName> true,false not found" + '\r' + '\n';
                }
            }
            catch (System.Exception ex)
            {
                tmpStr += "\r\n" + "Message: " + '\r' + '\n' + ex.Message + '\r' + '\n';
                tmpStr += "Bad config.xml Format" + '\r' + '\n' + '\r' + '\n';
                Trace.WriteLine(string.Format("{0}", ex.ToString()));
            }
            Trace.WriteLine("ValidateEapMsTls() exit" + "\r\n");

            return tmpStr;
        }

        /// <summary>
        /// Checks an ESS WPA2 enterprise profile: the outer MSM settings, PMK cache, optional
        /// single sign-on, and the EapHostConfig header. It then dispatches on the EapMethod Type
        /// and AuthorId. The method-specific messages are appended after the IHV checks.
        /// </summary>
        public string VerifyEssWpa2EapProfile(XmlNode xnode, string str)
        {
            // The structural checks mirror VerifyIbssEssOpenProfile, but the connection type must
            // be ESS, and authentication and encryption must be exactly WPA2 and AES.
            string tmpStr = "";
            // str2 is used only for the IHV security block at the end.
            string str1, str2;
            try
            {
                // Verify WLANProfile
                if (!(str.Contains("<WLANProfile") && str.Contains("</WLANProfile>")))
                {
                    tmpStr += "<WLANProfile> not found or Empty" + '\r' + '\n';
                }

                if (xnode["name"] != null)
                    str1 = xnode["name"].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "Profile <name> not found or Empty" + '\r' + '\n';
                }

                if (!(str.Contains("<SSIDConfig") && str.Contains("</SSIDConfig>")))
                {
                    tmpStr += "<SSIDConfig> not found or Empty" + '\r' + '\n';
                }
                if (!(str.Contains("<SSID") && str.Contains("</SSID>")))
                {
                    tmpStr += "<SSID> not found or Empty" + '\r' + '\n';
                }

                XmlElement el = xnode["SSIDConfig"];
                if ((el != null) && (el.GetElementsByTagName("name")[0] != null))
                    str1 = el.GetElementsByTagName("name")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<ssid> not found or Empty" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("nonBroadcast")[0] != null))
                    str1 = el.GetElementsByTagName("nonBroadcast")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<nonBroadcast> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Equals("true") || str1.Equals("false")))
                {
                    tmpStr += "<nonBroadcast> true,false not found" + '\r' + '\n';
                }


                if (xnode["connectionType"] != null)
                    str1 = xnode["connectionType"].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<connectionType> not found or Empty" + '\r' + '\n';
                }
                else if (!str1.Equals("ESS"))
                {
                    tmpStr += "<connectionType> type=ESS not found" + '\r' + '\n';
                }
                if (xnode["connectionMode"] != null)
                    str1 = xnode["connectionMode"].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<connectionMode> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Equals("auto") || str1.Equals("manual")))
                {
                    tmpStr += "<connectionMode>, auto/manual not found" + '\r' + '\n';
                }

                if (xnode["autoSwitch"] != null)
                    str1 = xnode["autoSwitch"].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<autoSwitch> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Equals("true") || str1.Equals("false")))
                {
                    tmpStr += "<autoSwitch> true,false not found" + '\r' + '\n';
                }

                if (!(str.Contains("<MSM>") && str.Contains("</MSM>")))
                {
                    tmpStr += "<MSM> not found or Empty" + '\r' + '\n';
                }
                if (!(str.Contains("<security>") && str.Contains("</security>")))
                {
                    tmpStr += "<security> not found or Empty" + '\r' + '\n';
                }
                if (!(str.Contains("<authEncryption>") && str.Contains("</authEncryption>")))
                {
                    tmpStr += "<authEncryption> not found or Empty" + '\r' + '\n';
                }

                // From here, el is the MSM element, and each lookup takes the first match anywhere
                // under it.
                el = xnode["MSM"];
                if ((el != null) && (el.GetElementsByTagName("authentication")[0] != null))
                    str1 = el.GetElementsByTagName("authentication")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<authentication> not found or Empty" + '\r' + '\n';
                }
                else if (!str1.Equals("WPA2"))
                {
                    tmpStr += "<authentication>, type=WPA2 not found" + '\r' + '\n';
                }
                if ((el != null) && (el.GetElementsByTagName("encryption")[0] != null))
                    str1 = el.GetElementsByTagName("encryption")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<encryption> not found or Empty" + '\r' + '\n';
                }
                else if (!str1.Equals("AES"))
                {
                    tmpStr += "<encryption>, type=AES not found or Empty" + '\r' + '\n';
                }

                // The PMK cache mode and the pre-authentication mode accept only the exact words
                // enabled and disabled.
                if ((el != null) && (el.GetElementsByTagName("PMKCacheMode")[0] != null))
                    str1 = el.GetElementsByTagName("PMKCacheMode")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<PMKCacheMode> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Equals("enabled") || str1.Equals("disabled")))
                {
                    tmpStr += "<PMKCacheMode>, type enable/disable not found or Empty" + '\r' + '\n';
                }

                // PMKCacheTTL and PMKCacheSize only need text; no number or range is checked.
                if ((el != null) && (el.GetElementsByTagName("PMKCacheTTL")[0] != null))
                    str1 = el.GetElementsByTagName("PMKCacheTTL")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<PMKCacheTTL> not found or Empty" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("PMKCacheSize")[0] != null))
                    str1 = el.GetElementsByTagName("PMKCacheSize")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<PMKCacheSize> not found or Empty" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("preAuthMode")[0] != null))
                    str1 = el.GetElementsByTagName("preAuthMode")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<preAuthMode> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Equals("enabled") || str1.Equals("disabled")))
                {
                    tmpStr += "<preAuthMode>, type enable/disable not found or Empty" + '\r' + '\n';
                }


                if ((el != null) && (el.GetElementsByTagName("singleSignOn")[0] != null))
                    str1 = el.GetElementsByTagName("singleSignOn")[0].InnerXml;
                else
                    str1 = string.Copy("");
                // The single sign-on sub-elements are required only when <singleSignOn> has
                // content.
                if (!string.IsNullOrEmpty(str1))
                {
                    // GetElementsByTagName is case-sensitive, so this lowercase type lookup does
                    // not match the Type elements of EapMethod.
                    if ((el != null) && (el.GetElementsByTagName("type")[0] != null))
                        str1 = el.GetElementsByTagName("type")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                    {
                        tmpStr += "<type> not found or Empty" + '\r' + '\n';
                    }
                    else if (!(str1.Equals("preLogon") || str1.Equals("postLogon")))
                    {
                        tmpStr += "<type> preLogon/postLogon not found or Empty" + '\r' + '\n';
                    }

                    // maxDelay only needs text; its value is not range-checked.
                    if ((el != null) && (el.GetElementsByTagName("maxDelay")[0] != null))
                        str1 = el.GetElementsByTagName("maxDelay")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                    {
                        tmpStr += "<maxDelay> not found or Empty" + '\r' + '\n';
                    }

                    if ((el != null) && (el.GetElementsByTagName("allowAdditionalDialogs")[0] != null))
                        str1 = el.GetElementsByTagName("allowAdditionalDialogs")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                    {
                        tmpStr += "<allowAdditionalDialogs> not found or Empty" + '\r' + '\n';
                    }
                    else if (!(str1.Equals("true") || str1.Equals("false")))
                    {
                        tmpStr += "<allowAdditionalDialogs> true/false not found or Empty" + '\r' + '\n';
                    }

                    if ((el != null) && (el.GetElementsByTagName("userBasedVirtualLan")[0] != null))
                        str1 = el.GetElementsByTagName("userBasedVirtualLan")[0].InnerText;
                    else
                        str1 = string.Copy("");
                    if (string.IsNullOrEmpty(str1))
                    {
                        tmpStr += "<userBasedVirtualLan> not found or Empty" + '\r' + '\n';
                    }
                    else if (!(str1.Equals("true") || str1.Equals("false")))
                    {
                        tmpStr += "<userBasedVirtualLan> true/false not found or Empty" + '\r' + '\n';
                    }
                }

                // EAPConfig, EapHostConfig and EapMethod are each tested twice: once by raw tag
                // text and once for non-empty inner XML.
                if (!(str.Contains("<EAPConfig") && str.Contains("</EAPConfig>")))
                {
                    tmpStr += "<EAPConfig> not found or Empty" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("EAPConfig")[0] != null))
                    str1 = el.GetElementsByTagName("EAPConfig")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<EAPConfig> isEmpty" + '\r' + '\n';
                }

                if (!(str.Contains("<EapHostConfig") && str.Contains("</EapHostConfig>")))
                {
                    tmpStr += "<EapHostConfig> not found or Empty" + '\r' + '\n';
                }
                if ((el != null) && (el.GetElementsByTagName("EapHostConfig")[0] != null))
                    str1 = el.GetElementsByTagName("EapHostConfig")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<EapHostConfig> isEmpty" + '\r' + '\n';
                }

                if (!(str.Contains("<EapMethod") && str.Contains("</EapMethod>")))
                {
                    tmpStr += "<EapMethod> not found or Empty" + '\r' + '\n';
                }
                if ((el != null) && (el.GetElementsByTagName("EapMethod")[0] != null))
                    str1 = el.GetElementsByTagName("EapMethod")[0].InnerXml;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<EapMethod> isEmpty" + '\r' + '\n';
                }


                // This is the first Type under <MSM>, which in this layout is the EapMethod Type
                // used for the dispatch below.
                if ((el != null) && (el.GetElementsByTagName("Type")[0] != null))
                    str1 = el.GetElementsByTagName("Type")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<Type> isEmpty" + '\r' + '\n';
                }
                // Saved before str1 is reused, because the dispatch below needs it.
                string eapType = str1;
                // VendorId and VendorType must have text but take no part in choosing a validator.
                if ((el != null) && (el.GetElementsByTagName("VendorId")[0] != null))
                    str1 = el.GetElementsByTagName("VendorId")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<VendorId> isEmpty" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("VendorType")[0] != null))
                    str1 = el.GetElementsByTagName("VendorType")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<VendorType> isEmpty" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("AuthorId")[0] != null))
                    str1 = el.GetElementsByTagName("AuthorId")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<AuthorId> isEmpty" + '\r' + '\n';
                }
                string authId = str1;

                // Example: Type 25 with AuthorId 0 runs ValidateEapMsPeap, Type 25 with AuthorId 9
                // runs ValidateEapCiscoPeap, and Type 21 with AuthorId 0 runs nothing.
                string methodErrors = "";
                // The dispatch uses pairs of Type and AuthorId values: 25/32, 13/32 and 21/32;
                // 43/9, 25/9 and 17/9; 25/0 and 13/0. Any other pair runs no method validator and
                // adds no message.
                if (eapType.Equals("25") && authId.Equals("32"))
                {
                    // Each validator reads MSM from xnode on its own and returns its messages in
                    // the same CRLF-line form.
                    methodErrors = ValidateEapIgxPeap(xnode, str);
                }
                else if (eapType.Equals("13") && authId.Equals("32"))
                {
                    methodErrors = ValidateEapIgxTls(xnode, str);
                }
                else if (eapType.Equals("21") && authId.Equals("32"))
                {
                    methodErrors = ValidateEapIgxTtls(xnode, str);
                }
                else if (eapType.Equals("43") && authId.Equals("9"))
                {
                    methodErrors = ValidateEapCiscoFast(xnode, str);
                }
                else if (eapType.Equals("25") && authId.Equals("9"))
                {
                    methodErrors = ValidateEapCiscoPeap(xnode, str);
                }
                else if (eapType.Equals("17") && authId.Equals("9"))
                {
                    methodErrors = ValidateEapCiscoLeap(xnode, str);
                }
                else if (eapType.Equals("25") && authId.Equals("0"))
                {
                    methodErrors = ValidateEapMsPeap(xnode, str);
                }
                else if (eapType.Equals("13") && authId.Equals("0"))
                {
                    methodErrors = ValidateEapMsTls(xnode, str);
                }

                // The vendor <IHV> section is optional. When it is present, it must contain
                // OUIHeader and connectivity. A security block inside it must contain CCX,
                // authenticatingNetwork and cckm.
                el = xnode["IHV"];
                // IHV is looked up as a direct child of the profile root.
                if (el != null)
                {
                    str1 = xnode["IHV"].InnerXml;
                    if (!str1.Contains("<OUIHeader") || !str1.Contains("</OUIHeader>"))
                    {
                        tmpStr += "<OUIHeader> not found" + '\r' + '\n';
                    }

                    if (!str1.Contains("<connectivity") || !str1.Contains("</connectivity>"))
                    {
                        tmpStr += "<connectivity> not found" + '\r' + '\n';
                    }

                    if (str1.Contains("<security") && str1.Contains("</security>"))
                    {
                        // The first security element anywhere under IHV; the MSM security block
                        // lies outside IHV and is not reached here.
                        str2 = el.GetElementsByTagName("security")[0].InnerXml;
						if (!str2.Contains("<CCX") || !str2.Contains("</CCX>")) {
							tmpStr += "<CCX> not found" + '\r' + '\n';
						}

                        if (!str2.Contains("<authenticatingNetwork") || !str2.Contains("</authenticatingNetwork>"))
                        {
                            tmpStr += "<authenticatingNetwork> not found" + '\r' + '\n';
                        }


						if (!str2.Contains("<cckm") || !str2.Contains("</cckm>")) {
							tmpStr += "<cckm> not found" + '\r' + '\n';
						} else {
							// str2 narrows to the cckm inner XML only when cckm exists. Otherwise
							// the encryption test below runs on the whole IHV security block.
							str2 = el.GetElementsByTagName("cckm")[0].InnerXml;
						}

                        if (!str2.Contains("<encryption") || !str2.Contains("</encryption>"))
                        {
                            tmpStr += "<encryption> not found" + '\r' + '\n';
                            // Clearing str2 makes the AES test below fail too, so a missing
                            // encryption element produces two lines.
                            str2 = string.Copy("");
                        }
                        else
                        {
                            // GetElementsByTagName on the IHV element returns the first
                            // <encryption> anywhere under IHV, in document order.
                            str2 = el.GetElementsByTagName("encryption")[0].InnerText;
                        }

                        // Example: encryption text of AES passes, while TKIP adds this line. The
                        // test is a substring match, so any value containing AES passes.
                        if ((!str2.Contains("AES")))
                        {
                            tmpStr += "CCKM requires encryption type AES (default) not found" + '\r' + '\n';
                        }
                    }
                }
                // The method-specific messages come after the structural and IHV messages in the
                // report.
                tmpStr += methodErrors;
            }
            catch (System.Exception ex)
            {
                tmpStr += "\r\n" + "Message: " + '\r' + '\n' + ex.Message + '\r' + '\n';
                tmpStr += "Bad config.xml Format" + '\r' + '\n' + '\r' + '\n';
                Trace.WriteLine(string.Format("{0}", ex.ToString()));
            }

            Trace.WriteLine("VerifyEssWpa2EapProfile() exit " + "\r\n");

            return tmpStr;
        }

        /// <summary>
        /// Checks an ESS WPA2 personal profile. It requires WPA2PSK with AES, a plain-text
        /// passPhrase with &lt;protected&gt; set to false, and key material of 8 to 63 characters.
        /// </summary>
        public string VerifyEssWpa2pskProfile(XmlNode xnode, string str)
        {
            // The structural checks match VerifyEssWpa2EapProfile up to authEncryption; the
            // pre-shared key rules follow.
            string tmpStr = "";
            string str1;
            try
            {
                // Verify WLANProfile
                if (!(str.Contains("<WLANProfile") && str.Contains("</WLANProfile>")))
                {
                    tmpStr += "<WLANProfile> not found or Empty" + '\r' + '\n';
                }

                if (xnode["name"] != null)
                    str1 = xnode["name"].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "Profile <name> not found or Empty" + '\r' + '\n';
                }

                if (!(str.Contains("<SSIDConfig") && str.Contains("</SSIDConfig>")))
                {
                    tmpStr += "<SSIDConfig> not found or Empty" + '\r' + '\n';
                }

                if (!(str.Contains("<SSID") && str.Contains("</SSID>")))
                {
                    tmpStr += "<SSID> not found or Empty" + '\r' + '\n';
                }

                XmlElement el = xnode["SSIDConfig"];
                if ((el != null) && (el.GetElementsByTagName("name")[0] != null))
                    str1 = el.GetElementsByTagName("name")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<ssid> not found or Empty" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("nonBroadcast")[0] != null))
                    str1 = el.GetElementsByTagName("nonBroadcast")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<nonBroadcast> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Equals("true") || str1.Equals("false")))
                {
                    tmpStr += "<nonBroadcast> true,false not found" + '\r' + '\n';
                }

                if (xnode["connectionType"] != null)
                    str1 = xnode["connectionType"].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<connectionType> not found or Empty" + '\r' + '\n';
                }
                else if (!str1.Equals("ESS"))
                {
                    tmpStr += "<connectionType> type=ESS not found" + '\r' + '\n';
                }

                if (xnode["connectionMode"] != null)
                    str1 = xnode["connectionMode"].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<connectionMode> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Equals("auto") || str1.Equals("manual")))
                {
                    tmpStr += "<connectionMode>, auto/manual not found" + '\r' + '\n';
                }

                if (xnode["autoSwitch"] != null)
                    str1 = xnode["autoSwitch"].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<autoSwitch> not found or Empty" + '\r' + '\n';
                }
                else if (!(str1.Equals("true") || str1.Equals("false")))
                {
                    tmpStr += "<autoSwitch> true,false not found" + '\r' + '\n';
                }

                if (!(str.Contains("<MSM>") && str.Contains("</MSM>")))
                {
                    tmpStr += "<MSM> not found or Empty" + '\r' + '\n';
                }

                if (!(str.Contains("<security>") && str.Contains("</security>")))
                {
                    tmpStr += "<security> not found or Empty" + '\r' + '\n';
                }

                if (!(str.Contains("<authEncryption>") && str.Contains("</authEncryption>")))
                {
                    tmpStr += "<authEncryption> not found or Empty" + '\r' + '\n';
                }

                el = xnode["MSM"];
                if ((el != null) && (el.GetElementsByTagName("authentication")[0] != null))
                    str1 = el.GetElementsByTagName("authentication")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<authentication> not found or Empty" + '\r' + '\n';
                }
                else if (!str1.Equals("WPA2PSK"))
                {
                    tmpStr += "<authentication>, type=WPA2PSK not found" + '\r' + '\n';
                }
                if ((el != null) && (el.GetElementsByTagName("encryption")[0] != null))
                    str1 = el.GetElementsByTagName("encryption")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<encryption> not found or Empty" + '\r' + '\n';
                }
                else if (!str1.Equals("AES"))
                {
                    tmpStr += "<encryption>, type=AES not found or Empty" + '\r' + '\n';
                }

                // Bare-word search, so sharedKey appearing anywhere in the text satisfies it.
                if (!str.Contains("sharedKey"))
                {
                    tmpStr += "<sharedKey> not found or Empty" + '\r' + '\n';
                }

                // Only passPhrase is accepted, so a keyType of networkKey adds this line.
                if ((el != null) && (el.GetElementsByTagName("keyType")[0] != null))
                    str1 = el.GetElementsByTagName("keyType")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<keyType> not found or Empty" + '\r' + '\n';
                }
                else if (!str1.Equals("passPhrase"))
                {
                    tmpStr += "<keyType>, type=passPhrase not found" + '\r' + '\n';
                }

                if ((el != null) && (el.GetElementsByTagName("protected")[0] != null))
                    str1 = el.GetElementsByTagName("protected")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<protected> not found or Empty" + '\r' + '\n';
                }
                else if (!str1.Equals("false"))
                {
                    tmpStr += "<protected>, type=false not found" + '\r' + '\n';
                }

                // Example: lengths 8 through 63 pass, while 7 or 64 characters add the length
                // line. The characters themselves are not inspected.
                if ((el != null) && (el.GetElementsByTagName("keyMaterial")[0] != null))
                    str1 = el.GetElementsByTagName("keyMaterial")[0].InnerText;
                else
                    str1 = string.Copy("");
                if (string.IsNullOrEmpty(str1))
                {
                    tmpStr += "<keyMaterial> not found or Empty" + '\r' + '\n';
                }
                else if (str1.Length < 8 || str1.Length > 63)
                {
                    tmpStr += "<keyMaterial> Length must be 8-64 digits, 0-9" + '\r' + '\n';
                }


            }
            catch (System.Exception ex)
            {
                tmpStr += "\r\n" + "Message: " + '\r' + '\n' + ex.Message + '\r' + '\n';
                tmpStr += "Bad config.xml Format" + '\r' + '\n' + '\r' + '\n';
                Trace.WriteLine(string.Format("{0}", ex.ToString()));
            }

            Trace.WriteLine("VerifyEssWpa2pskProfile() exit " + "\r\n");
            return tmpStr;
        }

        /// <summary>
        /// Create /Move /delete _config.xml and .in file
        /// 
        /// </summary>
        public void ThreadConfigXml()
        {
            // Shared by both registry reads in each pass; each read closes the key when it was
            // opened.
            RegistryKey rkey = null;
            try
            {
                // DirectoryInfo is never null after construction, so the test comes down to
                // whether the folder exists; Create does nothing for a folder that is already
                // there.
                DirectoryInfo Dir = new DirectoryInfo(xmlPath);
                // A failure to create the folder is only traced, so the watcher set-up below then
                // throws on the missing path.
                if (Dir == null || !Dir.Exists)
                    Dir.Create();
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine(string.Format("{0}", ex.ToString()));
            }

            // The flag is raised only once this thread runs. The loop then continues until it is
            // cleared.
            keepWatching = true;
            while (keepWatching == true)
            {
                // The watcher of a pass that saw no creation is released before the next one.
                if (xmlWatch != null)
                    xmlWatch.Dispose();
                xmlWatch = new System.IO.FileSystemWatcher();

                xmlWatch.Path = xmlPath;
                // The filter restricts events to config.xml, so other files dropped in the folder
                // never wake the thread.
                xmlWatch.Filter = xmlFile;
                // The notify filter covers name, write, access and creation-time changes, so even
                // touching config.xml can wake the thread; such Changed events fall through to a
                // new pass.
                xmlWatch.NotifyFilter = System.IO.NotifyFilters.FileName | System.IO.NotifyFilters.DirectoryName | System.IO.NotifyFilters.LastWrite | System.IO.NotifyFilters.LastAccess | System.IO.NotifyFilters.CreationTime;
                xmlWatch.EnableRaisingEvents = true;

                // WaitForChanged blocks this thread until a file named config.xml is created,
                // deleted or changed. Only a creation is acted on below; any other event falls
                // through, and the loop builds a fresh watcher.
                System.IO.WaitForChangedResult result = xmlWatch.WaitForChanged(System.IO.WatcherChangeTypes.Created | System.IO.WatcherChangeTypes.Deleted | System.IO.WatcherChangeTypes.Changed);

                // Only a newly created config.xml is processed. keepWatching is checked again because
                // DiposeXmlResource may clear it while this thread is blocked in WaitForChanged.
                // The name is compared without any folder part, which some watchers report.
                if ((keepWatching == true) && (System.IO.Path.GetFileName(result.Name) == xmlFile) && result.ChangeType == System.IO.WatcherChangeTypes.Created)
                {
                    // The watcher is released before processing, so file operations on the folder
                    // below raise no events into it. A new watcher is built on the next pass of
                    // the loop.
                    if (xmlWatch != null)
                        xmlWatch.Dispose();
                    xmlWatch = null;
                    // Holds every message for this one file. It is written to error.txt only when
                    // backups are on.
                    string errors = "";
                    try
                    {
                        // This first registry read only opens and closes the key. The value that
                        // matters is read again after processing.
                        rkey = Registry.LocalMachine.OpenSubKey(regPath, false);
                        if (rkey != null)
                            rkey.Close();
                    }
                    catch (System.Exception ex)
                    {
                        Trace.WriteLine(string.Format("{0}", ex.ToString()));
                    }

                    XmlDocument doc = null;
                    XmlNode xnode = null;
                    // This one-second pause gives the writer of the dropped file time to finish
                    // before it is opened and read.
                    Thread.Sleep(1000);

                    try
                    {
                        // A missing or locked file throws here. The catch records the exception in
                        // errors, and the file then goes through the normal backup or delete step.
                        System.IO.StreamReader file = new System.IO.StreamReader(System.IO.Path.Combine(xmlPath, xmlFile));

                        if (file == null)
                        {
                            // Skips this file and goes back to watching. This path never reaches
                            // the backup or delete step below.
                            continue;
                        }
                        string xmlText = file.ReadToEnd();
                        file.Close();
                        file = null;
                        // Writing content into an empty config.xml later raises a change, not a
                        // creation. That content is picked up only after the file is deleted and
                        // created again.
                        if (xmlText == null || xmlText.Equals(""))
                        {
                            // An empty file is ignored and left in place, and no error report is
                            // written for it.
                            continue;
                        }

                        doc = new XmlDocument();
                        // With no resolver, LoadXml resolves no external DTDs or entities
                        // referenced by the dropped file.
                        doc.XmlResolver = null;

                        // Malformed XML throws here, and the catch below records the parser
                        // message as a "Bad config.xml Format" report.
                        doc.LoadXml(xmlText);
                        // xnode is the root element. Every validator and both handlers read it
                        // with the root-level indexer, so elements are expected directly under
                        // WLANProfile.
                        xnode = doc.DocumentElement;
                        // This line does not stop processing. For an import it makes errors
                        // non-empty and so blocks the import; a delete still runs, and the line
                        // only appears in the report.
                        if (!(xmlText.Contains("<WLANProfile") && xmlText.Contains("</WLANProfile>")))
                        {
                            errors += "<WLANProfile> not found or Empty" + '\r' + '\n';
                        }


                        // A file that has <name> but none of <SSIDConfig>, <connectionType>,
                        // <connectionMode> or <MSM> is a delete request. Anything else is treated
                        // as a profile to import.
                        if (xmlText.Contains("<name>") && !xmlText.Contains("<SSIDConfig>") && !xmlText.Contains("<connectionType>") && !xmlText.Contains("<connectionMode>") && !xmlText.Contains("<MSM>"))
                        {
                            DeleteXmlProfile(xnode, ref errors);
                        }
                        else
                        {
                            // xmlText is passed along, so the raw-text tests and the import itself
                            // both use the file exactly as it was read.
                            ImportXmlProfile(xnode, xmlText, ref errors);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        errors += "\r\n" + "Message: " + '\r' + '\n' + ex.Message + '\r' + '\n';
                        errors += "Bad config.xml Format" + '\r' + '\n' + '\r' + '\n';
                        Trace.WriteLine("{0}", ex.ToString());
                        // The report thus carries the parser's message, the format line and the
                        // full exception text.
                        errors += "\r\n" + ex.ToString() + '\r' + '\n';
                    }

                    // The setting stays 0 when the registry key or value is missing or unreadable.
                    // In that case config.xml is simply deleted and no error report is kept.
                    int saveCfgFiles = 0;
                    try
                    {
                        // Read after processing, so a change to the setting applies to the file
                        // just handled.
                        rkey = Registry.LocalMachine.OpenSubKey(regPath, false);
                        if (rkey != null)
                        {
                            // GetValue returns null for a missing value, and Convert.ToInt32(null)
                            // gives 0. Only the exact value 1 turns on backups.
                            saveCfgFiles = Convert.ToInt32(rkey.GetValue(regKey));
                            rkey.Close();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Trace.WriteLine("{0}", ex.ToString());
                    }
                    try
                    {

                        // A missing folder skips all cleanup, leaving every file as it is.
                        DirectoryInfo dir1 = new DirectoryInfo(xmlPath);
                        if (dir1 != null && dir1.Exists)
                        {
                            // The loop visits every file in the folder but acts only on the three
                            // known names.
                            foreach (System.IO.FileInfo f in dir1.GetFiles())
                            {
                                // With backups on, the previous tmp-config.in and error.txt are
                                // removed first, so the rename and CreateText below do not collide
                                // with old copies.
                                if (saveCfgFiles == 1)
                                {
                                    if (f != null && f.Exists && f.Name.Equals(xmlBkup))
                                    {
                                        f.Delete();
                                    }
                                    if (f != null && f.Exists && f.Name.Equals(xmlErr))
                                    {
                                        f.Delete();
                                    }
                                }
                                else
                                {
                                    // With backups off, the processed config.xml is removed, so
                                    // the folder is empty again for the next drop.
                                    if (f != null && f.Exists && f.Name.Equals(xmlFile))
                                    {
                                        f.Delete();
                                    }
                                }
                            }
                            // Runs after the loop, so the old backup and report are already gone
                            // when the rename and the new report happen.
                            if (saveCfgFiles == 1)
                            {
                                System.IO.File.SetAttributes(xmlPath, System.IO.File.GetAttributes(xmlPath) | FileAttributes.Normal);
                                // File.Move throws if the target exists, which is why the old
                                // tmp-config.in is deleted in the loop above. If config.xml is
                                // already gone, the exception is only traced.
                                System.IO.File.Move(System.IO.Path.Combine(xmlPath, xmlFile), System.IO.Path.Combine(xmlPath, xmlBkup));

                                // error.txt is written only when there are messages, so a
                                // successful import leaves only the backup copy.
                                if (!string.IsNullOrEmpty(errors))
                                {
                                    // CreateText creates error.txt, or overwrites it if present.
                                    // It holds only this file's messages.
                                    System.IO.StreamWriter file = System.IO.File.CreateText(System.IO.Path.Combine(xmlPath, xmlErr));
                                    if (file != null)
                                    {
                                        file.Write(errors);
                                        file.Close();
                                    }
                                }
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Trace.WriteLine("{0}", ex.ToString());
                    }
                }
            }
            // Reached only after keepWatching is found false when the loop condition is next
            // tested.
            return;
        }

        /// <summary>
        /// Picks the validator from &lt;connectionType&gt; and, for ESS, from
        /// &lt;authentication&gt;. The profile is imported through _Api only when every validator
        /// message is empty. All problems are appended to errors, which the caller writes to
        /// error.txt.
        /// </summary>
        private void ImportXmlProfile(XmlNode xnode, string xmlText, ref string errors)
        {
            // Holds the root connectionType text, or @ when the tag is absent.
            string stype = "";
            // Filled only for ESS; an IBSS profile never reads it.
            string authentication = "";

            if (!xmlText.Contains("<connectionType>") || !xmlText.Contains("</connectionType>"))
            {
                errors += "<connectionType> tag not found" + '\r' + '\n';
                // "@" matches neither IBSS nor ESS, so no validator runs. errors is already
                // non-empty, however, so the import is still refused at the check below.
                stype = "@";
            }
            else
            {
                // When the tag exists only deeper in the tree, the root-level indexer returns
                // null, stype stays empty, and the import ends with the Empty line. Padded text
                // such as ESS with spaces around it is refused the same way.
                if (xnode["connectionType"] != null)
                    stype = xnode["connectionType"].InnerText;
                // Only the exact, case-sensitive values IBSS and ESS are accepted. Anything else
                // ends the import with a message.
                if (string.IsNullOrEmpty(stype) || (!stype.Equals("IBSS") && !stype.Equals("ESS")))
                {
                    errors += "<connectionType> is Empty" + '\r' + '\n';
                    Trace.WriteLine("<connectionType> empty\r\n");
                    return;
                }
                Trace.WriteLine(string.Format("<connectionType> Length={0}, String={1}", stype.Length, stype));
            }

            // The test uses &&, so the line is added only when neither the opening nor the closing
            // tag appears; either one alone passes.
            if (!xmlText.Contains("<authentication>") && !xmlText.Contains("</authentication>"))
            {
                errors += "<authentication> not found ***1" + '\r' + '\n';
            }
            // Receives the chosen validator's messages, which are appended to errors after any
            // earlier lines.
            string profileErrors = "";
            // IBSS profiles are checked only against the open/WEP rules. Their <authentication>
            // value is not used to choose a validator.
            if (stype.Equals("IBSS"))
            {
                profileErrors = VerifyIbssEssOpenProfile(xnode, xmlText, "IBSS");
            }
            else if (stype.Equals("ESS"))
            {
                if (!xmlText.Contains("<authentication>") && !xmlText.Contains("</authentication>"))
                {
                    errors += "<authentication> not found ***2" + '\r' + '\n';
                }
                else
                {

                    XmlElement el = xnode["MSM"];
                    if ((el != null) && (el.GetElementsByTagName("authentication")[0] != null))
                        authentication = el.GetElementsByTagName("authentication")[0].InnerText;
                    else
                        authentication = string.Copy("");
                }
                Trace.WriteLine(string.Format("<authentication> Length={0}, String={1}", authentication.Length, authentication));

                // Example: an ESS profile with no authentication tag at all collects the ***1,
                // ***2 and ***3 lines before returning.
                if (string.IsNullOrEmpty(authentication))
                {
                    errors += "<authentication> not found ***3" + '\r' + '\n';
                    Trace.WriteLine("<authentication> Empty, no data ***3");
                    return;
                }

                // The match is exact and case-sensitive. An ESS authentication other than WPA2PSK,
                // WPA2 or open runs no validator, so it is not rejected here.
                if (authentication.Equals("WPA2PSK"))
                {
                    profileErrors = VerifyEssWpa2pskProfile(xnode, xmlText);
                }
                else if (authentication.Equals("WPA2"))
                {
                    profileErrors = VerifyEssWpa2EapProfile(xnode, xmlText);
                }
                else if (authentication.Equals("open"))
                {
                    profileErrors = VerifyIbssEssOpenProfile(xnode, xmlText, "ESS");
                }
            }

            errors += profileErrors;

            // Any message gathered so far, including ones from the caller, blocks the import.
            if (!errors.Equals(""))
            {
                return;
            }

            // Every validator already reports an empty name, so this check adds a line only when
            // no validator ran, for example for an ESS profile whose authentication is WPA.
            string profileName = "";
            if (xnode["name"] != null)
                profileName = xnode["name"].InnerText;
            if (string.IsNullOrEmpty(profileName))
            {
                errors += "profile <name> not found or Empty" + '\r' + '\n';
                Trace.WriteLine("profile <name> empty\r\n");
                return;
            }

            Trace.WriteLine(string.Format("profile <name> Length={0}, String={1}", profileName.Length, profileName));

            // The raw file text is passed through unchanged, and the profile name is taken from
            // the root <name> element.
            if (_Api != null && _Api.ImportProfile(xmlText, profileName))
            {
                // The timestamp is set only when ImportProfile returns true.
                if (_acuMain != null)
                    _acuMain._lastProfileChange = System.DateTime.Now;

                Trace.WriteLine(string.Format("Apply new Profile = {0}", profileName));
            }
            else
            {
                // The import call returning false, or a missing _Api, both land here.
                errors += "Fail to Import Profile \"" + profileName + "\" (if no change in config)" + '\r' + '\n';
                Trace.WriteLine(string.Format("Fail to Import Profile = {0}, (if no change in config)", profileName));
            }
        }

        /// <summary>
        /// Deletes the profile whose root &lt;name&gt; matches. An empty name adds a message and
        /// deletes nothing. A false result from DeleteProfile adds no message to errors.
        /// </summary>
        private void DeleteXmlProfile(XmlNode xnode, ref string errors)
        {
            // Runs even when errors already holds lines from the caller, because errors is never
            // read here.
            try
            {
                string profileName = "";
                if (xnode["name"] != null)
                    profileName = xnode["name"].InnerText;
                // Null, zero length and the empty string are all handled alike. The root-level
                // indexer yields the name only when it is a direct child of the root.
                if (profileName == null || profileName.Length == 0 || profileName.Equals(""))
                {
                    errors += "profile <name> not found or Empty" + '\r' + '\n';
                    Trace.WriteLine("profile <name> empty\r\n");
                    return;
                }

                // Only profileName is set on the new DCProfile; every other field keeps its
                // default when the profile is passed to DeleteProfile.
                DCProfile profile = new DCProfile();
                profile.profileName = profileName;

                // A null _Api or a false result leaves no trace line and no message.
                if (_Api != null && _Api.DeleteProfile(profile))
                {
                    if (_acuMain != null)
                        _acuMain._lastProfileChange = System.DateTime.Now;
                    Trace.WriteLine(string.Format("Deleted Profile name = {0}", profileName));
                }
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("{0}", ex.ToString());
                // The full exception text goes into the report, which is kept only when backups
                // are on.
                errors += "\r\n" + ex.ToString() + '\r' + '\n';
            }
        }

        /// <summary>
        /// Building an instance starts the watcher thread at once. The watcher, the thread and
        /// keepWatching are static, so they are shared by every instance.
        /// </summary>
        public UserConfigXmlProfile(DCApiHelper Api, UserCntlAcuMain aMain)
        {
            // Both fields are assigned before the thread starts, so the watcher thread finds them
            // set when it imports or deletes.
            _acuMain = aMain;
            _Api = Api;

            // The thread runs ThreadConfigXml until DiposeXmlResource clears keepWatching and aborts the
            // thread.
            xmlThd = new Thread(new ThreadStart(ThreadConfigXml));
            // The name identifies this thread in debuggers and thread listings.
            xmlThd.Name = "XmlMonitoringThread";
            // A thread created this way is a foreground thread by default, so it keeps the process
            // running until it ends or is aborted.
            xmlThd.Start();
        }
    }
}
