namespace SmCommonData
{
    /// <summary>
    /// Kind of storage system: clustered (C_MODE) or 7-mode.
    /// </summary>
    public enum FilerType
    {
        C_MODE,
        SEVEN_MODE
    }

    /// <summary>
    /// Kind of storage a database sits on: an SMB share or a LUN.
    /// </summary>
    public enum StorageType
    {
        eSMBType,
        eLUNType
    }

    /// <summary>
    /// Mirror state of a volume as the broker reports it.
    /// </summary>
    public enum EnumSnapMirrorState
    {
        SNAPMIRROR_STATE_UNKNOWN,
        SNAPMIRROR_STATE_SNAPMIRRORED
    }
}
