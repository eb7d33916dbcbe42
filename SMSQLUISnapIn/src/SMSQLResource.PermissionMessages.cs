namespace SMSQLUISnapIn {
    
    
    // The rest of SMSQLResource: strings that the code reads and the generated class lacks.
    internal partial class SMSQLResource {
        
        /// <summary>
        ///   Looks up a localized string similar to The database's data files cannot be read to check the backup's LSN: permission denied. {0}.
        /// </summary>
        internal static string NO_PERMISSION_DATA_MESSAGE {
            get {
                return ResourceManager.GetString("NO_PERMISSION_DATA_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The database's log files cannot be read to check the backup's LSN: permission denied. {0}.
        /// </summary>
        internal static string NO_PERMISSION_LOG_MESSAGE {
            get {
                return ResourceManager.GetString("NO_PERMISSION_LOG_MESSAGE", resourceCulture);
            }
        }
    }
}
