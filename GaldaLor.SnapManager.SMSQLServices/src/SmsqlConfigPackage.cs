/*
 * Maps an SMSQL configuration document to and from XML, as the attributes imply for XmlSerializer.
 * A root SMSQLCONFIG element holds the host name, common settings and a storage layout. The layout
 * lists SQL instances, and each instance lists its databases with their file groups, log files and
 * volumes.
 */
namespace GaldaLor.SnapManager.SMSQLServices
{
    using System;
    using System.Collections;
    using System.Xml.Serialization;

    [Serializable]
    public class SmSqlDatabaseForSerialization
    {
        [XmlElement(ElementName = "DATABASE_NAME")]
        public string wszDbName;
        [XmlElement(ElementName = "SNAPINFO_PATH")]
        public string wszSIFPath;
        [XmlElement(ElementName = "DATASET_POLICY")]
        public string wszDataSetPolicy;
        /// <summary>
        /// ArrayList is untyped, so the XmlArrayItem Type tells the serializer which class each
        /// FILE_GROUP element maps to.
        /// </summary>
        [XmlArray("FILE_GROUPS"), XmlArrayItem(Type=typeof(SmSqlFileGroupForSerialization), ElementName="FILE_GROUP")]
        public ArrayList pFileGroup;
        [XmlArray("LOG_FILES"), XmlArrayItem(Type=typeof(SmSqlDbLogFileForSerialization), ElementName="LOG_FILE")]
        public ArrayList pLogFile;
        [XmlArray("DB_VOLUMES"), XmlArrayItem(Type=typeof(SmVolumeInfoForSerialization), ElementName="DB_VOLUME")]
        public ArrayList pVolume;

        /// <summary>
        /// XmlSerializer writes an enum field as its member name, not its number.
        /// </summary>
        [XmlElement(ElementName = "SNAPMIRROR_STATUS")]
        public EnumSnapMirrorStatus eSnapMirrorStatus;
    }

    [Serializable]
    public class SmSqlDatabasesForSerialization
    {
        [XmlElement(ElementName = "SQL_INSTANCE_NAME")]
        public string sqlInstanceName;
        [XmlElement(ElementName = "SQL_INSTANCE_SNAPINFO_PATH")]
        public string sqlInstanceSIF;
        [XmlElement(ElementName = "ADD_MSISIC_DEPENDENCY")]
        public bool bAddiSCSI;

        /// <summary>
        /// Each DATABASE element here becomes one SmSqlDatabaseForSerialization inside this
        /// instance's DATABASES wrapper.
        /// </summary>
        [XmlArray("DATABASES"), XmlArrayItem(Type=typeof(SmSqlDatabaseForSerialization), ElementName="DATABASE")]
        public ArrayList pDb;
    }

    [Serializable]
    public class SmSqlStorageLayout
    {
        [XmlElement(ElementName = "MAX_DB_JOB")]
        public int nMaxDbJob;

        [XmlArray("SQL_INSTANCES"), XmlArrayItem(Type=typeof(SmSqlDatabasesForSerialization), ElementName="SQL_INSTANCE")]
        public ArrayList pDbs;
    }


    /// <summary>
    /// XmlRoot makes SMSQLCONFIG the document element, and these three fields become its children.
    /// </summary>
    [Serializable]
    [XmlRoot("SMSQLCONFIG")]
    public class SmSqlConfigure
    {
        [XmlElement(ElementName = "HOST_NAME")]
        public string hostName;
        [XmlElement(ElementName = "STORAGE_LAYOUT")]
        public SmSqlStorageLayout sqlInstances;
        [XmlElement(ElementName = "COMMON_SETTINGS")]
        public SmwCommonConfigure commonConfig;
    }

}
