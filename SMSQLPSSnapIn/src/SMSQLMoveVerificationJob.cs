/*
 * Moves a queued parent job to a new priority through the job client's queue service and prints
 * the outcome on the console. BeginProcessing validates the priority and fills in the production
 * server, defaulting to the local host name. It also fills in the source backup server, defaulting
 * to the production server, and then opens one connection. ProcessRecord sends one move request
 * per record over that connection. The connection stays open across records that finish without an
 * exception; EndProcessing closes it, or ProcessRecord does when a request throws, or
 * StopProcessing does. A null field marks it as already closed.
 */
using System;
using System.Linq;
using System.Management.Automation;
using GaldaLor.SnapManager.SMSQLServices;
using System.ServiceModel;

namespace SMSQLPSSnapIn
{
    /// <summary>
    /// This cmdlet will be executed when the Change-JobPriority cmdlet is executed.
    /// It changes the job priority of the job.
    /// 
    /// </summary>
    [Cmdlet("Change", "JobPriority", SupportsShouldProcess = true)]
    public class SMSQLMoveVerificationJob : PSCmdlet
    {
        /// <summary>
        /// Empty until bound; BeginProcessing replaces an empty value with the local host name
        /// before connecting.
        /// </summary>
        private string m_productionServer = String.Empty;
        /// <summary>
        /// Resolved once in BeginProcessing, and every move request names this server.
        /// </summary>
        private string m_sourceBackupServer = String.Empty;
        /// <summary>
        /// ProcessRecord uses this without reconnecting, so it relies on the connection left by
        /// BeginProcessing or by an earlier record that did not throw.
        /// </summary>
        private SmSqlJobClient m_jobClient = null;
        private int m_jobID = 0;
        /// <summary>
        /// Bound from Priority and passed unchanged to the service as the requested queue position.
        /// </summary>
        private int m_newPositionInQueue = 0;

