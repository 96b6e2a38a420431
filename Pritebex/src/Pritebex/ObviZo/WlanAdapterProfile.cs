/*
 * Converts between DCProfile objects and WLAN profile XML, and moves that XML into and out of the
 * native WLAN profile store of one interface; it also handles EAP method dialogs and stored EAP
 * user credentials. ProfileToXml serializes a WLANProfile wrapper with the shared XmlSerializer,
 * then patches the resulting XmlDocument with elements the serialized classes lack. XmlToProfile
 * deserializes the XML and reads those same elements back by XPath, using the prefixes bound in
 * Namespaces. The store methods call the native API with Handle and a local copy of m_intfGuid,
 * and GetProfileXml records its status in m_errorCode, which callers turn into null results or a
 * DCException. Native buffers are released with their matching free call once their contents are
 * copied.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using RaltaRel;

namespace Pritebex.ObviZo
{
    /// <summary>
    /// Profiles of the interface: DCProfile converts to and from the WLAN profile XML through
    /// RaltaRel.WLANProfile and XmlSerializer. The settings the XML classes do not carry (fast
    /// roaming, 802.1X mode, single sign-on, FIPS, the vendor section) are written into and read
    /// from the serialized document by their schema element names.
    /// </summary>
    internal unsafe partial class WlanAdapter
    {
        /// <summary>
        /// Namespace URIs of the profile schemas; Namespaces binds them to the XPath prefixes p,
        /// v2, x, e and c, and ProfileToXml creates its added elements in them.
        /// </summary>
        private const string NS_PROFILE = "http://www.microsoft.com/networking/WLAN/profile/v1";
        private const string NS_PROFILE_V2 = "http://www.microsoft.com/networking/WLAN/profile/v2";
        private const string NS_ONEX = "http://www.microsoft.com/networking/OneX/v1";
        private const string NS_EAPHOST = "http://www.microsoft.com/provisioning/EapHostConfig";
        private const string NS_EAPCOMMON = "http://www.microsoft.com/provisioning/EapCommon";

        /// <summary>
        /// One serializer, built once in the static initializer and shared by both conversion
        /// directions.
        /// </summary>
        private static XmlSerializer m_serializer = new XmlSerializer(typeof(WLANProfile));

        #region XML conversion

        /// <summary>
        /// XPath matches elements by namespace URI, so these prefixes work whatever prefixes the
        /// XML text itself uses; every query in this class relies on them.
        /// </summary>
        private static XmlNamespaceManager Namespaces(XmlDocument doc)
        {
            XmlNamespaceManager nsm = new XmlNamespaceManager(doc.NameTable);
            nsm.AddNamespace("p", NS_PROFILE);
            nsm.AddNamespace("v2", NS_PROFILE_V2);
            nsm.AddNamespace("x", NS_ONEX);
            nsm.AddNamespace("e", NS_EAPHOST);
            nsm.AddNamespace("c", NS_EAPCOMMON);
            return (nsm);
        }

        /// <summary>
        /// A null text leaves the element empty, which is how container elements such as
        /// singleSignOn are built before their children are appended.
        /// </summary>
        private static XmlElement NewElement(XmlDocument doc, string name, string ns, string text)
        {
            XmlElement e = doc.CreateElement(name, ns);
            if (text != null)
            {
                e.InnerText = text;
            }
            return (e);
        }

        /// <summary>
        /// The profile XML of profile. eapXml, when given, replaces the EapHostConfig of an 802.1X
        /// profile.
        /// </summary>
        public static string ProfileToXml(DCProfile profile, string eapXml)
        {
            // autoSwitchSpecified decides whether XmlSerializer writes autoSwitch at all, so the
            // element appears only for an auto-connect infrastructure profile; for example, an ad
            // hoc profile never gets it.
            WLANProfile wlanProfile = new WLANProfile();
            wlanProfile.Profile = profile;
            wlanProfile.autoSwitch = profile.autoSwitch;
            wlanProfile.autoSwitchSpecified = profile.autoConnect && (profile.networkType == DCNetworkType.DC_Infrastructure);
            // Either vendor setting fills the IHV header with this OUI and type; on reading,
            // XmlToProfile treats any IHV element as athConnEnabled.
            if (profile.athConnEnabled || profile.athConnParamsCCKM)
            {
                wlanProfile.IHV.OUIHeader.OUI = new byte[] { 0x00, 0x03, 0x7f };
                wlanProfile.IHV.OUIHeader.type = new byte[] { 0x00 };
            }

            // Serializing into an XmlDocument rather than a string lets the later steps insert
            // elements at XPath positions before any text is produced; the empty-prefix mapping
            // makes the profile namespace the default.
            XmlDocument doc = new XmlDocument();
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", NS_PROFILE);
            using (XmlWriter xw = doc.CreateNavigator().AppendChild())
            {
                m_serializer.Serialize(xw, wlanProfile, ns);
            }

            XmlNamespaceManager nsm = Namespaces(doc);
            XmlElement security = (XmlElement)doc.SelectSingleNode("/p:WLANProfile/p:MSM/p:security", nsm);
            XmlElement oneX = (XmlElement)doc.SelectSingleNode("/p:WLANProfile/p:MSM/p:security/x:OneX", nsm);
            // The additions need both security and its OneX child; without OneX, the fast roaming,
            // FIPS, authMode, single sign-on and EAP replacement steps are all skipped.
            if ((security != null) && (oneX != null))
            {
                // Schema order: ... keyIndex, PMKCacheMode, PMKCacheTTL, PMKCacheSize, preAuthMode, OneX.
                if ((profile.fastRoaming != null) && profile.fastRoaming.PMKCacheMode)
                {
                    // Each element is inserted before OneX so it lands in the schema order given
                    // above. TTL, size and throttle are optional strings written verbatim, while
                    // preAuthMode is always written as enabled or disabled once the cache mode is
                    // on.
                    security.InsertBefore(NewElement(doc, "PMKCacheMode", NS_PROFILE, "enabled"), oneX);
                    if (profile.fastRoaming.PMKCacheTTL != null)
                    {
                        security.InsertBefore(NewElement(doc, "PMKCacheTTL", NS_PROFILE, profile.fastRoaming.PMKCacheTTL), oneX);
                    }
                    if (profile.fastRoaming.PMKCacheSize != null)
                    {
                        security.InsertBefore(NewElement(doc, "PMKCacheSize", NS_PROFILE, profile.fastRoaming.PMKCacheSize), oneX);
                    }
                    security.InsertBefore(NewElement(doc, "preAuthMode", NS_PROFILE, profile.fastRoaming.preAuthMode ? "enabled" : "disabled"), oneX);
                    if (profile.fastRoaming.preAuthThrottle != null)
                    {
                        security.InsertBefore(NewElement(doc, "preAuthThrottle", NS_PROFILE, profile.fastRoaming.preAuthThrottle), oneX);
                    }
                }
                if (profile.FIPSMode)
                {
                    // FIPSMode is in the v2 namespace and is appended at the end of security;
                    // false is expressed by leaving the element out.
                    security.AppendChild(NewElement(doc, "FIPSMode", NS_PROFILE_V2, "true"));
                }

                // OneX order: ... authMode, singleSignOn, EAPConfig.
                XmlNode eapConfig = oneX.SelectSingleNode("x:EAPConfig", nsm);
                // InsertBefore with a null reference node appends at the end, so when the
                // serializer wrote no EAPConfig, authMode and singleSignOn still go after the
                // existing OneX children.
                if (profile.authMode != null)
                {
                    oneX.InsertBefore(NewElement(doc, "authMode", NS_ONEX, profile.authMode), eapConfig);
                }
                // singleSignOn is built only when a type is set; maxDelay is optional, while the
                // two booleans are always written as true or false.
                if ((profile.singleSignOn != null) && (profile.singleSignOn.type != null))
                {
                    XmlElement sso = NewElement(doc, "singleSignOn", NS_ONEX, null);
                    sso.AppendChild(NewElement(doc, "type", NS_ONEX, profile.singleSignOn.type));
                    if (profile.singleSignOn.maxDelay != null)
                    {
                        sso.AppendChild(NewElement(doc, "maxDelay", NS_ONEX, profile.singleSignOn.maxDelay));
                    }
                    sso.AppendChild(NewElement(doc, "allowAdditionalDialogs", NS_ONEX, profile.singleSignOn.allowAdditionalDialogs ? "true" : "false"));
                    sso.AppendChild(NewElement(doc, "userBasedVirtualLan", NS_ONEX, profile.singleSignOn.userBasedVirtualLan ? "true" : "false"));
                    oneX.InsertBefore(sso, eapConfig);
                }
                // The caller's text replaces all EAPConfig content, because RemoveAll clears both
                // children and attributes. ImportNode with a deep copy is needed because a node
                // owned by eapDoc cannot be appended to doc. A null or empty eapXml keeps what the
                // serializer produced.
                if ((eapConfig != null) && (eapXml != null) && (eapXml != ""))
                {
                    XmlDocument eapDoc = new XmlDocument();
                    eapDoc.LoadXml(eapXml);
                    eapConfig.RemoveAll();
                    eapConfig.AppendChild(doc.ImportNode(eapDoc.DocumentElement, true));
                }
            }
            // XmlToProfile reads exactly p:security/p:cckm back under IHV, so these names and this
            // namespace must match it.
            if (profile.athConnParamsCCKM)
            {
                XmlElement ihv = (XmlElement)doc.SelectSingleNode("/p:WLANProfile/p:IHV", nsm);
                XmlElement ihvSecurity = NewElement(doc, "security", NS_PROFILE, null);
                ihvSecurity.AppendChild(NewElement(doc, "cckm", NS_PROFILE, "true"));
                ihv.AppendChild(ihvSecurity);
            }

            return (DocumentToString(doc));
        }

        /// <summary>
        /// The writer's own declaration is omitted and a fixed one is prefixed; a writer over a
        /// StringWriter would otherwise declare UTF-16, which is the encoding StringWriter reports.
        /// </summary>
        private static string DocumentToString(XmlDocument doc)
        {
            StringWriter sw = new StringWriter();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;
            using (XmlWriter xw = XmlWriter.Create(sw, settings))
            {
                doc.Save(xw);
            }
            return ("<?xml version=\"1.0\"?>\r\n" + sw.ToString());
        }

        /// <summary>
        /// A missing node gives null, and callers compare the result with literals such as enabled
        /// or true, so an absent element reads as false.
        /// </summary>
        private static string NodeText(XmlNode context, string xpath, XmlNamespaceManager nsm)
        {
            XmlNode node = context.SelectSingleNode(xpath, nsm);
            return ((node == null) ? null : node.InnerText.Trim());
        }

        /// <summary>
        /// The DCProfile of a profile XML.
        /// </summary>
        public static DCProfile XmlToProfile(string xml)
        {
            // The XML is parsed twice: once by the serializer for the fields the classes carry,
            // and once as a document for the elements ProfileToXml writes by hand.
            WLANProfile wlanProfile = (WLANProfile)m_serializer.Deserialize(new StringReader(xml));
            DCProfile profile = wlanProfile.Profile;
            // autoSwitch is true only when the element was present and true, mirroring the
            // condition under which ProfileToXml writes it.
            profile.autoSwitch = wlanProfile.autoSwitchSpecified && wlanProfile.autoSwitch;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlNamespaceManager nsm = Namespaces(doc);
            XmlNode security = doc.SelectSingleNode("/p:WLANProfile/p:MSM/p:security", nsm);
            if (security != null)
            {
                // Each extra setting is overwritten from the XML, so a missing element clears it:
                // strings become null and flags false.
                profile.fastRoaming.PMKCacheMode = (NodeText(security, "p:PMKCacheMode", nsm) == "enabled");
                profile.fastRoaming.PMKCacheTTL = NodeText(security, "p:PMKCacheTTL", nsm);
                profile.fastRoaming.PMKCacheSize = NodeText(security, "p:PMKCacheSize", nsm);
                profile.fastRoaming.preAuthMode = (NodeText(security, "p:preAuthMode", nsm) == "enabled");
                profile.fastRoaming.preAuthThrottle = NodeText(security, "p:preAuthThrottle", nsm);
                profile.FIPSMode = (NodeText(security, "v2:FIPSMode", nsm) == "true");
                // authMode is reached through the OneX child of security, which is where
                // ProfileToXml inserts it.
                profile.authMode = NodeText(security, "x:OneX/x:authMode", nsm);
                XmlNode sso = security.SelectSingleNode("x:OneX/x:singleSignOn", nsm);
                // Without a singleSignOn element, the single sign-on fields keep whatever
                // deserialization left in them.
                if (sso != null)
                {
                    profile.singleSignOn.type = NodeText(sso, "x:type", nsm);
                    profile.singleSignOn.maxDelay = NodeText(sso, "x:maxDelay", nsm);
                    profile.singleSignOn.allowAdditionalDialogs = (NodeText(sso, "x:allowAdditionalDialogs", nsm) == "true");
                    profile.singleSignOn.userBasedVirtualLan = (NodeText(sso, "x:userBasedVirtualLan", nsm) == "true");
                }
            }
            XmlNode ihv = doc.SelectSingleNode("/p:WLANProfile/p:IHV", nsm);
            // Any IHV element counts as athConnEnabled, whatever its content; CCKM also needs
            // security/cckm with the text true.
            profile.athConnEnabled = (ihv != null);
            profile.athConnParamsCCKM = (ihv != null) && (NodeText(ihv, "p:security/p:cckm", nsm) == "true");
            if (profile.athConnParamsCCKM)
            {
                // CCKM is kept as WPA2 with the vendor flag, as the properties dialog saves it.
                profile.authentication = DCAuthMethod.DC_Auth_WPA2;
            }

            return (profile);
        }

        /// <summary>
        /// The EapHostConfig element of a profile XML, or "" when it has none.
        /// </summary>
        private static string EapConfigOfXml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            // The descendant search finds EapHostConfig at any depth. OuterXml includes the
            // element's own tag, so the result can be passed back to ProfileToXml as eapXml.
            XmlNode eap = doc.SelectSingleNode("//e:EapHostConfig", Namespaces(doc));
            return ((eap == null) ? "" : eap.OuterXml);
        }

        #endregion

        #region Profile store

        /// <summary>
        /// The XML of a stored profile, or null; m_errorCode keeps the result.
        /// </summary>
        private string GetProfileXml(string profileName, uint flags, out uint outFlags)
        {
            // The service allocates this buffer; it is read and freed only when the call succeeds.
            char* pXml = null;
            uint access = 0;
            // A local copy is taken because the API needs the GUID's address, and a field of a
            // class would first have to be pinned.
            Guid guid = m_intfGuid;
            string xml = null;

            // outFlags carries the requested flags in and the profile's flags out. For example,
            // ExportProfile asks for the plaintext key, and GetProfile learns whether the profile
            // is group-policy or per-user. fixed is required because an out parameter may refer to
            // a movable location.
            outFlags = flags;
            fixed (uint* pFlags = &outFlags)
            {
                m_errorCode = WlanApi.WlanGetProfile(Handle, &guid, profileName, null, &pXml, pFlags, &access);
            }
            if (m_errorCode == 0)
            {
                // The string reads up to the terminating null and must be copied before
                // WlanFreeMemory releases the buffer.
                xml = new String(pXml);
                WlanApi.WlanFreeMemory(pXml);
            }
            return (xml);
        }

        private uint SetProfileXml(string xml, bool overWrite)
        {
            uint reason = 0;
            Guid guid = m_intfGuid;

            // Unlike GetProfileXml, this leaves m_errorCode untouched and returns the status; the
            // reason code the service fills in is discarded.
            return (WlanApi.WlanSetProfile(Handle, &guid, 0, xml, null, overWrite ? 1 : 0, null, &reason));
        }

        /// <summary>
        /// The profile with its key as the service protects it (saved back, it stays the same key),
        /// its owner, and whether EAP user credentials are stored for it; null when it cannot be read.
        /// </summary>
        public DCProfile GetProfile(string profileName)
        {
            uint flags;
            string xml = GetProfileXml(profileName, 0, out flags);
            if (xml == null)
            {
                return (null);
            }

            DCProfile profile = XmlToProfile(xml);
            // The group-policy flag takes precedence over the per-user flag; with neither set, the
            // profile is for all users.
            profile.userType = ((flags & WlanApi.WLAN_PROFILE_GROUP_POLICY) != 0) ? DCProfileUserType.DC_GroupPolicyProfile :
                ((flags & WlanApi.WLAN_PROFILE_USER) != 0) ? DCProfileUserType.DC_PerUserProfile : DCProfileUserType.DC_AllUserProfile;
            // Only WPA, WPA2 and 802.1X profiles are checked, and a non-empty result from
            // getEapUserName marks credentials as saved; for other profiles, saveEapUserCred keeps
            // its value from XmlToProfile.
            if ((profile.authentication == DCAuthMethod.DC_Auth_WPA2) || (profile.authentication == DCAuthMethod.DC_Auth_WPA) ||
                (profile.authentication == DCAuthMethod.DC_Auth_OneX))
            {
                profile.saveEapUserCred = (getEapUserName(profileName) != "");
            }
            return (profile);
        }

        /// <summary>
        /// The profile as the service hands it out by default: the key material stays protected.
        /// </summary>
        public DCProfile GetProfileInfo(string profileName)
        {
            uint flags;
            // This is the same read as in GetProfile, but the flags are discarded and there is no
            // owner or credential lookup.
            string xml = GetProfileXml(profileName, 0, out flags);
            if (xml == null)
            {
                return (null);
            }
            return (XmlToProfile(xml));
        }

        /// <summary>
        /// The names of the stored profiles in priority order, or null.
        /// </summary>
        public string[] GetProfileNames()
        {
            WlanApi.WLAN_PROFILE_INFO_LIST* pList = null;
            Guid guid = m_intfGuid;
            uint i;

            m_errorCode = WlanApi.WlanGetProfileList(Handle, &guid, null, &pList);
            if (m_errorCode != 0)
            {
                return (null);
            }
            // The dwNumberOfItems entries lie contiguously from ProfileInfo onward, so pInfo is
            // indexed past the first declared entry. An empty store yields an empty array, not
            // null.
            string[] names = new string[pList->dwNumberOfItems];
            WlanApi.WLAN_PROFILE_INFO* pInfo = &pList->ProfileInfo;
            for (i = 0; i < names.Length; i++)
            {
                names[i] = new String(pInfo[i].strProfileName);
            }
            // Freed only after every name has been copied into a managed string.
            WlanApi.WlanFreeMemory(pList);
            return (names);
        }

        /// <summary>
        /// Stores profile, replacing one of the same name; a host profile configures the hosted
        /// network instead.
        /// </summary>
        public uint CreateNewProfile(DCProfile profile)
        {
            if (profile is DCHostProfile)
            {
                // A host profile never reaches the profile store; its status comes from the hosted
                // network call.
                return (SetHostedNetworkProfile((DCHostProfile)profile));
            }
            // A new profile has no EAP text to merge, so the serializer's own EAPConfig stays, and
            // an existing profile of the same name is always overwritten.
            return (SetProfileXml(ProfileToXml(profile, null), true));
        }

        public uint SaveProfileInfo(DCProfile profile, string eapXml)
        {
            // Like CreateNewProfile, except that eapXml replaces the EapHostConfig and there is no
            // hosted network branch.
            return (SetProfileXml(ProfileToXml(profile, eapXml), true));
        }

        /// <summary>
        /// Without overWrite a profile of the same name stays and the service answers
        /// ERROR_ALREADY_EXISTS (183).
        /// </summary>
        public uint ImportProfile(string xmlProfile, bool overWrite)
        {
            return (SetProfileXml(xmlProfile, overWrite));
        }

        public string ExportProfile(string profileName)
        {
            uint flags;
            // Unlike the other reads, this one asks for the key in plain text.
            string xml = GetProfileXml(profileName, WlanApi.WLAN_PROFILE_GET_PLAINTEXT_KEY, out flags);
            if (xml == null)
            {
                // A failed read throws with the status that GetProfileXml stored in m_errorCode,
                // rather than returning null.
                throw new DCException(new StringWlanError(m_errorCode));
            }
            return (xml);
        }

        public string getEapConfigXML(string profileName)
        {
            uint flags;
            string xml = GetProfileXml(profileName, 0, out flags);
            if (xml == null)
            {
                throw new DCException(new StringWlanError(m_errorCode));
            }
            // A readable profile without an EapHostConfig gives an empty string, while an
            // unreadable one throws.
            return (EapConfigOfXml(xml));
        }

        public uint DeleteProfile(string profileName)
        {
            Guid guid = m_intfGuid;
            // The service status is returned directly, and m_errorCode is left as it was.
            return (WlanApi.WlanDeleteProfile(Handle, &guid, profileName, null));
        }

        public uint RenameProfile(string oldName, string newName)
        {
            Guid guid = m_intfGuid;
            return (WlanApi.WlanRenameProfile(Handle, &guid, oldName, newName, null));
        }

        public uint SetProfilePosition(string profileName, uint pos)
        {
            Guid guid = m_intfGuid;
            return (WlanApi.WlanSetProfilePosition(Handle, &guid, profileName, pos, null));
        }

        /// <summary>
        /// Stores the EAP user credentials of a profile as EapHost user data for the profile's EAP
        /// method (PEAP with MS-CHAPv2 inside); empty ones replace what was stored.
        /// </summary>
        public uint seteapuserdata(string profileName, string userName, string password)
        {
            Guid guid = m_intfGuid;
            // The stored profile supplies the EAP type and author id for the credential XML; if it
            // cannot be read, the read's status is returned and nothing is stored.
            DCProfile profile = GetProfileInfo(profileName);
            if (profile == null)
            {
                return (m_errorCode);
            }

            // Escaping keeps characters such as < or & in a user name or password from breaking
            // the XML, and null becomes an empty string.
            string user = System.Security.SecurityElement.Escape(userName == null ? "" : userName);
            string pass = System.Security.SecurityElement.Escape(password == null ? "" : password);
            // The profile's type fills both EapMethod and the outer baseEap:Type, its author id
            // fills AuthorId, and the user name fills both the routing identity and the inner user
            // name; the inner method type is fixed.
            string xml = String.Format(
                "<?xml version=\"1.0\"?>" +
                "<EapHostUserCredentials xmlns=\"http://www.microsoft.com/provisioning/EapHostUserCredentials\" " +
                "xmlns:eapCommon=\"http://www.microsoft.com/provisioning/EapCommon\" " +
                "xmlns:baseEap=\"http://www.microsoft.com/provisioning/BaseEapMethodUserCredentials\">" +
                "<EapMethod><eapCommon:Type>{0}</eapCommon:Type><eapCommon:AuthorId>{1}</eapCommon:AuthorId></EapMethod>" +
                "<Credentials xmlns:eapUser=\"http://www.microsoft.com/provisioning/EapUserPropertiesV1\" " +
                "xmlns:baseEap=\"http://www.microsoft.com/provisioning/BaseEapUserPropertiesV1\" " +
                "xmlns:MsPeap=\"http://www.microsoft.com/provisioning/MsPeapUserPropertiesV1\" " +
                "xmlns:MsChapV2=\"http://www.microsoft.com/provisioning/MsChapV2UserPropertiesV1\">" +
                "<baseEap:Eap><baseEap:Type>{0}</baseEap:Type><MsPeap:EapType><MsPeap:RoutingIdentity>{2}</MsPeap:RoutingIdentity>" +
                "<baseEap:Eap><baseEap:Type>26</baseEap:Type><MsChapV2:EapType><MsChapV2:Username>{2}</MsChapV2:Username>" +
                "<MsChapV2:Password>{3}</MsChapV2:Password><MsChapV2:LogonDomain></MsChapV2:LogonDomain></MsChapV2:EapType>" +
                "</baseEap:Eap></MsPeap:EapType></baseEap:Eap></Credentials></EapHostUserCredentials>",
                profile.eapType, profile.eapAuthorId, user, pass);

            // The credentials are passed with flags 0, and the service status is returned
            // unchanged.
            return (WlanApi.WlanSetProfileEapXmlUserData(Handle, &guid, profileName, 0, xml, null));
        }

        #endregion

        #region Configuration dialogs

        public uint EditProfileUI(string profileName, HWND__* hWnd)
        {
            uint reason = 0;
            Guid guid = m_intfGuid;
            // The reason code the dialog fills in is discarded, and only the call's status is
            // returned.
            return (WlanApi.WlanUIEditProfile(WlanApi.WLAN_UI_API_VERSION, profileName, &guid, hWnd, 0 /* WLConnectionPage */, null, &reason));
        }

        /// <summary>
        /// The installed EAP methods as triples of friendly name, EAP type and author id.
        /// </summary>
        public string[] DisplayAllEAP()
        {
            WlanApi.EAP_METHOD_INFO_ARRAY methods;
            void* pError = null;
            uint i;

            // Starting empty means that, when no array comes back, the count is zero and the free
            // at the end is skipped.
            methods.dwNumberOfMethods = 0;
            methods.pEapMethods = null;
            uint ret = WlanApi.EapHostPeerGetMethods(&methods, &pError);
            if (ret != 0)
            {
                // On failure, the separate error record is freed before the exception is thrown.
                if (pError != null)
                {
                    WlanApi.EapHostPeerFreeErrorMemory(pError);
                }
                throw new DCException(new StringWlanError(ret));
            }

            // The array is flat, with three strings per method: two methods give six entries,
            // name, type, author, name, type, author. FindEapMethod walks it in steps of three,
            // and a missing friendly name becomes an empty string.
            string[] list = new string[methods.dwNumberOfMethods * 3];
            for (i = 0; i < methods.dwNumberOfMethods; i++)
            {
                WlanApi.EAP_METHOD_INFO* pInfo = &methods.pEapMethods[i];
                list[i * 3] = (pInfo->pwszFriendlyName == null) ? "" : new String(pInfo->pwszFriendlyName);
                list[i * 3 + 1] = pInfo->eaptype.type.ToString();
                list[i * 3 + 2] = pInfo->eaptype.dwAuthorId.ToString();
            }
            if (methods.pEapMethods != null)
            {
                WlanApi.EapHostPeerFreeMemory((byte*)methods.pEapMethods);
            }
            return (list);
        }

        /// <summary>
        /// Shows the EAP configuration of the profile's method in the method's own dialog and
        /// returns the resulting EapHostConfig XML. A profile not stored yet (the new-profile
        /// wizard) has no EAP configuration: the method's dialog then starts from a new one.
        /// </summary>
        public string EapConfigUI(string profileName, string eapType, HWND__* hWnd)
        {
            uint flags;
            string xml = GetProfileXml(profileName, 0, out flags);
            // A profile that cannot be read passes null, which EapConfigUItemp sends to the method
            // as an empty configuration.
            return (EapConfigUItemp((xml == null) ? null : EapConfigOfXml(xml), eapType, hWnd));
        }

        /// <summary>
        /// Shows eapXml (an EapHostConfig) in the configuration dialog of the method named eapType
        /// and returns the EapHostConfig the dialog hands back. The configuration travels to the
        /// method as the XML text; a cancelled or failed dialog returns eapXml unchanged.
        /// </summary>
        public string EapConfigUItemp(string eapXml, string eapType, HWND__* hWnd)
        {
            // The method is found by friendly name first, and otherwise taken from the XML itself.
            WlanApi.EAP_METHOD_TYPE method = FindEapMethod(eapType, eapXml);
            // The bytes carry no terminator; a null eapXml becomes zero bytes.
            byte[] configIn = Encoding.UTF8.GetBytes(eapXml == null ? "" : eapXml);
            uint sizeOut = 0;
            byte* pConfigOut = null;
            void* pError = null;
            uint ret;

            fixed (byte* pConfigIn = configIn)
            {
                ret = WlanApi.EapHostPeerInvokeConfigUI(hWnd, 0, method, (uint)configIn.Length, pConfigIn, &sizeOut, &pConfigOut, &pError);
            }
            // The error record is freed whether or not the call succeeded.
            if (pError != null)
            {
                WlanApi.EapHostPeerFreeErrorMemory(pError);
            }
            if (ret != 0)
            {
                return (eapXml);
            }

            // Trailing null characters in the returned buffer are trimmed off, and the string is
            // copied before the buffer is freed.
            string result = Encoding.UTF8.GetString(pConfigOut, (int)sizeOut).TrimEnd('\0');
            if (pConfigOut != null)
            {
                WlanApi.EapHostPeerFreeMemory(pConfigOut);
            }
            return (result);
        }

        /// <summary>
        /// The installed method whose friendly name is eapType; otherwise the method eapXml names.
        /// </summary>
        private WlanApi.EAP_METHOD_TYPE FindEapMethod(string eapType, string eapXml)
        {
            // default gives type 0 and author 0 when neither source names a method.
            WlanApi.EAP_METHOD_TYPE method = default(WlanApi.EAP_METHOD_TYPE);
            string[] list = DisplayAllEAP();
            int i;

            // The i + 2 bound stops before an incomplete triple. The first friendly name that
            // matches wins, and its decimal type and author text are parsed back into numbers.
            for (i = 0; (i + 2) < list.Length; i += 3)
            {
                if (list[i] == eapType)
                {
                    method.type = Convert.ToByte(list[i + 1]);
                    method.dwAuthorId = Convert.ToUInt32(list[i + 2]);
                    return (method);
                }
            }
            // The fallback reads EapMethod's Type and AuthorId from the EapHostConfig; a missing
            // element leaves its part at 0.
            if ((eapXml != null) && (eapXml != ""))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(eapXml);
                XmlNamespaceManager nsm = Namespaces(doc);
                string type = NodeText(doc, "//e:EapMethod/c:Type", nsm);
                string author = NodeText(doc, "//e:EapMethod/c:AuthorId", nsm);
                method.type = (type == null) ? (byte)0 : Convert.ToByte(type);
                method.dwAuthorId = (author == null) ? 0 : Convert.ToUInt32(author);
            }
            return (method);
        }

        #endregion
    }
}
