/*
 * Hosts the worker services inside the Windows service lifecycle. OnStart applies service security
 * and then creates and starts the main, queue, FSR and DR workers in that order. OnStop stops them
 * in the order main, queue, DR, FSR. The worker references live in fields, so Stop relies on Start
 * having assigned them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceProcess;

namespace SnapMgrService
{
    public partial class SnapMgrServiceWinService : ServiceBase
    {
        /// <summary>
        /// Private variables.
        /// </summary>
        private SMFW.ISMService _smService = null;
        /// <summary>
        /// The queue worker is the only one whose start and stop calls are guarded by a null check.
        /// </summary>
        private SMFW.ISMService _smQueueService = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public SnapMgrServiceWinService()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            _smService = null;
            _smQueueService = null;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.CanStop = true;
            this.CanPauseAndContinue = true;
            this.AutoLog = true;
            this.ServiceName = "SnapManagerService";
        }

        protected override void OnStart(string[] args)
        {
            // Security setup runs before any worker is created. If it throws, Start is never
            // reached.
            SetServiceSecurity();
            Start();
        }

        protected override void OnStop()
        {
            Stop();
        }
        /// <summary>
        /// Starts the main service, then the queue service, writes event 300, then the FSR service
        /// and the DR services. An exception is traced and rethrown, so the later steps are skipped and
        /// OnStart fails.
        /// </summary>
        public void Start()
        {
            try
            {
                _smService = new GaldaLor.SnapManager.SMSQLServices.SMSQLService();
                _smQueueService = new GaldaLor.SnapManager.SMSQLServices.SMSQLQueueService();
                _smService.OnStart();
                // Reads the field into a local once, so the null check and the call use the same
                // reference.
                SMFW.ISMService smQueueService = _smQueueService;
                if (smQueueService != null)
                {
                    smQueueService.OnStart();
                }
                // Event 300 is logged before the FSR and DR services start, so it appears even if
                // those later steps throw.
                EventLog.WriteEntry("SnapManager for SQL Server", "SnapMgrService has started", EventLogEntryType.Information, 300);

                _fsrService = new GaldaLor.SnapManager.FSRServices.FSRService();
                _fsrService.OnStart();
                StartDRServices();
            }
            catch (Exception ex)
            {
                // Logs the exception's type and message before rethrowing, so the failed start is
                // recorded in the trace.
                Trace.WriteIf(true, "SnapMgrService::OnStart: Exception: " + ex.GetType().ToString() + " " + ex.Message);
                throw;
            }
        }
        /// <summary>
        /// Any exception is traced and swallowed, so a failure in one stop call skips the later
        /// stop calls without failing OnStop.
        /// </summary>
        public void Stop()
        {
            try
            {
                _smService.OnStop();
                SMFW.ISMService smQueueService = _smQueueService;
                if (smQueueService != null)
                {
                    smQueueService.OnStop();
                }
                StopDRServices();
                _fsrService.OnStop();
            }
            catch (Exception ex)
            {
                Trace.WriteIf(true, "SnapMgrService::OnStop Exception: " + ex.GetType().ToString() + " " + ex.Message);
            }
        }
        /// <summary>
        /// Assigned in Start after the main and queue workers are running, and stopped last in
        /// Stop.
        /// </summary>
        private GaldaLor.SnapManager.FSRServices.FSRService _fsrService = null;
    }
}
