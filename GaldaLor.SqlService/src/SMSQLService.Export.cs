/*
 * Builds the SMSQLCONFIG control document from the service's stored settings and, for the storage
 * section, from the SQL instances' current layout, then serializes it to indented UTF-8 XML.
 * ExportConfigure calls ExportConfigureToString and then writes the text to disk.
 * ExportConfigureToString tests each CONTROL_FILE_SECTION bit of uSections and fills only the
 * parts that are asked for. It uses ExportInstance and ExportFile for the storage tree and
 * ExportRunCmds for the pre- and post-operation commands. Server-side values come from m_settings,
 * while the client halves of verification and backup are copied unchanged from the caller's
 * arguments.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using SMFW;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// Exporting the configuration as a control file: the SMSQLCONFIG document ValidateConfigure
    /// reads back, holding the sections uSections asks for.
    /// </summary>
    public partial class SMSQLService
    {
        #region ISMSQLConfigure

        /// <summary>Writes the control file of this server's configuration to strXMLFilePath.</summary>
        public void ExportConfigure(string strServer, string strHost, string strXMLFilePath, uint uSections, SmwVerifyInfoOnClient verifyInfoClient, SmwBackupSettingsOnClient bkupSettingsClient, string strLogin, string strPasswd)
        {
            // The whole document is built and serialized first, so a failure while reading the
            // configuration leaves no file on disk: nothing is written until the text is complete.
            string xml;
            ExportConfigureToString(strServer, strHost, uSections, verifyInfoClient, bkupSettingsClient, strLogin, strPasswd, out xml);
            string file = SMSQLPaths.Resolve(strXMLFilePath);
            // A null from SMSQLPaths.Resolve ends the export with E_FAIL before any directory is
            // created or file written.
            if (file == null)
            {
                throw SmFault(E_FAIL, "The control file is not given.");
            }
            // Path.GetDirectoryName gives null or empty for a bare file name or a root, and the
            // folder step is then skipped; CreateDirectory does nothing when the folder already
            // exists.
            string folder = Path.GetDirectoryName(file);
            if (!String.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            // WriteAllText replaces an existing control file of the same name.
            File.WriteAllText(file, xml);
            // The message quotes the path as the caller gave it, not the resolved one.
            NotifyClient("The configuration is exported to " + strXMLFilePath + ".", 0, 0);
        }

        /// <summary>
        /// The control file of this server's configuration: the storage layout (the databases of
        /// the session's instance whose files are all on LUNs, with their SnapInfo directories) and
        /// the settings sections, the client halves of verification and backup being the client's.
        /// </summary>
        public void ExportConfigureToString(string strServer, string strHost, uint uSections, SmwVerifyInfoOnClient verifyInfoClient, SmwBackupSettingsOnClient bkupSettingsClient, string strLogin, string strPasswd, out string strXmlConfig)
        {
            BeginOperation();
            // uSections is a bit set, and each section below is added only when its bit is set;
            // for example STORAGE | BACKUP fills the storage layout and the backup settings and
            // nothing else.
            CONTROL_FILE_SECTION sections = (CONTROL_FILE_SECTION)uSections;
            SmSqlConfigure file = new SmSqlConfigure();
            // An empty or null strHost falls back to this machine's DNS host name.
            file.hostName = String.IsNullOrEmpty(strHost) ? Dns.GetHostName() : strHost;

            if ((sections & CONTROL_FILE_SECTION.STORAGE) != 0)
            {
                SmSqlInstances instances;
                SmLunList luns;
                SmSqlSnapInfosMultiDbPerDisk mdbs;
                // Only the instance list is carried into the file; the databases of each instance
                // are filtered by ExportInstance.
                GetSmSqlConfig(out instances, out luns, out mdbs);
                file.sqlInstances = new SmSqlStorageLayout();
                file.sqlInstances.nMaxDbJob = instances.nMaxDbJob;
                // pDbs gets one entry per instance, even when ExportInstance keeps none of that
                // instance's databases.
                file.sqlInstances.pDbs = new ArrayList();
                foreach (SmSqlDatabases instance in instances.pDbs)
                {
                    file.sqlInstances.pDbs.Add(ExportInstance(instance));
                }
            }

            // common is filled section by section but is attached to the document only at the end,
            // when some bit other than STORAGE is set.
            SmwCommonConfigure common = new SmwCommonConfigure();
            if ((sections & CONTROL_FILE_SECTION.NOTIFICATION) != 0)
            {
                // With no notification settings stored, a default SmNotifyInfo is exported, so the
                // section still appears with default values instead of failing on null.
                SmNotifyInfo notify = m_settings.NotifyInfo ?? new SmNotifyInfo();
                common.notifyInfo = new SmwNotifyInfo();
                common.notifyInfo.emailNotifyInfo = new SmwEmailNotifyInfo();
                common.notifyInfo.emailNotifyInfo.strSmtpServer = notify.wszSmtpServer;
                common.notifyInfo.emailNotifyInfo.strFrom = notify.wszFrom;
                common.notifyInfo.emailNotifyInfo.strTo = notify.wszTo;
                common.notifyInfo.emailNotifyInfo.strSubject = notify.wszSubject;
                common.notifyInfo.emailNotifyInfo.bNotifyAuto = notify.bNotifyAuto;
                common.notifyInfo.emailNotifyInfo.bLongMsg = notify.bLongMsg;
                common.notifyInfo.emailNotifyInfo.bAttachment = notify.bAttachment;
                common.notifyInfo.emailNotifyInfo.bFailedReport = notify.bFailedReport;
                common.notifyInfo.bEnableEMS = m_settings.EnableEMS;
                common.notifyInfo.bEnableAsup = m_settings.EnableAsup;
                common.notifyInfo.bEnableAsupOnFail = m_settings.EnableAsupOnFail;
            }
            if ((sections & CONTROL_FILE_SECTION.VERIFICATION) != 0)
            {
                common.verifyInfo = new SmwVerifyInfo();
                // The client half is passed through as given; the server half comes from this
                // service's settings, and a missing mount point directory is written as an empty
                // string.
                common.verifyInfo.verifyInfoClient = verifyInfoClient;
                common.verifyInfo.verifyInfoSrvr = new SmwVerifyInfoOnSrvr();
                common.verifyInfo.verifyInfoSrvr.strMountPointDir = m_settings.MountPointDir ?? String.Empty;
                common.verifyInfo.verifyInfoSrvr.bUseDrvLetterIfAvail = m_settings.UseDrvLetterIfAvail;
            }
            if ((sections & CONTROL_FILE_SECTION.REPORT) != 0)
            {
                string hostName;
                bool fciPath;
                // GetReportFolderPath writes straight into common.reportFolder; its other two
                // outputs are not part of the document.
                GetReportFolderPath(out common.reportFolder, out hostName, strServer, out fciPath);
            }
            if ((sections & CONTROL_FILE_SECTION.BACKUP) != 0)
            {
                // The backup section pairs the caller's client settings with an empty server half.
                common.backupSettings = new SmwBackupSettings();
                common.backupSettings.bkupSettingsClient = bkupSettingsClient;
                common.backupSettings.bkupSettingsSrvr = new SmwBackupSettingsOnSrvr();
            }
            if ((sections & CONTROL_FILE_SECTION.MONITORING) != 0)
            {
                SmSqlMonitorOption monitor = m_settings.MonitorOption ?? new SmSqlMonitorOption();
                common.monitorSettings = new SmwMonitorOption();
                common.monitorSettings.bRptBackup = monitor.bRptBackup;
                common.monitorSettings.bRptVerify = monitor.bRptVerify;
                common.monitorSettings.bRptClone = monitor.bRptClone;
                common.monitorSettings.nIntervalHours = monitor.nIntervalHours;
                // Until the console sets a clock, the service reports at 4:00 AM, the console's own
                // default.
                common.monitorSettings.strRptOClock = String.IsNullOrEmpty(monitor.strRptOClock) ? "04:00:00" : monitor.strRptOClock;
            }
            if ((sections & CONTROL_FILE_SECTION.RUNCOMMAND) != 0)
            {
                // Run commands keep an empty client half; the server half holds one pre/post pair
                // for each of backup, verify, restore and clone.
                common.runcmdSettings = new SmwRuncmdSettings();
                common.runcmdSettings.cmdClient = new SmwRuncmdSettingsOnClient();
                common.runcmdSettings.cmdSrvr = new SmwRuncmdSettingsOnSrvr();
                common.runcmdSettings.cmdSrvr.cmdBackup = ExportRunCmds(EnumOp.BACKUP);
                common.runcmdSettings.cmdSrvr.cmdVerify = ExportRunCmds(EnumOp.VERIFY);
                common.runcmdSettings.cmdSrvr.cmdRestore = ExportRunCmds(EnumOp.RESTORE);
                common.runcmdSettings.cmdSrvr.cmdClone = ExportRunCmds(EnumOp.CLONE);
            }
            if ((sections & CONTROL_FILE_SECTION.SNAPMIRROR) != 0)
            {
                // Only the selected source/destination volume pairs are exported, and the
                // available list stays empty; each SmwSrcDestVolume is copied field by field into
                // the SmwSrcDestVolume1 shape the document uses.
                common.snapMirrorList = new SmwVerificationOnDestination();
                common.snapMirrorList.pSelectedSrcDestVols = new ArrayList();
                common.snapMirrorList.pAvailSrcDestVols = new ArrayList();
                foreach (SmwSrcDestVolume selected in LoadSelectedDestVolumes())
                {
                    SmwSrcDestVolume1 volume = new SmwSrcDestVolume1();
                    volume.strSrcFiler = selected.strSrcFiler;
                    volume.strSrcVolume = selected.strSrcVolume;
                    volume.strDestFiler = selected.strDestFiler;
                    volume.strDestVolume = selected.strDestVolume;
                    common.snapMirrorList.pSelectedSrcDestVols.Add(volume);
                }
            }
            // Any set bit besides STORAGE attaches commonConfig, including a bit that no branch
            // above fills; a request of STORAGE alone leaves the common part out of the XML.
            if ((sections & ~CONTROL_FILE_SECTION.STORAGE) != 0)
            {
                file.commonConfig = common;
            }

            // The clients write the text to a file as UTF-8: the document says so.
            XmlWriterSettings settings = new XmlWriterSettings();
            // Without a byte order mark, the decoded string begins with the XML declaration rather
            // than a U+FEFF character.
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            using (MemoryStream stream = new MemoryStream())
            {
                // The writer must be disposed, which flushes it, before the stream is read; that
                // is why it has its own inner using block.
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    // XmlSerializer omits null reference members by default, so sections that were
                    // not requested simply do not appear.
                    new XmlSerializer(typeof(SmSqlConfigure)).Serialize(writer, file);
                }
                // Decoding the bytes with the writer's own encoding gives back exactly the
                // serialized text, and the declared encoding still matches it.
                strXmlConfig = settings.Encoding.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// An instance's part of the storage layout: its default SnapInfo directory and each user
        /// database whose files are all on LUNs, with its files and SnapInfo directory.
        /// </summary>
        private static SmSqlDatabasesForSerialization ExportInstance(SmSqlDatabases instance)
        {
            SmSqlDatabasesForSerialization fileInstance = new SmSqlDatabasesForSerialization();
            fileInstance.sqlInstanceName = instance.wszServer;
            fileInstance.sqlInstanceSIF = instance.wszDefaultSIF;
            fileInstance.pDb = new ArrayList();
            foreach (SmSqlDatabase db in instance.pDb)
            {
                // System databases never appear in the control file.
                if (db.bSystemDb)
                {
                    continue;
                }
                SmSqlDatabaseForSerialization fileDb = new SmSqlDatabaseForSerialization();
                fileDb.wszDbName = db.wszDbName;
                fileDb.wszSIFPath = db.wszSIFPath;
                fileDb.wszDataSetPolicy = db.wszDataSetPolicy;
                fileDb.eSnapMirrorStatus = db.eSnapMirror;
                fileDb.pFileGroup = new ArrayList();
                fileDb.pLogFile = new ArrayList();
                fileDb.pVolume = new ArrayList();
                // onLuns turns false as soon as any data or log file has a negative nDisk. The
                // database is still built, but it is then dropped whole: one data file out of
                // three at nDisk -1 keeps the entire database out of the file.
                bool onLuns = true;
                foreach (SmSqlFileGroup group in db.pFileGroup)
                {
                    SmSqlFileGroupForSerialization fileGroup = new SmSqlFileGroupForSerialization();
                    fileGroup.wszGroupName = group.wszGroupName;
                    fileGroup.wszFiler = group.wszFiler;
                    fileGroup.wszVolName = group.wszVolName;
                    fileGroup.pDbFile = new ArrayList();
                    foreach (SmSqlDbLogFile dbFile in group.pDbFile)
                    {
                        onLuns &= dbFile.nDisk >= 0;
                        fileGroup.pDbFile.Add(ExportFile(dbFile));
                    }
                    fileDb.pFileGroup.Add(fileGroup);
                }
                foreach (SmSqlDbLogFile logFile in db.pLogFile)
                {
                    onLuns &= logFile.nDisk >= 0;
                    fileDb.pLogFile.Add(ExportFile(logFile));
                }
                // A null volume list is treated as empty.
                foreach (SmVolumeInfo volume in db.pVolume ?? new SmVolumeInfo[0])
                {
                    SmVolumeInfoForSerialization fileVolume = new SmVolumeInfoForSerialization();
                    fileVolume.strFiler = volume.strFiler;
                    fileVolume.strVolName = volume.strVolName;
                    fileDb.pVolume.Add(fileVolume);
                }
                if (onLuns)
                {
                    fileInstance.pDb.Add(fileDb);
                }
            }
            return fileInstance;
        }

        /// <summary>
        /// Only the file's name and path go into the control file; its disk number is used by
        /// ExportInstance just for the LUN test.
        /// </summary>
        private static SmSqlDbLogFileForSerialization ExportFile(SmSqlDbLogFile dbFile)
        {
            SmSqlDbLogFileForSerialization fileFile = new SmSqlDbLogFileForSerialization();
            fileFile.wszFileName = dbFile.wszFileName;
            fileFile.wszFilePath = dbFile.wszFilePath;
            return fileFile;
        }

        /// <summary>The commands run before and after one kind of operation.</summary>
        private SmwRuncmdSettingsForOp ExportRunCmds(EnumOp operation)
        {
            // An operation with no pre or post command keeps the corresponding fields at their
            // default values.
            SmwRuncmdSettingsForOp cmds = new SmwRuncmdSettingsForOp();
            // The first argument of FindRunCmd selects the command whose values fill the Pre
            // fields (true) or the Post fields (false).
            SMSQLRunCmdSetting pre = m_settings.FindRunCmd(true, operation);
            if (pre != null)
            {
                cmds.strCmdHostPre = pre.Host;
                cmds.strCmdPathPre = pre.Path;
                cmds.strCmdArgsPre = pre.Arguments;
                cmds.eCmdHandleErrorsPre = pre.HandleErrors;
            }
            SMSQLRunCmdSetting post = m_settings.FindRunCmd(false, operation);
            if (post != null)
            {
                cmds.strCmdHostPost = post.Host;
                cmds.strCmdPathPost = post.Path;
                cmds.strCmdArgsPost = post.Arguments;
                cmds.eCmdHandleErrorsPost = post.HandleErrors;
            }
            return cmds;
        }

        #endregion
    }
}
