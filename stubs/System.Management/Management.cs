// Stand-in for System.Management (WMI), which Mono does not implement: only the members 002's
// SetupLauncher and 004's drive browser call, answering their queries from this machine.
// Win32_PnPEntity lists the USB devices of /sys/bus/usb/devices (DeviceID
// USB\VID_xxxx&PID_yyyy\<device>, Manufacturer); Win32_SystemDriver the loaded kernel modules of
// /proc/modules (Name, State Running); Win32_LogicalDisk the mounted file systems of /proc/mounts
// (Name: the mount point, DriveType 3 fixed, 4 network, 5 CD).
// WHERE takes Name = 'x' style conditions joined by AND / OR, with parentheses. Methods are
// invoked on an instance that exists and answer 0; a missing instance throws ManagementException.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ObjectGetOptions { }

    public class InvokeMethodOptions { }

    public class ManagementBaseObject
    {
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string propertyName]
        {
            get
            {
                object value;
                if (!Properties.TryGetValue(propertyName, out value))
                    throw new ManagementException("Not found: " + propertyName);
                return value;
            }
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        readonly string _className;
        readonly string _key;

        internal ManagementObject(IDictionary<string, object> properties)
        {
            foreach (var property in properties)
                Properties[property.Key] = property.Value;
        }

        /// <summary>An instance by path, as Class.Key='value'.</summary>
        public ManagementObject(string scope, string path, ObjectGetOptions options)
        {
            // scope and options are ignored here, so every path names an instance on this machine;
            // the real ManagementObject uses scope to choose the WMI namespace and the machine.
            Match match = Regex.Match(path, @"^(\w+)\.(\w+)='([^']*)'$");
            if (!match.Success)
                throw new ManagementException("Invalid object path: " + path);
            _className = match.Groups[1].Value;
            _key = match.Groups[2].Value + " = '" + match.Groups[3].Value + "'";
        }

        /// <summary>
        /// methodName and inParameters are ignored in this stub: any method on an instance that
        /// exists answers ReturnValue 0. The real class runs the WMI method and returns its own
        /// result.
        /// </summary>
        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            ManagementObjectCollection found = new ManagementObjectSearcher("SELECT * FROM " + _className + " WHERE " + _key).Get();
            if (found.Count == 0)
                throw new ManagementException("Not found");
            ManagementBaseObject result = new ManagementBaseObject();
            result.Properties["ReturnValue"] = 0u;
            return result;
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        readonly List<ManagementObject> _items;

        internal ManagementObjectCollection(List<ManagementObject> items) { _items = items; }

        public int Count { get { return _items.Count; } }

        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }

        public void Dispose() { }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        readonly string _query;

        public ManagementObjectSearcher(string queryString) { _query = queryString; }

        /// <summary>
        /// scope is dropped, so queries always read this machine; the real searcher queries the
        /// namespace and the machine that the scope names.
        /// </summary>
        public ManagementObjectSearcher(string scope, string queryString) : this(queryString) { }

        public void Dispose() { }

        public ManagementObjectCollection Get()
        {
            Match match = Regex.Match(_query.Trim(), @"^\s*SELECT\s+.+?\s+FROM\s+(\w+)(?:\s+WHERE\s+(.+))?$", RegexOptions.IgnoreCase);
            if (!match.Success)
                throw new ManagementException("Invalid query: " + _query);
            string where = match.Groups[2].Value;
            List<ManagementObject> items = Instances(match.Groups[1].Value)
                .Where(properties => where.Length == 0 || new Condition(where, properties).Evaluate())
                .Select(properties => new ManagementObject(properties)).ToList();
            return new ManagementObjectCollection(items);
        }

        static string Read(string file)
        {
            return File.Exists(file) ? File.ReadAllText(file).Trim() : "";
        }

        static IEnumerable<Dictionary<string, object>> Instances(string className)
        {
            if (className.Equals("Win32_PnPEntity", StringComparison.OrdinalIgnoreCase) && Directory.Exists("/sys/bus/usb/devices"))
                foreach (string device in Directory.GetDirectories("/sys/bus/usb/devices"))
                    if (File.Exists(Path.Combine(device, "idVendor")))
                        yield return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                        {
                            { "DeviceID", "USB\\VID_" + Read(Path.Combine(device, "idVendor")).ToUpper() + "&PID_" + Read(Path.Combine(device, "idProduct")).ToUpper() + "\\" + Path.GetFileName(device) },
                            { "Manufacturer", Read(Path.Combine(device, "manufacturer")) },
                        };
            if (className.Equals("Win32_LogicalDisk", StringComparison.OrdinalIgnoreCase) && File.Exists("/proc/mounts"))
                foreach (string line in File.ReadAllLines("/proc/mounts"))
                {
                    string[] mount = line.Split(' ');
                    if (!mount[0].StartsWith("/") && mount[2] != "overlay" && mount[2] != "nfs" && mount[2] != "cifs")
                        continue;
                    int driveType = mount[2] == "nfs" || mount[2] == "cifs" ? 4 : mount[2] == "iso9660" || mount[2] == "udf" ? 5 : 3;
                    yield return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                    {
                        { "Name", mount[1].Replace("\\040", " ") },
                        { "DeviceID", mount[1].Replace("\\040", " ") },
                        { "DriveType", (uint)driveType },
                    };
                }
            if (className.Equals("Win32_SystemDriver", StringComparison.OrdinalIgnoreCase) && File.Exists("/proc/modules"))
                foreach (string line in File.ReadAllLines("/proc/modules"))
                    yield return new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                    {
                        { "Name", line.Split(' ')[0] },
                        { "State", "Running" },
                    };
        }

        /// <summary>A WHERE clause: Property = 'value' terms, AND, OR and parentheses.</summary>
        class Condition
        {
            readonly List<string> _tokens;
            readonly IDictionary<string, object> _properties;
            int _position;

            public Condition(string text, IDictionary<string, object> properties)
            {
                _tokens = Regex.Matches(text, @"'[^']*'|\(|\)|=|\w+").Cast<Match>().Select(m => m.Value).ToList();
                _properties = properties;
            }

            string Next() { return _position < _tokens.Count ? _tokens[_position++] : ""; }

            string Peek() { return _position < _tokens.Count ? _tokens[_position] : ""; }

            public bool Evaluate()
            {
                bool result = Term();
                while (Peek().Equals("OR", StringComparison.OrdinalIgnoreCase))
                {
                    Next();
                    result = Term() | result;
                }
                return result;
            }

            bool Term()
            {
                bool result = Factor();
                while (Peek().Equals("AND", StringComparison.OrdinalIgnoreCase))
                {
                    Next();
                    result = Factor() & result;
                }
                return result;
            }

            bool Factor()
            {
                if (Peek() == "(")
                {
                    Next();
                    bool inner = Evaluate();
                    Next();
                    return inner;
                }
                string name = Next();
                // Only = conditions are accepted here. Real WQL also takes <>, <, >, LIKE, IS NULL
                // and NOT, and these throw in this stub.
                if (Next() != "=")
                    throw new ManagementException("Unsupported condition near " + name);
                string literal = Next().Trim('\'');
                object value;
                return _properties.TryGetValue(name, out value) && string.Equals(Convert.ToString(value), literal, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
