// Stand-in for the privileged helper service's interop class (ApiHelperClass). The service holds
// whether vendor (IHV) control access is allowed; here that state is the text of
// $WINSTUB_DIR/ihvaccess: "allowed" or "disallowed". Only the member WCU calls is here.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace DCApiHelpServiceLib
{
    public class ApiHelperClass
    {
        /// <summary>
        /// Records the access that the key asks for; an unknown key is refused as the service
        /// refuses it (a COM error).
        /// </summary>
        public void AllowIhvCA(string key)
        {
            string state;
            if (key == "<ALLOW_IHV_ACCESS_KEY>")
            {
                state = "allowed";
            }
            else if (key == "<DISALLOW_IHV_ACCESS_KEY>")
            {
                state = "disallowed";
            }
            else
            {
                throw new COMException("AllowIhvCA: access key refused", unchecked((int)0x80070005));
            }

            string dir = Environment.GetEnvironmentVariable("WINSTUB_DIR");
            if (string.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(Path.GetTempPath(), "winstub");
            }
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "ihvaccess"), state + "\n");
        }
    }
}
