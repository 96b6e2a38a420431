// Stand-in for System.ServiceProcess.ServiceController (the Windows service control manager).
// A service's state is the text of $WINSTUB_DIR/services/<name> ("Stopped", "StopPending", ...);
// without that file the service is Running. Only the members the suite calls are here.
using System.IO;
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class ServiceController
    {
        private readonly string _name;

        public ServiceController(string name)
        {
            _name = name;
        }

        public ServiceControllerStatus Status
        {
            get
            {
                string file = StatePath(_name);
                if (!File.Exists(file))
                {
                    return ServiceControllerStatus.Running;
                }
                return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus),
                    File.ReadAllText(file).Trim(), true);
            }
        }

        /// <summary>
        /// The file that holds a service's state under $WINSTUB_DIR (shared with the WMI stand-in).
        /// </summary>
        internal static string StatePath(string name)
        {
            string dir = Environment.GetEnvironmentVariable("WINSTUB_DIR");
            if (string.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(Path.GetTempPath(), "winstub");
            }
            return Path.Combine(Path.Combine(dir, "services"), name);
        }
    }
}
