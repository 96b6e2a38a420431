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
}
