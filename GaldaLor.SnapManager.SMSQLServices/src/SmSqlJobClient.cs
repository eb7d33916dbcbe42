/*
 * Client for a job queue service over a duplex WCF channel: it submits one verification job and
 * then follows it through server callbacks. Either Connect overload builds a channel factory with
 * this object as the callback target, swaps the first "localhost" in the endpoint address for the
 * requested server, and opens the channel. ValidateConnection reconnects on demand from the stored
 * server and configuration. OnNewJob, OnUpdatedJob and OnJobStatusChanged replace or update m_job
 * and signal the two events that WaitToExecute and WaitToComplete block on. Close releases the
 * job, the channel and both events.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// ConcurrencyMode.Multiple with no synchronization context lets callbacks run concurrently on
    /// WCF threads, even while a call from this client is still pending. OnNotifyEvent handlers
    /// therefore never run on a UI thread through this class.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class SmSqlJobClient : IDisposable, ISMSQLQueueServiceCallback
    {
        #region IDisposable Members

        /// <summary>
        /// This is the channel proxy. It is null before Connect and after Close, and every job call
        /// below goes through it.
        /// </summary>
        public ISMSQLQueueService QueueService;
        /// <summary>
        /// PingJob refreshes this only after it has confirmed the channel is open.
        /// </summary>
        public DateTime LastPingTime = DateTime.Now;


        public event NotifyEventHandler OnNotifyEvent;

        private object m_lockObject = new object();
        private DuplexChannelFactory<ISMSQLQueueService> m_queueServiceChannelFactory;
        private bool m_isDisposed = false;
        private bool m_isConnected = false;
        private SmSqlServiceProvider m_serviceProvider;
        private SMSQLJob m_job;
        /// <summary>
        /// Only the two-argument Connect sets this. While it is non-null, ValidateConnection
        /// reconnects through that overload.
        /// </summary>
        private SMFW.SMConfiguration m_alternativeConfiguration = null;

        /// <summary>
        /// Both events start unsignaled. The complete event is set on Aborted, Succeeded or
        /// Cancelled and reset on InProgress. The execute event is set on all four of those
        /// statuses.
        /// </summary>
        private ManualResetEvent m_jobCompleteEvent = new ManualResetEvent(false);
        private ManualResetEvent m_jobExecuteEvent = new ManualResetEvent(false);
        /// <summary>
        /// This holds the part of the Connect argument before any backslash. While it is empty,
        /// ValidateConnection refuses to work.
        /// </summary>
        private string m_snapManagerServer = string.Empty;

        /// <summary>
        /// Only the disposing path releases anything: under the lock it calls Close once and then
        /// marks the object disposed, so a repeated Dispose does nothing. Exceptions are swallowed.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                try
                {
                    lock (m_lockObject)
                    {
                        if (!m_isDisposed)
                        {
                            Close();
                            m_isDisposed = true;
                        }
                    }
                }
                catch (Exception ex)
                {

                    string msg = ex.Message;
                }
            }
        }

        /// <summary>
        /// The finalizer passes false, so it touches neither the channel nor the events.
        /// </summary>
        ~SmSqlJobClient()
        {
            Dispose(false);
        }
        #endregion

        #region public methods
        /// <summary>
        /// This overload uses the endpoint configuration named "SMSQLQueueService" from the
        /// application config. Null or empty input throws ArgumentException. Any other failure is
        /// written to the console and rethrown.
        /// </summary>
        public void Connect(string snapManagerServer)
        {
            if ((snapManagerServer == null) || (snapManagerServer.Length == 0))
            {
                throw new ArgumentException("Invalid argument value", "snapManagerServer");
            }

            // The SPN carries this machine's name, not the target server's name.
            string spn = string.Format("smsqlqueueclient_config/{0}", System.Environment.MachineName);
            string[] strServer = null;

            try
            {               

                // Only the text before the first backslash is kept; for example, "srv01\SQL1"
                // connects to "srv01".
                strServer = snapManagerServer.Split(new char[] { '\\' });
                snapManagerServer = strServer[0];

                m_queueServiceChannelFactory = new DuplexChannelFactory<ISMSQLQueueService>(new InstanceContext(this), "SMSQLQueueService");

                string address = this.m_queueServiceChannelFactory.Endpoint.Address.Uri.AbsoluteUri;
                // Only the first, case-sensitive occurrence of "localhost" is replaced. Adding 9,
                // the length of "localhost", keeps whatever follows it, such as the port and path.
                int strLocalServer = address.IndexOf("localhost");
                if (strLocalServer >= 0)
                {
                    address = address.Substring(0, strLocalServer) + snapManagerServer + address.Substring(strLocalServer + 9);
                }


                // ServicePrincipalName SPN is added here with SPN                 
                this.m_queueServiceChannelFactory.Endpoint.Address = new EndpointAddress(new Uri(address),
                EndpointIdentity.CreateSpnIdentity(spn));


                Console.WriteLine("");
                Console.WriteLine(string.Format("Connecting to SMSQL Queue Service via {0} at {1}.", address, DateTime.Now));
                Console.WriteLine("");
                QueueService = m_queueServiceChannelFactory.CreateChannel();
                // The proxy is opened explicitly so that connection errors surface here, not on
                // the first job call.
                IClientChannel channel = QueueService as IClientChannel;
                channel.Open();

                // These fields are stored only after Open succeeds, so a failed Connect leaves the
                // earlier server name and flag in place.
                m_snapManagerServer = snapManagerServer;
                m_isConnected = true;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: {0}", e.Message);
                throw e;
            }

        }

        public void Dispose()
        {
            Dispose(true);
          
            // Prevent the garbage collector from calling
            // Object's Finalize() method.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This follows the same steps as Connect(string), except that the factory comes from
        /// SMFW.ServiceModelChannelFactory initialised with configuration. The configuration is
        /// kept for reconnecting.
        /// </summary>
        public void Connect(string snapManagerServer, SMFW.SMConfiguration configuration)
        {
            if ((snapManagerServer == null) || (snapManagerServer.Length == 0))
            {
                throw new ArgumentException("Invalid argument value", "snapManagerServer");
            }

            SMFW.ServiceModelChannelFactory factory = new SMFW.ServiceModelChannelFactory();
            string spn = string.Format("smsqlqueueclient_config/{0}", System.Environment.MachineName);
            string[] strServer = null;

            try
            {

                strServer = snapManagerServer.Split(new char[] { '\\' });
                snapManagerServer = strServer[0];

                factory.Init(configuration);

                m_queueServiceChannelFactory = factory.CreateDuplexChannelFactory<ISMSQLQueueService>(new InstanceContext(this), "SMSQLQueueService");

                // localhost change
                string address = m_queueServiceChannelFactory.Endpoint.Address.Uri.AbsoluteUri;
                int iLocalhost = address.IndexOf("localhost");
                if (iLocalhost >= 0)
                {
                    address = address.Substring(0, iLocalhost) + snapManagerServer + address.Substring(iLocalhost + 9);
                }


                // ServicePrincipalName SPN is added here with SPN
                this.m_queueServiceChannelFactory.Endpoint.Address = new EndpointAddress(new Uri(address),
                EndpointIdentity.CreateSpnIdentity(spn));

                Console.WriteLine("");
                Console.WriteLine(string.Format("Connecting to SMSQL Queue Service via {0} at {1}.", address, DateTime.Now));
                Console.WriteLine("");

                QueueService = m_queueServiceChannelFactory.CreateChannel();
                IClientChannel channel = QueueService as IClientChannel;
                channel.Open();

                m_snapManagerServer = snapManagerServer;
                m_alternativeConfiguration = configuration;
                m_isConnected = true;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: {0}", e.Message);
                throw e;
            }
        }

        /// <summary>
        /// Whenever a new client channel is issued to a server, we must make sure that both are communicating correctly
        /// </summary>
        /// <returns></returns>
        protected void ValidateConnection()
        {
            // Checks run in order: disposed, never connected, then channel already open. Only a
            // missing channel, or one not in the Opened state (for example Faulted, or Closed
            // after an abort), triggers a reconnect. Reconnect failures are wrapped in
            // ApplicationException along with the server name.
            if (m_isDisposed)
            {
                throw new InvalidOperationException("This client object is already disposed. Please create a new client object to communicate with the server.");
            }

            if ((m_snapManagerServer == null) || (m_snapManagerServer == string.Empty))
            {
                throw new InvalidOperationException("Connection to server is not yet established.");
            }

            if (QueueService != null)
            {
                IClientChannel channel = (IClientChannel)QueueService;

                // need to ensure this has connected to the same server
                if (channel.State == CommunicationState.Opened)
                {
                    return;
                }
            }

            // need to connect, or else its already disconnected
            try
            {
                // Close clears the stored configuration, so a reconnect after Close goes through
                // the config-file overload.
                if (m_alternativeConfiguration != null)
                {
                    Connect(m_snapManagerServer, m_alternativeConfiguration);
                }
                else
                {
                    Connect(m_snapManagerServer);
                }
            }
            catch (Exception e)
            {
                string msg = string.Format("Failed to reconnect to server {0} with error message : {1}.", m_snapManagerServer, e.Message);
                throw new ApplicationException(msg, e);
            }
        }

        /// <summary>
        /// Run deferred verification job in server associated with the input sql server.
        /// </summary>
        /// <param name="sqlServer"></param>
        /// <param name="backupSettings"></param>
        /// <returns></returns>
        public SMSQLJob RunDeferredVerification(string sqlServer, SmSqlBackupIn backupSettings)
        {
            // A client holds at most one job. A second submission throws whatever state the first
            // job is in, and Close does not clear m_job.
            if (m_job != null)
            {
                string msg = string.Format("This job client object is already associated with job JobID={0} created in SnapManager server {1}", m_job.JobID, this.m_snapManagerServer);
                throw new InvalidOperationException(msg);
            }

            ValidateConnection();

            // If the server calls OnNewJob while this call is pending, the returned job overwrites
            // the value that callback stored.
            m_job = QueueService.RunDeferredVerification(sqlServer, backupSettings);

            return m_job;
        }

        /// <summary>
        /// Run remote verification job in server associated with the input sql server.
        /// </summary>
        /// <param name="jobType"></param>
        /// <param name="sqlServer"></param>
        /// <param name="verificationServer"></param>
        /// <param name="parentJob"></param>
        /// <param name="mountInfo"></param>
        /// <param name="vldList"></param>
        /// <returns></returns>
        public SMSQLJob RunRemoteVerification(SMFW.SMJobType jobType, string sqlServer, string verificationServer, SMSQLJob parentJob, MountInfo mountInfo, SmLunList vldList)
        {
            // This uses the same single-job rule and reconnect check as RunDeferredVerification.
            // Every argument is passed through to the service unchanged.
            if (m_job != null)
            {
                string msg = string.Format("This job client object is already associated with job JobID={0} created in SnapManager server {1}", m_job.JobID, this.m_snapManagerServer);
                throw new InvalidOperationException(msg);
            }

            ValidateConnection();

            m_job = QueueService.RunRemoteVerification(jobType, sqlServer, verificationServer, parentJob, mountInfo, vldList);

            return m_job;
        }

        /// <summary>
        /// This method and the query and log methods below skip ValidateConnection. They need a
        /// current job and a non-null QueueService; otherwise dereferencing throws
        /// NullReferenceException.
        /// </summary>
        public void CancelJob()
        {
            QueueService.CancelJob(this.m_job.ProductionSnapManagerServer, this.m_job.JobID);
        }

        /// <summary>
        /// timeout is in milliseconds, and -1 waits indefinitely. The event is manual-reset, so
        /// once a terminal status arrives every later call returns true at once, until an
        /// InProgress status resets it.
        /// </summary>
        public bool WaitToComplete(int timeout)
        {
            return m_jobCompleteEvent.WaitOne(timeout, false);
        }

        /// <summary>
        /// Nothing resets this event, so it stays signaled once the job has started or finished.
        /// </summary>
        public bool WaitToExecute(int timeout)
        {
            return m_jobExecuteEvent.WaitOne(timeout, false);
        }

        /// <summary>
        /// This call and LogJobParameter pass only the job ID, while CancelJob and
        /// GetDetailedQueuedJobStatus also pass the job's production server.
        /// </summary>
        public void LogDetailedJobStatus()
        {
            QueueService.LogDetailedJobStatus(m_job.JobID);
        }

        public string[] GetDetailedQueuedJobStatus()
        {
            return QueueService.GetDetailedQueuedJobStatus(this.m_job.ProductionSnapManagerServer, this.m_job.JobID);
        }
        public void LogJobParameter()
        {
            QueueService.LogJobParameter(m_job.JobID);
        }

        #endregion

        #region public properties
        /// <summary>
        /// The current job is exposed as its base SMFW.SMJob type. It is null until a job is
        /// submitted or OnNewJob arrives.
        /// </summary>
        public SMFW.SMJob Job
        {
            get
            {
                return m_job;
            }
        }

        /// <summary>
        /// Without a job this returns false without contacting the server.
        /// </summary>
        public bool PingJob()
        {
            if (Job == null)
            {
                return false;
            }

            return PingJob(Job.ProductionSnapManagerServer, Job.JobID);
        }

        /// <summary>
        /// A null QueueService yields false. A channel that is not Opened is aborted and yields
        /// false; the Closed state that results makes the next ValidateConnection reconnect.
        /// Exceptions from the status call are written to the console and also yield false.
        /// </summary>
        public bool PingJob(string server, int jobId)
        {
            IClientChannel channel = null;   
            string msg = string.Empty;            
            SMFW.SMJobStatus jobStatus = SMFW.SMJobStatus.Queued;
            bool isJobAlive = false;

            try
            { 
                if (this.QueueService!= null)
                {
                    channel = (IClientChannel)QueueService;
                    if (channel.State != CommunicationState.Opened)
                    {
                        msg = string.Format("SmSqlJobClient aborted the communication channel as the communication channel state is {0}.", channel.State);
                        channel.Abort();
                        Console.WriteLine(msg);
                        return false;
                    }
                    //Update Ping Time once after communication is verified.
                    LastPingTime = DateTime.Now;

                    //Get Server Job Status
                    jobStatus = this.QueueService.GetJobStatus(server, jobId);

                    // Only Queued and Cancelled count as not alive. InProgress, Succeeded and
                    // Aborted all return true.
                    if (jobStatus == SMFW.SMJobStatus.Queued || jobStatus == SMFW.SMJobStatus.Cancelled)
                    {
                        isJobAlive = false;
                    }
                    else
                    {
                        isJobAlive = true;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return isJobAlive;
        }

        #endregion

        #region public methods
        /// <summary>
        /// If the channel is open and a job exists, Close sends CloseJob and then aborts the
        /// channel in every case. A channel that is not open is aborted without CloseJob. All
        /// errors end as console output. The finally block always drops the channel, factory,
        /// configuration, provider and lock object and closes both events, so neither wait method
        /// may be called afterwards.
        /// </summary>
        public void Close()
        {
            string msg = string.Empty;
            // should not call base method here as the proxy might be in error state
            IClientChannel clientProxy = null;
            try
            {
                if (this.QueueService != null)
                {
                    clientProxy = (IClientChannel)QueueService;
                    if (clientProxy.State != CommunicationState.Opened)
                    {
                        msg = string.Format("SmSqlJobClient aborted the communication channel as the communication channel state is {0}.", clientProxy.State);
                        clientProxy.Abort();
                        throw new Exception(msg);
                    }

                    // client may not close normally, because the client may not able to connect to the server anymore.
                    // if a job status is in fault status, and you call QueueService.CloseJob
                    // it will throws CommunicationException: Could not find the original client for the request."

                    try
                    {
                        // A job ID of zero or less is treated as not created on the server, so no
                        // CloseJob is sent for it.
                        if (m_job != null && m_job.JobID > 0)
                        {
                            QueueService.CloseJob(this.m_job.ProductionSnapManagerServer, m_job.JobID);
                        }
                        // Mono holds a duplex channel's Close for about a minute; after CloseJob
                        // nothing is left to flush, so the channel is aborted.
                        clientProxy.Abort();
                    }
                    catch (System.ServiceModel.FaultException ex)
                    {
                        // Each handler aborts the channel and rethrows a plain Exception that
                        // names the original type and message. The outer catch then logs it.
                        clientProxy.Abort();
                        msg = string.Format("SmSqlJobClient have {0} exception error when it calls QueueService.CloseJob(JobID={1}). {2}",
                            ex.GetType(), m_job.JobID, ex.Message);
                        throw new Exception(msg);
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        clientProxy.Abort();
                        msg = string.Format("SmSqlJobClient have {0} exception error when it calls QueueService.CloseJob(JobID={1}). {2}",
                           ex.GetType(), m_job.JobID, ex.Message);
                        throw new Exception(msg);
                    }
                    catch (Exception ex)
                    {
                        clientProxy.Abort();
                        msg = string.Format("SmSqlJobClient have {0} exception error when it calls QueueService.CloseJob(JobID={1}). {2}",
                            ex.GetType(), m_job.JobID, ex.Message);
                        throw new Exception(msg);

                    }                    
                }              
            }
            catch (Exception e)
            {
                // Close reports failures only here, on the console, and never passes them to the
                // caller.
                Console.WriteLine(string.Format("{0} Exception : {1}", e.GetType().ToString(), e.Message));              
            }
            finally
            {
                clientProxy = null;
                this.m_queueServiceChannelFactory = null;
                this.QueueService = null;
                this.m_isConnected = false;
                this.m_alternativeConfiguration = null;
                this.m_serviceProvider = null;
                this.m_lockObject = null;
                if (m_jobExecuteEvent!=null)
                {
                    this.m_jobExecuteEvent.Close();
                    this.m_jobExecuteEvent = null;
                }

                if (this.m_jobCompleteEvent != null)
                {
                    this.m_jobCompleteEvent.Close();
                    this.m_jobCompleteEvent = null;
                }
            }
        }

        #endregion

        #region ISMSQLQueueServiceCallback Members

        /// <summary>
        /// Each notification goes first to the attached service provider, with hr and type cast
        /// back to int, and then to OnNotifyEvent subscribers. In the default unchecked context,
        /// values above int.MaxValue turn negative; for example, 4294967295 becomes -1.
        /// </summary>
        public virtual void NotifyClientEvent(string message, uint hr, uint type)
        {
            if (m_serviceProvider != null)
            {
                m_serviceProvider.NotifyClient(message, (int)hr, (int)type);
            }

            if (OnNotifyEvent != null)
            {
                SmNotifyMessage NotifyMessage = new SmNotifyMessage();

                NotifyMessage.hrResult = hr;

                NotifyMessage.wszText = message;

                OnNotifyEvent((int)type, NotifyMessage);
            }
        }

        /// <summary>
        /// The server announces the job it created, and the stored job is replaced wholesale, as in
        /// OnUpdatedJob.
        /// </summary>
        public virtual void OnNewJob(SMSQLJob job)
        {
            m_job = job;
        }

        /// <summary>
        /// Without a job this throws on the callback thread. A terminal status wakes waiters on
        /// both events. InProgress releases WaitToExecute and re-arms WaitToComplete. Any other
        /// status, such as Queued, only updates JobStatus.
        /// </summary>
        public virtual void OnJobStatusChanged(SMFW.SMJobStatus newJobStatus)
        {
            if (m_job == null)
            {
                throw new InvalidOperationException("The client object does not have any job but receive job status from the server");
            }

            m_job.JobStatus = newJobStatus;

            if ((newJobStatus == SMFW.SMJobStatus.Aborted) ||
                (newJobStatus == SMFW.SMJobStatus.Succeeded) ||
                (newJobStatus == SMFW.SMJobStatus.Cancelled))
            {
                m_jobExecuteEvent.Set();
                m_jobCompleteEvent.Set();
            }            
            else if(newJobStatus == SMFW.SMJobStatus.InProgress)
            {
                m_jobExecuteEvent.Set();
                m_jobCompleteEvent.Reset();
               
            }
        }

        public virtual void OnUpdatedJob(SMSQLJob job)
        {
            m_job = job;
        }

        #endregion

        /// <summary>
        /// Setting this changes the server that ValidateConnection reconnects to, without touching
        /// the current channel.
        /// </summary>
        public string Server
        {
            get
            {
                return this.m_snapManagerServer;
            }

            set
            {
                m_snapManagerServer = value;
            }

        }
        /// <summary>
        /// When set, the provider receives every notification through NotifyClient. Close clears
        /// it.
        /// </summary>
        public SmSqlServiceProvider ServiceProvider
        {
            get
            {
                return m_serviceProvider;
            }

            set
            {
                m_serviceProvider = value;
            }
        }

        /// <summary>
        /// This is true from a successful Connect until Close. Channel faults do not change it.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return m_isConnected;
            }
        }


    }

    public class SmSqlJobManagement
    {
        /// <summary>
        /// This is a process-wide static switch that starts as true.
        /// </summary>
        public static bool IsJobManagementEnabled = true;
    }
}
