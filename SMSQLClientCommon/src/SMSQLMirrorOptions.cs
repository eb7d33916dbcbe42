using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLClientCommon
{
    /// <summary>
    /// Both mirror flags start off until callers set them.
    /// </summary>
    public class SMSQLMirrorOptions                          /* NOTE: this is class, not a structure */
    {
        public bool bUpdateMirror = false;
        public bool bVerifyOnDestination = false;
    }
}
