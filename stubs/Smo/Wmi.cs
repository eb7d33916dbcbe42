// Stand-in for SQL Server Management Objects (SMO), namespace Microsoft.SqlServer.Management.Smo.Wmi:
// the SQL Server and Agent services of this machine's instances. A service's state and start-up
// parameters are kept in the instance folder's service.xml (see LocalModel.cs); a stopped SQL Server
// service refuses connections.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.SqlServer.Management.Smo;

namespace Microsoft.SqlServer.Management.Smo.Wmi
{
    public enum ServiceState
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7,
        Unknown = 8
    }

    public class ManagedComputer
    {
        public ManagedComputer() : this(Environment.MachineName) { }

        public ManagedComputer(string machineName)
        {
            // SMO's ManagedComputer reaches other machines through WMI; this stub accepts only a
            // name of the local host and throws SmoException for any other.
            if (!LocalModel.IsLocalHost(machineName))
                throw new SmoException("SQL Server WMI provider is not available on " + machineName + ": only this machine's services are managed here.");
            Name = machineName;
        }

        public string Name { get; private set; }

        /// <summary>MSSQLSERVER / MSSQL$name and SQLSERVERAGENT / SQLAgent$name of each instance.</summary>
        public ServiceCollection Services
        {
            get
            {
                // The list holds just the engine and Agent service of each instance, while SMO
                // also lists other services such as SQL Server Browser.
                List<Service> list = new List<Service>();
                foreach (InstanceModel inst in LocalModel.AllInstances())
                {
                    list.Add(new Service(inst, inst.ServiceName));
                    list.Add(new Service(inst, inst.AgentServiceName));
                }
                return new ServiceCollection(list);
            }
        }
    }

    public class ServiceCollection : SmoCollectionBase<Service>
    {
        private readonly List<Service> m_items;
        internal ServiceCollection(List<Service> items) { m_items = items; }
        internal override List<Service> Items() { return m_items; }
        internal override string KeyOf(Service item) { return item.Name; }
    }

    public class Service
    {
        private readonly InstanceModel m_inst;
        private ServiceState m_state;
        private string m_params;
        private string m_pendingParams;

        internal Service(InstanceModel inst, string name)
        {
            m_inst = inst;
            Name = name;
            Refresh();
        }

        public string Name { get; private set; }
        public ServiceState ServiceState { get { return m_state; } }
        bool IsEngine { get { return Name == m_inst.ServiceName; } }

        /// <summary>The engine's start-up parameters (-d master data, -e error log, -l master log,
        /// and any -T trace flags).</summary>
        public string StartupParameters
        {
            get { return m_pendingParams ?? m_params; }
            set { m_pendingParams = value; }
        }

        string DefaultParameters()
        {
            if (!IsEngine)
                return "";
            DatabaseModel master = m_inst.FindDatabase("master");
            string data = master == null ? "" : master.Files.Where(f => !f.IsLog).Select(f => f.FileName).FirstOrDefault();
            string log = master == null ? "" : master.Files.Where(f => f.IsLog).Select(f => f.FileName).FirstOrDefault();
            return "-d" + data + ";-e" + LocalModel.ToWindows(Path.Combine(m_inst.Dir, "Log", "ERRORLOG")) + ";-l" + log;
        }

        public void Refresh()
        {
            XDocument doc = m_inst.LoadServices();
            XElement e = m_inst.ServiceElement(doc, Name);
            m_state = (ServiceState)Enum.Parse(typeof(ServiceState), LocalModel.Attr(e, "State", "Running"), true);
            m_params = LocalModel.Attr(e, "StartupParameters") ?? DefaultParameters();
        }

        void Write(Action<XElement> change)
        {
            XDocument doc = m_inst.LoadServices();
            change(m_inst.ServiceElement(doc, Name));
            LocalModel.Save(doc, m_inst.ServiceFile);
            Refresh();
        }

        public void Start()
        {
            Refresh();
            if (m_state == ServiceState.Running)
                throw new SmoException("Start failed for Service '" + Name + "': the service is already running.");
            // The state is Running as soon as Start returns, whereas SMO's Start usually returns
            // with the service still StartPending, so callers there have to Refresh and wait.
            Write(e => e.SetAttributeValue("State", ServiceState.Running));
            if (IsEngine)
            {
                // Options set with Configuration.Alter take effect when the engine starts.
                XDocument inst = m_inst.LoadInstance();
                foreach (XElement c in inst.Root.Elements("Configuration"))
                    c.SetAttributeValue("RunValue", LocalModel.Attr(c, "ConfigValue", "0"));
                m_inst.SaveInstance(inst);
            }
        }

        public void Stop()
        {
            Refresh();
            if (m_state == ServiceState.Stopped)
                throw new SmoException("Stop failed for Service '" + Name + "': the service is not running.");
            // Stopped is likewise written at once, with no StopPending phase like the one SMO
            // reports.
            Write(e => e.SetAttributeValue("State", ServiceState.Stopped));
            if (IsEngine)
                foreach (string[] s in m_inst.Sessions())
                    m_inst.CloseSession(int.Parse(s[0]));
        }

        public void Pause()
        {
            Refresh();
            if (m_state != ServiceState.Running)
                throw new SmoException("Pause failed for Service '" + Name + "': the service is not running.");
            Write(e => e.SetAttributeValue("State", ServiceState.Paused));
        }

        public void Resume()
        {
            Refresh();
            if (m_state != ServiceState.Paused)
                throw new SmoException("Resume failed for Service '" + Name + "': the service is not paused.");
            Write(e => e.SetAttributeValue("State", ServiceState.Running));
        }

        /// <summary>Writes the changed start-up parameters.</summary>
        public void Alter()
        {
            if (m_pendingParams == null)
                return;
            string p = m_pendingParams;
            m_pendingParams = null;
            Write(e => e.SetAttributeValue("StartupParameters", p));
        }
    }
}
