namespace RaltaRel {
    using System.Xml.Serialization;


/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.microsoft.com/networking/WLAN/profile/v1")]
public partial class WLANProfileSSIDConfigSSID {
    
    private byte[] hexField;
    
    private string nameField;
    
    private System.Xml.XmlElement[] anyField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(DataType="hexBinary", Order=0)]
    public byte[] hex {
        get {
            return this.hexField;
        }
        set {
            this.hexField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Order=1)]
    public string name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAnyElementAttribute(Order=2)]
    public System.Xml.XmlElement[] Any {
        get {
            return this.anyField;
        }
        set {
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
public partial class WLANProfileSSIDConfig {
    
    private WLANProfileSSIDConfigSSID[] sSIDField;
    
    private bool nonBroadcastField;
    
    private bool nonBroadcastFieldSpecified;
    
    private System.Xml.XmlElement[] anyField;
    
    public WLANProfileSSIDConfig() {
        this.sSIDField = new WLANProfileSSIDConfigSSID[1];
        this.sSIDField[0] = new WLANProfileSSIDConfigSSID();
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Order=1)]
    public WLANProfileSSIDConfigSSID[] SSID {
        get {
            return this.sSIDField;
        }
        set {
            this.sSIDField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Order=2)]
    public bool nonBroadcast {
        get {
            return this.nonBroadcastField;
        }
        set {
            this.nonBroadcastField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool nonBroadcastSpecified {
        get {
            return this.nonBroadcastFieldSpecified;
        }
        set {
            this.nonBroadcastFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlAnyElementAttribute(Order=3)]
    public System.Xml.XmlElement[] Any {
        get {
            return this.anyField;
        }
        set {
            this.anyField = value;
        }
    }
}
}
