/*
 * Reads and writes the application's registry settings. Most live under a per-application root,
 * Software\<short company name>\<executable name>\, in HKCU or HKLM; a few fixed HKLM locations
 * hold adapter driver data, install paths and registered profile stores. The public accessors are
 * thin wrappers over GetRegistry, GetRegistryWithReadOnlyMode and SetRegistry, which join that
 * root with a subkey such as Debug or Setting. GetRegistry with create set writes the default into
 * a missing value, so the first read seeds the registry. Failures mostly turn into the default
 * value, an empty string or false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Runtime.InteropServices;
using System.Management;
using System.Security.Cryptography;
using System.ServiceProcess;
using ArrayList = System.Collections.ArrayList;

namespace GarlaDor
{
    public class RegLib
    {

        #region Private and Static Members
        /// <summary>
        /// Network adapter device class key; each numbered subkey is one adapter driver instance
        /// carrying its NetCfgInstanceId.
        /// </summary>
        static string _NetAdaptersKey = "SYSTEM\\CurrentControlSet\\Control\\Class\\{4D36E972-E325-11CE-BFC1-08002BE10318}";
        /// <summary>
        /// Built during static initialization, which calls CustomizeLib and so triggers its
        /// one-time branding load. For an executable Tool.exe the root ends in \Tool\.
        /// </summary>
        static string _KeyRoot = "Software\\" + CustomizeLib.CompanyNameShort("Pritebex") + "\\" + GetExeName() + "\\";
        static string _KeyDebug = "Debug";
        static string _KeySetting = "Setting";
        static string _NameDebugEnable = "Enable";
        static string _NameDebugLevel = "Level";
        static string _NameDebugLogDir = "LogDir";
        static string _NameStackLevel = "StackLevel";
        static string _NameDebugMaxSize = "MaxFileSizeInMega";
        static string _NameNetCfgInstanceId = "NetCfgInstanceId";

        static string _JumpstartLocation = "JumstartLocation";
        static string _LastImExportDirectory = "LastImExportDir";
        /// <summary>
        /// Default for the last import/export directory: the user's Documents folder.
        /// </summary>
        static string _UserRootdir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        static string _installPath = "InstallPath";
        static string _MonitorLAN = "MonitorLAN";

        //Profile Store
        static string szRegNameProfileStore = "SOFTWARE\\Pritebex\\Common\\ProfileStoreDlls";
        #endregion

        #region Utility Functions


        /// <summary>
        /// Strips the directory and the extension. C:\Apps\Tool.exe becomes C:/Apps/Tool.exe, then
        /// Tool.exe, then Tool. Only the last dot is removed, so a.b.exe gives a.b.
        /// </summary>
        public static string GetExeName()
        {
            string path = Application.ExecutablePath;
            path = path.Replace('\\', '/');
            int ind = path.LastIndexOf("/");
            if (ind >= 0)
            {
                path = path.Substring(ind + 1);
            }

            ind = path.LastIndexOf('.');
            if (ind >= 0)
            {
                path = path.Remove(ind);
            }

            return path;
        }

        /// <summary>
        /// Scans adapter driver subkeys for the one whose NetCfgInstanceId equals the adapter GUID
        /// and returns its sKeyName value as a string. Returns "" when the class key is missing or
        /// nothing matches. It also returns "" when any call throws, including a matching subkey
        /// that lacks sKeyName (ToString on null); only that throwing case writes an error trace.
        /// </summary>
        public static string GetDriverData(Guid adapterGuid, string sKeyName)
        {
            try
            {
                // get the main registry 
                RegistryKey mainroot = Registry.LocalMachine;

                if (mainroot == null)
                {
                    return "";
                }

                // open network adapters key
                RegistryKey networkKey = mainroot.OpenSubKey(_NetAdaptersKey, false);
                if (networkKey == null)
                {
                    return "";
                }

                RegistryKey driverKey;

                // read all subkeys under network adapters keys to look for target adapter guid
                string[] innerKeyNames = networkKey.GetSubKeyNames();
                foreach (string innerKeyName in innerKeyNames)
                {
                    // open the subkey
                    driverKey = networkKey.OpenSubKey(innerKeyName, false);
                    if (driverKey != null)
                    {
                        // check target adapter guid
                        string instanceKey = _NameNetCfgInstanceId;
                        // A subkey without NetCfgInstanceId reads as "" and matches no adapter.
                        string innerKeyValue = Convert.ToString(driverKey.GetValue(instanceKey));
                        // Guid.ToString gives lowercase digits without braces, so the GUID is
                        // upper-cased and wrapped in braces before the case-sensitive comparison.
                        string sAdapterGUID = "{" + adapterGuid.ToString().ToUpper() + "}";
                        // Found the registry key for the ACU GUID
                        if (innerKeyValue == sAdapterGUID)
                        {
                            // Return the requested value
                            return driverKey.GetValue(sKeyName).ToString();
                        }
                    }
                }
            }
            catch
            {
                DCTrace.TRACE(TR_LVL.ERR, "Registry Error, Not able to retrieve Driver Data");
                return "";
            }
            return "";
        }

        /// <summary>
        /// The try turns any failure, including a stored value that is not a string, into ""; a
        /// missing value is created empty under HKCU Debug.
        /// </summary>
        public static string RegGetDebugDir()
        {
            try
            {
                return
                    (string)
                    GetRegistry(Registry.CurrentUser, _KeyDebug, _NameDebugLogDir, "", true);
            }
            catch
            {
            }
            return "";

        }

        /// <summary>
        /// Seeds 0 on first read; a stored value that is not a DWORD makes the cast throw to the
        /// caller.
        /// </summary>
        public static int RegGetStackLevel()
        {
            return (int)GetRegistry(Registry.CurrentUser, _KeyDebug, _NameStackLevel, 0, true);
        }

        /// <summary>
        /// Checks two installer keys under HKLM in turn and returns the first InstallPath found,
        /// with the executable name appended. If neither key has the value, or anything throws, it
        /// returns that executable under Program Files. Only reads; never creates keys.
        /// </summary>
        public static string GetJumpstartLocation()
        {
            RegistryKey mainroot = Registry.LocalMachine;

            string defValue = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Jumpstart\\jswscapp.exe";

            try
            {
                if (mainroot == null)
                {
                    return defValue;
                }

                string keyName = "SOFTWARE\\" + CustomizeLib.CompanyNameShort("Pritebex") + "\\Jumpstart Installation Program";

                RegistryKey key = mainroot.OpenSubKey(keyName, false);

                if (key != null)
                {
                    object objValue = key.GetValue("InstallPath");
                    key.Close();
                    if (objValue != null)
                    {
                        bool t = File.Exists(objValue.ToString());
                        return objValue.ToString() + "\\jswscapp.exe";
                    }
                }

                keyName = "SOFTWARE\\" + CustomizeLib.CompanyNameShort("Pritebex") + "\\Pritebex Client Installation Program";
                key = mainroot.OpenSubKey(keyName, false);

                if (key != null)
                {
                    object objValue = key.GetValue("InstallPath");
                    key.Close();
                    if (objValue != null)
                    {
                        bool t = File.Exists(objValue.ToString());
                        return objValue.ToString() + "\\jswscapp.exe";
                    }
                }

                return defValue;
            }
            catch
            {
            }

            return defValue;
        }

        /// <summary>
        /// Writes to HKLM under the application root with an empty subkey; the bool returned by
        /// SetRegistry is discarded, so a failed write goes unnoticed here.
        /// </summary>
        public static void SetJumpstartLocation(string path)
        {
            SetRegistry(Registry.LocalMachine, "", _JumpstartLocation, path);
        }

        /// <summary>
        /// created reports whether the Debug subkey itself had to be created, not just the value.
        /// </summary>
        public static int RegGetDebugEnabled(out bool created)
        {
            return
                (int)
                GetRegistry(Registry.CurrentUser, _KeyDebug, _NameDebugEnable, 0, true, out created);
        }
        /// <summary>
        /// The default of 10 is written on first read.
        /// </summary>
        public static int RegGetDebugMaxSize()
        {
            return
                 (int)
                 GetRegistry(Registry.CurrentUser, _KeyDebug, _NameDebugMaxSize, 10, true);
        }
        public static int RegGetDebugLeve()
        {
            return
                 (int)
                 GetRegistry(Registry.CurrentUser, _KeyDebug, _NameDebugLevel, 0, true);
        }
        public static string GetLastImExportDir()
        {
            return (string)GetRegistry(Registry.CurrentUser, _KeySetting,
                _LastImExportDirectory, _UserRootdir, true);
        }

        /// <summary>
        /// Uses the read-only reader, so a missing key or value under HKLM yields Program
        /// Files\&lt;short name&gt; without writing anything.
        /// </summary>
        public static string GetACUInstallPath()
        {
            bool createdNew = false;
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\" + CustomizeLib.CompanyNameShort("Pritebex");

            return (string)GetRegistryWithReadOnlyMode(Registry.LocalMachine, "", _installPath, folder, false, out createdNew);
        }


        public static void SetLastImExportDir(string dir)
        {
            SetRegistry(Registry.CurrentUser, _KeySetting,
                _LastImExportDirectory, dir);
        }

        /// <summary>
        /// Stores column layout per list and column index as "displayOrder,width". For listname
        /// Devices, orderInd 2 and wid 120, the value name is Devices2 and the seeded default is
        /// "2,120", giving displayOrder 2 and widr 120. The stored value must hold two
        /// comma-separated integers, or parsing throws to the caller.
        /// </summary>
        public static void GetColInfo(string listname, int orderInd, int wid, out int widr, out int displayOrder)
        {
            string key = listname + orderInd;
            string defval = orderInd + "," + wid;
            string ret = (string)GetRegistry(Registry.CurrentUser, _KeySetting, key, defval, true);
            int ind = ret.IndexOf(',');
            string[] val = ret.Split(',');

            displayOrder = Convert.ToInt32(val[0]);
            widr = Convert.ToInt32(val[1]);
        }

        /// <summary>
        /// Writes the same "displayOrder,width" order that GetColInfo parses, so the two must
        /// change together.
        /// </summary>
        public static void SetColInfo(string listname, int orderInd, int wid, int displayOrder)
        {
            string key = listname + orderInd;
            string val = displayOrder + "," + wid;
            SetRegistry(Registry.CurrentUser, _KeySetting, key, val);
        }

        public static void RegSetMonitorLAN(bool enableLANMonitor)
        {
            SetRegistry(Registry.CurrentUser, "", _MonitorLAN, enableLANMonitor.ToString());
        }

        /// <summary>
        /// Accepts both forms the value can take: the DWORD 0 seeded by the first read gives false,
        /// and the "True"/"False" strings written by RegSetMonitorLAN convert by name.
        /// </summary>
        public static bool RegGetMonitorLAN()
        {
            return Convert.ToBoolean(GetRegistry(Registry.CurrentUser, "", _MonitorLAN, 0, true));
        }

        static object GetRegistry(RegistryKey mainroot, string key, string valueName, object defvalue, bool create)
        {
            bool created = false;

            return GetRegistry(mainroot, key, valueName, defvalue, create, out created);
        }

        /// <summary>
        /// Opens root\_KeyRoot+key for writing, creating the key and setting created if it is
        /// missing. A missing value returns defvalue, and with create also writes it so later reads
        /// find it. A present value is returned as stored, whatever its registry type. Any
        /// exception, such as denied access, yields defvalue, and created may already be true then.
        /// </summary>
        static object GetRegistry(RegistryKey mainroot, string key, string valueName, object defvalue, bool create, out bool created)
        {

            // get the main registry 
            RegistryKey root = mainroot;
            object ret = defvalue;
            created = false;

            try
            {
                if (root == null)
                {
                    return defvalue;
                }

                RegistryKey rkey = root.OpenSubKey(_KeyRoot + key, true);

                if (rkey == null)
                {
                    created = true;
                    rkey = root.CreateSubKey(_KeyRoot + key);
                }

                if (rkey == null)
                {
                    return defvalue;
                }

                ret = rkey.GetValue(valueName);

                if (ret == null)
                {
                    if (create)
                    {
                        // null means the value was not there before 
                        // so I set it
                        rkey.SetValue(valueName, defvalue);

                        rkey.Close();

                        return defvalue;
                    }
                }
                rkey.Close();
            }
            catch
            {
                ret = defvalue;
            }
            return ret;
        }

        /// <summary>
        /// Same lookup as GetRegistry, but opens the key read-only and never creates the key or the
        /// value; a missing key returns defvalue.
        /// </summary>
        static object GetRegistryWithReadOnlyMode(RegistryKey mainroot, string key, string valueName, object defvalue, bool create, out bool created)
        {

            // get the main registry 
            RegistryKey root = mainroot;
            object ret = defvalue;
            created = false;

            try
            {
                if (root == null)
                {
                    return defvalue;
                }

                RegistryKey rkey = root.OpenSubKey(_KeyRoot + key, false);

                if (rkey == null)
                {
                    return defvalue;
                }

                // A key without the value gives defvalue as well.
                ret = rkey.GetValue(valueName, defvalue);
                rkey.Close();
            }
            catch
            {
                ret = defvalue;
            }
            return ret;
        }

        /// <summary>
        /// Opens or creates root\_KeyRoot+key and writes the value; SetValue picks the registry
        /// type from the object (an int becomes a DWORD, a string a string value). Returns false if
        /// root is null, the key cannot be created, or anything throws.
        /// </summary>
        static bool SetRegistry(RegistryKey mainroot, string key, string valueName, object value)
        {
            // get the main registry 
            RegistryKey root = mainroot;

            try
            {
                if (root == null)
                {
                    return false;
                }

                RegistryKey rkey = root.OpenSubKey(_KeyRoot + key, true);

                if (rkey == null)
                {
                    rkey = root.CreateSubKey(_KeyRoot + key);
                }

                if (rkey == null)
                {
                    return false;
                }

                rkey.SetValue(valueName, value);

                rkey.Close();

                return true;
            }
            catch
            {
            }
            return false;
        }


        //(Profile Store)
        public static bool GetRegisteredProfileStores(ref List<Guid> aProfileStoreGuid)
        {
            // Reads a fixed HKLM path, not under _KeyRoot. The list is cleared first, so after a
            // false return it holds either nothing or the GUIDs added before the failure.
            RegistryKey mainroot = Registry.LocalMachine;

            // Clear list
            aProfileStoreGuid.Clear();

            try
            {
                if (mainroot == null)
                {
                    return false;
                }

                // open profile store key, for reading only
                RegistryKey profileStoreKey = mainroot.OpenSubKey(szRegNameProfileStore, false);
                if (profileStoreKey == null)
                {
                    return false;
                }
                // read all subkeys under profile store key, each named by a profile store guid
                string[] innerKeyNames = profileStoreKey.GetSubKeyNames();
                foreach (string innerKeyName in innerKeyNames)
                {

                    // A subkey name that is not a Guid throws, stops the loop and returns false.
                    Guid ProfileStoreGUID = new Guid(innerKeyName);
                    if (ProfileStoreGUID.ToString() != "")
                        aProfileStoreGuid.Add(ProfileStoreGUID);
                }
                profileStoreKey.Close();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion

    }//end of RegLib
}
