using System.Windows.Forms;
using Microsoft.Win32;

namespace GarlaDor
{
    /// <summary>
    /// Trace levels, ordered from errors only at 0 up to the most verbose debug output at 3.
    /// </summary>
    public enum TR_LVL
    {
        ERR = 0,
        WRN = 1,
        DBG1 = 2,
        DBG2 = 3
    }
}