        /// <summary>
        /// represents the server
        /// </summary>
        [ValidateNotNullOrEmpty()]
        [Parameter(Mandatory = false, HelpMessage = "Name of the production server which will process this command", ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [Alias("svr")]
        public string Server
        {
            get
            {
                return m_productionServer;
            }
            set
            {
                m_productionServer = value;
            }
        }

        /// <summary>
        /// represents source backup server
        /// </summary>
        [ValidateNotNullOrEmpty()]
        [Parameter(Mandatory = false, HelpMessage = "Name of the source backup server which will process this command", ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [Alias("bksvr")]
        public string SourceBackupServer
        {
            get
            {
                return m_sourceBackupServer;
            }
            set
            {
                m_sourceBackupServer = value;
            }
        }

        /// <summary>
        /// represents job id
        /// </summary>
        [Parameter(Mandatory = true, HelpMessage = "ID of the job to be moved", ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [Alias("id")]
        public int JobID
        {
            get
            {
                return m_jobID;
            }
            set
            {
                m_jobID = value;
            }
        }

        /// <summary>
        /// represents new priority of the job
        /// </summary>
        [Parameter(Mandatory=true,HelpMessage="New priority of the job which will affect the start time.", ValueFromPipeline=true, ValueFromPipelineByPropertyName=true)]
        [Alias("p")]
        public int Priority
        {
            get
            {
                return m_newPositionInQueue;
            }
            set
            {
                m_newPositionInQueue = value;
            }
        }

        /// <summary>
        /// This method gets called once for each cmdlet in the pipeline when 
        /// the pipeline starts executing
        /// </summary>
        protected override void BeginProcessing()
        {
            WriteVerbose("BeginProcessing");

            string debugMessage;
            SMFW.SMConfiguration pSConfig = null;

            // This check runs once and sees only values bound before the pipeline starts; for
            // example, -1 stops the cmdlet here before any connection is made.
            if (m_newPositionInQueue < 0)
            {
                debugMessage = string.Format("Invalid job priority {0}. Job priority must be zero or greater.", m_newPositionInQueue);
                WriteError(new ErrorRecord(new ArgumentException("Invalid job priority","Priority"), debugMessage, ErrorCategory.InvalidArgument, this));
                ThrowTerminatingError(new ErrorRecord(new ArgumentException("Invalid job priority", "Priority"), debugMessage, ErrorCategory.InvalidArgument, this));
            }

            if (string.Empty == m_productionServer)
            {
                m_productionServer = System.Net.Dns.GetHostName();
            }

            // With Server "prod1" and no SourceBackupServer, every request names "prod1".
            if (string.Empty == m_sourceBackupServer)
            {
                m_sourceBackupServer = m_productionServer;
            }

            try
            {
                // The configuration is loaded inside the try, so a failure here also lands in the
                // catch blocks below.
                pSConfig = SMSQLPSSnapinConfig.GetPSSnapinConfiguration();
                WriteDebug(string.Format("Loading SnapManager Powershell configuration file : {0}", SMSQLPSSnapinConfig.ConfigurationFile));

                m_jobClient = new GaldaLor.SnapManager.SMSQLServices.SmSqlJobClient();
                m_jobClient.Connect(m_productionServer, pSConfig);
            }
            catch (CommunicationException e)
            {
                debugMessage = string.Format("Failed to communicate with server {0} with the error message : {1}", m_productionServer, e.Message);
                WriteDebug(debugMessage);
                WriteError(new ErrorRecord(e, e.Message, ErrorCategory.ConnectionError, this));
                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException(e.Message), "Failed to call server", ErrorCategory.ConnectionError, this));
            }
            catch (Exception e)
            {
                // Any failure other than a communication error, including one from loading the
                // configuration, is reported as an invalid Server argument.
                ThrowTerminatingError(new ErrorRecord(new ArgumentException("Invalid server name","Server"), string.Format("Invalid server name : {0}",e.Message), ErrorCategory.InvalidArgument, this));
            }
        }

        /// <summary>
        /// This method will be called for each input received from the pipeline to this cmdlet; if no input is received, this method is not called 
        /// </summary>
        protected override void ProcessRecord()
        {
            WriteVerbose("ProcessRecord");

            string debugMessage;
            int result = 0;
            bool succeeded = false;

            // Checked per record, so an ID of zero or below stops the cmdlet before its request is
            // sent.
            if (m_jobID <= 0)
            {
                WriteError(new ErrorRecord(new ArgumentException("Invalid Job ID", "JobID"), "Invalid job id", ErrorCategory.InvalidArgument, this));
                ThrowTerminatingError(new ErrorRecord(new ArgumentException("Invalid job id"), "Invalid job id", ErrorCategory.InvalidArgument, this));
            }

            try
            {
                result = m_jobClient.QueueService.MoveQueuedParentJob(m_sourceBackupServer, m_jobID, m_newPositionInQueue);

                Console.WriteLine("");
                // A result of zero or more is printed as the new priority: for JobID 42 with a
                // return of 3, the line reads "Priority of queued job with JobID=42 is changed to
                // 3."
                if (result >= 0)
                {
                    Console.WriteLine(string.Format("Priority of queued job with JobID={0} is changed to {1}.", m_jobID, result));
                }
                else
                {
                    // A negative result is reported only on the console, and the record still
                    // counts as succeeded, so the connection stays open for later records.
                    debugMessage = string.Format("Failed to change priority of job with JobID={0}. Probably the job id is incorrect or the job state has been changed.", m_jobID);
                    Console.WriteLine(debugMessage);
                }
                Console.WriteLine("");
                succeeded = true;
            }
            catch (FaultException<SMFW.SMQueueServiceException> e)
            {
                // Service faults carry their message in Detail; that message goes to the written
                // error, and the terminating error uses the fault's own message.
                debugMessage = string.Format("Failed to change priority of job with FaultException error message : {0}.", e.Detail.Message);
                WriteDebug(debugMessage);
                WriteError(new ErrorRecord(e, e.Detail.Message, ErrorCategory.ConnectionError, this));
                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException(e.Message), string.Format("Failed to change priority of job with error : {0}", e.Message), ErrorCategory.ConnectionError, this));
            }
            catch (Exception e)
            {
                // The exception type name is added to the debug text because this branch catches
                // every failure that is not a service fault.
                debugMessage = string.Format("Failed to move job to new queue position with {0} error message : {1}", e.GetType().ToString(), e.Message);
                WriteDebug(debugMessage);
                WriteError(new ErrorRecord(e, e.Message, ErrorCategory.ConnectionError, this));
                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException(e.Message), string.Format("Failed to move job to new queue position with error : {0}", e.Message), ErrorCategory.ConnectionError, this));
            }
            finally
            {
                // The connection is closed here only when the record failed; otherwise it stays
                // open for later records. Setting the field to null lets the later stages skip a second close.
                if (!succeeded && null != m_jobClient)
                {
                    if (m_jobClient.IsConnected)
                    {
                        m_jobClient.Close();
                    }
                    m_jobClient = null;
                }
            }
        }

        /// <summary>
        /// This method gets called when the pipeline is stopped
        /// </summary>
        protected override void StopProcessing()
        {
            WriteVerbose("StopProcessing");

            // A failed close is written as a non-terminating CloseError instead of propagating out
            // of the stop request.
            try
            {
                if (null != m_jobClient)
                {
                    if (m_jobClient.IsConnected)
                    {
                        m_jobClient.Close();
                    }
                    m_jobClient = null;
                }

            }
            catch (Exception e)
            {
                WriteError(new ErrorRecord(e, "Failed to disconnect from server", ErrorCategory.CloseError, this));
            }
        }

        /// <summary>
        /// This method gets called as the last step of pipeline execution. 
        /// </summary>
        protected override void EndProcessing()
        {
            WriteVerbose("EndProcessing");

            try
            {
                // This closes the connection kept open across the processed records, or the one
                // opened when ProcessRecord did not run.
                if (null != m_jobClient)
                {
                    if (m_jobClient.IsConnected)
                    {
                        m_jobClient.Close();
                    }
                    m_jobClient = null;
                }
            }
            catch (Exception e)
            {
                WriteError(new ErrorRecord(e, "Failed to disconnect from server", ErrorCategory.CloseError, this));
            }
        }
    }

    
}
