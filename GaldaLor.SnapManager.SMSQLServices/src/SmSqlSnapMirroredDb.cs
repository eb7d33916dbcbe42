/*
 * Serializable types that describe a SnapMirror source volume: its LUNs and its list of
 * destination volume names, with each LUN giving a mount point and the SQL Server file groups and
 * data files on it. The nesting runs from volume to LUN to file-group entry.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace GaldaLor.SnapManager.SMSQLServices
{
    [Serializable]
    public class SmSqlFileGroupInfo
    {
        public String SqlServer;
        public String Database;
        public String FileGroup;
        public String DataFile;

        public SmSqlFileGroupInfo(String sqlServer, String database, String fileGroup, String dataFile)
        {
            SqlServer = sqlServer;
            Database = database;
            FileGroup = fileGroup;
            DataFile = dataFile;
        }
        /// <summary>
        /// Leaves all four fields null, unlike the other constructor.
        /// </summary>
        public SmSqlFileGroupInfo()
        {
        }
    }

    [Serializable]
    public class SmSqlLunDB
    {
        public String MountPoint;
        public List<SmSqlFileGroupInfo> SqlFileGroupList;//FileGroup,DataFile
        /// <summary>
        /// Both fields start non-null, so callers can add file groups without a null check.
        /// </summary>
        public SmSqlLunDB()
        {
            MountPoint = String.Empty;
            this.SqlFileGroupList = new List<SmSqlFileGroupInfo>();
        }
    }

    [Serializable]
    public class SmSqlSnapMirrorVolume
    {
        public SMFW.SmwFilerVolumeName SourceFilerVolName;
        public SMFW.SmwFilerVolumeName SelectedDestVolName;
        public int SelectedDestVolNameIndex;
        public List<SmSqlLunDB> LunList;
        public List<SMFW.SmwFilerVolumeName> DestVolumeList;

        /// <summary>
        /// Only the two lists are created here; the volume names and the index keep their default
        /// values.
        /// </summary>
        public SmSqlSnapMirrorVolume()
        {
            this.LunList = new List<SmSqlLunDB>();
            this.DestVolumeList = new List<SMFW.SmwFilerVolumeName>();
        }
    }
}
