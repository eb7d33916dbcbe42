using System;
using SMUIBaseLib;

namespace SMSQLUISnapIn
{
    /// <summary>
    /// The node types of the snap-in's trees: their images in the shared image strip
    /// (SMSQLResource.SMSQLimagelist), whether they carry a check box, whether it can be checked,
    /// and whether checking a node checks its children. The check box images are positions in
    /// SMSQLResource.SMTreeState.
    /// </summary>
    public static class SMSQLUIMetaData
    {
        private const int IMG_ROOT = 0;
        private const int IMG_INSTANCE = 9;
        private const int IMG_DATABASE = 10;
        private const int IMG_BADDATABASE = 11;
        private const int IMG_SNAPSHOTDATABASE = 12;
        private const int IMG_LOCALDATABASE = 13;
        private const int IMG_FILEGROUP = 14;
        private const int IMG_DBFILE = 15;
        private const int IMG_LOGFILE = 16;
        private const int IMG_DEFAULTPOLICY = 17;
        private const int IMG_FILER = 18;
        private const int IMG_VOLUME = 19;
        private const int IMG_LUN = 20;

        private const int STATE_UNCHECKED = 0;
        private const int STATE_CHECKED = 1;
        private const int STATE_UNCHECKED_DISABLED = 2;

        /// <summary>
        /// The backup tree: instances and the databases that can be backed up are checked; bad,
        /// local and snapshot (clone) databases show a disabled check box.
        /// </summary>
        public static SMTreeMetadata GetBkUpMetadata()
        {
            SMTreeMetadata metadata = NewMetadata();
            AddDatabaseTypes(metadata, false);
            return metadata;
        }

        /// <summary>
        /// The clone tree: as the backup tree, except that a database on a snapshot LUN that the
        /// clone operation acts on (delete or split a clone) can be checked.
        /// </summary>
        public static SMTreeMetadata GetCloneMetadata()
        {
            SMTreeMetadata metadata = NewMetadata();
            AddDatabaseTypes(metadata, true);
            return metadata;
        }

        /// <summary>
        /// The fractional space reservation tree: host, default policy, storage systems, volumes
        /// and LUNs, without check boxes.
        /// </summary>
        public static SMTreeMetadata GetFSRMetadata()
        {
            SMTreeMetadata metadata = NewMetadata();
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.HOST, IMG_ROOT, false, false, false));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.DEFAULTPOLICY, IMG_DEFAULTPOLICY, false, false, false));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.FILER, IMG_FILER, false, false, false));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.VOLUME, IMG_VOLUME, false, false, false));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.LUN_FSR, IMG_LUN, false, false, false));
            return metadata;
        }

        private static SMTreeMetadata NewMetadata()
        {
            SMTreeMetadata metadata = new SMTreeMetadata();
            metadata.UnChIndex = STATE_UNCHECKED;
            metadata.ChIndex = STATE_CHECKED;
            metadata.UnChDisIndex = STATE_UNCHECKED_DISABLED;
            return metadata;
        }

        private static void AddDatabaseTypes(SMTreeMetadata metadata, bool bClone)
        {
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.ROOT, IMG_ROOT, false, false, false));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.INSTANCE, IMG_INSTANCE, true, true, true));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.DATABASE, IMG_DATABASE, true, true, false));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.MULTIVOLDATABASE, IMG_DATABASE, true, true, false));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.BADDATABASE, IMG_BADDATABASE, true, false, false));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.BADMULTIVOLDATABASE, IMG_BADDATABASE, true, false, false));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.SNAPSHOTDATABASE, IMG_SNAPSHOTDATABASE, true, false, false));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.ENABLEDSNAPSHOTDATABASE, IMG_SNAPSHOTDATABASE, true, bClone, false));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.LOCALDATABASE, IMG_LOCALDATABASE, true, false, false));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.FILEGROUP, IMG_FILEGROUP, false, false, false));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.BADFILEGROUP, IMG_FILEGROUP, false, false, false));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.DBFILE, IMG_DBFILE, false, false, false));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.BADDBFILE, IMG_DBFILE, false, false, false));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.LOGFILE, IMG_LOGFILE, false, false, false));
            metadata.NodeTypes.Add(NewType(SMSQLKeyStrings.BADLOGFILE, IMG_LOGFILE, false, false, false));
        }

        private static SMNodeType NewType(string strType, int nImage, bool bCheckBox, bool bCheckBoxEnabled, bool bChildDep)
        {
            SMNodeType type = new SMNodeType();
            type.TypeName = strType;
            type.ImgIndex = nImage;
            type.SelIndex = nImage;
            type.CheckBox = bCheckBox;
            type.CheckBoxEnabled = bCheckBoxEnabled;
            type.ChildDep = bChildDep;
            return type;
        }
    }
}
