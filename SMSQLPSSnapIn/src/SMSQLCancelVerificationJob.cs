/*
 * Cancels queued verification jobs through the job client's queue service, either one job by ID or
 * every verification job at once, and prints each returned job as a fixed-width row on the
 * console. BeginProcessing resolves the production server, defaulting to the local host name, and
 * opens the connection. ProcessRecord uses that connection, closes it in its finally block, and
 * reconnects for any later record. StopProcessing and EndProcessing close whatever connection is
 * still open, and setting the field to null after each close keeps two stages from closing the
 * same client. Failures to connect or cancel are written as errors and then stop the cmdlet.
 */
using System;
using System.Management.Automation;
using GaldaLor.SnapManager.SMSQLServices;
using System.ServiceModel;

namespace SMSQLPSSnapIn
{
    /// <summary>
    /// This cmdlet will be executed when the Cancel-Job cmdlet is executed.
    /// It cancels the verification job.
    /// </summary>
    /// 
    [Cmdlet(VerbsLifecycle.Cancel, "Job", SupportsShouldProcess = true)]
    public class SMSQLCancelVerificationJob : Cmdlet
    {
        /// <summary>
        /// Starts empty so BeginProcessing can tell an unset Server from a given one and substitute
        /// the local host name; ValidateNotNullOrEmpty keeps a bound value from being empty.
        /// </summary>
        private string m_productionServer = String.Empty;
        /// <summary>
        /// Empty means no source backup server was given; ProcessRecord then names the production
        /// server in the cancel request instead.
        /// </summary>
        private string m_sourceBackupServer = String.Empty;
        /// <summary>
        /// Opened in BeginProcessing and set back to null by whichever stage closes it; a null
        /// value is what tells ProcessRecord to open a new connection.
        /// </summary>
        private SmSqlJobClient m_jobClient = null;
        /// <summary>
        /// Zero means unset; ProcessRecord rejects any value of zero or below unless AllJobs is
        /// set.
        /// </summary>
        private int m_jobID = 0;
        /// <summary>
        /// When true, ProcessRecord cancels all verification jobs, and JobID is neither checked nor
        /// used.
        /// </summary>
        private bool m_cancelAllJobs;

