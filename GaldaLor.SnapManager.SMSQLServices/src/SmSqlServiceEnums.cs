using System.ServiceModel;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// Service Contract service state enum
    /// </summary>
    public enum ServiceState
    {
        /// <summary>
        /// Values are implicit and numbered in declaration order from UNKNOWN = 0 (Running is 4,
        /// Stopped is 6). Inserting or reordering a member shifts the numbers of every member after
        /// it, so any value kept or compared as an integer would change meaning.
        /// </summary>
        UNKNOWN = 0,
        ContinuePending,
        Paused,
        PausePending, 
        Running, 
        StartPending,
        Stopped,
        StopPending,
    }
    
    /// <summary>
    /// infrastructure object state
    /// </summary>
    [System.FlagsAttribute]
    public enum SqlSmoState
    {
        /// <summary>
        /// object was created in memory and not yet added to its parent
        /// </summary>
        Pending = 0,
        
        /// <summary>
        /// object is in the process of being created on the server
        /// </summary>
        Creating = 1,
        
        /// <summary>
        /// object has been instantiated from data on the server
        /// </summary>
        Existing = 2,
        
        /// <summary>
        /// object will be dropped on the server with the next call to Alter()
        /// </summary>
        ToBeDropped = 3,
        
        /// <summary>
        /// object already been dropped on the server
        /// </summary>
        Dropped = 4,
    }
}
