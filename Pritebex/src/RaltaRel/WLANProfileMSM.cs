namespace RaltaRel
{
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.microsoft.com/networking/WLAN/profile/v1")]
    public class WLANProfileMSMConnectivity
    {
        
        private WLANProfileMSMConnectivityPhyType[] phyTypeField;
        
        private System.Xml.XmlElement[] anyField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("phyType")]
        public WLANProfileMSMConnectivityPhyType[] phyType
        {
            get
            {
                return this.phyTypeField;
            }
            set
            {
                this.phyTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any
        {
            get
            {
                return this.anyField;
            }
            set
            {
                this.anyField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.microsoft.com/networking/WLAN/profile/v1")]
    public class WLANProfileMSMSecuritySharedKey
    {
        
        private WLANProfileMSMSecuritySharedKeyKeyType keyTypeField;
        
        private bool protectedField;
        
        private string keyMaterialField;
        
        private System.Xml.XmlElement[] anyField;
        
        /// <remarks/>
        public WLANProfileMSMSecuritySharedKeyKeyType keyType
        {
            get
            {
                return this.keyTypeField;
            }
            set
            {
                this.keyTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("protected")]
        public bool ProtectedField
        {
            get
            {
                return this.protectedField;
            }
            set
            {
                this.protectedField = value;
            }
        }
        
        /// <remarks/>
        public string keyMaterial
        {
            get
            {
                return this.keyMaterialField;
            }
            set
            {
                this.keyMaterialField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any
        {
            get
            {
                return this.anyField;
            }
            set
            {
                this.anyField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.microsoft.com/networking/WLAN/profile/v1")]
    public class WLANProfileMSM
    {
        
        private WLANProfileMSMConnectivity connectivityField;
        
        private WLANProfileMSMSecurity securityField;
        
        private System.Xml.XmlElement[] anyField;
        
        public WLANProfileMSM()
        {
            this.securityField = new WLANProfileMSMSecurity();
        }
        
        /// <remarks/>
        public WLANProfileMSMConnectivity connectivity
        {
            get
            {
                return this.connectivityField;
            }
            set
            {
                this.connectivityField = value;
            }
        }
        
        /// <remarks/>
        public WLANProfileMSMSecurity security
        {
            get
            {
                return this.securityField;
            }
            set
            {
                this.securityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any
        {
            get
            {
                return this.anyField;
            }
            set
            {
                this.anyField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.microsoft.com/networking/WLAN/profile/v1")]
    public class WLANProfileMSMSecurity
    {
        
        private WLANProfileMSMSecurityAuthEncryption authEncryptionField;
        
        private WLANProfileMSMSecuritySharedKey sharedKeyField;
        
        private string keyIndexField;
        
        private System.Xml.XmlElement[] anyField;
        
        private OneX oneXField;
        
        public WLANProfileMSMSecurity()
        {
            this.authEncryptionField = new WLANProfileMSMSecurityAuthEncryption();
            this.sharedKeyField = new WLANProfileMSMSecuritySharedKey();
            this.oneXField = new OneX();
        }
        
        /// <remarks/>
        public WLANProfileMSMSecurityAuthEncryption authEncryption
        {
            get
            {
                return this.authEncryptionField;
            }
            set
            {
                this.authEncryptionField = value;
            }
        }
        
        /// <remarks/>
        public WLANProfileMSMSecuritySharedKey sharedKey
        {
            get
            {
                return this.sharedKeyField;
            }
            set
            {
                this.sharedKeyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string keyIndex
        {
            get
            {
                return this.keyIndexField;
            }
            set
            {
                this.keyIndexField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any
        {
            get
            {
                return this.anyField;
            }
            set
            {
                this.anyField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.microsoft.com/networking/OneX/v1")]
        public OneX OneX
        {
            get
            {
                return this.oneXField;
            }
            set
            {
                this.oneXField = value;
            }
        }
        
        /// <remarks/>
        public bool ShouldSerializesharedKey()
        {
            return this.sharedKeyField != null && this.sharedKeyField.keyMaterial != null;
        }
        
        /// <remarks/>
        public bool ShouldSerializeOneX()
        {
            return this.authEncryptionField != null && this.authEncryptionField.useOneX;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.microsoft.com/networking/WLAN/profile/v1")]
    public class WLANProfileMSMSecurityAuthEncryption
    {
        
        private WLANProfileMSMSecurityAuthEncryptionAuthentication authenticationField;
        
        private WLANProfileMSMSecurityAuthEncryptionEncryption encryptionField;
        
        private bool useOneXField;
        
        private System.Xml.XmlElement[] anyField;
        
        /// <remarks/>
        public WLANProfileMSMSecurityAuthEncryptionAuthentication authentication
        {
            get
            {
                return this.authenticationField;
            }
            set
            {
                this.authenticationField = value;
            }
        }
        
        /// <remarks/>
        public WLANProfileMSMSecurityAuthEncryptionEncryption encryption
        {
            get
            {
                return this.encryptionField;
            }
            set
            {
                this.encryptionField = value;
            }
        }
        
        /// <remarks/>
        public bool useOneX
        {
            get
            {
                return this.useOneXField;
            }
            set
            {
                this.useOneXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any
        {
            get
            {
                return this.anyField;
            }
            set
            {
                this.anyField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.microsoft.com/networking/WLAN/profile/v1")]
    public enum WLANProfileMSMSecurityAuthEncryptionAuthentication
    {
        
        /// <remarks/>
        open,
        
        /// <remarks/>
        shared,
        
        /// <remarks/>
        WPA,
        
        /// <remarks/>
        WPAPSK,
        
        /// <remarks/>
        WPA2,
        
        /// <remarks/>
        WPA2PSK
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.microsoft.com/networking/WLAN/profile/v1")]
    public enum WLANProfileMSMSecurityAuthEncryptionEncryption
    {
        
        /// <remarks/>
        none,
        
        /// <remarks/>
        WEP,
        
        /// <remarks/>
        TKIP,
        
        /// <remarks/>
        AES
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.microsoft.com/networking/WLAN/profile/v1")]
    public enum WLANProfileMSMSecuritySharedKeyKeyType
    {
        
        /// <remarks/>
        networkKey,
        
        /// <remarks/>
        passPhrase
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.microsoft.com/networking/WLAN/profile/v1")]
    public enum WLANProfileMSMConnectivityPhyType
    {
        
        /// <remarks/>
        a,
        
        /// <remarks/>
        b,
        
        /// <remarks/>
        g,
        
        /// <remarks/>
        n
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.microsoft.com/networking/OneX/v1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.microsoft.com/networking/OneX/v1", IsNullable=false)]
    public class OneX
    {
        
        private OneXEAPConfig eAPConfigField;
        
        public OneX()
        {
            this.eAPConfigField = new OneXEAPConfig();
        }
        
        /// <remarks/>
        public OneXEAPConfig EAPConfig
        {
            get
            {
                return this.eAPConfigField;
            }
            set
            {
                this.eAPConfigField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.microsoft.com/networking/OneX/v1")]
    public class OneXEAPConfig
    {
        
        private EapHostConfig eapHostConfigField;
        
        public OneXEAPConfig()
        {
            this.eapHostConfigField = new EapHostConfig();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.microsoft.com/provisioning/EapHostConfig")]
        public EapHostConfig EapHostConfig
        {
            get
            {
                return this.eapHostConfigField;
            }
            set
            {
                this.eapHostConfigField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.microsoft.com/provisioning/EapHostConfig")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.microsoft.com/provisioning/EapHostConfig", IsNullable=false)]
    public class EapHostConfig
    {
        
        private EapHostConfigEapMethod eapMethodField;
        
        private EapHostConfigConfig configField;
        
        public EapHostConfig()
        {
            this.eapMethodField = new EapHostConfigEapMethod();
        }
        
        /// <remarks/>
        public EapHostConfigEapMethod EapMethod
        {
            get
            {
                return this.eapMethodField;
            }
            set
            {
                this.eapMethodField = value;
            }
        }
        
        /// <remarks/>
        public EapHostConfigConfig Config
        {
            get
            {
                return this.configField;
            }
            set
            {
                this.configField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.microsoft.com/provisioning/EapHostConfig")]
    public class EapHostConfigEapMethod
    {
        
        private byte typeField;
        
        private uint vendorIdField;
        
        private uint vendorTypeField;
        
        private uint authorIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.microsoft.com/provisioning/EapCommon")]
        public byte Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.microsoft.com/provisioning/EapCommon")]
        public uint VendorId
        {
            get
            {
                return this.vendorIdField;
            }
            set
            {
                this.vendorIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.microsoft.com/provisioning/EapCommon")]
        public uint VendorType
        {
            get
            {
                return this.vendorTypeField;
            }
            set
            {
                this.vendorTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.microsoft.com/provisioning/EapCommon")]
        public uint AuthorId
        {
            get
            {
                return this.authorIdField;
            }
            set
            {
                this.authorIdField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.microsoft.com/provisioning/EapHostConfig")]
    public class EapHostConfigConfig
    {
        
        private System.Xml.XmlElement[] anyField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any
        {
            get
            {
                return this.anyField;
            }
            set
            {
                this.anyField = value;
            }
        }
    }
}
