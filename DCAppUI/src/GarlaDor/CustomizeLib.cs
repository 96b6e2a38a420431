using System;
using System.Diagnostics;

namespace GarlaDor
{
    public class CustomizeLib
    {
        /// <summary>
        /// Null until GetCustomRes assigns it; GetLogo treats null as "not customized".
        /// </summary>
        static System.Drawing.Bitmap _CompanyLogo = null;
        static System.Drawing.Icon _CompanyIcon = null;
        /// <summary>
        /// Set after the first load attempt whether or not it succeeded, so a missing or failing
        /// customization is never retried on later calls.
        /// </summary>
        static bool _inited = false;

        /// <summary>
        /// An empty string marks "not customized" for every string field below, so a customer value
        /// of "" also yields the caller's default.
        /// </summary>
        static string _companyNameLong = "";
        static string _companyNameShort = "";
        static string _copyRight = "";
        static string _AWiCName = "";
        static string _AWiCMgrName = "";
        static string _ICSName = "";
        static string _AboutBoxTitle = "";
        static string _GenericProductName = "";

        //custom branded strings
        static string _custAWiCName = "";
        static string _custAWiCMgrName = "";
        static string _custAWiCICSName = "";
        static string _custS64CPAName = "";

        /// <summary>
        /// Example: with no customization loaded, GetLogo(defaultImage) returns defaultImage
        /// itself.
        /// </summary>
        public static System.Drawing.Image GetLogo(System.Drawing.Image myLogo)
        {
            CheckInit();
            if (_CompanyLogo != null)
            {
                return _CompanyLogo;
            }

            return myLogo;
        }
        public static System.Drawing.Icon GetIcon(System.Drawing.Icon myIcon)
        {
            CheckInit();
            if (_CompanyIcon != null)
            {
                return _CompanyIcon;
            }

            return myIcon;
        }
        /// <summary>
        /// Only "" falls back to def; a null returned by the customer resource would be passed
        /// through as null.
        /// </summary>
        public static string CompanyNameLong(string def)
        {
            CheckInit();
            if (_companyNameLong != "")
            {
                return _companyNameLong;
            }

            return def;
        }

        public static string CompanyNameShort(string def)
        {
            CheckInit();
            if (_companyNameShort != "")
            {
                return _companyNameShort;
            }

            return def;
        }
        public static string CopyRight(string def)
        {
            CheckInit();
            if (_copyRight != "")
            {
                return _copyRight;
            }

            return def;
        }
        
        public static string AWiCName(string def)
        {
            CheckInit();
            if (_AWiCName != "")
            {
                return _AWiCName;
            }

            return def;
        }

        public static string AWiCMgrName(string def)
        {
            CheckInit();
            if (_AWiCMgrName != "")
            {
                return _AWiCMgrName;
            }

            return def;
        }
        
        public static string ICSName(string def)
        {
            CheckInit();
            if (_ICSName != "")
            {
                return _ICSName;
            }

            return def;
        }
  
        public static string AboutBoxTitle(string def)
        {
            CheckInit();
            if (_AboutBoxTitle != "")
            {
                return _AboutBoxTitle;
            }

            return def;
        }

        public static string GenericProductName(string def)
        {
            CheckInit();
            if (_GenericProductName != "")
            {
                return _GenericProductName;
            }

            return def;
        }

        public static string CustAWiCName(string def)
        {
            CheckInit();
            if (_custAWiCName != "")
            {
                return _custAWiCName;
            }

            return def;
        }

        public static string CustAWiCMgrName(string def)
        {
            CheckInit();
            if (_custAWiCMgrName != "")
            {
                return _custAWiCMgrName;
            }

            return def;
        }

        public static string CustAWiCICSName(string def)
        {
            CheckInit();
            if (_custAWiCICSName != "")
            {
                return _custAWiCICSName;
            }

            return def;
        }

        public static string CustS64CPAName(string def)
        {
            CheckInit();
            if (_custS64CPAName != "")
            {
                return _custS64CPAName;
            }

            return def;
        }
        /// <summary>
        /// The first call does the loading; later calls return immediately.
        /// </summary>
        private static void CheckInit()
        {
            if (!_inited)
            {
                LoadCustomerStuff();
                _inited = true;
            }
        }
        /// <summary>
        /// GetVersionInfo throws when the DLL file cannot be found, and the empty catch then leaves
        /// every field at its initial value, so all getters return their defaults. Exceptions
        /// thrown from GetCustomRes are swallowed the same way.
        /// </summary>
        private static void LoadCustomerStuff()
        {
            try
            {
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo("WCUCust.dll");
                if (fvi != null)
                {
                    GetCustomRes();
                }
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Fields are assigned in order, so if one CustomerResource call throws, the fields
        /// assigned before it keep their customer values and the rest stay at their defaults.
        /// </summary>
        private static void GetCustomRes()
        {
            _CompanyLogo = CustomerRes.CustomerResource.GetLogo();
            _CompanyIcon = CustomerRes.CustomerResource.GetIcon();
            _companyNameLong = CustomerRes.CustomerResource.CompanyNameLong();
            _companyNameShort = CustomerRes.CustomerResource.CompanyNameShort();
            _copyRight = CustomerRes.CustomerResource.CopyRight();
            _AWiCName = CustomerRes.CustomerResource.AWiCName();
            _AWiCMgrName = CustomerRes.CustomerResource.AWiCMgrName();
            _ICSName = CustomerRes.CustomerResource.ICSCName();
            _AboutBoxTitle = CustomerRes.CustomerResource.AboutBoxTitle();
            _GenericProductName = CustomerRes.CustomerResource.GenericProductName();
            _custAWiCName = CustomerRes.CustomerResource.CustAWiCName();
            _custAWiCMgrName = CustomerRes.CustomerResource.CustAWiCMgrName();
            _custAWiCICSName = CustomerRes.CustomerResource.CustAWiCICSName();
            _custS64CPAName = CustomerRes.CustomerResource.CustS64CPAName();
        }
    }
}
