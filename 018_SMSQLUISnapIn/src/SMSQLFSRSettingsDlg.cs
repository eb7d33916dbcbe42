using System.Windows.Forms;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// Fractional space reservation settings. The FSR tree provider uses its display form of a
    /// LUN's mount point name.
    /// </summary>
    public class SMSQLFSRSettingsDlg : Form
    {
        /// <summary>
        /// A mount point name as shown in the tree: "E:\" becomes "E:", "F:\mp1\" becomes
        /// "F:\mp1".
        /// </summary>
        public static string LunNameToText(string strMpName)
        {
            if (string.IsNullOrEmpty(strMpName))
                return string.Empty;
            return strMpName.TrimEnd('\\');
        }
    }
}
