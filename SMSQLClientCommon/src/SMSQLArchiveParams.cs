/*
 * Holds archive settings: archive, verify-on-archive and unique-naming flags, plus a remote
 * retention choice defaulting to SMSQL_DEL_REMOTE_FROM_ARCHIVE.
 */
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLClientCommon
{
    public class SMSQLArchiveParams                          /* NOTE: this is class, not a structure */
    {
        public bool bArchive = false;
        public bool bVerifyOnArchive = false;
        public bool bChangeToUniqueNaming = false;
        public EnumRemoteRetentionType retentionRemote = EnumRemoteRetentionType.SMSQL_DEL_REMOTE_FROM_ARCHIVE;
    }
}
