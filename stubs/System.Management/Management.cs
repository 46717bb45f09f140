// Stand-in for WMI (the framework's System.Management) on the monitored computers.
// Each computer is a folder under the root that WMI_ROOT names; each of its instances is a file
// named by the instance path (e.g. Win32_PerfRawData_PerfOS_Processor.Name='_Total') holding
// "Property = value" lines, read afresh at every read. Win32_OperatingSystem's LocalDateTime is
// this machine's clock. Only the members HARDMonitor calls are here.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public enum ImpersonationLevel { Default, Anonymous, Identify, Impersonate, Delegate }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ConnectionOptions
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Authority { get; set; }
        public ImpersonationLevel Impersonation { get; set; }
        public bool EnablePrivileges { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public class ObjectGetOptions
    {
        public ObjectGetOptions(object context, TimeSpan timeout, bool useAmendedQualifiers) { }
    }

    public class ManagementPath
    {
        public ManagementPath(string path)
        {
            Path = path;
            // \\server\namespace names a computer; a relative path names a class or an instance.
            if (path.StartsWith(@"\\"))
                Server = path.Substring(2).Split('\\')[0];
        }

        public string Path { get; private set; }
        public string Server { get; private set; }
    }

    public class ManagementScope
    {
        public ManagementScope(ManagementPath path, ConnectionOptions options)
        {
            // The connection options are not kept, so user name, password, authority and timeout
            // change nothing, where WMI uses them to log on to the computer.
            Path = path;
        }

        public ManagementPath Path { get; private set; }
        public bool IsConnected { get; private set; }

        internal string Folder
        {
            get { return System.IO.Path.Combine(Environment.GetEnvironmentVariable("WMI_ROOT") ?? ".", Path.Server ?? "localhost"); }
        }

        public void Connect()
        {
            // A missing folder stands for a computer that cannot be reached; WMI reports that case
            // with a COMException carrying this message, not a ManagementException.
            if (!Directory.Exists(Folder))
                throw new ManagementException("The RPC server is unavailable.");
            IsConnected = true;
        }
    }

    public class ManagementObject : IDisposable
    {
        private readonly ManagementScope m_scope;
        private readonly string m_path;

        public ManagementObject(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
        {
            m_scope = scope;
            m_path = path.Path;
        }

        public object this[string propertyName]
        {
            get
            {
                if (m_path.StartsWith("Win32_OperatingSystem") && propertyName == "LocalDateTime")
                {
                    DateTime now = DateTime.Now;
                    int offset = (int)TimeZoneInfo.Local.GetUtcOffset(now).TotalMinutes;
                    return now.ToString("yyyyMMddHHmmss.ffffff") + (offset < 0 ? "-" : "+") + Math.Abs(offset).ToString("000");
                }
                string file = Path.Combine(m_scope.Folder, m_path);
                if (!File.Exists(file))
                    throw new ManagementException("Not found: " + m_path);
                foreach (string line in File.ReadAllLines(file))
                {
                    int equals = line.IndexOf('=');
                    if (equals > 0 && line.Substring(0, equals).Trim() == propertyName)
                        return line.Substring(equals + 1).Trim();
                }
                throw new ManagementException("Not found: " + m_path + "." + propertyName);
            }
        }

        public void Dispose() { }
    }

    public class ManagementClass : IDisposable
    {
        private readonly ManagementScope m_scope;
        private readonly string m_className;

        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
        {
            m_scope = scope;
            m_className = path.Path;
        }

        public ManagementObjectCollection GetInstances()
        {
            List<ManagementObject> instances = new List<ManagementObject>();
            foreach (string file in Directory.GetFiles(m_scope.Folder))
            {
                string name = Path.GetFileName(file);
                if (name == m_className || name.StartsWith(m_className + ".") || name.StartsWith(m_className + "="))
                    instances.Add(new ManagementObject(m_scope, new ManagementPath(name), null));
            }
            // Every computer has its one operating system, whose clock is this machine's.
            if (instances.Count == 0 && m_className == "Win32_OperatingSystem")
                instances.Add(new ManagementObject(m_scope, new ManagementPath("Win32_OperatingSystem=@"), null));
            return new ManagementObjectCollection(instances);
        }

        public void Dispose() { }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> m_objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            m_objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return m_objects.GetEnumerator();
        }

        public void Dispose() { }
    }
}
