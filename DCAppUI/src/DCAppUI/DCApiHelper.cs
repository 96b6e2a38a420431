using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Pritebex.ObviZo;
using System.Windows.Forms;

using System.Net.NetworkInformation;

using System.Net.Sockets; //for AddressFamily
using System.ComponentModel;  //for Win32Exception
using System.ServiceProcess;  //for ServiceController
using System.Diagnostics;
using System.Management;
using System.IO;

namespace DCAppUI
{    
    public class DCApiHelper
    {
        public const int MAX_ADAPTER_NAME = 128;
        public const int MAX_ADAPTER_NAME_LENGTH = 256;
        public const int MAX_ADAPTER_DESCRIPTION_LENGTH = 128;
        public const int MAX_ADAPTER_ADDRESS_LENGTH = 8;
        public const UInt32 ERROR_BUFFER_OVERFLOW = 111;  //Buffer too small to return adapter information. 
        public const int ERROR_SUCCESS = 0;
        /// <summary>
        /// Windows error code used by the profile import to detect a name clash.
        /// </summary>
        private const long ERROR_ALREADY_EXISTS = 183;

        private ObviZoVInterface _wlanInterface;
        private ProfileNameChanged _profileNameChanged;
        public CommandController CommandController;
        private FrmNetworkProperties frmNetworkProperties;
        private static DCApiHelper me;
        private DCConnectionStatus _lastStatus;
        private DCRadioState _swRadioState;
        private DCRadioState _hwRadioState;
        private Process _ICSProcess;
        
        [DllImport("Iphlpapi.dll", EntryPoint = "GetAdaptersAddresses", CharSet = CharSet.Auto)]
        static extern uint GetAdaptersAddresses(uint Family, uint flags, IntPtr Reserved, IntPtr PAdaptersAddresses, ref uint pOutBufLen);

        /// <summary>
        /// Uses the Windows API GetAdapterAddresses function to get a list of IP_ADAPTER_ADDRESSES_XP2K3 structures. 
        /// </summary>
        /// <param name="addressFamily">Family used to query for the computers adapters.</param>
        /// <param name="gaaFlags">Flags to tell API to return specfic adapters.</param>
        /// <param name="adaptersAddressesCollection">A list of IP_ADAPTER_ADDRESSES_XP2K3 structures which contain all the adpater information. Empty collection if none found.</param>
        /// <exception cref="System.ComponentModel.Win32Exception">Thrown when GetAdaperesAddresses func fails.</exception>
        public void GetAdaptersAddresses(AddressFamily addressFamily, GAA_FLAGS gaaFlags, out List<IP_ADAPTER_ADDRESSES_XP2K3> adaptersAddressesCollection)
        {
            //itialize variables
            adaptersAddressesCollection = new List<IP_ADAPTER_ADDRESSES_XP2K3>();

            uint outBufLen = (uint)Marshal.SizeOf(typeof(IP_ADAPTER_ADDRESSES_XP2K3));
            IntPtr pAdaptersAddresses = Marshal.AllocHGlobal((int)outBufLen);

            //get a list of AdaptersAddresses
            uint retVal = GetAdaptersAddresses((uint)addressFamily, (uint)gaaFlags, IntPtr.Zero, pAdaptersAddresses, ref outBufLen);

            //not enough memory so allocate more and get a list of AdaptersAddress structures
            if (retVal == ERROR_BUFFER_OVERFLOW)
            {
                // The first buffer must be freed before reallocating, because pAdaptersAddresses
                // is overwritten with the new block.
                Marshal.FreeHGlobal(pAdaptersAddresses);
                pAdaptersAddresses = Marshal.AllocHGlobal((int)outBufLen);

                retVal = GetAdaptersAddresses((uint)addressFamily, (uint)gaaFlags, IntPtr.Zero, pAdaptersAddresses, ref outBufLen);
            }

            //error so free memory
            if (retVal != ERROR_SUCCESS)
            {
                Marshal.FreeHGlobal(pAdaptersAddresses);
                throw new Win32Exception((int)retVal, "GetAdaptersAddresses did not return ERROR_SUCCESS.");
            }

            //There may be more than one IP_ADAPTER_ADDRESSES_XP2K3 structure in the list, so loop through and add IP_ADAPTER_ADDRESSES_XP2K3 structures
            //to the list collection.
            if (retVal == ERROR_SUCCESS && pAdaptersAddresses != IntPtr.Zero)
            {
                IntPtr adapaterAddressesPtr = pAdaptersAddresses;
                do
                {
                    try
                    {
                        IP_ADAPTER_ADDRESSES_XP2K3 ipAdapterInfo = new IP_ADAPTER_ADDRESSES_XP2K3();

                        //marshall pointer to structure
                        ipAdapterInfo = (IP_ADAPTER_ADDRESSES_XP2K3)Marshal.PtrToStructure(adapaterAddressesPtr, typeof(IP_ADAPTER_ADDRESSES_XP2K3));

                        //add list item.
                        adaptersAddressesCollection.Add(ipAdapterInfo);

                        //get next pointer in list
                        adapaterAddressesPtr = ipAdapterInfo.Next;
                    }
                    catch (AccessViolationException)
                    {
                        //no more data to marshal so break
                        if (pAdaptersAddresses != IntPtr.Zero)
                        {
                            Marshal.FreeHGlobal(pAdaptersAddresses);
                        }
                        throw new Win32Exception((int)retVal, "GetAdaptersAddresses did not return ERROR_SUCCESS.");
                    }

                }
                while (adapaterAddressesPtr != IntPtr.Zero);
            }

            //free
            if (pAdaptersAddresses != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(pAdaptersAddresses);
            }

        }

