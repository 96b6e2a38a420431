/*
 * Starts the WCU program after several checks, each of which can end Main before any window opens.
 * Main gives up when a login or reset window is open. It kills every running
 * EAP_UserCredentialsPrompt process and starts that program again hidden, handles an access
 * command in the first argument, and requires the WLAN AutoConfig service not to be stopped before
 * it runs formMain. DCUIHelper holds static helpers for the forms: resource lists split on '/' and
 * indexed by an enum value, hex and byte conversions for keys and SSIDs, address formatting, a
 * help lookup and an OS name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using GarlaDor;
using Pritebex.ObviZo;
using RaltaRel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Text;
using System.Runtime.CompilerServices;
using System.Management;
using System.ComponentModel;
using DCApiHelpServiceLib;
using System.Drawing;
using System.Security.Permissions;


namespace DCAppUI
{
    static class Program
    {
        /// <summary>
        /// With a null class name, FindWindow matches a top-level window whose title equals the
        /// given text, and returns IntPtr.Zero when there is none.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr FindWindow(String sClass, String sWindow);
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            IntPtr ptrLogIn;
            IntPtr ptrReset;
            ptrLogIn = FindWindow(null, "WCU Login Form");
            ptrReset = FindWindow(null, "WCU Reset Form");
            // If either window is open, Main returns before any process is killed or started.
            if ((ptrLogIn != IntPtr.Zero) || (ptrReset != IntPtr.Zero))
            {
                DCTrace.TRACE(TR_LVL.WRN, "WCU abort: Login or Reset form open");
                return;
            }
                    
            IntPtr ptrEap = default(System.IntPtr);
            // A nonzero handle means the authentication window is showing; it decides below
            // whether the prompt program is started.
            ptrEap=   FindWindow(null, "Honeywell Network Authentication");

            // Only the processes of that name are listed: Mono reads a listed process's name when
            // asked, and one that has exited by then throws.
            Process[] procs = Process.GetProcessesByName("EAP_UserCredentialsPrompt");
            foreach(Process proc in procs)
            {
                if (proc.ProcessName == "EAP_UserCredentialsPrompt")
                {
                    DCTrace.TRACE(TR_LVL.WRN, "Killing: " + proc.ProcessName);                
                    proc.Kill();
                    // Killing a process clears the handle, so the block below starts a fresh
                    // prompt even when its window was found. If the window was found but no
                    // process of that name was listed, the handle stays set and nothing is
                    // started.
                    ptrEap = default(System.IntPtr);
                }          
				
            }

            if (ptrEap == System.IntPtr.Zero)
            {
                string envVar;
                envVar = Environment.GetEnvironmentVariable("ProgramFiles");
                string fullPath;
                // Inserting at Length appends the fixed relative path to the ProgramFiles value.
                fullPath = envVar.Insert(envVar.Length, "\\Honeywell\\WCU\\EAP_UserCredentialsPrompt.exe");
                if (File.Exists(fullPath))
                {
                    ProcessStartInfo procInfo = new ProcessStartInfo();
                    procInfo.UseShellExecute = true;
                    procInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    // Mono finds a program's .config only through the system's own separators;
                    // on Windows this changes nothing.
                    procInfo.FileName = fullPath.Replace('\\', Path.DirectorySeparatorChar);
                    // The started program receives "launcher" as its only argument.
                    procInfo.Arguments = "launcher";
                    try
                    {
                        // Any Win32Exception is logged as a user cancellation, and any other
                        // exception is logged as an error. Both end Main, so the main window never
                        // opens.
                        Process.Start(procInfo);
                    }

                    catch (System.ComponentModel.Win32Exception)
                    {
                        DCTrace.TRACE(TR_LVL.WRN, "WCU cancelled by the user");
                        return;
                    }
                    catch (Exception)
                    {
                        DCTrace.TRACE(TR_LVL.ERR, "Exception: WCU starting " + procInfo.FileName);

                        return;
                    }

                }

                else
                {
                    // A missing prompt program is only logged, and startup goes on.
                    DCTrace.TRACE(TR_LVL.WRN, fullPath + ": Not found");
                }
            }
            else
            {
                DCTrace.TRACE(TR_LVL.WRN, "EAP_UserCredentialsPrompt: Already started and cannot be stopped");
            }
            // A false result also follows a successful access command, so those commands run
            // without opening the UI.
            if (! CheckAndServicAccess(args))
            {
                DCTrace.TRACE(TR_LVL.WRN, "WCU: CheckAndServicAccess failed");
                return;
            }
            
            DCTrace.TRACE(TR_LVL.ERR, "WCU starting");
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);



            // "Wlansvc" is the WLAN AutoConfig service. Only the Stopped status blocks startup; a
            // starting or pending service passes.
            ServiceController WLAutoConfigService = new ServiceController("Wlansvc");

            if (WLAutoConfigService.Status == ServiceControllerStatus.Stopped)
            {
                DCTrace.TRACE(TR_LVL.WRN, "WCU: Wlansvc not started");
                MessageBox.Show(DcError._strWLanAutoConfiServiceInfo, DcError._strPritebexInfoDlgText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The command-line arguments reach formMain unchanged, including "launcher" or any
            // first argument that is not an access command.
            Application.Run(new DCAppUI.formMain(args));


        }

        /// <summary>
        /// Returns true when startup should go on: with no arguments, with "launcher" (exact,
        /// case-sensitive) first, or with any first argument that holds neither command. It returns
        /// false after sending an access command, or when anything throws, which is logged.
        /// </summary>
        static bool CheckAndServicAccess(string[] args)
        {

            try
            {
                if (args.Length > 0 && args[0] != "launcher")
                {
                    
                    int index = -1;
                    {

                        // The disallow text is tested first because it contains "AllowIHVAccess".
                        // Tested the other way round, "/DisallowIHVAccess" would match the allow
                        // branch. Matching ignores case and position, so "x-disallowihvaccess"
                        // also matches.
                        index = args[0].IndexOf("DisAllowIHVAccess", StringComparison.OrdinalIgnoreCase);
                        if (index >= 0)
                        {
                            ApiHelperClass apiHelpClass = new ApiHelperClass();
                            const string cbcData = "<DISALLOW_IHV_ACCESS_KEY>";
                            // The service call gets a fixed constant string. The return of false
                            // stops Main, so no window opens after the command.
                            apiHelpClass.AllowIhvCA(cbcData);
                            return false;

                        }

                        index = args[0].IndexOf("AllowIHVAccess", StringComparison.OrdinalIgnoreCase);
                        if (index >= 0)
                        {
                            // Call Service to Allow IHV access
                            ApiHelperClass apiHelpClass = new ApiHelperClass();
                            const string cbcData = "<ALLOW_IHV_ACCESS_KEY>";
                            apiHelpClass.AllowIhvCA(cbcData);
                            return false;

                        }
                    }
                }
            }
            catch
            {
                DCTrace.TRACE(TR_LVL.ERR, "WCU: Exception in CheckAndServicAccess");
                return false;
            }

            return true;
        }
    }
    /// <summary>
    /// Static helpers shared by the forms. Most name lookups split a resource string on '/' and use
    /// the enum's integer value as the index, returning "" when that value falls outside the list.
    /// </summary>
    public class DCUIHelper
    {
        public static int NUM_BANDS = 5;
        public static int S_OK = 0;
        public static int ERROR_SUCCESS = 0;
        public static int NOERROR = 0;
        /// <summary>
        /// These are the predefined Windows registry root key handle values.
        /// </summary>
        public static UInt64 HKEY_CLASSES_ROOT = 0x80000000;
        public static UInt64 HKEY_CURRENT_USER = 0x80000001;
        public static UInt64 HKEY_LOCAL_MACHINE = 0x80000002;
        public static UInt64 HKEY_USERS = 0x80000003;
        public static UInt64 HKEY_PERFORMANCE_DATA = 0x80000004;
        public static UInt64 HKEY_PERFORMANCE_TEXT = 0x80000050;
        public static UInt64 HKEY_PERFORMANCE_NLSTEXT = 0x80000060;

        // Error protocol levels:
        public static int TL_NORMAL = 1;
        public static int TL_ERROR = 2;

        /// <summary>
        /// Both A_TRACE overloads return at once, so calls to them produce no output.
        /// </summary>
        public static void A_TRACE(int level, String msg)
        {
            return;
        }

        public static void A_TRACE(int level, String msg, string msg1)
        {
            return;
        }


        static char[] illegalCharsForName = new char[] { '&', '<', '>' };

        /// <summary>
        /// Rejects a name containing '&amp;', '&lt;' or '&gt;'. For example "A&amp;B" gives
        /// IndexOfAny 1, so the warning names the field by title, lists the characters as
        /// "&amp;&lt;&gt;" in quotes, and the method returns false.
        /// </summary>
        public static bool OkForName(string name, string title)
        {
            if (name.IndexOfAny(illegalCharsForName) >= 0)
            {
                string msg = DcError._strIllegalChars + " '" + title + "'\n";
                msg += CharString(illegalCharsForName);
                MessageBox.Show(msg, DcError._strWarnTitle, MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        //convert char array to string surrounded by quotes
        static String CharString(char[] chars)
        {
            String result = "";
            foreach (char ch in chars)
                result += ch;
            return "\"" + result + "\"";
        }

        public static void OnHelp(ContainerControl me, string key)
        {
            String helpPath;
            // please make sure helpfile is not null and path is correct format!
            helpPath = GarlaDor.RegLib.GetACUInstallPath() + "\\Help\\" + System.Threading.Thread.CurrentThread.CurrentUICulture.Name + "\\" + "AWiCHelp.chm";
            FileInfo acuhelpFI = new FileInfo(helpPath);
            if (!acuhelpFI.Exists)
            {
                helpPath = GarlaDor.RegLib.GetACUInstallPath() + "\\Help\\en-US\\AWiCHelp.chm";
            }

            Help.ShowHelp(me, helpPath, HelpNavigator.Topic, key);

        }
        /// <summary>
        /// Cuts after whichever separator comes last, and keeps that separator. For example
        /// "C:\a/b.txt" has '\' at 2 and '/' at 4, so the result is "C:\a/". A path with no
        /// separator gives "".
        /// </summary>
        public static String DirFromFilePath(String filePath)
        {
            String dir = "";
            int fslash = filePath.LastIndexOf("\\");
            int bslash = filePath.LastIndexOf("/");
            if (fslash < bslash)
                fslash = bslash;
            if (fslash >= 0)
                dir = filePath.Remove(fslash + 1);
            return dir;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        unsafe static extern bool GetComputerName(byte* lpBuffer, long* nSize);
        /// <summary>
        /// The size passed in is 255, which leaves the 256-byte buffer room for the terminator. On
        /// success the API writes the name's length back through the pointer, and that many bytes
        /// are decoded as ASCII, so any non-ASCII byte becomes '?'. On failure the result is "".
        /// </summary>
        public static unsafe String GetComputerName()
        {
            String name = "";
            long size = 255;
            byte[] lpBuffer = new byte[256];
            long* ptrSize = &size;

            // The buffer is pinned so its address stays valid during the native call.
            fixed (byte* ptrString = lpBuffer)
            {
                if (GetComputerName(ptrString, ptrSize))
                {
                    Encoding ascii = Encoding.ASCII;
                    name = ascii.GetString(lpBuffer, 0, (int)size);
                }
            }
            return name;
        }

        public static DCSsid StringToDCSsid(String str)
        {
            return new DCSsid(str);
        }

        //-----------------------------------------------------------------------------------------

        public static Bitmap LoadBitmap(string path)
        {
            // Any load failure is logged, and a blank 48x48 bitmap is returned instead, so callers
            // always get an image.
            Bitmap img = null;
            try
            {
                img = new Bitmap(path);
            }
            catch
            {
                GarlaDor.DCTrace.TRACE(TR_LVL.ERR, "Failed to load image from " + path);
                
                // avoid exception causing crash
                img = new Bitmap(48, 48);
            }
            return img;
        }

        //-----------------------------------------------------------------------------------------

        public static string HexToString(string hex)
        {
            // Every two hex digits become one character, and an odd trailing digit is ignored:
            // "41420" gives "AB". A non-hex pair makes Convert.ToInt32 throw a FormatException.
            int len = hex.Length;
            string strtype = "";
            for (int i = 0; i < len / 2; i++)
            {
                string hexPair = hex.Substring(i * 2, 2);
                int n = Convert.ToInt32(hexPair, 16);
                char t = (char)n;
                strtype += t;
            }

            return strtype;

        }

        public static string StringToHex(string str)
        {
            int len = str.Length;
            string hex = "";
            for (int i = 0; i < len; i++)
            {
                int n = str[i];
                string s = string.Format("{0:x2}", n);
                hex += s;
            }
            return hex;
        }

        // convert a character string to a byte[] of same length
        // not checking for unicode characters
        public static byte[] StringToBytes(String str)
        {
            // Null or empty input gives null, not an empty array.
            if (str == null || str.Length == 0)
            {
                return (null);
            }
            byte[] ret = new byte[str.Length];
            int i = 0;
            foreach (char ch in str)
            {
                byte c = (byte)ch;
                ret[i++] = c;
            }
            return (ret);
        }

        /// <summary>
        /// Returns the bytes as lowercase hex, not as characters: {0x0A, 0xFF} gives "0aff". Null
        /// or empty input gives "".
        /// </summary>
        public static string DCBytesToString(byte[] id)
        {
            if (id == null || id.Length <= 0)
                return "";


            string str = "";
            foreach (byte b in id)
            {
                char c = (char)b;
                uint num = Convert.ToUInt32(c);
                str += string.Format("{0:x2}", num);
            }
            return str;
        }

        public static string DCBytesToBSSIDString(byte[] id)
        {
            // Only a 6-byte address is formatted, as dash-separated lowercase pairs such as
            // "00-1a-2b-3c-4d-5e"; any other length gives "".
            if (id.Length != 6)
                return "";

            string str = string.Format("{0:x2}", id[0]);
            for (int i = 1; i < 6; i++)
                str += string.Format("-{0:x2}", id[i]);

            return str;
        }

        public static string DCSsidToString(DCSsid id)
        {
            if (id == null)
                return "";

            return id.ssidStr;
        }

        /// <summary>
        /// Each character is cut to one byte; an empty string gives len 0 and a null key.
        /// </summary>
        public static DCEncryptionKey StringToKey(string str)
        {
            DCEncryptionKey key = new DCEncryptionKey();

            if (str.Length <= 0)
            {
                key.len = 0;
                key.key = null;
            }
            else
            {
                key.key = new byte[str.Length];
                for (int i = 0; i < str.Length; i++)
                {
                    key.key[i] = (byte)(str[i]);
                }
                key.len = str.Length;
            }
            return key;

        }

        /// <summary>
        /// After lowercasing, a digit above '9' has 0x57 subtracted ('a' becomes 10), and any other
        /// digit has 0x30 subtracted. For example "A5" becomes "a5", then (0x61-0x57)*16 +
        /// (0x35-0x30) = 160 + 5 = 165, which is 0xA5. An odd trailing digit is dropped, and len is
        /// half the string's length.
        /// </summary>
        public static DCEncryptionKey HexToKey(string str)
        {
            DCEncryptionKey key = new DCEncryptionKey();
            String low = str.ToLower();
            if (low.Length <= 0)
            {
                key.len = 0;
                key.key = null;
            }
            else
            {
                key.key = new byte[low.Length / 2];
                for (int i = 0; i < low.Length / 2; i++)
                {
                    string hexPair;
                    hexPair = low.Substring(i * 2, 2);
                    if (char.Parse(hexPair.Substring(0, 1)) > '9')
                        key.key[i] = (byte)((char.Parse(hexPair.Substring(0, 1)) - 0x57) * 16);
                    else
                        key.key[i] = (byte)((char.Parse(hexPair.Substring(0, 1)) - 0x30) * 16);

                    if (char.Parse(hexPair.Substring(1, 1)) > '9')
                        key.key[i] += (byte)((char.Parse(hexPair.Substring(1, 1)) - 0x57));
                    else
                        key.key[i] += (byte)((char.Parse(hexPair.Substring(1, 1)) - 0x30));
                }

                key.len = (low.Length / 2);
            }
            return key;
        }

        /// <summary>
        /// Writes len bytes of key[ind] as uppercase hex: nibbles 10 to 15 get 0x37 added, so 10
        /// becomes 'A'. For example 165 splits into 10 and 5, giving "A5". A null array, an index
        /// past the end or a null entry gives "".
        /// </summary>
        public static string HEXByteArryToString(DCEncryptionKey[] keys, int ind)
        {
            String strtype = "";
            if (keys == null || keys.Length < 1 || ind >= keys.Length || keys[ind] == null)
                return strtype;

            for (int i = 0; i < keys[ind].len; i++)
            {
                char c;
                if (keys[ind].key[i] / 16 > 9)
                    c = (char)((keys[ind].key[i] / 16) + 0x37);
                else
                    c = (char)((keys[ind].key[i] / 16) + 0x30);
                strtype += c;
                if (keys[ind].key[i] % 16 > 9)
                    c = (char)((keys[ind].key[i] % 16) + 0x37);
                else
                    c = (char)((keys[ind].key[i] % 16) + 0x30);
                strtype += c;
            }
            return strtype;
        }
        public static string GetStringAPBandName(DCAPWirelessBand ind)
        {
            string strtype = DcMainRes._lstrapBandNames;
            String[] stringArray = strtype.Split('/');

            if (ind < 0 || (int)ind >= stringArray.Length)
                return ("");
            return stringArray[(int)ind];
        }

        /// <summary>
        /// Each byte becomes the character with the same code, which turns StringToKey's output
        /// back into text for characters below 256.
        /// </summary>
        public static string ByteArryToString(DCEncryptionKey[] keys, int ind)
        {
            string strtype = "";
            if (keys == null || keys.Length < 1 || ind >= keys.Length || keys[ind] == null)
                return strtype;

            for (int i = 0; i < keys[ind].len; i++)
            {
                char c;
                c = (char)(keys[ind].key[i]);
                strtype += c;
            }
            return strtype;
        }

        public static string GetStringSignalStrength(DCSignalStrength ind)
        {
            String strtype = DcMainRes._lstr1SignalStrength;
            String[] stringArray = strtype.Split('/');

            if (ind < 0 || (int)ind >= stringArray.Length)
                return ("");

            return stringArray[(int)ind];

        }

        public static string GetStringAthMethodName(DCAuthMethod ind)
        {
            String strtype = DcMainRes._lstr2AthMethodNames;
            String[] stringArray = strtype.Split('/');

            if (ind < 0 || (int)ind >= stringArray.Length)
                return ("");

            return stringArray[(int)ind];

        }

        /// <summary>
        /// This list is split on ',' and its entries are parsed as integers. An index out of range
        /// gives -1, and a non-numeric entry makes Int32.Parse throw.
        /// </summary>
        public static Int32 GetintEapType(int ind)
        {
            String strtype = DcMainRes._strEapType;
            String[] stringArray = strtype.Split(',');

            if (ind < 0 || ind >= stringArray.Length)
                return -1;

            return Int32.Parse(stringArray[ind]);

        }

        public static string GetStringBandName(DCWirelessBand ind)
        {
            String strtype = DcMainRes._lstr2BandNames;
            String[] stringArray = strtype.Split('/');

            if (ind < 0 || (int)ind >= stringArray.Length)
                return ("");

            return stringArray[(int)ind];

        }

        public static string GetStringProfileType(DCProfile profile)
        {
            // Index 0 for autoConnect, even when the network is ad hoc. Otherwise 1, or 2 for ad
            // hoc, which follows the order of ProfileType.
            Int32 ind = 0;
            if (false == profile.autoConnect)
            {
                ind = 1;
                if (profile.networkType == DCNetworkType.DC_AdHoc)
                    ind = 2;
            }
            String strtype = DcMainRes._strlProfileType;
            String[] stringArray = strtype.Split('/');

            if (ind < 0 || ind >= stringArray.Length)
                return ("");

            return stringArray[ind];

        }

        public static string GetPreambleModeName(DCPreamble ind)
        {
            String strtype = DcMainRes._lstrPreambleModeNames;
            String[] stringArray = strtype.Split('/');

            if ((int)ind < 0 || (int)ind >= stringArray.Length)
                return ("");

            return stringArray[(int)ind];

        }

        public static string GetEncryptionMethodName(DCEncryptionMethod ind)
        {
            String strtype = DcMainRes._lstrEncryptionMethods;
            String[] stringArray = strtype.Split('/');

            if ((int)ind < 0 || (int)ind >= stringArray.Length)
                return ("");

            return stringArray[(int)ind];

        }

        public static string GetEapTypeName(DCEapType ind)
        {
            String strtype = DcMainRes._strDCEapTypeName;
            String[] stringArray = strtype.Split('/');

            if ((int)ind < 0 || (int)ind >= stringArray.Length)
                return ("");

            return stringArray[(int)ind];

        }

        public static string GetStringYesNo(bool flg)
        {
            if (true == flg)
                return DcMainRes._lstrYes;

            return DcMainRes._lstrNo;

        }

        public static string GetStringDeviceType(DCDeviceType ind)
        {
            String strtype = DcMainRes._lstr4DeviceTypeNames;
            String[] stringArray = strtype.Split('/');

            if ((int)ind < 0 || (int)ind >= stringArray.Length)
                return ("");

            return stringArray[(int)ind];

        }

        /// <summary>
        /// Any number of bytes is joined with colons, as {0x00, 0x1A} gives "00:1a", unlike the
        /// dash form of DCBytesToBSSIDString.
        /// </summary>
        public static string GetStringMacAddress(byte[] mac)
        {
            string macStr = "";
            for (int i = 0; i < mac.Length; i++)
            {
                string octet = string.Format("{0:x2}", mac[i]);

                if (macStr != "")
                    macStr += ":";

                macStr += octet;
            }
            return macStr;
        }

        public static string GetStringNetworkType(DCNetworkType type)
        {
            String strtype = DcMainRes._strlDcNetworkType;
            String[] stringArray = strtype.Split('/');

            // Only the infrastructure and ad hoc values are looked up; any other type gives "".
            if ((DCNetworkType.DC_Infrastructure != type && DCNetworkType.DC_AdHoc != type)
                || (int)type >= stringArray.Length)
                return ("");

            return stringArray[(int)type];

        }

        public static string GetStringUserType(DCProfileUserType type)
        {
            String strtype = DcMainRes._strlDCUserType;
            String[] stringArray = strtype.Split('/');

            // Only values 0 to 2 are looked up, even if the list holds more names.
            if (((int)type < 0 || (int)type > 2)
                || (int)type >= stringArray.Length)
                return ("");

            return stringArray[(int)type];

        }

        /// <summary>
        /// Names the OS from Environment.OSVersion. NT versions up to 4, 5.0, 5.x, 6.1 and 6.2 get
        /// a name, as 6.1 gives "Windows 7 " followed by the version. Any other NT version, such as
        /// 6.0, 6.3 or 10, falls through to OSVersion.ToString().
        /// </summary>
        public static string GetMachineOS()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                if (Environment.OSVersion.Version.Major <= 4)//////////NT
                {
                    return string.Format("Windows NT {0}", Environment.OSVersion.Version.ToString());
                }
                else if (Environment.OSVersion.Version.Major == 5)////////////2K && XP
                {
                    if (Environment.OSVersion.Version.Minor == 0)
                    {
                        return string.Format("Windows 2000 {0}", Environment.OSVersion.Version.ToString());
                    }
                    else
                    {
                        return string.Format("Windows XP {0}", Environment.OSVersion.Version.ToString());
                    }
                }
                else if (Environment.OSVersion.Version.Major == 6)
                {
                    if (Environment.OSVersion.Version.Minor == 1)
                    {
                        return string.Format("Windows 7 {0}", Environment.OSVersion.Version.ToString());
                    }
                    if (Environment.OSVersion.Version.Minor == 2)
                    {
                        return string.Format("Windows 8 {0}", Environment.OSVersion.Version.ToString());
                    }
                }
            }
            else if (Environment.OSVersion.Platform == PlatformID.Win32Windows && Environment.OSVersion.Version.Major >= 4)
            {
                // On the Win32Windows platform, minor 0 gives Windows 95, minor 10 gives 98
                // because it is below 90, and 90 or above gives Millennium Edition.
                if (Environment.OSVersion.Version.Minor == 0)///////////95
                {
                    return string.Format("Windows 95 {0}", Environment.OSVersion.Version.ToString());
                }
                else if (Environment.OSVersion.Version.Minor < 90)///////////98
                {
                    return string.Format("Windows 98 {0}", Environment.OSVersion.Version.ToString());
                }
                else////////////ME
                {
                    return string.Format("Windows Millenim Edition {0}", Environment.OSVersion.Version.ToString());
                }
            }

            return Environment.OSVersion.ToString();
        }
    }
}
