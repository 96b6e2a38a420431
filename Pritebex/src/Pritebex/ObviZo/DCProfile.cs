using System;

namespace Pritebex.ObviZo
{
    /// <summary>
    /// Pure managed wireless profile. RaltaRel.WLANProfile converts it from and to the WLAN
    /// profile XML.
    /// </summary>
    public class DCProfile : System.IDisposable
    {
        public DCProfile()
        {
            fastRoaming = new FastRoaming();
            singleSignOn = new SingleSignOn();
        }

        public string profileName;
        public string ssid;
        public bool autoConnect;
        public bool autoSwitch;
        public bool nonBroadcast;       // true when the SSID is not broadcast
        public DCNetworkType networkType;
        public DCAuthMethod authentication;
        public DCEncryptionMethod encryption;
        public DCEapType eap;
        public int eapType;             // EAP method type of eap
        public int eapAuthorId;         // EAP author id of eap
        public string WPA2PSK;          // key material: passphrase or WEP key
        public bool protectedVal;       // key material is protected (encrypted)
        public DCProfileUserType userType;
        public bool athConnEnabled;
        public bool athConnParamsCCKM;
        public bool FIPSMode;
        public string authMode;         // 802.1X authentication mode: machineOrUser, machine, user, guest
        public bool saveEapUserCred;
        public FastRoaming fastRoaming;
        public SingleSignOn singleSignOn;

        protected int keyindex;
        protected bool bHostProfile;

        /// <summary>
        /// The WEP key index, zero-based, as text; a null text stores 0.
        /// </summary>
        public string keyIndex
        {
            get { return keyindex.ToString(); }
            set { keyindex = Convert.ToInt32(value); }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Free the object maintained resources.
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
