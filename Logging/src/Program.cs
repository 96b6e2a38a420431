using System;
using System.Windows.Forms;

namespace Logging
{
    static class Program
    {
        /// <summary>
        /// Entry point. MideTix starts it hidden while the Debug key enables logging; Form1 keeps
        /// itself hidden and runs the logging thread and the hourly size check.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new Form1());
        }
    }
}
