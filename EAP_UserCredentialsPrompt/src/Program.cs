using System;
using System.Windows.Forms;

namespace EAP_UserCredentialsPrompt
{
    static class Program
    {
        /// <summary>
        /// Entry point. WCU starts the helper with "launcher"; Form1 keeps itself hidden and its
        /// monitor thread shows the dialogs on request.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new Form1());
        }
    }
}
