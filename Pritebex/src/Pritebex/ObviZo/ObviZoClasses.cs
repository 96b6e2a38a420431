using System;
using System.Net;
using System.ComponentModel;

namespace Pritebex.ObviZo
{
    /// <summary>
    /// This is a helper class for construct a 802.11 SSID string object
    /// </summary>
    [Description("This is a helper class for construct a 802.11 SSID string object")]
    public class DCSsid
    {
        /// <summary>
        /// Public constructor.
        /// Initialize the DCSsid object using a string.
        /// </summary>
        /// <param name="s"></param>
        [Description("Public constructor. Initialize the DCSsid object using a string.")]
        public DCSsid(string s)
        {
            ssidStr = s;
        }

        public string ssidStr;

    }// public class DCSsid

    public class DCEncryptionKey
    {
        /// <summary>
        /// The value of len states how many bytes of key are in use, so the array may be longer
        /// than the key itself.
        /// </summary>
        public byte[] key;
        public int len;
    }

    public class DCAllowedChannels
    {
        /// <summary>
        /// The value of len states how many entries of channel are valid.
        /// </summary>
        public byte[] channel;
        public int len;
    }

    public class DCDiagEverything
    {
        public uint HwCapWirelessModes;
    }

    public class DCDhcpConfig
    {
        public IPAddress subnet;
        public IPAddress gateway;
        public IPAddress mask;
        public DCIPRange range;
        public uint leaseTime;
    }// public class DCDhcpConfig

    /// <summary>
    /// This is a helper class used by ObviZo component.
    ///				It encapuslates wlan error code and a string of 
    ///				Descrpiton if any. It is to be used for 'read only'.
    ///				</summary>
    [Description("This is a helper class used by ObviZo component.\n\t\t\t\t It encapuslates wlan error code and a string of \n\t\t\t\t Descrpiton if any. It is to be used for 'read only'.")]
    public class StringWlanError : System.IDisposable
    {
        public uint dwWlanErrorCode;
        public string errorMsg;

