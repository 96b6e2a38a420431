/*
 * Hands out the program's branding: a logo bitmap and an icon taken from the project's Resources
 * class, plus text strings each read through CustomizeString. CustomizeString looks each string up
 * by key in the CustomerRes.CustomizeString resource set, using its Culture setting, so setting
 * that culture changes what every string method here returns.
 */
using System;
using System.Drawing;
using System.Resources;
using CustomerRes.Properties;

namespace CustomerRes
{
    public class CustomerResource
    {
        static public Bitmap GetLogo()
        {
            return Resources.Pritebex_logo_48x48;
        }
        static public Icon GetIcon()
        {
            return Resources.ATHLOGO;
        }
        static public String CompanyNameLong()
        {
            // A string method returns null if its key is missing from every matching resource set,
            // so callers should expect null.
            return CustomizeString._companyNameLong;
        }
        static public String CompanyNameShort()
        {
            return CustomizeString._companyNameShort;
        }
        static public String AWiCMgrName()
        {
            return CustomizeString._AWiCMgrName;
        }
        static public String AWiCName()
        {
            return CustomizeString._AWiCName;
        }
        static public String CopyRight()
        {
            return CustomizeString._copyRight;
        }
        static public String ICSCName()
        {
            // This reads the _ICSName key.
            return CustomizeString._ICSName;
        }
        static public String AboutBoxTitle()
        {
            return CustomizeString._AboutBoxTitle;
        }
        static public String GenericProductName()
        {
            return CustomizeString._GenericProductName;
        }
        static public String CustAWiCName()
        {
            return CustomizeString._custAWiCName;
        }
        static public String CustAWiCMgrName()
        {
            return CustomizeString._custAWiCMgrName;
        }
        static public String CustAWiCICSName()
        {
            return CustomizeString._custAWiCICSName;
        }
        static public String CustS64CPAName()
        {
            return CustomizeString._custS64CPAName;
        }
    }
}