        /// <summary>
        /// Add event handler
        /// </summary>
        /// <param name="hdl">Event handler</param>
        public void AddEventhandler(DCEventHandler hdl)
        {
            this._wlanInterface.ProcessEvent += (hdl);
        }

        public void AddProfileNameChangedEventHandler(ProfileNameChanged handle)
        {
            this._profileNameChanged = handle;
        }
        
        ///<summary>
        ///Create an instance of this object.
        ///</summary>
        ///<returns>A <b>DCApiHelper</b> object.</returns>
        public static DCApiHelper CreateObject()
        {
            if (DCApiHelper.me != null)
            {
                return DCApiHelper.me;
            }

            try
            {
                DCApiHelper.me = new DCApiHelper();
            }
            catch
            {
                MessageBox.Show("Error");
            }
            return DCApiHelper.me;
        }
        
        public static void TRACEException(string msg, DCException e)
        {
            GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.ERR, "Get DCException when " + msg);
            GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.ERR, "errcod=" + e.GetErrorCode() +
                " " + e.Message);
        }

        public static void TRACEException(string msg)
        {
            GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.ERR, msg);
        }

        public string[] EAPtyp()
        {
            string[] profileArray = null;
            try
            {              
                profileArray = this._wlanInterface.ShowEAPArray();
            }
            catch (DCException e)
            {
                TRACEException("ShowAllEAP ", e);
                profileArray = null;
            }
            catch
            {
                TRACEException("Unknown exception when ShowAllEAP");
                profileArray = null;
            }
            return profileArray;
        }
        
        ///<summary>Open the wireless adapters that match the given adapter names.
        /// </summary>
        ///<param name="adapter">The name of the wireless adapters connecting the host system,
        ///e.g., "Pritebex AR5212 Wireless Network Adapter" to be put by names into ObviZoV2Interface 
        ///service to enable it to query
        ///and control them.
        ///If there is multiple adapters that can match the given name, they are all opened.</param>
        ///<returns>A boolean <b>true</b> is returned if the given adapter is sucessfully opened by ObviZoAdapters service.
        ///<b>false</b> is returned if error occurs.</returns>
        public bool Init(string adapter)
        {
            try
            {
                if (adapter != "")
                {
                    this._wlanInterface = new ObviZoVInterface(adapter);
                }
                else
                {
                    this._wlanInterface = new ObviZoVInterface();
                }
            }
            catch (DCException e)
            {
                TRACEException("Failed to initialize API interface.", e);
                this._wlanInterface = null;
            }
            catch
            {
                this._wlanInterface = null;
                TRACEException("unknow exception on initializing API interface.");
            }
            if (this._wlanInterface == null)
            {
                MessageBox.Show(DcError._strErrCannotInitApi, DcError._strErrTitle);
                return false;
            }
            return true;
        }


        public string GetComputerName()
        {
            return this._wlanInterface.GetSystemName();	    
        }

        public string GetIPAddress()
        {

            return this._wlanInterface.GetIpAddress();
        }

        private DCApiHelper()
        {
            this.CommandController = new CommandController(this);
        }

        ///<summary>Return the operation mode of an opened wireless adapter.
        ///</summary>
        ///<returns>A <b>DCMode</b> object.
        ///The properties of the returned objects can be read to retrieve the operation mode of the an opened wireless adapter.</returns>
        ///<exception cref="ObviZoAdapters.DCException">Thrown when internal error occurs in ObviZoAdapters service.</exception>
        ///<exception cref="System.Exception">Thrown when internal exception occurs.</exception>
        public DCMode mode
        {
            get
            {
                return this._wlanInterface.mode;
            }
        }

        ///<summary>Return the name of the opened wireless adapter.</summary>
        ///<returns>A string that shows the adapter's name that is being controlled by the DCApiHelper library.</returns>
        public string dcAdapterName
        {
            get
            {
                string adapterName = "";
                try
                {
                    adapterName = this._wlanInterface.dcAdapterName;
                }
                catch (DCException e)
                {
                    TRACEException("Failed to get dcAdapterName.", e);
                }
                catch
                {
                    TRACEException("Failed to get dcAdapterName with unknow error.");
                }
                return adapterName;
            }
        }

        public Guid dcAdapterGuid
        {
            get
            {
                    return this._wlanInterface.dcAdapterGuid;
            }
        }
        public bool GetOkcEapAuthState()
        {
            if (this._wlanInterface.igxOKCEapAuthState() == 1)
             return true;
            return false;
        }
         public uint GetConnectionState()
        {
            return this._wlanInterface.honGetConnectStatus();
        }
 
        public string GetAdapterMacAddress()
        {

            string description = this.dcAdapterGuid.ToString("B");
            //Get the list of network interfaces of the system.
            NetworkInterface[] adaptersID = NetworkInterface.GetAllNetworkInterfaces();
            //Return the address of the interface whose id matches the adapter.
            foreach (NetworkInterface adapter in adaptersID)
            {
               if (description.Equals(adapter.Id, StringComparison.OrdinalIgnoreCase))
                   return adapter.GetPhysicalAddress().ToString();
            }
            return "";
        }
        ///<summary>Return the status of the opened wireless adapter.</summary>
        ///<returns>A <b>DCConnectionStatus</b> object that shows the status of the opened wireless adapter.</returns>
        public DCConnectionStatus connectionStatus
        {
            get
            {
                DCConnectionStatus sta = DCConnectionStatus.DC_UnknownStatus;
                try
                {
                    sta = this._wlanInterface.connectionStatus;
                    if (sta != _lastStatus)
                    {
                        GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.DBG1, "connection status:"+ApiEventHandle.GetConnectStatusName(sta));
                        _lastStatus = sta;
                    }
                }
                catch (DCException e)
                {
                    TRACEException("connectionStatus ", e);
                }
                catch
                {
                    TRACEException("Unknow exception when call connectionStatus.");
                }
                return sta;
            }
        }
        ///<summary>Return the SSID of the currently connected network.</summary>
        ///<returns>A string that represents the SSID of the currently connected network.
        ///</returns>
        public string currentSSID
        {
            get
            {
                string str = "";
                try
                {
                    str = this._wlanInterface.currentSSID;
                }
                catch (DCException e)
                {
                    TRACEException("currentSSID ", e);
                }
                catch
                {
                    TRACEException("Unknow exception when call currentSSID.");
                }
                // A null SSID from the interface is turned into an empty string, so callers never
                // see null.
                if (str == null) return "";
                return str;
            }
        }

        public DCRadioState GetSWRadioState()
        {
            return _swRadioState;
        }

        public DCRadioState GetHWRadioState()
        {
            return _hwRadioState;
        }

        public DCRadioState QuerySWRadioState()
        {
            _swRadioState = DCRadioState.DC_Radio_Unknown;
            try
            {
                DCRadio[] radios = this._wlanInterface.radios;
                foreach (DCRadio r in radios)
                {
                    if (r.state == DCRadioState.DC_Radio_On)
                    {
                        _swRadioState = DCRadioState.DC_Radio_On;
                        return _swRadioState;
                    }
                }
                _swRadioState = DCRadioState.DC_Radio_Off;
            }
            catch (DCException e)
            {
                TRACEException("Get radio state ", e);
            }
            catch
            {
                TRACEException("Unknow exception when get radio state.");
            }
            return _swRadioState;
        }

        public DCRadioState QueryHWRadioState()
        {
            _hwRadioState = DCRadioState.DC_Radio_Unknown;

            try
            {
                _hwRadioState = this._wlanInterface.radioHardware;
            }
            catch (DCException e)
            {
                TRACEException("Get radio state ", e);
            }
            catch
            {
                TRACEException("Unknow exception when get radio state.");
            }
            return _hwRadioState;
        }
        ///<summary>Set the radios to the given state.</summary>
        ///<returns>A boolean <b>true</b> if successful, <b>false</b> otherwise.</returns>
        ///<param name="state">A <b>DCRadioState</b> object, <b>ON</b> or
        ///<b>OFF</b>, to set the radios to.
        ///</param>
        public bool SetRadioState(DCRadioState state)
        {
            try
            {
                GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.DBG1, "Set raido state to :" + state);
                DCRadio[] radios = this._wlanInterface.radios;
                for (uint i = 0; i < radios.Length; i++)
                {
                    this._wlanInterface.SetSoftwareRadioState(i, state);
                }
            }
            catch (DCException e)
            {
                TRACEException("RadioOn ", e);
                return false;
            }
            catch
            {
                TRACEException("Unknow exception when call set radio state.");
                return false;
            }
            return true;
        }

        ///<summary>Return the BSSID of the currently connected network.</summary>
        ///<returns>A string that represents the BSSID of the currently connected network.</returns>
        public string currentBSSID
        {
            get
            {
                string str = "";
                try
                {
                    str = this._wlanInterface.currentBSSID;
                }
                catch (DCException e)
                {
                    TRACEException("currentBSSID ", e);
                }
                catch
                {
                    TRACEException("Unknow exception when call currentBSSID.");
                }
                // As with the SSID, a null BSSID is returned as an empty string.
                if (str == null)
                {
                    str = "";
                }
                return str;
            }
        }
 
        ///<summary>Return the band of the radio the adapter's connecting in use.</summary>
        ///<returns>A <b>DCWirelessBand</b> object representing the band of the radio for /a/, /b/, /bg/ and /abg/ capable radios.
        ///</returns>
        public DCWirelessBand currentBand
        {
            get
            {
                DCWirelessBand band = DCWirelessBand.DC_DOT11_Unknown;
                try
                {
                    band = this._wlanInterface.currentBand;
                }
                catch (DCException e)
                {
                    TRACEException("currentBand ", e);
                }
                catch
                {
                    TRACEException("Unknow exception when call currentBand.");
                }
                return band;
            }
        }

        ///<summary>Return the channel of the radio the adapter's connecting in use.</summary>
        ///<returns>An int value that represents the channel of the given radio.
        ///</returns>
        ///<exception cref="ObviZoAdapters.DCException">Thrown when internal error occurs in ObviZoAdapters library.</exception>
        public int currentChannel
        {
            get
            {
                return (int)this._wlanInterface.currentChannel;
            }
        }

        ///<summary>Return the signal of the currently connected network.</summary>
        ///<returns>An <b>DCSignal</b> value that represents the strenght 
        ///of the signal from the currently connected network.
        ///</returns>
        public DCSignal currentSignal
        {
            get
            {
                try
                {
                    return this._wlanInterface.currentSignal;
                }
                catch (DCException e)
                {
                    TRACEException("currentSignal ", e);
                }
                catch
                {
                    TRACEException("Unknow exception when call currentSignal.");
                }
                // On failure a signal built from 0 is returned, so callers always get a value.
                return new DCSignal(0);
            }
        }
        ///<summary>Get a profile from the wireless adapter's connection list by its name.</summary>
        ///<param name="name">The name of the profile to be retrieved.</param>
        ///<returns>A <b>DCProfile</b> object that represents the profile.
        ///Returns <b>null</b> if error occurs or profile is not found.
        ///The properties of the returned objects can be read to retrieve
        ///the profile's details.
        ///</returns>
        public DCProfile GetProfile(String name)
        {
            try
            {
                return this._wlanInterface.GetProfile(name);
            }
            catch (DCException e)
            {
                TRACEException("GetProfile ", e);
            }
            catch
            {
                TRACEException("Unknow exception when call GetProfile.");
            }
            return null;
        }

        public DCProfile GetProfileInfo(String name)
        {
            try
            {
                return this._wlanInterface.GetProfileInfo(name);
            }
            catch (DCException e)
            {
                TRACEException("GetProfile ", e);
            }
            catch
            {
                TRACEException("Unknow exception when call GetProfile.");
            }
            return null;
        }

        /// <summary>
        /// Returns null on failure, which callers treat as no profiles.
        /// </summary>
        public DCProfile[] GetProfileArray()
        {
            DCProfile[] profileArray = null;
            try
            {
                profileArray = this._wlanInterface.GetProfileArray();
            }
            catch (DCException e)
            {
                TRACEException("GetProfileArray ", e);
                profileArray = null;
            }
            catch
            {
                TRACEException("Unknow exception when GetProfileArray");
                profileArray = null;
            }
            return profileArray;
        }

        public uint getAdhocPeerCount()
        {
            return this._wlanInterface.igxAdhocPeerCount();
        }

        public uint SetDebugLevel(int ena, int level)
        {
            return this._wlanInterface.SetDebugLevel(ena, level);
        }

        ///<summary>Return the name of the currently active (connected) profile.</summary>
        ///<returns>A string which represents the name of the currently active profile.
        ///</returns>
        public string GetCurrentActiveProfile()
        {
            try
            {
                String pname = this._wlanInterface.GetCurrentActiveProfile();
                if (pname != null)
                    return pname;
                return "";
            }
            catch (DCException e)
            {
                TRACEException("GetCurrentActiveProfile ", e);
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Import profile from xml string
        /// </summary>
        /// <param name="buf">Localized xml profile string</param>
        /// <param name="name">Localized xml profile name</param>
        /// <returns>If import successful, return true; 
        ///          If profile exist, delete the existing profile and try import again.
        ///          If fail, return with an error message.</returns>
        public bool ImportProfile(string buf, string name)
        {
            bool bErr = true;
            bool bExistErr = false;
            try
            {
                this._wlanInterface.ImportProfile(buf, true);
                bErr = false;
            }
            catch (DCException e)
            {
                TRACEException("Import Profile ", e);
                GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.WRN, "imported profile:" + name);
                // Only error code 183 triggers the delete-and-retry. Every other DCException ends
                // the import as failed.
                if (e.GetErrorCode() == ERROR_ALREADY_EXISTS)
                    bExistErr = true;
            }
            catch
            {
                TRACEException("Unknow exception when import profile:");
            }
            // The retry is made only once. A second 183 error does not loop.
            if (bExistErr)
            {
                bErr = true;
                try
                {
                    // Deletes by the name argument, not by the name inside the XML. The two must
                    // agree, or the retry can hit the same conflict again.
                    this._wlanInterface.DeleteProfile(name);
                    this._wlanInterface.ImportProfile(buf, true);
                    bErr = false;
                }
                catch (DCException e)
                {
                    TRACEException("Import Profile after delete ", e);
                    GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.WRN, "imported profile:" + name);
                    if (e.GetErrorCode() == ERROR_ALREADY_EXISTS)
                        bExistErr = true;
                }
                catch
                {
                    TRACEException("Unknow exception when import after delete profile:");
                }
            }
            if (bErr)
            {
                MessageBox.Show(DcError._strErrImportProfile, DcError._strWarnTitle);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Export profile into xml string
        /// </summary>
        /// <param name="profile">Profile to export</param>
        /// <returns>Return profile string or empty string if error</returns>
        public string ExportProile(DCProfile profile)
        {
            string buf = "";
            bool bErr = true;
            try
            {
                buf = this._wlanInterface.ExportProfile(profile.profileName);
                bErr = false;
            }
            catch (DCException e)
            {
                TRACEException("export Profile ", e);
                GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.WRN, "exported profile:" + buf);
            }
            catch
            {
                TRACEException("Unknow exception when export profile:");
            }
            // An empty export is treated as a failure even when no exception was thrown.
            if (bErr || buf.Length == 0)
            {
                MessageBox.Show(DcError._strErrExportProfile, DcError._strWarnTitle);
                return "";
            }
            return buf;
        }

        /// <summary>
        /// Save the exported profile string to a file.
        /// </summary>
        /// <param name="fileName">Profile file path</param>
        /// <param name="buf">Export profile string</param>
        public void SaveExportFile(string fileName, string buf)
        {
            using (StreamWriter sw = new StreamWriter(fileName))
            {
                sw.Write(buf);
            }
        }
        ///<summary>Create a profile for a network.</summary>
        ///<param name="profile">The <b>DCProfile</b> object returned by <b>ConnectGetProfile</b>.
        ///</param>
        ///<param name="hWnd">Window handle of caller.</param>
        public bool CreateProfile(DCProfile profile, IntPtr hWnd)
        {
            bool bErr = true;
            try
            {
                this._wlanInterface.CreateProfile(profile);
                bErr = false;
            }
            catch (DCException e)
            {
                TRACEException("Create Profile " + profile.profileName, e);
            }
            catch
            {
                TRACEException("Unknow exception when create profile:" + profile.profileName);
            }
            if (bErr)
            {
                MessageBox.Show(DcError._strErrNewProfile, DcError._strWarnTitle);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Requires a selected list item whose Tag holds the DCProfile. A missing item or Tag shows
        /// a warning and does nothing.
        /// </summary>
        public bool ApplyProfile(ListViewItem sel)
        {
            if (sel == null || sel.Tag == null)
            {
                MessageBox.Show(DcError._strWarnActProfile, DcError._strWarnTitle);
                return false;
            }
            DCProfile profile = (DCProfile)sel.Tag;
            if (profile == null)
            {
                TRACEException("Internal error in ApplyProfile, item Tag = null");
                return false;
            }
            return this.ApplyProfile(profile);
        }

        public DCHostProfile GetFirstHostProfile()
        {
            DCHostProfile hp = null;

            try 
            {
                hp  = this._wlanInterface.GetFirstHostProfile();
            }
            catch (DCException e)
            {
                TRACEException("Failed to call GetFirstHostProfile ", e);
            }
            catch
            {
                TRACEException("Unknow exception when call GetFirstHostProfile");
            }

            return hp;
        }
        
        ///<summary>Apply a given profile to the currently open adapter.</summary>
        ///<param name="profile">A <b>DCProfile</b> object that represents the profile to be applied to the adapter.</param>
        public bool ApplyProfile(DCProfile profile)
        {
            bool bErr = true;
            string pname = profile.profileName;
            try
            {
                GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.DBG1, "--> ApplyProfile command issued");
                this._wlanInterface.ApplyProfile(pname);
                GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.DBG1, "--> ApplyProfile command delivered");
                bErr = false;
            }
            catch (DCException e)
            {
                TRACEException("Apply Profile " + pname, e);
            }
            catch
            {
                TRACEException("Unknow exception when apply profile:" + pname);
            }
            if (bErr)
            {
                MessageBox.Show(DcError._strErrActProfile, DcError._strWarnTitle);
                return false;
            }
            return true;
        }
        
        ///<summary>Delete the selected profile.</summary>
        ///<param name="profile">A <b>DCProfile</b> object that represents the profile to be deleted.</param>
        public bool DeleteProfile(DCProfile profile)
        {
            bool bErr = true;
            if (profile == null)
            {
                TRACEException("Internal error in DeleteProfile, item Tag = null");
                return false;
            }
            string pname = profile.profileName;
            try
            {
                this._wlanInterface.DeleteProfile(pname);
                bErr = false;
            }
            catch (DCException e)
            {
                TRACEException("Delete Profile " + pname, e);
            }
            catch
            {
                TRACEException("Unknow exception when delete profile:" + pname);
            }
            if (bErr)
            {
                MessageBox.Show(DcError._strErrDeleteProfile, DcError._strWarnTitle);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The rename listener is called only after the adapter accepts the new name.
        /// </summary>
        public bool RenameProfile(string oldName, string newName)
        {
            try
            {
                this._wlanInterface.RenameProfile(oldName, newName);
                // Only one rename listener is kept, and each registration replaces the previous
                // one.
                if (_profileNameChanged != null)
                    _profileNameChanged(oldName, newName);
                return true;
            }
            catch (DCException e)
            {
                MessageBox.Show(DcError._strErrRenameProfile, DcError._strWarnTitle);
                TRACEException("Rename Profile " + oldName, e);
            }
            catch
            {
                MessageBox.Show(DcError._strErrRenameProfile, DcError._strWarnTitle);
                TRACEException("Unknow exception when rename profile:" + oldName);
            }
            return false;
        }
       
        public uint SaveProfile(DCProfile profile, string eapXml)
        {
            return this._wlanInterface.Saveprofile(profile, eapXml);
        }

        public string getEAPConfigXML(string profileName)
        {
            try
            {
                return this._wlanInterface.getEAPConfigXML(profileName);
            }
            catch (DCException e)
            {
                TRACEException("Edit Profile ", e);
            }
            catch (System.Exception)
            {
                TRACEException("Unknow exception when rename profile:");
            }
            return "";
        }
        public string getEapUserName(String pname)
        {

            return this._wlanInterface.getEapUserName(pname);
        }
        public string getEapUserPassword(String pname)
        {
            
            return this._wlanInterface.getEapUserPassword(pname);
        }
        public uint saveeapuserdata(String pname, string xml, string pass)
        {
            
            return this._wlanInterface.seteapuserdata(pname,xml,pass);
        }
        public  string EAPConfigUI(string profileName, string eapType, IntPtr hWnd)
        {
            try
            {
               return this._wlanInterface.EAPConfigUI(profileName,eapType, hWnd);
               
            }
            catch (DCException e)
            {
                
                TRACEException("Edit Profile ", e);
            }
            catch (System.Exception)
            {
                TRACEException("Unknow exception when rename profile:");
            }
            return "dxshgf";
        }
        
        public string  EAPConfigUItemp(string profileName, string eapType, IntPtr hWnd)
        {
            try
            {
                return this._wlanInterface.EAPConfigUItemp(profileName, eapType, hWnd);
            }
            catch (DCException e)
            {                
                TRACEException("Edit Profile ", e);
            }
            catch (System.Exception)
            {
                TRACEException("Unknow exception when rename profile:");
            }
            return "dxshgf";
        }
        
        private bool EditProfile(string profileName, IntPtr hWnd)
        {
            try
            {
                this._wlanInterface.EditProfile(profileName, hWnd);
                return true;
            }
            catch (DCException e)
            {                
                TRACEException("Edit Profile "+profileName, e);
            }
            catch
            {
                TRACEException("Unknow exception when rename profile:"+profileName);
            }
            return false;
        }

        /// <summary>
        /// Reuses the properties window if one is open, and builds a new one otherwise. The dialog
        /// is shown again for as long as it closes with Retry, and the reference is then dropped so
        /// the next call builds a fresh window.
        /// </summary>
        public  void ShowProfileProperties(ref DCProfile profile)
        {

            if ((this.frmNetworkProperties == null) || (this.frmNetworkProperties.IsDisposed))
            {
                this.frmNetworkProperties = new FrmNetworkProperties(this,  profile);
                
            }
            else
            {
                this.frmNetworkProperties.Activate();
            }

            DialogResult result;
            
         do
            {
                result = this.frmNetworkProperties.ShowDialog();
            } while (result == DialogResult.Retry);  
                                     

            this.frmNetworkProperties.WindowState = FormWindowState.Normal;
            this.frmNetworkProperties = null;

         
        }
        
        ///<summary>Edit the selected profile.</summary>
        /// <param name="profile">Profile to edit.</param>
        /// <param name="hWnd">Parent window handle.</param>
        public bool EditProfile(ref DCProfile profile, IntPtr hWnd)
        {
            if (this.EditProfile(profile.profileName, hWnd))
		    {
			    DCProfile newProfile = this.GetProfile(profile.profileName);
			    profile = newProfile; 
                return true;
            }
            return false;
        }
        public bool isAdhocProfile(ref DCProfile profile, IntPtr hWnd)
        {
            if (profile.networkType == DCNetworkType.DC_AdHoc)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reads profile again from the service; one no longer stored under its name is kept.
        /// </summary>
        public void ReloadProfile(ref DCProfile profile)
        {
            DCProfile newProfile = this.GetProfile(profile.profileName);
            if (newProfile != null)
                profile = newProfile;
        }
        /// <summary>
        /// Anything other than DISCONNECTED or UNKNOWN counts as connected, so intermediate states
        /// count too. Errors count as not connected. The status is read from the interface up to
        /// twice.
        /// </summary>
        public bool IsConnected()
        {
            try
            {
                if ((this._wlanInterface.connectionStatus != DCConnectionStatus.DC_Disconnected) &&
                    (this._wlanInterface.connectionStatus != DCConnectionStatus.DC_UnknownStatus))
                {
                    return true;
                }
            }
            catch {}
            return false;
        }

        /// <summary>
        /// A profile counts as existing only when both the SSID and the network type match the
        /// scanned network.
        /// </summary>
        public bool isProfileExisting(DCNetwork network)
        {
            bool isExisting = false;
            DCProfile[] profileArray = null;
            string ssid = network.ssid.ssidStr;

            try
            {
                profileArray = this.GetProfileArray();
            }
            catch (DCException e)
            {
                TRACEException("GetProfileArray ", e);
                profileArray = null;
            }
            catch
            {
                TRACEException("Unknow exception when GetProfileArray");
                profileArray = null;
            }

            //Find same ssid profile
            if (profileArray != null)
            {
                foreach (DCProfile p in profileArray)
                {
                    if (p == null) continue;

                    if (p.ssid.Equals(ssid) &&
                         p.networkType == network.type)
                    {
                        isExisting = true;
                        break;
                    }
                }
            }

            return isExisting;
        }
        
        //responsible for check internal user profile, if not avaliable, generate one
        //newProfile is set to true if the profile is newly created.
        public DCProfile ConnectGetProfile(DCNetwork network, out bool newProfile)
        {
            newProfile = false;
            DCProfile newUserProfile = null;
            DCProfile[] profileArray = null;
            string ssid = network.ssid.ssidStr;

            try
            {
                profileArray = this.GetProfileArray();
            }
            catch (DCException e)
            {
                TRACEException("GetProfileArray ", e);
                profileArray = null;
            }
            catch
            {
                TRACEException("Unknow exception when GetProfileArray");
                profileArray = null;
            }

            SortedList<string, string> profCache = new SortedList<string, string>();

            //Find same ssid profile
            if (profileArray != null)
            {
                // One pass does two jobs. It stops at the first profile with the same SSID and
                // network type, and it collects the names of profiles that contain the SSID, so a
                // free name can be chosen if no match is found.
                foreach (DCProfile p in profileArray)
                {
                    if (p == null) continue;

                    if (p.ssid.Equals(ssid) &&
                         p.networkType == network.type)
                    {
                        newUserProfile = p;
                        break;
                    }
                    // The names collected here are only those seen before a match is found. Once a
                    // match breaks the loop, the names are no longer needed.
                    if (p != null && p.profileName.Contains(ssid))
                        profCache.Add(p.profileName, "");
                }
            }
       
            //Generate a newProfile name and find the first available name
            int i = 0;
            string newProfileName = ssid;
            do
            {
                if (newUserProfile != null)
                    break;
                if (profCache.IndexOfKey(newProfileName) < 0)
                    break;
                newProfileName = ssid + "-" + i++;
                
            } while (true);

            // A profile built here starts with autoConnect off and carries only the name, SSID and
            // network type of the scanned network.
            if (newUserProfile == null)
            {
                newUserProfile = new DCProfile();
                newUserProfile.profileName = newProfileName;
                newUserProfile.autoConnect = false;
                newUserProfile.ssid = ssid;
                newUserProfile.networkType = network.type;

                bool bErr = true;
                try
                {
                    // only create profile if we are admin
                    if (LoginForm.admin)
                    {
                        this._wlanInterface.CreateProfile(newUserProfile);
                    }
                    newProfile = true;
                    bErr = false;
                }
                catch (DCException e)
                {
                    TRACEException("create Profile " + newUserProfile.profileName, e);
                }
                catch
                {
                    TRACEException("Unknow exception when create profile:" + newUserProfile.profileName);
                }
                if (bErr)
                {
                    MessageBox.Show(DcError._strErrNewProfile, DcError._strWarnTitle);
                    return null;
                }
            }

            return newUserProfile;
        }

        ///<summary>Apply a given profile to the currently open adapter to connect.</summary>
        ///<param name="profile">A <b>DCProfile</b> object that represents the profile to be applied to the adapter.</param>
        public bool Connect(DCProfile profile)
        {
            string pname = profile.profileName;
            bool bErr = true;
            try
            {
                this._wlanInterface.ApplyProfile(pname);
                bErr = false;
            }
            catch (DCException e)
            {
                TRACEException("Apply Profile " + pname, e);
            }
            catch
            {
                TRACEException("Unknow exception when apply profile:" + pname);
            }
            if (bErr)
            {
                MessageBox.Show(DcError._strErrActProfile, DcError._strWarnTitle);
                return false;
            }
            return true;
        }
        ///<summary>Tell ObviZoAdapter to perform a network scan operation.  This call returns immediately;
        ///results will come back in the form of events through the event sink.</summary>
        public void ScanNetwork()
        {
            try
            {
                this._wlanInterface.ScanNetwork();
            }
            catch (DCException e)
            {
                TRACEException("Failed to call ScanNetwork ", e);
            }
            catch
            {
                TRACEException("Unknow exception when call ScanNetwork");
            }
        }

        public DCNetwork[] GetNetworkList()
        {
            DCNetwork[] networkArray = null;
            try
            {
                networkArray = this._wlanInterface.GetNetworkList();
            }
            catch (DCException e)
            {
                TRACEException("Failed to call GetNetworkList ", e);
            }
            catch
            {
                TRACEException("Unknow exception when call GetNetworkList");
            }
            return networkArray;
        }
        public DCDevice[] GetDeviceList()
        {
            DCDevice[] devArray = null;
            try
            {
                devArray = this._wlanInterface.GetDeviceList();
            }
            catch (DCException e)
            {
                TRACEException("Failed to call GetDeviceList ", e);
            }
            catch
            {
                TRACEException("Unknow exception when call GetDeviceList");
            }
            return devArray;
        }
        public void StartWPSPinMode(string pin)
        {
            try
            {
                 this._wlanInterface.StartWPSPinMode(pin);
            }
            catch (DCException e)
            {
                TRACEException("Failed to call StartWPSPinMode ", e);
            }
            catch
            {
                TRACEException("Unknow exception when call StartWPSPinMode");
            }
        }
        public void StartWPSPushButtonMode()
        {
            try
            {
                  this._wlanInterface.StartWPSPushButtonMode();
            }
            catch (DCException e)
            {
                TRACEException("Failed to call StartWPSPushButtonMode ", e);
            }
            catch
            {
                TRACEException("Unknow exception when call StartWPSPushButtonMode");
            }
        }
        ///<summary>Disconnects the adapter from its current network, if any.</summary>
        public bool Disconnect()
        {
            try
            {
                GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.DBG1, "--> disconnect command issued");
                this._wlanInterface.Disconnect();
                GarlaDor.DCTrace.TRACE(GarlaDor.TR_LVL.DBG1, "--> disconnect command delivered");
                return true;
            }
            catch (DCException e)
            {
                TRACEException("Failed to call Disconnect ", e);
                return false;
            }
            catch
            {
                TRACEException("Unknow exception when call Disconnect");
                return false;
            }
        }

        ///<summary>Change the order of the profilies list.</summary>
        ///<param name="profileName">The name of the profile to be moved.</param>
        ///<param name="pos">The target position to be inserted.</param>
        public void SetProfilePosition(string profileName, uint pos)
        {
            try
            {
                this._wlanInterface.SetProfilePosition(profileName, pos);
            }
            catch (DCException e)
            {
                TRACEException("Failed to call SetProfilePosition ", e);
            }
            catch
            {
                TRACEException("Unknow exception when call SetProfilePosition");
            }
        }
        /// <summary>
        /// Copies a profile by exporting its XML, swapping the text between the first
        /// "&lt;name&gt;" and the first "&lt;/name&gt;", and importing the result under the new
        /// name. Returns null if export yields no name element or the import fails. Example: for
        /// "&lt;WLANProfile&gt;&lt;name&gt;Home&lt;/name&gt;..." and newProfileName "Office", the
        /// first name element becomes "&lt;name&gt;Office&lt;/name&gt;" and everything else in the
        /// XML is kept.
        /// </summary>
        public DCProfile CloneProfile(DCProfile srcProfile, string newProfileName)
        {
            string xml = ExportProile(srcProfile);

            string profnameS = "<name>";
            string profnameE = "</name>";
            int nb = xml.IndexOf(profnameS);
            int ne = xml.IndexOf(profnameE);
            // A position of zero is rejected as well as -1, so the name element can't open the
            // string. The end tag must also come after the start tag, or the Remove length below
            // would be negative.
            if (nb <= 0 || ne <= 0 || ne <= nb)
                return null;
            // Removes from the start tag through the end of the closing tag. Example: nb = 14 and
            // ne = 24 remove 24 - 14 + 7 = 17 characters, covering "<name>Home</name>".
            xml = xml.Remove(nb, ne - nb + profnameE.Length);
            xml = xml.Insert(nb, profnameS + newProfileName + profnameE);

            // ImportProfile shows its own warning on failure, so only null is returned here.
            if (false == ImportProfile(xml, newProfileName))
                return null;

            //Get the profile
            return GetProfile(newProfileName);
        }

        /// <summary>
        /// Each character becomes its code point as lowercase hex with at least two digits.
        /// Example: "A1" becomes "4131".
        /// </summary>
        private string ToHex(string buff)
        {
            string buf = "";
            for (int i = 0; i < buff.Length; i++)
            {
                char a = buff[i];
                uint val = System.Convert.ToUInt32(a);
                buf += string.Format("{0:x2}", val);
            }
            return buf;
        }
        
        ///<summary>
        ///Find out if the adapter supports softAP WPS
        ///</summary>
        ///<returns>
        ///<b>true</b> if the adapter supports softAP WPS
        ///</returns>
        public bool softAPSupport
        {
            get
            {
             return this._wlanInterface.softAPSupport;
            }
        }

        /// <summary>
        /// Starts the soft AP only when the cached hardware and software radio states are both ON.
        /// Those caches are filled only by the Query methods, so a call made before them returns
        /// false.
        /// </summary>
        public bool StartSoftAp()
        {
            bool rtStat = false;

            try
            {
                if ((DCRadioState.DC_Radio_On == GetHWRadioState()) && (DCRadioState.DC_Radio_On == GetSWRadioState()))
                {
                    rtStat = this._wlanInterface.StartSoftAP();
                }
            }
            catch (DCException e)
            {
                TRACEException("Failed to call StartSoftAP ", e);
            }
            catch
            {
                TRACEException("Unknow exception when call StartSoftAP");
            }
            return rtStat;
        }
        public bool StopSoftAp()
        {
            bool rtStat = false;
            try
            {
                rtStat=  this._wlanInterface.StopSoftAP();
            }
            catch (DCException e)
            {
                TRACEException("Failed to call StopSoftAP ", e);
            }
            catch
            {
                TRACEException("Unknow exception when call StopSoftAP");
            }
            return rtStat;
        }

        /// <summary>
        /// "SharedAccess" is the Windows service name for Internet Connection Sharing.
        /// </summary>
        public ServiceControllerStatus GetICSState()
        {
            ServiceController sc = new ServiceController("SharedAccess");
            return sc.Status;
        }
        ///<summary>
        /// Return the current band channel list configured by regulatory server.
        ///</summary>
        ///<returns>
        /// Return a <b>DCAllowedChannels</b> object
        /// </returns>
        public DCAllowedChannels GetCurrentBandAllowChannelList(DCAPWirelessBand band)
        {
            return this._wlanInterface.GetCurrentBandChannelList(band);
        }


        public bool GetDiagEverything(DCDiagEverything DiagEverything)
        {
            return true;
        }

        //status -- "disable" or "open"
        public bool StartElevatedICS(string status)
        {
            if ((null != _ICSProcess))
            {
                if (status == "open")
                {
                    if (!_ICSProcess.HasExited)
                    {
                        return true;
                    }
                }
                else if (status == "disable")
                {
                    if (!_ICSProcess.HasExited)
                    {
                        MessageBox.Show(DcError._strWarnOnApSwitch6, DcError._strWarnTitle);
                        return false;                        
                    }
                }
            }
            System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo();
            psi.UseShellExecute = true;
            psi.WorkingDirectory = System.Environment.CurrentDirectory;
            // The helper sits in the folder of WCU.exe: the executable path up to "WCU.exe", plus
            // the customised helper name and ".exe".
            int exeNameIndex = Application.ExecutablePath.IndexOf("WCU.exe", StringComparison.OrdinalIgnoreCase);
            if (exeNameIndex < 0)
                return false;

            psi.FileName = Application.ExecutablePath.Remove(exeNameIndex);
            psi.FileName += GarlaDor.CustomizeLib.CustAWiCICSName("AWiCICS") + ".exe";

            // The "runas" verb asks for administrator rights through UAC. It needs UseShellExecute
            // set to true.
            psi.Verb = "runas";
            psi.Arguments =
                "\"" + dcAdapterGuid.ToString() + "\"" +
                 " " + status;

            try
            {
                _ICSProcess = Process.Start(psi);
            }
            catch (Win32Exception)
            {
                //do nothing. Occurs if UAC dialog is cancelled
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Called after a profile has been renamed (DCApiHelper.RenameProfile).
    /// </summary>
    public delegate void ProfileNameChanged(string oldName, string newName);

    /// <summary>
    /// Flags of GetAdaptersAddresses (iphlpapi.h).
    /// </summary>
    [Flags]
    public enum GAA_FLAGS : uint
    {
        GAA_FLAG_SKIP_UNICAST = 0x0001,
        GAA_FLAG_SKIP_ANYCAST = 0x0002,
        GAA_FLAG_SKIP_MULTICAST = 0x0004,
        GAA_FLAG_SKIP_DNS_SERVER = 0x0008,
        GAA_FLAG_INCLUDE_PREFIX = 0x0010,
        GAA_FLAG_SKIP_FRIENDLY_NAME = 0x0020
    }

    /// <summary>
    /// IP_ADAPTER_ADDRESSES as Windows XP and Server 2003 lay it out (iptypes.h).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct IP_ADAPTER_ADDRESSES_XP2K3
    {
        public uint Length;
        public uint IfIndex;
        public IntPtr Next;
        [MarshalAs(UnmanagedType.LPStr)]
        public string AdapterName;
        public IntPtr FirstUnicastAddress;
        public IntPtr FirstAnycastAddress;
        public IntPtr FirstMulticastAddress;
        public IntPtr FirstDnsServerAddress;
        public string DnsSuffix;
        public string Description;
        public string FriendlyName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = DCApiHelper.MAX_ADAPTER_ADDRESS_LENGTH)]
        public byte[] PhysicalAddress;
        public uint PhysicalAddressLength;
        public uint Flags;
        public uint Mtu;
        public uint IfType;
        public uint OperStatus;
        public uint Ipv6IfIndex;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public uint[] ZoneIndices;
        public IntPtr FirstPrefix;
    }
}
