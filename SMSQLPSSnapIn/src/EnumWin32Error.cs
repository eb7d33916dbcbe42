namespace SMSQLPSSnapIn
{
    /// <summary>
    /// Error codes of SmException.ErrorCode that the cmdlets test by name.
    /// </summary>
    public enum EnumWin32Error : uint
    {
        /// <summary>
        /// The server has no virtual disk to keep the mount point settings on
        /// (config.GetMountPointRegSettings).
        /// </summary>
        ERROR_SM_NO_VIRTUAL_DISK = 0xC0040900
    }
}
