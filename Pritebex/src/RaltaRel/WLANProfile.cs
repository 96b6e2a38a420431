namespace RaltaRel
{
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.microsoft.com/networking/WLAN/profile/v1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.microsoft.com/networking/WLAN/profile/v1", IsNullable=false)]
    public class WLANProfile
    {
        
        private string nameField;
        
        private WLANProfileSSIDConfig[] sSIDConfigField;
        
        private WLANProfileConnectionType connectionTypeField;
        
        private WLANProfileConnectionMode connectionModeField;
        
        private bool connectionModeFieldSpecified;
        
        private bool autoSwitchField;
        
        private bool autoSwitchFieldSpecified;
        
        private System.Xml.XmlElement[] anyField;
        
        private WLANProfileMSM mSMField;
        
        private WLANProfileIHV iHVField;
        
        private System.Xml.XmlElement[] any1Field;

	private Pritebex.ObviZo.DCProfile profile;

	public WLANProfile()
	{
		profile = new Pritebex.ObviZo.DCProfile();
		MSM = new WLANProfileMSM();
		SSIDConfig = new WLANProfileSSIDConfig[1];
		SSIDConfig[0] = new WLANProfileSSIDConfig();
		IHV = new WLANProfileIHV();
	}

#region set_and_get_methods
	// Methods to convert from and to the pure managed DCProfile class

	[System.Xml.Serialization.XmlIgnoreAttribute()]
	public Pritebex.ObviZo.DCProfile Profile
	{
		get
		{
			
			profile.profileName = name ;
			profile.ssid = this.SSIDConfig[0].SSID[0].name;
			if ( this.connectionModeFieldSpecified )
			{
				profile.autoConnect = this.connectionMode == WLANProfileConnectionMode.auto;
			}
	
			profile.nonBroadcast = this.SSIDConfig[0].nonBroadcast;
			profile.authentication = this.GetDCAuthentication();
			profile.encryption = this.GetDCEncryption();
			profile.networkType = this.GetNetworkType();
			profile.eap = this.GetEapType();
			profile.eapType = this.MSM.security.OneX.EAPConfig.EapHostConfig.EapMethod.Type;
			profile.eapAuthorId = (int) this.MSM.security.OneX.EAPConfig.EapHostConfig.EapMethod.AuthorId;
			profile.keyIndex = this.MSM.security.keyIndex;
			if (( profile.authentication == Pritebex.ObviZo.DCAuthMethod.DC_Auth_WPA2PSK) ||
				( profile.authentication == Pritebex.ObviZo.DCAuthMethod.DC_Auth_WPAPSK) ||
				( profile.encryption == Pritebex.ObviZo.DCEncryptionMethod.DC_Encrypt_WEP104 ) || 
				( profile.encryption == Pritebex.ObviZo.DCEncryptionMethod.DC_Encrypt_WEP40) )
			{
				profile.WPA2PSK = MSM.security.sharedKey.keyMaterial;
				profile.protectedVal = MSM.security.sharedKey.ProtectedField;
			}

			return profile;
		}
		set
		{
			const bool AUTOCONNECT = true;

			this.name				= value.profileName;
			this.SSIDConfig[0].nonBroadcastSpecified = value.nonBroadcast;
			this.SSIDConfig[0].nonBroadcast = value.nonBroadcast;
			this.SSIDConfig[0].SSID[0].name = value.ssid;


			this.connectionModeSpecified = true;
			this.connectionMode = value.autoConnect == AUTOCONNECT ? 
				WLANProfileConnectionMode.auto : WLANProfileConnectionMode.manual;


			this.SetAuthentication( value );
			this.SetEncryption( value );
			this.SetNetworkType( value );

			this.SetEapType( value );

			this.MSM.security.authEncryption.useOneX = this.MSM.security.authEncryption.authentication == WLANProfileMSMSecurityAuthEncryptionAuthentication.WPA2 ||
				this.MSM.security.authEncryption.authentication == WLANProfileMSMSecurityAuthEncryptionAuthentication.WPA ||
				value.authentication == Pritebex.ObviZo.DCAuthMethod.DC_Auth_OneX;
			this.MSM.security.sharedKey.keyMaterial = null;
			if (( value.authentication == Pritebex.ObviZo.DCAuthMethod.DC_Auth_WPA2PSK) ||
				( value.authentication == Pritebex.ObviZo.DCAuthMethod.DC_Auth_WPAPSK) ||
				( this.MSM.security.authEncryption.encryption == WLANProfileMSMSecurityAuthEncryptionEncryption.WEP ))
			{
				this.MSM.security.sharedKey.keyType = this.MSM.security.authEncryption.encryption == WLANProfileMSMSecurityAuthEncryptionEncryption.WEP ?
					WLANProfileMSMSecuritySharedKeyKeyType.networkKey : WLANProfileMSMSecuritySharedKeyKeyType.passPhrase;
				this.MSM.security.sharedKey.ProtectedField = value.protectedVal;
				this.MSM.security.sharedKey.keyMaterial = value.WPA2PSK;
				if ( this.MSM.security.authEncryption.encryption == WLANProfileMSMSecurityAuthEncryptionEncryption.WEP )
				{
					this.MSM.security.keyIndex = value.keyIndex;
				}
			}
		}
	}

	/// <summary>
	/// The IHV element is written only when an OUI header has been set (CCKM).
	/// </summary>
	public bool ShouldSerializeIHV()
	{
		return this.IHV != null && this.IHV.OUIHeader.OUI != null;
	}

	private void SetAuthentication( Pritebex.ObviZo.DCProfile dcProfile )
	{
		
		switch ( dcProfile.authentication )
		{
			case Pritebex.ObviZo.DCAuthMethod.DC_Auth_Open:
				this.MSM.security.authEncryption.authentication = WLANProfileMSMSecurityAuthEncryptionAuthentication.open;
				break;

			case Pritebex.ObviZo.DCAuthMethod.DC_Auth_Share:
				this.MSM.security.authEncryption.authentication = WLANProfileMSMSecurityAuthEncryptionAuthentication.shared;
				break;
		
			case Pritebex.ObviZo.DCAuthMethod.DC_Auth_WPA2PSK:
				this.MSM.security.authEncryption.authentication = WLANProfileMSMSecurityAuthEncryptionAuthentication.WPA2PSK;
				break;

			case Pritebex.ObviZo.DCAuthMethod.DC_Auth_WPAPSK:
				this.MSM.security.authEncryption.authentication = WLANProfileMSMSecurityAuthEncryptionAuthentication.WPAPSK;
				break;

			case Pritebex.ObviZo.DCAuthMethod.DC_Auth_WPA2:
				this.MSM.security.authEncryption.authentication = WLANProfileMSMSecurityAuthEncryptionAuthentication.WPA2;
				break;

			case Pritebex.ObviZo.DCAuthMethod.DC_Auth_WPA:
				this.MSM.security.authEncryption.authentication = WLANProfileMSMSecurityAuthEncryptionAuthentication.WPA;
				break;
			
			case Pritebex.ObviZo.DCAuthMethod.DC_Auth_CCKM:
	
				this.IHV.OUIHeader.OUI = new byte[3];
				this.IHV.OUIHeader.type = new byte[1];
				this.IHV.OUIHeader.OUI[0] = 0;
				this.IHV.OUIHeader.OUI[1] = 0x03;
				this.IHV.OUIHeader.OUI[2] = 0x7f;
				this.IHV.OUIHeader.type[0] = 0;
			
				break;
			

			default:
				this.MSM.security.authEncryption.authentication = WLANProfileMSMSecurityAuthEncryptionAuthentication.open;
				break;
		}

	}

	private Pritebex.ObviZo.DCAuthMethod GetDCAuthentication()
	{
		Pritebex.ObviZo.DCAuthMethod dcAuthentication = Pritebex.ObviZo.DCAuthMethod.DC_Auth_Unknown;
		string IHVXml;

		if ( ( this.IHV.OUIHeader.OUI != null && this.IHV.OUIHeader.type != null ) &&
             this.IHV.OUIHeader.OUI[0] == 0x00 && this.IHV.OUIHeader.OUI[1] == 0x03 && 
			(this.IHV.OUIHeader.OUI[2] == 0x7F) && this.IHV.OUIHeader.type[0] == 0x00 && 
			(this.IHV.security != null))
		{
			IHVXml = this.IHV.security.InnerXml;
			if (IHVXml.Contains("<cckm>"))
			{
				return Pritebex.ObviZo.DCAuthMethod.DC_Auth_CCKM;
			}
		}
		
		switch( this.MSM.security.authEncryption.authentication )
		{
			case WLANProfileMSMSecurityAuthEncryptionAuthentication.open:
				dcAuthentication = Pritebex.ObviZo.DCAuthMethod.DC_Auth_Open;
				if (MSM.security.authEncryption.useOneX)
				{
					dcAuthentication = Pritebex.ObviZo.DCAuthMethod.DC_Auth_OneX;
				}
				break; 
			case WLANProfileMSMSecurityAuthEncryptionAuthentication.shared:
				dcAuthentication = Pritebex.ObviZo.DCAuthMethod.DC_Auth_Share;
				break;
			case WLANProfileMSMSecurityAuthEncryptionAuthentication.WPA:
				dcAuthentication = Pritebex.ObviZo.DCAuthMethod.DC_Auth_WPA;
				break;
			case WLANProfileMSMSecurityAuthEncryptionAuthentication.WPAPSK:
				dcAuthentication = Pritebex.ObviZo.DCAuthMethod.DC_Auth_WPAPSK;
				break;
			case WLANProfileMSMSecurityAuthEncryptionAuthentication.WPA2:
				dcAuthentication = Pritebex.ObviZo.DCAuthMethod.DC_Auth_WPA2;
				break;
			case WLANProfileMSMSecurityAuthEncryptionAuthentication.WPA2PSK:
				dcAuthentication = Pritebex.ObviZo.DCAuthMethod.DC_Auth_WPA2PSK;
				break;
		}
		return dcAuthentication;

	}


	private void SetEncryption( Pritebex.ObviZo.DCProfile dcProfile )
	{

		WLANProfileMSMSecurityAuthEncryptionEncryption encryption = WLANProfileMSMSecurityAuthEncryptionEncryption.none;
		
		switch( dcProfile.encryption )
		{
			case Pritebex.ObviZo.DCEncryptionMethod.DC_Encrypt_WEP104:
			case Pritebex.ObviZo.DCEncryptionMethod.DC_Encrypt_WEP40:
				encryption = WLANProfileMSMSecurityAuthEncryptionEncryption.WEP;
				break;
			case Pritebex.ObviZo.DCEncryptionMethod.DC_Encrypt_Tkip:
				encryption = WLANProfileMSMSecurityAuthEncryptionEncryption.TKIP;
				break;
			case Pritebex.ObviZo.DCEncryptionMethod.DC_Encrypt_AES:
				encryption = WLANProfileMSMSecurityAuthEncryptionEncryption.AES;
				break;
			default:
				break;

		}

		this.MSM.security.authEncryption.encryption = encryption;
	}

	private Pritebex.ObviZo.DCEncryptionMethod GetDCEncryption()
	{
		Pritebex.ObviZo.DCEncryptionMethod dcEncryption = Pritebex.ObviZo.DCEncryptionMethod.DC_Encrypt_Unknown;
		switch (this.MSM.security.authEncryption.encryption )
		{
			case WLANProfileMSMSecurityAuthEncryptionEncryption.none :				
				dcEncryption = Pritebex.ObviZo.DCEncryptionMethod.DC_Encrypt_None;
				break;
			case WLANProfileMSMSecurityAuthEncryptionEncryption.WEP :			
				dcEncryption = Pritebex.ObviZo.DCEncryptionMethod.DC_Encrypt_WEP104;
				break;
			case WLANProfileMSMSecurityAuthEncryptionEncryption.TKIP :			
				dcEncryption = Pritebex.ObviZo.DCEncryptionMethod.DC_Encrypt_Tkip;
				break;
			case WLANProfileMSMSecurityAuthEncryptionEncryption.AES :			
				dcEncryption = Pritebex.ObviZo.DCEncryptionMethod.DC_Encrypt_AES;
				break;
			default:
				break;
		}

		return dcEncryption;
	}



	private void SetNetworkType( Pritebex.ObviZo.DCProfile dcprofile )
	{
		switch( dcprofile.networkType )
		{
			case Pritebex.ObviZo.DCNetworkType.DC_Infrastructure :
				this.connectionType = WLANProfileConnectionType.ESS;
				break;
			case Pritebex.ObviZo.DCNetworkType.DC_AdHoc :
				this.connectionType = WLANProfileConnectionType.IBSS;
				break;
			default :
				this.connectionType = WLANProfileConnectionType.ESS;
				break;
		}
	}

	private Pritebex.ObviZo.DCNetworkType GetNetworkType()
	{
		Pritebex.ObviZo.DCNetworkType networkType = Pritebex.ObviZo.DCNetworkType.DC_Infrastructure;
		
		switch( this.connectionType )
		{
			case WLANProfileConnectionType.ESS :
				networkType = Pritebex.ObviZo.DCNetworkType.DC_Infrastructure;
				break;
			default :
				networkType = Pritebex.ObviZo.DCNetworkType.DC_AdHoc;
				break;
		}
		return networkType;
	}


	private void SetEapType( Pritebex.ObviZo.DCProfile dcprofile )
	{
		int type = 0;
		int id = 0;

		switch ( dcprofile.eap )
		{
			case Pritebex.ObviZo.DCEapType.DC_PeapMSChap :  type = 25; break;
			case Pritebex.ObviZo.DCEapType.DC_TLS :  type = 13; break;
			case Pritebex.ObviZo.DCEapType.DC_TTLS :  type = 21; break;
			case Pritebex.ObviZo.DCEapType.DC_CiscoLeap :  type = 17; id = 9; break;
			case Pritebex.ObviZo.DCEapType.DC_CiscoFast :  type = 43; id = 9; break;
			case Pritebex.ObviZo.DCEapType.DC_CiscoPeapGTC :  type = 25; id = 9; break;
			case Pritebex.ObviZo.DCEapType.DC_EapSim :  type = 18; break;
			case Pritebex.ObviZo.DCEapType.DC_IgxTTLS :  type = 21; id = 0x00000020; break;
			case Pritebex.ObviZo.DCEapType.DC_IgxTLS :  type = 13; id = 0x00000020; break;
			case Pritebex.ObviZo.DCEapType.DC_IgxPeap :  type = 25; id = 0x00000020; break;
			default :  break;
		}
		this.MSM.security.OneX.EAPConfig.EapHostConfig.EapMethod.Type = (byte) type;
		this.MSM.security.OneX.EAPConfig.EapHostConfig.EapMethod.AuthorId = (uint) id;
	}



	private Pritebex.ObviZo.DCEapType GetEapType()
	{

		Pritebex.ObviZo.DCEapType dcEapType =  Pritebex.ObviZo.DCEapType.DC_EapUnknown;

		int type = this.MSM.security.OneX.EAPConfig.EapHostConfig.EapMethod.Type;
		int id = (int) this.MSM.security.OneX.EAPConfig.EapHostConfig.EapMethod.AuthorId;

		switch ( type )
		{
			case 25:  /* PEAP */
				if( id == 9 )  /* Cisco */
				{
					dcEapType = Pritebex.ObviZo.DCEapType.DC_CiscoPeapGTC;
				}
				else if( id == 0x20 )  /* Igx */
				{
					dcEapType = Pritebex.ObviZo.DCEapType.DC_IgxPeap;
				}
				else
				{
					dcEapType = Pritebex.ObviZo.DCEapType.DC_PeapMSChap;
				}
				break;

			case 21:  /* TTLS */
				if( id == 0x20 )  /* Igx */
				{
					dcEapType = Pritebex.ObviZo.DCEapType.DC_IgxTTLS;
				}
				else
				{
					dcEapType = Pritebex.ObviZo.DCEapType.DC_TTLS;
				}
				break;

			case 43:  /* FAST */
				if( id == 9 )  /* Cisco */
				{
					dcEapType = Pritebex.ObviZo.DCEapType.DC_CiscoFast;
				}
				break;

			case 13: /* TLS */
				if( id == 0x20 )  /* Igx */
				{
					dcEapType = Pritebex.ObviZo.DCEapType.DC_IgxTLS;
				}
				else
				{
					dcEapType = Pritebex.ObviZo.DCEapType.DC_TLS;
				}
				break;

			case 17: /* LEAP */
				if( id == 9 )  /* Cisco */
				{
					dcEapType = Pritebex.ObviZo.DCEapType.DC_CiscoLeap;
				}
				break;

			case 18:  /* SIM */
				dcEapType = Pritebex.ObviZo.DCEapType.DC_EapSim;
				break;
				
			default:
				break;
		}

		return dcEapType;
	}
#endregion set_and_get
		






		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
		public string name
		{
			get
			{
				return this.nameField;
			}
			set
			{
				this.nameField = value;
			}
		}

		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("SSIDConfig", Order=1)]
		public WLANProfileSSIDConfig[] SSIDConfig
		{
			get
			{
				return this.sSIDConfigField;
			}
			set
			{
				this.sSIDConfigField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order=2)]
		public WLANProfileConnectionType connectionType
		{
			get
			{
				return this.connectionTypeField;
			}
			set
			{
				this.connectionTypeField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order=3)]
		public WLANProfileConnectionMode connectionMode
		{
			get
			{
				return this.connectionModeField;
			}
			set
			{
				this.connectionModeField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool connectionModeSpecified
		{
			get
			{
				return this.connectionModeFieldSpecified;
			}
			set
			{
				this.connectionModeFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order=4)]
		public bool autoSwitch
		{
			get
			{
				return this.autoSwitchField;
			}
			set
			{
				this.autoSwitchField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool autoSwitchSpecified
		{
			get
			{
				return this.autoSwitchFieldSpecified;
			}
			set
			{
				this.autoSwitchFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order=5)]
		public WLANProfileMSM MSM
		{
			get
			{
				return this.mSMField;
			}
			set
			{
				this.mSMField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Order=6)]
		public WLANProfileIHV IHV
		{
			get
			{
				return this.iHVField;
			}
			set
			{
				this.iHVField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAnyElementAttribute(Order=7)]
		public System.Xml.XmlElement[] Any1
		{
			get
			{
				return this.any1Field;
			}
			set
			{
				this.any1Field = value;
			}
		}
	}
}