        public StringWlanError(uint code)
        {
            dwWlanErrorCode = code;
            errorMsg = new System.ComponentModel.Win32Exception((int)code).Message;
        }


        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Free the object maintained resources, but do not
                // free resources that the object inherited
                // from its base classes.
            }
            else //Finalizing
            {
                // Free only those resources that the object inherited
                // from the base classes.
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // SuppressFinalize is still called even though this class declares no finalizer, which
            // keeps it consistent with derived types that might add one.
            System.GC.SuppressFinalize(this);
        }
    } //public class StringWlanError

    public class DCException : System.Exception
    {
        #region Constructor
        /// <summary>
        /// wlanError must not be null, because its message is read before the constructor body
        /// runs.
        /// </summary>
        public DCException(StringWlanError wlanError) :
            base(wlanError.errorMsg)
        {
            // The unsigned wlan error code is reinterpreted bit for bit as the exception's
            // HResult, so codes with the high bit set come out negative from GetErrorCode.
            this.HResult = (int)wlanError.dwWlanErrorCode;
        }

        public DCException(string errMsg) :
            base(errMsg)
        {
            // Errors built from a message alone always report -1, which separates them from errors
            // that carry a wlan error code.
            this.HResult = -1;
        }


        /// <summary>
        /// This constructor leaves HResult at the value set by System.Exception, not -1.
        /// </summary>
        public DCException()
        {
        }
        #endregion
        public int GetErrorCode()
        {
            return this.HResult;
        }
    }

    public struct DCSignal
    {
        /// <summary>
        /// Signal Strength estimation.
        /// signalStr is an value from 0 to 4.
        ///     0 - very low, 4 - excellent.
        /// signalDB is the estimated signal strength in Db.
        /// </summary>
        public DCSignalStrength strength;
        public int signalDB;

        public DCSignal(uint s)
        {
            // Integer division by 20 maps the raw value into five steps, so a value of 0 to 19
            // gives 0, 20 to 39 gives 1, and 80 or more would give 4 or above. For example, s = 65
            // gives level 3.
            strength = (DCSignalStrength)(s / 20);
            // Any value of 100 or more divides to 5 or higher, which lies beyond the top level, so
            // the result is clamped back to the excellent level.
            if(strength > DCSignalStrength.Excellent)
            {
                strength = DCSignalStrength.Excellent;
            }
            // The arithmetic is unsigned before the cast, so an s below 200 makes s / 2 - 100 wrap
            // around. The cast to int then brings it back to a negative number. For example, s =
            // 60 gives 30 - 100, which is -70, and s = 200 gives 0.
            signalDB = (int)(s / 2 - 100);
        }
    }
    
	public class DCRadio
	{
        public DCWirelessBand type;		//wireless band type, g or a or unknown.
        public DCRadioState state;		    //radio state: on or off
	}



    /// <summary>
    /// Contains information about a particular network.
    /// </summary>
    public class DCNetwork
    {
        // Public Properties
        public DCSsid ssid;
        /// <summary>
        /// Holds the six bytes of the BSSID as reported, read only.
        /// </summary>
        public byte[] bssid;	// six bytes of bssid,  read only
        public bool securityEnabled;  
        public DCAuthMethod authentication;   
        public DCEncryptionMethod encryption; 
        public DCSignal signal;		// the Signal class encapsulates the signal info
        public DCWirelessBand band;	// The wireless band.
        public uint channel;		// The channel the current BSS is using
        public double[] rates_mbps;	// in mbits/sec rates that are supported
        public bool wpsEnabled;		// if WPS is enabled
        public DCNetworkType type;     // the network type: ad-hoc or infrastructure
        public bool athSuperG;	// Proprietary super G support
        public bool athXR;		// Proprietary XR support
        public bool wpa;
        public bool dot11n;    //if the network supports dot11n
    }// public class DCNetwork

    public class DCEventArgs : System.EventArgs
    {
        public DCEventArgs(DCEventType type, string description)
        {
            this.type = type;
            this.description = description;
        }

        //general descrption of the event
        public string description;
        public DCEventType type;
    }


    //XML Profile

    public class FastRoaming
    {
        private bool PMKCacheModeField;
        private string PMKCacheTTLField;
        private string PMKCacheSizeField;
        private bool preAuthModeField;
        private string preAuthThrottleField;
        /// <summary>
        /// Each of these properties is a plain pass-through to its backing field. The TTL, size and
        /// throttle values are kept as strings, exactly as they were written.
        /// </summary>
        public bool PMKCacheMode
        {
            get
            {
                return this.PMKCacheModeField;
            }
            set
            {
                this.PMKCacheModeField = value;
            }
        }

        public string PMKCacheTTL
        {
            get
            {
                return this.PMKCacheTTLField;
            }
            set
            {
                this.PMKCacheTTLField = value;
            }
        }

        public string PMKCacheSize
        {
            get
            {
                return this.PMKCacheSizeField;
            }
            set
            {
                this.PMKCacheSizeField = value;
            }
        }

        public bool preAuthMode
        {
            get
            {
                return this.preAuthModeField;
            }
            set
            {
                this.preAuthModeField = value;
            }
        }

        public string preAuthThrottle
        {
            get
            {
                return this.preAuthThrottleField;
            }
            set
            {
                this.preAuthThrottleField = value;
            }
        }
    }




    public class SingleSignOn
    {
        private string typeField;
        private string maxDelayField;
        private bool allowAdditionalDialogsField;
        private bool userBasedVirtualLanField;
        public string type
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
        public string maxDelay
        {
            get
            {
                return this.maxDelayField;
            }
            set
            {
                this.maxDelayField = value;
            }
        }

        public bool allowAdditionalDialogs
        {
            get
            {
                return this.allowAdditionalDialogsField;
            }
            set
            {
                this.allowAdditionalDialogsField = value;
            }
        }

        public bool userBasedVirtualLan
        {
            get
            {
                return this.userBasedVirtualLanField;
            }
            set
            {
                this.userBasedVirtualLanField = value;
            }
        }
    }


    public class DCDevice
    {
        public String name;
        public String deviceModel;
        public IPAddress ipAddress;
        public byte[] macAddress;
        public Uri deviceUri;
        public DCDeviceType type;
        public uint AID;
        public uint StartTime;
        public uint LastTime;
    }

    public class DCHostProfile : DCProfile
    {
        /// <summary>
        /// A value of 0 for beacon interval and DTIM is what every new host profile starts with.
        /// The preamble defaults to the long/short setting, and bHostProfile marks this profile as
        /// one for hosting an access point.
        /// </summary>
        public DCHostProfile()
            :
        base()
        {
            BeaconInterval = 0;
            DTIM = 0;
            preamble = DCPreamble.DC_LONG_SHORT_Preamble;
            bHostProfile = true;
        }
        /// <summary>
        /// This property reads and writes keyindex from the base profile, so it shares that value
        /// with the base class and does not hold a separate host copy.
        /// </summary>
        public int hostKeyindex
        {
            get { return keyindex; }
            set { keyindex = value; }
        }

        /// <summary>
        /// enableWPS, wpsPin
        /// </summary>
        public bool enableWPS
        {
            // Reading this always returns false, and setting it always throws a DCException whose
            // HResult is -1.
            get
            {
                return false;
            }
            set
            {
                throw new DCException("Not Implemented.");
            }
        }
        /// <summary>
        /// Both branches hand off to the base class, so the base releases its own resources whether
        /// or not disposal was explicit.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Free the host managed resources.

                    //call the base for it to dispose of its resources.
                    base.Dispose(true);
                }
                finally { }
            }
            else
            {
                base.Dispose(false);
            }

        }
        public uint wpsPin
        {
            get
            {
                // Reading this always gives 0, and a set leaves nothing stored.
                return 0;
            }
            set { ; }
        }
        /// <summary>
        /// The value is stored here and is separate from the channel field in DCNetwork, which
        /// describes a scanned BSS.
        /// </summary>
        public uint hostChannel
        {
            get { return channel; }
            set { channel = value; }
        }
        public DCAPWirelessBand hostapBand
        {
            get { return apband; }
            set { apband = value; }
        }

        public DCPreamble hostpreamble
        {
            get { return preamble; }
            set { preamble = value; }
        }

        public int hostBeaconInterval
        {
            get { return BeaconInterval; }
            set { BeaconInterval = value; }
        }

        public int hostDTIM
        {
            get { return DTIM; }
            set { DTIM = value; }
        }


        //AP Profile: these vars are not visible to DaVinci Profile, 
        //            for they are only set by the Voyager host application.

        private DCAPWirelessBand apband;
        private uint channel;
        private DCPreamble preamble;
        private int BeaconInterval;
        private int DTIM;
        private DCDhcpConfig _dhcp;
    } //public class DCHostProfile
}
