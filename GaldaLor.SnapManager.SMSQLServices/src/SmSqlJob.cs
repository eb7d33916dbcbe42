namespace GaldaLor.SnapManager.SMSQLServices {
    using SMFW;
    using System.Collections.Generic;
    using System;
    using System.Xml.Serialization;
    
    #region SMSQLJob

    /// <summary>
    /// The SMSQL Job object
    /// </summary>
    [Serializable]
    public class SMSQLJob : SMJob {
        #region Job Properties

        public SMSQLJob ParentJobData;

        /// <summary>
        /// A list of production server that current job need to work on.
        /// </summary>
        public List<string> ProductionServers;
        /// <summary>
        /// Current job's backup input property.
        /// </summary>
        public SmSqlBackupIn BackupInput;
        /// <summary>
        /// Current job's restore input property.
        /// </summary>
        public SmSqlRestoreDbIn RestoreInput;
        /// <summary>
        /// The restore dataset.
        /// </summary>
        public SmSqlDataSetDatabase RestoreDbSet;
        /// <summary>
        /// Restore job's mount information.
        /// </summary>
        public MountInfo MountInformation;
        /// <summary>
        /// All lun information that is used to mount current restore job.
        /// </summary>
        public SmLunList LunList;

        /// <summary>
        /// Current job's backup result.
        /// </summary>
        public SmSqlBackupResult Result;
        #endregion


        #region Public Methods
        /// <summary>
        /// Constructor
        /// </summary>
        public SMSQLJob()
            : base() {
            // If construction fails, resources taken by the base are released before the exception
            // propagates.
            try {
                ParentJobData = null;

                BackupInput = null;
                RestoreInput = null;
                RestoreDbSet = null;
                MountInformation = null;
                LunList = null;
                // Starts as an empty list rather than null, so callers can add servers without a
                // null check.
                ProductionServers = new List<string>();

                Result = null;
            } catch {
                Dispose(true);
                throw;
            }
        }


        /// <summary>
        /// Copy the all data members from an existing job to the new job.
        /// </summary>
        /// <returns>New job copied from current job.</returns>
        public SMSQLJob Copy() {
            // Stays null if construction or copying throws, so callers must check the result for
            // null.
            SMSQLJob copyJob = null;
            
            try {
                copyJob = new SMSQLJob();
                // The base copy carries over the inherited members; the backup, restore, mount,
                // LUN, server and result fields declared here are copied after it.
                base.Copy(this, copyJob);
                copyJob.ParentJobData = ParentJobData;
                copyJob.ProductionServers = ProductionServers == null ? null : new List<string>(ProductionServers);
                copyJob.BackupInput = BackupInput;
                copyJob.RestoreInput = RestoreInput;
                copyJob.RestoreDbSet = RestoreDbSet;
                copyJob.MountInformation = MountInformation;
                copyJob.LunList = LunList;
                copyJob.Result = Result;
            } catch (Exception e) {
                // The exception is written to the console and swallowed, not rethrown.
                Console.WriteLine(string.Format("{0} exception : {1}", e, e.Message));
            }

            return copyJob;
        }
        #endregion
    }
    #endregion

    #region SmSqlJobTypeHelper
    /// <summary>
    /// This class is to help translate JobType into string.
    /// </summary>
    public class SmSqlJobTypeHelper : IDisposable {
        public SmSqlJobTypeHelper() {
        }
        #region protected func
        protected virtual void Dispose(bool disposing) {
        }

        /// <summary>
        /// Translate enum job type into description
        /// </summary>
        /// <param name="jobType">enum job type</param>
        /// <returns>job type description</returns>
        public static string GetJobTypeDescription(SMJobType jobType) {
            // Several verification job types share one description, so the text alone cannot tell
            // them apart.
            switch (jobType) {
                case SMJobType.SmVssFull:
                    return "Full Backup";

                case SMJobType.SmVssCopy:
                    return "Copy Backup";

                case SMJobType.SmVssRestore:
                    return "Restore Backup";

                case SMJobType.SmVerificationRestore:
                case SMJobType.SmVerificationDbccCheckDB:
                case SMJobType.SmVerificationDbccCheckCatalog:
                case SMJobType.SmVerificationDbccCheckAllocation:
                case SMJobType.SmVerificationDbccCheckTable:
                    return "Backup Verification";

                case SMJobType.SmVssLog:
                    return "Log Backup";
            }
            // Any job type not listed above, including values added to the enum later, falls
            // through to this text.
            return "Unknown Job Type";
        }

        public void Dispose() {
            // The class holds no resources; this follows the standard dispose pattern so derived
            // classes can override the protected overload.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }


        #endregion
    }
    #endregion
}
