/*
 * Declares the snap-in's shared enumerations, holding only named constants and no logic; several
 * rely on implicit numbering, so member order fixes their integer values.
 */
namespace SMSQLUISnapIn
{
    /// <summary>
    /// Members carry no explicit values, so they number from 0 in declared order;
    /// NTAP_LICENSE_FLEXCLONE is 32, and inserting or reordering members shifts every later value.
    /// </summary>
    public enum WeldeFenProdLicense
    {
        NTAP_LICENSE_NFS,
        NTAP_LICENSE_CIFS,
        NTAP_LICENSE_HTTP,
        NTAP_LICENSE_NETCACHE,
        NTAP_LICENSE_HA,
        NTAP_LICENSE_VOLCOPY,
        NTAP_LICENSE_REPLICATE,
        NTAP_LICENSE_SNAPRESTORE,
        NTAP_LICENSE_NNTP,
        NTAP_LICENSE_MMSSTREAM,
        NTAP_LICENSE_REALSTREAM,
        NTAP_LICENSE_SNAPMGR,
        NTAP_LICENSE_DAFS,
        NTAP_LICENSE_SYNCMIRROR,
        NTAP_LICENSE_VFILER,
        NTAP_LICENSE_ICAP,
        NTAP_LICENSE_GRM,
        NTAP_LICENSE_QTSTREAM,
        NTAP_LICENSE_NCAGENT,
        NTAP_LICENSE_MMSSTREAM_PRO,
        NTAP_LICENSE_VLD,
        NTAP_LICENSE_SNAPMGRSQL,
        NTAP_LICENSE_SNAPVAULT_CLIENT,
        NTAP_LICENSE_SNAPVAULT_SERVER,
        NTAP_LICENSE_SNAPMGR_DOMINO,
        NTAP_LICENSE_PNFS,
        NTAP_LICENSE_REMOTESYNCMIRROR,
        NTAP_LICENSE_FCP,
        NTAP_LICENSE_ISCSI,
        NTAP_LICENSE_REALPRO,
        NTAP_LICENSE_MMSULTRA,
        NTAP_LICENSE_REALULTRA,
        NTAP_LICENSE_FLEXCLONE
    }

    /// <summary>
    /// eOk is 0, so a field of this type left unset reads as eOk, not eNone.
    /// </summary>
    public enum SmTaskState
    {
        eOk,
        eExecuting,
        eErr,
        eNone
    }

    /// <summary>
    /// Numbering starts at 1, so default(ReplicaType), which is 0, matches no named member.
    /// </summary>
    public enum ReplicaType
    {
        AGReplica = 1,
        AddDbToAG = 2
    }


    /// <summary>
    /// Values run 1 to 4 (enDisabled is 4); 0 has no name.
    /// </summary>
    public enum SMImageState
    {
        enUnChecked = 1, 
        enChecked, 
        enCheckedDisabled ,
        enDisabled,
    }


    public enum SMSQLNotificationType
    {
        BKUP = 0,
        RST = 1,
        JOBS = 2,
        REPORTS = 3,
    }


    public enum SMSQLConnectionStatus
    {
        NotConnected,
        Connecting,
        ConnectionDone,
        ConnectionFailed
    }

    public enum SMSQLOp
    {
        bk,
        rst,
        cfg,
        del
    }

    /// <summary>
    /// this enum determines if connection is required for performing operation
    /// </summary>
    public enum SMSQLOpContext
    {
        ConnRequired,
        ConnNotRequired,
        Reconnect,
        DisConnect
    }
    /// <summary>
    /// eUndefined is 0, the value an unassigned field holds.
    /// </summary>
    public enum SMRestoreType
    {
        eUndefined, eSameServer, eUnManagedMedia, eDifferentServer
    }

    /// <summary>
    /// eNotInitialized is 0, the default before any load sets a status.
    /// </summary>
    public enum SmSqlRstDataLoadStatus
    {
        eNotInitialized, eOk, eErr
    }
} //namespace SMSQLUISnapIn