        /// <summary>
        /// represents the server on which job needs to be cancelled
        /// </summary>
        [ValidateNotNullOrEmpty()]
        [Parameter(Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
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
        /// source backup server
        /// </summary>
        [ValidateNotNullOrEmpty()]
        [Parameter(Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [Alias("srcBkup")]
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
        /// job id to be cancelled
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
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
        /// represents a switch switch to determine to cancel all the jobs
        /// </summary>
        [Parameter(Mandatory = false, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        [Alias("all")]
        public SwitchParameter AllJobs
        {
            get
            {
                return m_cancelAllJobs;
            }
            set
            {
                m_cancelAllJobs = value;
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

            // Only an unset server is replaced: with no Server argument on a machine named
            // "host1", the connection and messages use "host1".
            if (string.Empty == m_productionServer)
            {
                m_productionServer = System.Net.Dns.GetHostName();
            }

            try
            {
                // The configuration is loaded inside the try, so a failure here is also turned
                // into a terminating error by the catch blocks below.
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
                // The non-terminating record written above keeps the original communication
                // exception; this terminating error then stops the cmdlet before any job is
                // cancelled.
                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException(e.Message), "Failed to call server", ErrorCategory.ConnectionError, this));
            }
            catch (Exception e)
            {
                // Any other failure, including one from loading the configuration, is reported as
                // an invalid Server argument with the underlying message appended.
                ThrowTerminatingError(new ErrorRecord(new ArgumentException("Invalid server name", "Server"), string.Format("Invalid server name : {0}", e.Message), ErrorCategory.InvalidArgument, this));
            }
        }

        /// <summary>
        /// This method will be called for each input received from the pipeline to this cmdlet; if no input is received, this method is not called 
        /// </summary>
        protected override void ProcessRecord()
        {
            WriteVerbose("ProcessRecord");

            string debugMessage;
            SMSQLJob[] canceledJobs = null;

            //check for parameters
            if (!m_cancelAllJobs)
            {
                // With AllJobs unset, a JobID left at its default 0 or given as -5 stops here, and
                // nothing is sent to the server.
                if (m_jobID <= 0)
                {
                    // The error is written first so it shows in the error stream with the JobID
                    // parameter named. ThrowTerminatingError then stops the cmdlet before any
                    // job is cancelled.
                    WriteError(new ErrorRecord(new ArgumentException("Invalid Job ID", "JobID"), "Invalid Job ID", ErrorCategory.InvalidArgument, this));
                    ThrowTerminatingError(new ErrorRecord(new ArgumentException("Invalid Job ID"), "Invalid Job ID", ErrorCategory.InvalidArgument, this));
                }
            }

            try
            {
                // A previous record closes the client, so later records open it again.
                if (null == m_jobClient)
                {
                    m_jobClient = new GaldaLor.SnapManager.SMSQLServices.SmSqlJobClient();
                    m_jobClient.Connect(m_productionServer, SMSQLPSSnapinConfig.GetPSSnapinConfiguration());
                }

                // The table goes straight to the process console through Console.WriteLine, not to
                // the output pipeline, so nothing is passed to a following cmdlet.
                Console.WriteLine(" ");
                Console.WriteLine("The following jobs are being canceled or completely canceled :");
                Console.WriteLine("-------------------------------------------------------------------------------");
                // Positive widths right-align each column: a job ID of 42 prints as three spaces
                // and then "42" in the 5-character column, and a longer value is printed in full,
                // widening its column.
                string formatString = "{0,5} {1,28} {2,13} {3,12} {4,32}";
                debugMessage = string.Format(formatString, "JobID", "JobType", "JobStatus", "ParentJobID", "SnapManager");
                Console.WriteLine(debugMessage);
            
                if (m_cancelAllJobs == true)
                {
                    // The returned array holds the jobs the service reports as canceled; each one
                    // becomes a table row.
                    canceledJobs = m_jobClient.QueueService.CancelAllVerificationJobs();
                    foreach (SMSQLJob job in canceledJobs)
                    {
                        string parentJobID = string.Empty;
                        // Jobs without parent data leave the ParentJobID column blank.
                        if (null != job.ParentJobData)
                        {
                            parentJobID = job.ParentJobData.JobID.ToString();
                        }
                        else
                        {
                            parentJobID = string.Empty;
                        }
                         formatString = "{0,5} {1,28} {2,13} {3,12} {4,32}";
                         debugMessage = string.Format(formatString, job.JobID, job.JobType, job.JobStatus, parentJobID, job.ProductionSnapManagerServer);
                         Console.WriteLine(debugMessage);
                    }
                    // The header was printed before the service call, so an empty result still
                    // shows the header, followed by this note.
                    if (canceledJobs.Length == 0)
                    {
                        Console.WriteLine(" ");
                        Console.WriteLine("There are no jobs canceled");
                    }
                }
                else
                {
                    string sourceBackupServer = string.Empty;

                    // With Server "prod1" and no SourceBackupServer, the request names "prod1";
                    // with SourceBackupServer "bk1", it names "bk1". Either way, the connection to
                    // the production server carries the request.
                    if (m_sourceBackupServer != string.Empty) sourceBackupServer = m_sourceBackupServer;
                    else sourceBackupServer = m_productionServer;

                    SMSQLJob job = m_jobClient.QueueService.CancelJob(sourceBackupServer, m_jobID);
                    // A null return means the service canceled nothing for this ID, which is
                    // reported on the console as no jobs canceled rather than as an error.
                    if (null != job)
                    {
                        string parentJobID = string.Empty;
                        if (null != job.ParentJobData)
                        {
                            parentJobID = job.ParentJobData.JobID.ToString();
                        }
                        else
                        {
                            parentJobID = string.Empty;
                        }
                        formatString = "{0,5} {1,28} {2,13} {3,12} {4,32}";
                        debugMessage = string.Format(formatString, job.JobID, job.JobType, job.JobStatus, parentJobID, job.ProductionSnapManagerServer);
                        Console.WriteLine(debugMessage);
                    }
                    else
                    {
                        Console.WriteLine(" ");
                        Console.WriteLine("There are no jobs canceled");
                    }

                }
                Console.WriteLine(" ");
            }
            catch (FaultException<SMFW.SMQueueServiceException> e)
            {
                // Only the service's detail message fills the placeholder; the full fault is kept
                // in the error record written next.
                debugMessage = string.Format("Failed to cancel jobs with the error message : {1}", m_productionServer, e.Detail.Message);
                WriteDebug(debugMessage);
                WriteError(new ErrorRecord(e, e.Detail.Message, ErrorCategory.ConnectionError, this));
                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException(e.Message), string.Format("Failed to cancel jobs with error : {0}", e.Message), ErrorCategory.ConnectionError, this));
            }
            catch (CommunicationException e)
            {
                debugMessage = string.Format("Failed to communicate with server {0} with the error message : {1}", m_productionServer, e.Message);
                WriteDebug(debugMessage);
                WriteError(new ErrorRecord(e, e.Message, ErrorCategory.ConnectionError, this));
                // Only a PipelineStoppedException from the terminating-error call is caught here;
                // the method then returns, and the finally block still closes the client.
                try
                {
                    ThrowTerminatingError(new ErrorRecord(new InvalidOperationException(e.Message), "Failed to call server", ErrorCategory.ConnectionError, this));
                }
                catch (PipelineStoppedException)
                {
                }
                return;
            }
            catch (Exception e)
            {
                // Any other failure, including one from reconnecting for a later record, is
                // reported as a cancel failure.
                debugMessage = string.Format("Failed to cancel jobs with the error message : {1}", m_productionServer, e.Message);
                WriteDebug(debugMessage);
                WriteError(new ErrorRecord(e, e.Message, ErrorCategory.ConnectionError, this));
                ThrowTerminatingError(new ErrorRecord(new InvalidOperationException(e.Message), string.Format("Failed to cancel jobs with error : {0}", e.Message), ErrorCategory.ConnectionError, this));
            }
            finally
            {
                // Runs after every record, whether it succeeded or not, so a connection lasts for
                // one record at most; the next record sees null and reconnects.
                if (null != m_jobClient)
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

            // Closing can throw; the failure is written as a non-terminating CloseError instead of
            // propagating.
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

            // ProcessRecord's finally block always nulls the field, so a connection is left here
            // only when BeginProcessing connected and ProcessRecord did not run.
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
    }

    
}
