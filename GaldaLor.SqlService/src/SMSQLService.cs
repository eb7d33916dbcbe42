using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml;
using SMFW;
using SMSQLClientCommon;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// The SnapManager service every console and cmdlet talks to: ISMSQLService at
    /// net.tcp://localhost:&lt;ServicePort&gt;/GaldaLorServices/SMSQLServices/Service, duplex with
    /// ISMSQLNotifyCallback. The binding is the clients' (SmSqlServiceProvider) with security None.
    /// Its settings are kept in settings.xml in the service's data folder, so they survive a restart.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public partial class SMSQLService : SMFW.ISMService, ISMSQLService, ISMSQLVerificationRunner
    {
        public const string ServicePortSetting = "ServicePort";
        public const string DataFolderSetting = "SMSQL_SERVICE_DATA";
        public const string CliExePathSetting = "SchedCliExePath";

        private const uint E_FAIL = 0x80004005;
        private const uint E_ABORT = 0x80004004;

        private ServiceHost m_host;
        private string m_dataFolder;
        private SMSQLServiceSettings m_settings;
        private readonly object m_settingsLock = new object();

        /// <summary>The subscribed sessions' callbacks, by session.</summary>
        private readonly Dictionary<string, ISMSQLNotifyCallback> m_subscribers = new Dictionary<string, ISMSQLNotifyCallback>();

        /// <summary>The sessions whose running operation was asked to stop.</summary>
        private readonly Dictionary<string, bool> m_canceledSessions = new Dictionary<string, bool>();

        /// <summary>The report file of each running operation that reports, by its call.</summary>
        private readonly Dictionary<OperationContext, string> m_reports = new Dictionary<OperationContext, string>();

        /// <summary>
        /// The report folder's subfolders of the kinds of operation that have no name in
        /// SMSQLKeyStringsBase, by names the console's Reports view knows (it picks a folder's icon
        /// by Backup, Restore, Config or Delete in its name).
        /// </summary>
        internal const string ReportVerification = @"\Backup Verification";
        internal const string ReportClone = @"\Clone";
        internal const string ReportDeleteClone = @"\Delete Clone";
        internal const string ReportSplitClone = @"\Split Clone";

        public SMSQLService()
            : this(Setting(DataFolderSetting, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".smsql/service")))
        {
        }

        /// <summary>dataFolder: where the service keeps its settings and reports.</summary>
        public SMSQLService(string dataFolder)
        {
            m_dataFolder = dataFolder;
        }

        /// <summary>A setting: the environment variable of that name, else the appSettings key.</summary>
        internal static string Setting(string name, string defaultValue)
        {
            string value = Environment.GetEnvironmentVariable(name);
            if (String.IsNullOrEmpty(value))
            {
                value = ConfigurationManager.AppSettings[name];
            }
            return String.IsNullOrEmpty(value) ? defaultValue : value;
        }

        #region ISMService Members

        public void OnStart()
        {
            Directory.CreateDirectory(m_dataFolder);
            m_settings = SMSQLServiceSettings.Load(SettingsFile);

            string address = String.Format("net.tcp://localhost:{0}/GaldaLorServices/SMSQLServices/Service", Setting(ServicePortSetting, "808"));
            ServiceHost host = new ServiceHost(this);
            host.AddServiceEndpoint(typeof(ISMSQLService), CreateBinding(), address);
            host.Description.Behaviors.Add(new SMSQLReportInvoker(this, null));
            m_host = MonoServiceHost.Open(host);
            SMSQLQueueService.VerificationRunner = this;
            Trace.WriteLine(String.Format("SMSQLService listens at {0}.", address));
        }

        public void OnStop()
        {
            if (SMSQLQueueService.VerificationRunner == this)
            {
                SMSQLQueueService.VerificationRunner = null;
            }
            if (m_host != null)
            {
                MonoServiceHost.Close(m_host);
                m_host = null;
            }
            lock (m_subscribers)
            {
                m_subscribers.Clear();
            }
        }

        #endregion

        /// <summary>
        /// The binding SmSqlServiceProvider builds, with security None: Mono has no Windows
        /// transport security, and a Mono host serves only clients without it.
        /// </summary>
        internal static NetTcpBinding CreateBinding()
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            binding.ReceiveTimeout = TimeSpan.MaxValue;
            binding.SendTimeout = new TimeSpan(48, 0, 0);
            binding.OpenTimeout = new TimeSpan(0, 30, 0);
            binding.CloseTimeout = new TimeSpan(0, 30, 0);
            XmlDictionaryReaderQuotas readerQuotas = new XmlDictionaryReaderQuotas();
            readerQuotas.MaxArrayLength = int.MaxValue;
            readerQuotas.MaxBytesPerRead = int.MaxValue;
            readerQuotas.MaxDepth = int.MaxValue;
            readerQuotas.MaxNameTableCharCount = int.MaxValue;
            readerQuotas.MaxStringContentLength = int.MaxValue;
            binding.ReaderQuotas = readerQuotas;
            return binding;
        }

        private string SettingsFile
        {
            get { return Path.Combine(m_dataFolder, "settings.xml"); }
        }

        /// <summary>Changes the settings and writes them to the settings file at once.</summary>
        private void ChangeSettings(Action<SMSQLServiceSettings> change)
        {
            lock (m_settingsLock)
            {
                change(m_settings);
                m_settings.Save(SettingsFile);
            }
        }

        /// <summary>The fault the clients catch, with the HRESULT they test.</summary>
        internal static FaultException<SmException> SmFault(uint errorCode, string message)
        {
            SmException detail = new SmException(errorCode, message, "SMSQLService", null, null);
            return MonoServiceHost.Fault<SmException>(detail, message);
        }

        private static string SessionId
        {
            get
            {
                OperationContext context = OperationContext.Current;
                return (context == null || context.SessionId == null) ? String.Empty : context.SessionId;
            }
        }

        #region ISMSQLNotify Members

        /// <summary>Keeps the session's callback: progress of its operations goes there.</summary>
        public void Subscribe()
        {
            ISMSQLNotifyCallback callback = OperationContext.Current.GetCallbackChannel<ISMSQLNotifyCallback>();
            MonoServiceHost.SendWithoutWaiting(callback);
            lock (m_subscribers)
            {
                m_subscribers[SessionId] = callback;
            }
        }

        public void Unsubscribe()
        {
            lock (m_subscribers)
            {
                m_subscribers.Remove(SessionId);
            }
        }

        /// <summary>Sends the message to every subscribed client.</summary>
        public void PublishNotifyClient(string msg, int hr, int type)
        {
            List<KeyValuePair<string, ISMSQLNotifyCallback>> subscribers;
            lock (m_subscribers)
            {
                subscribers = new List<KeyValuePair<string, ISMSQLNotifyCallback>>(m_subscribers);
            }
            foreach (KeyValuePair<string, ISMSQLNotifyCallback> subscriber in subscribers)
            {
                Send(subscriber.Key, subscriber.Value, msg, hr, type);
            }
        }

        #endregion

        /// <summary>Progress of the calling session's operation, to that session's subscribed client.</summary>
        protected void NotifyClient(string msg, int hr, int type)
        {
            WriteReport(CurrentReport(false), msg, hr, type);
            string sessionId = SessionId;
            ISMSQLNotifyCallback callback;
            lock (m_subscribers)
            {
                if (!m_subscribers.TryGetValue(sessionId, out callback))
                {
                    return;
                }
            }
            Send(sessionId, callback, msg, hr, type);
        }

        /// <summary>A client whose channel is gone is dropped from the subscribers.</summary>
        private void Send(string sessionId, ISMSQLNotifyCallback callback, string msg, int hr, int type)
        {
            try
            {
                callback.NotifyClient(msg, hr, type);
            }
            catch (Exception e)
            {
                Trace.WriteLine(String.Format("SMSQLService: client of session {0} is gone: {1}", sessionId, e.Message));
                lock (m_subscribers)
                {
                    m_subscribers.Remove(sessionId);
                }
            }
        }

        #region ISMSQLAdmin Members (no SQL Server needed)

        /// <summary>Asks the session's running operation to stop at its next step.</summary>
        public void CancelOperation()
        {
            lock (m_canceledSessions)
            {
                m_canceledSessions[SessionId] = true;
            }
            NotifyClient("The operation is being canceled.", 0, 0);
        }

        /// <summary>Whether the calling session asked to cancel; the running operation checks this between steps.</summary>
        protected bool IsCancelRequested()
        {
            lock (m_canceledSessions)
            {
                return m_canceledSessions.ContainsKey(SessionId);
            }
        }

        /// <summary>A new operation of the session starts uncanceled.</summary>
        protected void BeginOperation()
        {
            lock (m_canceledSessions)
            {
                m_canceledSessions.Remove(SessionId);
            }
        }

        /// <summary>
        /// A new operation of the session that a client called, whose messages to the client and
        /// result go to a new report of the kind (a subfolder of the report folder; null for none)
        /// named by the operation's time stamp.
        /// </summary>
        protected void BeginOperation(string reportKind, string timeStamp)
        {
            BeginOperation();
            if (reportKind != null && OperationContext.Current != null)
            {
                string report = NewReport(reportKind, timeStamp);
                lock (m_reports)
                {
                    m_reports[OperationContext.Current] = report;
                }
            }
        }

        /// <summary>A new report file of the kind, named by the time stamp (now when there is none).</summary>
        internal string NewReport(string reportKind, string timeStamp)
        {
            string folder, host;
            bool fciPath;
            GetReportFolderPath(out folder, out host, null, out fciPath);
            string report = SMSQLPaths.Resolve(folder + reportKind + @"\" + (String.IsNullOrEmpty(timeStamp) ? DateTime.Now.ToString(SMHelper.SMHelper.TIMESTAMP_FORMAT) : timeStamp) + SMSQLKeyStringsBase.CLIENT_REPORT_EXT);
            Directory.CreateDirectory(Path.GetDirectoryName(report));
            return report;
        }

        /// <summary>The report of the call running on this thread, null for none; once ended, the call has none.</summary>
        internal string CurrentReport(bool end)
        {
            OperationContext context = OperationContext.Current;
            string report = null;
            lock (m_reports)
            {
                if (context != null && m_reports.TryGetValue(context, out report) && end)
                {
                    m_reports.Remove(context);
                }
            }
            return report;
        }

        /// <summary>A line of the report: the time and the message, an error with its code; a task step is its text.</summary>
        internal static void WriteReport(string report, string msg, int hr, int type)
        {
            if (report != null)
            {
                string error = (hr != 0 && type != SMSQLKeyStringsBase.PROGRESS_TYPE_TASK_STEP) ? String.Format("[Error 0x{0:X8}] ", hr) : String.Empty;
                File.AppendAllText(report, String.Format("[{0:MM-dd-yyyy HH:mm:ss}] {1}{2}{3}", DateTime.Now, error, msg, Environment.NewLine));
            }
        }

        /// <summary>The result of an operation, the last line of its report: done, or the failure.</summary>
        internal static void EndReport(string report, string failure)
        {
            WriteReport(report, failure == null ? "The operation completed." : "The operation failed: " + failure, failure == null ? 0 : unchecked((int)E_FAIL), 0);
        }

        /// <summary>This host is in no failover cluster: its one node is itself.</summary>
        public void GetClusterNodes(string wszServer, out SmSqlClusterNodes ppNodes)
        {
            ppNodes = new SmSqlClusterNodes();
            ppNodes.strActiveNode = Dns.GetHostName();
            ppNodes.cNodeCount = 0;
        }

        #endregion

        #region ISMSQLConfigure Members (no SQL Server needed)

        public void SetMaxDbPerJob(int nMaxDbJob)
        {
            ChangeSettings(delegate(SMSQLServiceSettings s) { s.MaxDbPerJob = nMaxDbJob; });
        }

        public void GetMaxDbPerJob(out int nMaxDbJob)
        {
            nMaxDbJob = m_settings.MaxDbPerJob;
        }

        public void SetReportFolderPath(string wszReportPath)
        {
            if (String.IsNullOrEmpty(wszReportPath))
            {
                throw SmFault(E_FAIL, "The report directory is not given.");
            }
            ChangeSettings(delegate(SMSQLServiceSettings s) { s.ReportFolderPath = wszReportPath; });
        }

        /// <summary>The report folder is on this host; it is not a cluster instance's path.</summary>
        public void GetReportFolderPath(out string bstrReportPath, out string bstrHostName, string wszServer, out bool bFCIPath)
        {
            bstrReportPath = String.IsNullOrEmpty(m_settings.ReportFolderPath) ? Path.Combine(m_dataFolder, "Report") : m_settings.ReportFolderPath;
            bstrHostName = Dns.GetHostName();
            bFCIPath = false;
        }

        public void SetAsupRegistrySettings(bool bEnableEMS, bool bEnableAsup, bool bEnableAsupOnFail)
        {
            ChangeSettings(delegate(SMSQLServiceSettings s)
            {
                s.EnableEMS = bEnableEMS;
                s.EnableAsup = bEnableAsup;
                s.EnableAsupOnFail = bEnableAsupOnFail;
            });
        }

        public void GetAsupRegistrySettings(ref bool bEnableEMS, ref bool bEnableAsup, ref bool bEnableAsupOnFail)
        {
            bEnableEMS = m_settings.EnableEMS;
            bEnableAsup = m_settings.EnableAsup;
            bEnableAsupOnFail = m_settings.EnableAsupOnFail;
        }

        public void SetNotificationSettings(SmNotifyInfo pNotifyInfo)
        {
            ChangeSettings(delegate(SMSQLServiceSettings s) { s.NotifyInfo = pNotifyInfo; });
        }

        public void GetNotificationSettings(out SmNotifyInfo ppNotifyInfo)
        {
            ppNotifyInfo = m_settings.NotifyInfo ?? new SmNotifyInfo();
        }

        public void SetMountPointRegSettings(string bstrServer, string wszMountPointDir, bool bUseDrvLetterIfAvail)
        {
            ChangeSettings(delegate(SMSQLServiceSettings s)
            {
                s.MountPointSqlHost = bstrServer;
                s.MountPointDir = wszMountPointDir;
                s.UseDrvLetterIfAvail = bUseDrvLetterIfAvail;
            });
        }

        /// <summary>The verification server and mount point directory last set; the host stays when none was set.</summary>
        public void GetMountPointRegSettings(ref string bstrSqlHost, out string bstrMountPointDir, out bool pbUseDrvLetterIfAvail)
        {
            if (!String.IsNullOrEmpty(m_settings.MountPointSqlHost))
            {
                bstrSqlHost = m_settings.MountPointSqlHost;
            }
            bstrMountPointDir = m_settings.MountPointDir ?? String.Empty;
            pbUseDrvLetterIfAvail = m_settings.UseDrvLetterIfAvail;
        }

        /// <summary>A mount point directory must exist on this host and be empty; the clients learn why one is refused from the fault.</summary>
        public void ValidateMountPoint(string bstrServer, string wszMountPointDir, out bool pbValid)
        {
            string directory = SMSQLPaths.Resolve(wszMountPointDir);
            if (directory == null || !Directory.Exists(directory))
            {
                throw SmFault(E_FAIL, String.Format("The mount point directory {0} does not exist on {1}.", wszMountPointDir, Dns.GetHostName()));
            }
            if (Directory.GetFileSystemEntries(directory).Length != 0)
            {
                throw SmFault(E_FAIL, String.Format("The mount point directory {0} on {1} is not empty.", wszMountPointDir, Dns.GetHostName()));
            }
            pbValid = true;
        }

        /// <summary>
        /// The job launcher the scheduled jobs run: the setting SchedCliExePath (a relative path is
        /// taken from the service's folder), else SmsqlJobLauncher.exe beside the service.
        /// </summary>
        public void GetCliExePath(out string bstrCliPath)
        {
            string serviceFolder = Path.GetDirectoryName(typeof(SMSQLService).Assembly.Location);
            bstrCliPath = Path.GetFullPath(Path.Combine(serviceFolder, Setting(CliExePathSetting, "SmsqlJobLauncher.exe")));
        }

        /// <summary>This host is in no failover cluster, so an instance never moves to another node.</summary>
        public void IsMSCSFailover(string wszServer, string wszLastNode, out string bstrCurrNode)
        {
            bstrCurrNode = String.IsNullOrEmpty(wszLastNode) ? Dns.GetHostName() : wszLastNode;
        }

        public void GetRunCmd(bool bPreCmd, EnumOp eOp, out string strRunCmdHost, out string strCmdPath, out string strCmdAgrs, out bool bCmdExec, out EnumHandleCmdError eHandleErrors)
        {
            SMSQLRunCmdSetting runCmd = m_settings.FindRunCmd(bPreCmd, eOp);
            strRunCmdHost = (runCmd == null) ? Dns.GetHostName() : runCmd.Host;
            strCmdPath = (runCmd == null) ? String.Empty : runCmd.Path;
            strCmdAgrs = (runCmd == null) ? String.Empty : runCmd.Arguments;
            bCmdExec = (runCmd != null) && runCmd.Execute;
            eHandleErrors = (runCmd == null) ? default(EnumHandleCmdError) : runCmd.HandleErrors;
        }

        public void SetRunCmd(bool bPreCmd, EnumOp eOp, string wszRunCmdHost, string wszCmdPath, string wszCmdArgs, bool bCmdExec, EnumHandleCmdError eHandleErrors)
        {
            ChangeSettings(delegate(SMSQLServiceSettings s)
            {
                SMSQLRunCmdSetting runCmd = s.FindRunCmd(bPreCmd, eOp);
                if (runCmd == null)
                {
                    runCmd = new SMSQLRunCmdSetting();
                    runCmd.PreCommand = bPreCmd;
                    runCmd.Operation = eOp;
                    s.RunCmds.Add(runCmd);
                }
                runCmd.Host = wszRunCmdHost;
                runCmd.Path = wszCmdPath;
                runCmd.Arguments = wszCmdArgs;
                runCmd.Execute = bCmdExec;
                runCmd.HandleErrors = eHandleErrors;
            });
        }

        /// <summary>The version of this service: the one the clients of this build expect.</summary>
        public void GetSmSql2KVersion(out int nVersion)
        {
            nVersion = ServiceVersion;
        }

        public void GetSmSqlMonitorSettings(out SmSqlMonitorOption pMonitorOption)
        {
            pMonitorOption = m_settings.MonitorOption ?? new SmSqlMonitorOption();
        }

        public void SetSmSqlMonitorSettings(SmSqlMonitorOption pMonitorOption)
        {
            ChangeSettings(delegate(SMSQLServiceSettings s) { s.MonitorOption = pMonitorOption; });
        }

        /// <summary>The storage this service uses has no free-layout LUNs.</summary>
        public void GetFreeLayoutEnabled(out bool bEnabled)
        {
            bEnabled = false;
        }

        #endregion

        /// <summary>The version the clients compare with their SMSQL_VERSION_CURRENT.</summary>
        public const int ServiceVersion = 7;
    }

    /// <summary>
    /// Ends the report of each operation of the SMSQL service with its result, whether the
    /// operation returned or failed: as the host's behavior it wraps each operation's invoker.
    /// </summary>
    internal class SMSQLReportInvoker : IServiceBehavior, IOperationInvoker
    {
        private readonly SMSQLService m_service;
        private readonly IOperationInvoker m_invoker;

        public SMSQLReportInvoker(SMSQLService service, IOperationInvoker invoker)
        {
            m_service = service;
            m_invoker = invoker;
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
            System.Collections.ObjectModel.Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcherBase dispatcher in serviceHostBase.ChannelDispatchers)
            {
                foreach (EndpointDispatcher endpoint in ((ChannelDispatcher)dispatcher).Endpoints)
                {
                    foreach (DispatchOperation operation in endpoint.DispatchRuntime.Operations)
                    {
                        operation.Invoker = new SMSQLReportInvoker(m_service, operation.Invoker);
                    }
                }
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        public object[] AllocateInputs() { return m_invoker.AllocateInputs(); }
        public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state) { return m_invoker.InvokeBegin(instance, inputs, callback, state); }
        public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result) { return m_invoker.InvokeEnd(instance, out outputs, result); }
        public bool IsSynchronous { get { return m_invoker.IsSynchronous; } }

        public object Invoke(object instance, object[] inputs, out object[] outputs)
        {
            object result;
            try
            {
                result = m_invoker.Invoke(instance, inputs, out outputs);
            }
            catch (Exception e)
            {
                SMSQLService.EndReport(m_service.CurrentReport(true), (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
                throw;
            }
            SMSQLService.EndReport(m_service.CurrentReport(true), null);
            return result;
        }
    }
}
