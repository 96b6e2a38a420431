// Stand-in for System.Management (WMI) with the classes and members the suite calls. It answers:
//   Win32_NetworkAdapter (Name, Caption, Description, NetConnectionStatus 2 = connected / 7 = media
//     disconnected, PhysicalAdapter) and root\WMI MSNdis_PhysicalMediumType (InstanceName, Active,
//     NdisPhysicalMediumType 9 = wireless LAN, 14 = 802.3) from the network interfaces in
//     /sys/class/net, or in $WINSTUB_DIR/sys/class/net when that folder exists (one folder per
//     interface holding "operstate", and "device" / "wireless" folders for a physical / wireless one);
//   Win32_Service (Name, Started) from the service stand-in's state, $WINSTUB_DIR/services/<name>
//     holding the state ("Stopped", ...), Running when that file is missing;
//   SELECT * FROM __InstanceModificationEvent WITHIN n WHERE TargetInstance ISA 'class' [AND
//     TargetInstance.property = value ...]: a watcher that polls the class every n seconds and raises
//     EventArrived (on a pool thread, as WMI does) for each instance whose properties changed and that
//     meets the conditions.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Management
{
    /// <summary>
    /// Only NoError and CallCanceled are defined here, whereas the System.Management enum lists
    /// many more WMI status codes.
    /// </summary>
    public enum ManagementStatus
    {
        NoError = 0,
        CallCanceled = -2147217358
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message)
        {
        }
    }

    public class ManagementBaseObject
    {
        internal readonly Dictionary<string, object> Properties =
            new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public virtual object this[string propertyName]
        {
            get
            {
                object value;
                if (!Properties.TryGetValue(propertyName, out value))
                {
                    throw new ManagementException("Not found");
                }
                return value;
            }
            set { Properties[propertyName] = value; }
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementBaseObject> _items;

        internal ManagementObjectCollection(List<ManagementBaseObject> items)
        {
            _items = items;
        }

        public ManagementObjectEnumerator GetEnumerator()
        {
            return new ManagementObjectEnumerator(_items);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Does nothing in this stub, while the real collection releases the WMI enumerator behind
        /// it when disposed.
        /// </summary>
        public void Dispose()
        {
        }

        public class ManagementObjectEnumerator : IEnumerator, IDisposable
        {
            private readonly List<ManagementBaseObject> _items;
            private int _index = -1;

            internal ManagementObjectEnumerator(List<ManagementBaseObject> items)
            {
                _items = items;
            }

            public ManagementBaseObject Current
            {
                get { return _items[_index]; }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                return ++_index < _items.Count;
            }

            public void Reset()
            {
                _index = -1;
            }

            public void Dispose()
            {
            }
        }
    }

    public abstract class ManagementQuery
    {
        internal string Text;
    }

    public class EventQuery : ManagementQuery
    {
    }

    public class WqlEventQuery : EventQuery
    {
        public WqlEventQuery(string queryOrEventClassName)
        {
            // Keeps the text exactly as given. A bare event class name therefore fails later in
            // Wql.Parse for want of FROM. System.Management instead accepts either a full query or
            // an event class name here and builds the query from the name.
            Text = queryOrEventClassName;
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly string _query;

        public ManagementObjectSearcher(string scope, string queryString)
        {
            // The scope argument is ignored, so root\WMI and root\cimv2 queries reach the same
            // class table. The real searcher runs the query in the namespace the scope names.
            _query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            Wql q = Wql.Parse(_query);
            List<ManagementBaseObject> found = new List<ManagementBaseObject>();
            foreach (ManagementObject o in Host.Instances(q.Class, q.Conditions))
            {
                if (q.Matches(o))
                {
                    found.Add(o);
                }
            }
            return new ManagementObjectCollection(found);
        }
    }

    public class ManagementEventArgs : EventArgs
    {
    }

    public class EventArrivedEventArgs : ManagementEventArgs
    {
        private readonly ManagementBaseObject _newEvent;

        internal EventArrivedEventArgs(ManagementBaseObject newEvent)
        {
            _newEvent = newEvent;
        }

        public ManagementBaseObject NewEvent
        {
            get { return _newEvent; }
        }
    }

    public class StoppedEventArgs : ManagementEventArgs
    {
        private readonly ManagementStatus _status;

        internal StoppedEventArgs(ManagementStatus status)
        {
            _status = status;
        }

        public ManagementStatus Status
        {
            get { return _status; }
        }
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public delegate void StoppedEventHandler(object sender, StoppedEventArgs e);

    public class ManagementEventWatcher
    {
        private readonly Wql _query;
        private Timer _timer;
        private Dictionary<string, ManagementObject> _last;

        public event EventArrivedEventHandler EventArrived;
        public event StoppedEventHandler Stopped;

        public ManagementEventWatcher(string query)
        {
            _query = Wql.Parse(query);
            // This stub rejects any query other than an __InstanceModificationEvent with an ISA
            // target as soon as the watcher is constructed. The real watcher only stores the query
            // and reports a bad one when Start runs it.
            if (!string.Equals(_query.Class, "__InstanceModificationEvent", StringComparison.OrdinalIgnoreCase)
                || _query.TargetClass == null)
            {
                throw new ManagementException("Unparsable query");
            }
        }

        public ManagementEventWatcher(EventQuery query) : this(query.Text)
        {
        }

        public void Start()
        {
            lock (this)
            {
                _last = Snapshot();
                // The WITHIN interval is polled here by a one-shot timer that Poll re-arms. With
                // the real watcher, WMI does the polling and delivers the events.
                _timer = new Timer(Poll, null, _query.Within * 1000, Timeout.Infinite);
            }
        }

        public void Stop()
        {
            lock (this)
            {
                if (_timer == null)
                {
                    return;
                }
                _timer.Dispose();
                _timer = null;
            }
            StoppedEventHandler handler = Stopped;
            if (handler != null)
            {
                handler(this, new StoppedEventArgs(ManagementStatus.CallCanceled));
            }
        }

        private Dictionary<string, ManagementObject> Snapshot()
        {
            Dictionary<string, ManagementObject> snap = new Dictionary<string, ManagementObject>();
            foreach (ManagementObject o in Host.Instances(_query.TargetClass, _query.Conditions))
            {
                snap[(string)o["Name"]] = o;
            }
            return snap;
        }

        private void Poll(object state)
        {
            Dictionary<string, ManagementObject> now = Snapshot();
            Dictionary<string, ManagementObject> before;
            lock (this)
            {
                if (_timer == null)
                {
                    return;
                }
                before = _last;
                _last = now;
            }

            foreach (KeyValuePair<string, ManagementObject> cur in now)
            {
                ManagementObject prev;
                // An instance that was absent from the previous snapshot raises no event, matching
                // the modification-only event class. Instances are keyed by Name rather than by
                // WMI key properties, so two instances sharing a Name would overwrite each other
                // in Snapshot.
                if (!before.TryGetValue(cur.Key, out prev) || Host.SameValues(prev, cur.Value)
                    || !_query.Matches(cur.Value))
                {
                    continue;
                }
                ManagementBaseObject ev = new ManagementBaseObject();
                ev["__CLASS"] = "__InstanceModificationEvent";
                ev["TargetInstance"] = cur.Value;
                EventArrivedEventHandler handler = EventArrived;
                if (handler != null)
                {
                    handler(this, new EventArrivedEventArgs(ev));
                }
            }

            lock (this)
            {
                if (_timer != null)
                {
                    _timer.Change(_query.Within * 1000, Timeout.Infinite);
                }
            }
        }
    }

    /// <summary>
    /// The parts of a WQL query the stand-in understands: SELECT * FROM class [WITHIN n]
    /// [WHERE [TargetInstance ISA 'class' AND] property = value AND ...].
    /// </summary>
    internal class Wql
    {
        public string Class;
        public string TargetClass;
        public int Within = 1;
        public readonly List<KeyValuePair<string, string>> Conditions = new List<KeyValuePair<string, string>>();

        public static Wql Parse(string text)
        {
            Wql q = new Wql();
            string[] words = text.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            int i = 0;
            while (i < words.Length && !Is(words[i], "FROM")) i++;
            if (i + 1 >= words.Length)
            {
                throw new ManagementException("Invalid query");
            }
            q.Class = words[i + 1];
            for (i += 2; i < words.Length; i++)
            {
                if (Is(words[i], "WITHIN") && i + 1 < words.Length)
                {
                    q.Within = int.Parse(words[++i]);
                }
                else if (Is(words[i], "ISA") && i + 1 < words.Length)
                {
                    q.TargetClass = Unquote(words[++i]);
                }
                else if (words[i] == "=" && i > 0 && i + 1 < words.Length)
                {
                    string name = words[i - 1];
                    if (name.StartsWith("TargetInstance.", StringComparison.OrdinalIgnoreCase))
                    {
                        name = name.Substring("TargetInstance.".Length);
                    }
                    q.Conditions.Add(new KeyValuePair<string, string>(name, Unquote(words[++i])));
                }
            }
            return q;
        }

        public bool Matches(ManagementBaseObject o)
        {
            foreach (KeyValuePair<string, string> c in Conditions)
            {
                object value;
                if (!o.Properties.TryGetValue(c.Key, out value)
                    || !string.Equals(Convert.ToString(value), c.Value, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool Is(string word, string keyword)
        {
            return string.Equals(word, keyword, StringComparison.OrdinalIgnoreCase);
        }

        private static string Unquote(string s)
        {
            return s.Trim('\'', '"');
        }
    }

    /// <summary>
    /// The host that the WMI classes describe: the network interfaces and the services' state.
    /// </summary>
    internal static class Host
    {
        private static string WinstubDir
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("WINSTUB_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Path.GetTempPath(), "winstub");
                }
                return dir;
            }
        }

        private static string NetRoot
        {
            get
            {
                string stub = Path.Combine(WinstubDir, "sys/class/net");
                return Directory.Exists(stub) ? stub : "/sys/class/net";
            }
        }

        public static List<ManagementObject> Instances(string cls, List<KeyValuePair<string, string>> conditions)
        {
            List<ManagementObject> list = new List<ManagementObject>();
            if (string.Equals(cls, "Win32_NetworkAdapter", StringComparison.OrdinalIgnoreCase)
                || string.Equals(cls, "MSNdis_PhysicalMediumType", StringComparison.OrdinalIgnoreCase))
            {
                string[] dirs = Directory.Exists(NetRoot) ? Directory.GetDirectories(NetRoot) : new string[0];
                Array.Sort(dirs, StringComparer.Ordinal);
                foreach (string dir in dirs)
                {
                    list.Add(NetInstance(cls, dir));
                }
            }
            else if (string.Equals(cls, "Win32_Service", StringComparison.OrdinalIgnoreCase))
            {
                // Every service the stand-in holds a state for, and the one a query names.
                List<string> names = new List<string>();
                string dir = Path.Combine(WinstubDir, "services");
                if (Directory.Exists(dir))
                {
                    foreach (string f in Directory.GetFiles(dir))
                    {
                        names.Add(Path.GetFileName(f));
                    }
                }
                foreach (KeyValuePair<string, string> c in conditions)
                {
                    if (string.Equals(c.Key, "Name", StringComparison.OrdinalIgnoreCase) && !names.Contains(c.Value))
                    {
                        names.Add(c.Value);
                    }
                }
                foreach (string name in names)
                {
                    list.Add(ServiceInstance(name));
                }
            }
            else
            {
                throw new ManagementException("Invalid class");
            }
            return list;
        }

        private static ManagementObject NetInstance(string cls, string dir)
        {
            string name = Path.GetFileName(dir);
            ManagementObject o = new ManagementObject();
            o["__CLASS"] = cls;
            o["Name"] = name;
            if (string.Equals(cls, "Win32_NetworkAdapter", StringComparison.OrdinalIgnoreCase))
            {
                string oper = ReadText(Path.Combine(dir, "operstate"));
                o["Caption"] = name;
                o["Description"] = name;
                o["NetConnectionStatus"] = (ushort)(oper == "up" ? 2 : 7);
                o["PhysicalAdapter"] = Directory.Exists(Path.Combine(dir, "device"));
            }
            else
            {
                bool wireless = Directory.Exists(Path.Combine(dir, "wireless"))
                    || Directory.Exists(Path.Combine(dir, "phy80211"));
                o["InstanceName"] = name;
                o["Active"] = true;
                o["NdisPhysicalMediumType"] = (uint)(wireless ? 9 : (ReadText(Path.Combine(dir, "type")) == "1" ? 14 : 0));
            }
            return o;
        }

        private static ManagementObject ServiceInstance(string name)
        {
            string file = Path.Combine(Path.Combine(WinstubDir, "services"), name);
            string state = File.Exists(file) ? ReadText(file) : "Running";
            ManagementObject o = new ManagementObject();
            o["__CLASS"] = "Win32_Service";
            o["Name"] = name;
            o["Started"] = !string.Equals(state, "Stopped", StringComparison.OrdinalIgnoreCase);
            return o;
        }

        private static string ReadText(string file)
        {
            try
            {
                return File.ReadAllText(file).Trim();
            }
            catch (IOException)
            {
                return "";
            }
            catch (UnauthorizedAccessException)
            {
                return "";
            }
        }

        public static bool SameValues(ManagementBaseObject a, ManagementBaseObject b)
        {
            foreach (KeyValuePair<string, object> p in a.Properties)
            {
                object other;
                if (!b.Properties.TryGetValue(p.Key, out other) || !Equals(p.Value, other))
                {
                    return false;
                }
            }
            return a.Properties.Count == b.Properties.Count;
        }
    }
}
