using System.ServiceModel;
using System.Runtime.InteropServices;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// ISMSQLConfigure service contract
    /// </summary>
    [ServiceContract(Namespace = "http://GaldaLor.SnapManager.SMSQLServices")]
    public interface ISMSQLConfigure
    {
        /// <summary>
        /// Set max DB limit per run
        /// </summary>
        /// <param name="nMaxDbJob">int nMaxDbJob</param>        
        [OperationContract]
        [FaultContract(typeof(SmException))]       
        void SetMaxDbPerJob(int nMaxDbJob);

        /// <summary>
        /// Get max DB limit per run
        /// </summary>
        /// <param name="nMaxDbJob">out int nMaxDbJob</param>        
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetMaxDbPerJob(out int nMaxDbJob);

        /// <summary>
        /// Set report folder 
        /// </summary>
        /// <param name="wszReportPath">LPCWSTR wszReportPath</param>        
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetReportFolderPath(string wszReportPath);

        /// <summary>
        /// Get report folder 
        /// </summary>
        /// <param name="bstrReportPath">BSTR *pbstrReportPath</param>         
        /// <param name="bstrHostName">BSTR *pbstrHostName</param>         
        /// <param name="wszServer">LPCWSTR wszServer</param>
        /// <param name="bFCIPath">bool bFCIPath</param> 
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetReportFolderPath(out string bstrReportPath, out string bstrHostName, string wszServer, out bool bFCIPath);

        /// <summary>
        /// Set ASUP registry settings
        /// </summary>        
        /// <param name="bEnableEMS">bool</param>
        /// <param name="bEnableAsup">bool</param>
        /// <param name="bEnableAsupOnFail">bool</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetAsupRegistrySettings([MarshalAs(UnmanagedType.U1)]bool bEnableEMS, [MarshalAs(UnmanagedType.U1)]bool bEnableAsup, [MarshalAs(UnmanagedType.U1)]bool bEnableAsupOnFail);

        /// <summary>
        /// Get ASUP registry  settings
        /// </summary>        
        /// <param name="bEnableEMS">bool</param>
        /// <param name="bEnableAsup">bool</param>
        /// <param name="bEnableAsupOnFail">bool</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetAsupRegistrySettings(ref bool bEnableEMS, ref bool bEnableAsup, ref bool bEnableAsupOnFail);

        /// <summary>
        /// Set SM-SQL notification settings
        /// </summary>        
        /// <param name="pNotifyInfo">SmNotifyInfo* pNotifyInfo</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetNotificationSettings(SmNotifyInfo pNotifyInfo);

        /// <summary>
        /// Get SM-SQL notification settings
        /// </summary>       
        /// <param name="ppNotifyInfo">SmNotifyInfo** ppNotifyInfo</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetNotificationSettings(out SmNotifyInfo ppNotifyInfo);

        /// <summary>
        /// Set SM-SQL configuration mount Disk template path settings
        /// </summary>
        /// <param name="bstrServer">const _bstr_t& bstSqlHost</param>              
        /// <param name="wszMountPointDir">LPCWSTR wszMountPointDir</param>
        /// <param name="bUseDrvLetterIfAvail">bool bUseDrvLetterIfAvail</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetMountPointRegSettings(string bstrServer, string wszMountPointDir, [MarshalAs(UnmanagedType.U1)]bool bUseDrvLetterIfAvail);

        /// <summary>
        /// Get SM-SQL configuration mount Disk template path settings
        /// </summary>
        /// <param name="bstrSqlHost">in _bstr_t sqlHost, out _bstr_t bstrAlwaysOnNode</param>              
        /// <param name="bstrMountPointDir">out _bstr_t bstrMountPointDir</param>
        /// <param name="pbUseDrvLetterIfAvail">out bool pbUseDrvLetterIfAvail</param>    
        [OperationContract]
        [FaultContract(typeof(SmException))]        
        void GetMountPointRegSettings([In, Out]ref string bstrSqlHost, out string bstrMountPointDir, out bool pbUseDrvLetterIfAvail);

        /// <summary>
        /// Validate Mount Exist or not 
        /// </summary>
        /// <param name="bstrServer">const _bstr_t& bstrServer</param>
        /// <param name="wszMountPointDir">const _bstr_t& bstrMountPointDir</param>
        /// <param name="pbValid">out bool* pbValid</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]        
        void ValidateMountPoint(string bstrServer, string wszMountPointDir, out bool pbValid);

        /// <summary>
        /// Re calculate max concurrent DBs
        /// </summary>
        /// <param name="pNewSvrs">IN SmSqlInstances* pOldSvrs, IN OUT SmSqlInstances** ppNewSvrs</param>
        /// <param name="pVldList">IN OUT SmLunList* pVldList</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetConcurrentMaxDbCount(ref SmSqlInstances pNewSvrs, SmLunList pVldList);

        /// <summary>
        /// Get production mode smsql.exe path
        /// </summary>
        /// <param name="bstrCliPath">out BSTR *pbstrCliPath</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetCliExePath(out string bstrCliPath);

        /// <summary>
        /// Set SM-SQL server license
        /// </summary>       
        /// <param name="wszLicenseKey">wszLicenseKey</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetServerSideLicense(string wszLicenseKey);

        /// <summary>
        /// Get SM-SQL server license
        /// </summary>       
        /// <param name="wszLicenseKey">ref string wszLicenseKey</param>
        /// <param name="pbValid">pbValid</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetServerSideLicense(ref string wszLicenseKey, ref bool pbValid);

        /// <summary>
        /// IsMSCSFailover
        /// </summary>
        /// <param name="wszServer">string wszServer</param>
        /// <param name="wszLastNode">string wszLastNode</param>
        /// <param name="bstrCurrNode"> out string bstrCurrNode</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void IsMSCSFailover(string wszServer, string wszLastNode, out string bstrCurrNode);

        /// <summary>
        /// VerifySmSqlLanuch
        /// </summary>
        /// <param name="wszServer">string wszServer</param>
        /// <param name="wszLogin">string wszLogin</param>
        /// <param name="wszPasswd">string wszPasswd</param>
        /// <param name="bNTAuth">bool bNTAuth</param>
        /// <param name="bTryConnectSQL">bool bTryConnectSQL</param>
        /// <param name="bCheckSQLVersion">bool bCheckSQLVersion</param>
        /// <param name="bMSCS"> out bool bMSCS</param>
        /// <param name="bstrMSCSNode"> out string bstrMSCSNode</param>
        /// <param name="plSqlVersion"> out int plSqlVersion</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void VerifySmSqlLanuch(string wszServer, string wszLogin, string wszPasswd,
                               [MarshalAs(UnmanagedType.U1)] bool bNTAuth,
                               [MarshalAs(UnmanagedType.U1)] bool bTryConnectSQL,
                               [MarshalAs(UnmanagedType.U1)] bool bCheckSQLVersion,
                               out bool bMSCS, out string bstrMSCSNode, out int plSqlVersion);

        /// <summary>
        /// Get SM-SQL Server run command
        /// </summary>
        /// <param name="bPreCmd">bool bPreCmd</param>
        /// <param name="eOp">EnumOp eOp</param>
        /// <param name="strRunCmdHost">out string strRunCmdHost</param>
        /// <param name="strCmdPath">out string strCmdPath</param>
        /// <param name="strCmdAgrs">out string strCmdAgrs</param>
        /// <param name="bCmdExec">out bool bCmdExec</param>
        /// <param name="eHandleErrors">out EnumHandleCmdError eHandleErrors</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetRunCmd([MarshalAs(UnmanagedType.U1)] bool bPreCmd, EnumOp eOp, 
                       out string strRunCmdHost, out string strCmdPath, out string strCmdAgrs,
                       out bool bCmdExec, out EnumHandleCmdError eHandleErrors);

        /// <summary>
        /// Set SM-SQL Server run command
        /// </summary>
        /// <param name="bPreCmd">bool bPreCmd</param>
        /// <param name="eOp">EnumOp eOp</param>
        /// <param name="wszRunCmdHost">string wszRunCmdHost</param>
        /// <param name="wszCmdPath">string wszCmdPath</param>
        /// <param name="wszCmdArgs">string wszCmdArgs</param>
        /// <param name="bCmdExec">bool bCmdExec</param>
        /// <param name="eHandleErrors">EnumHandleCmdError eHandleErrors</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetRunCmd([MarshalAs(UnmanagedType.U1)] bool bPreCmd, EnumOp eOp, string wszRunCmdHost,
                       string wszCmdPath, string wszCmdArgs, [MarshalAs(UnmanagedType.U1)] bool bCmdExec, 
                       EnumHandleCmdError eHandleErrors);

        /// <summary>
        /// Run SM-SQL Server command
        /// </summary>
        /// <param name="bPreCmd">bool bPreCmd</param>
        /// <param name="wszRunCmdPath">const std::wstring&  wszCmdPath</param>
        /// <param name="wszRunCmdArgs">const std::wstring&  wszCmdArgs</param>
        /// <param name="wszRunCmdArgsParsed">const std::wstring&  wszCmdArgsParsed</param>
        /// <param name="wszTimeStamp">const std::wstring& wszTimeStamp</param>
        /// <param name="wszBackupServer">const std::wstring& wszBackupServer</param>
        /// <param name="eHandleErrors">EnumHandleCmdError eHandleErrors</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void RunCmd([MarshalAs(UnmanagedType.U1)] bool bPreCmd, string wszRunCmdPath,
                    string wszRunCmdArgs, string wszRunCmdArgsParsed,string wszTimeStamp,string wszBackupServer,
                    EnumHandleCmdError eHandleErrors);

        /// <summary>
        /// Verify SM-SQL server run Command
        /// </summary>
        /// <param name="wszRunCmdHost">LPCWSTR wszRunCmdHost</param>        
        /// <param name="wszCmdPath">LPCWSTR wszCmdPath</param>
        /// <param name="wszCmdArgs">LPCWSTR wszCmdArgs</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void VerifyRunCmd(string wszRunCmdHost, string wszCmdPath, string wszCmdArgs);

        /// <summary>
        /// Send SM-SQL email
        /// </summary>
        /// <param name="pNotifyInfo">SM-SQL notification info</param>
        /// <param name="wszRptFile">LPCWSTR wszRptFile</param>
        /// <param name="wszMsg">LPCWSTR wszMsg</param>
        /// <param name="bAllOK">bool</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SendEmail(SmNotifyInfo pNotifyInfo,string wszRptFile,string wszMsg, [MarshalAs(UnmanagedType.U1)]bool bAllOK);

        /// <summary>
        /// Send text to server
        /// </summary>
        /// <param name="wszServer">LPCWSTR wszServer</param>
        /// <param name="wszText">LPCWSTR wszText</param>
        /// <param name="wszRptTimeStamp">LPCWSTR wszRptTimeStamp</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SendTextToServer(string wszServer,string wszText, string wszRptTimeStamp, uint ulType,
                              [MarshalAs(UnmanagedType.U1)]bool bAllOK, [MarshalAs(UnmanagedType.U1)]bool bEmail);

        /// <summary>
        /// ChangeStreamBackRetentionLevel
        /// </summary>
        /// <param name="wszBackupPath">LPCWSTR wszBackupPath</param>
        /// <param name="wszServer">LPCWSTR wszServer</param>
        /// <param name="wszDbName">LPCWSTR wszDbName</param>
        /// <param name="wszTimeStamp">LPCWSTR wszTimeStamp</param>
        /// <param name="wszHost">LPCWSTR wszHost</param>
        /// <param name="nOldRetent">EnumRetentionType nOldRetent</param>
        /// <param name="nNewRetent">EnumRetentionType nNewRetent</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void ChangeStreamBackRetentionLevel(string wszBackupPath, string wszServer,
                                    string wszDbName, string wszTimeStamp, string wszHost,
                                    EnumRetentionType nOldRetent, EnumRetentionType nNewRetent);

        /// <summary>
        /// ChangeBackupRetentionLevel
        /// </summary>
        /// <param name="pDataInfo">SmSqlBackupDataInfo* pDataInfo</param>
        /// <param name="nNewRetent">EnumRetentionType nNewRetent</param>
        /// <param name="nOldRetent">EnumRetentionType nOldRetent</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void ChangeBackupRetentionLevel(SmSqlBackupDataInfo pDataInfo, EnumRetentionType nNewRetent, 
                                        EnumRetentionType nOldRetent);

        /// <summary>
        /// Config IO copy free space check
        /// </summary>
        /// <param name="pOldSvr">const SmSqlInstances* pOldSvr</param>
        /// <param name="pNewSvr">const SmSqlInstances* pNewSvr</param>
        /// <param name="pOldMDbs">const SmSqlSnapInfosMultiDbPerDisk* pOldMDbs</param>
        /// <param name="pNewMDbs">const SmSqlSnapInfosMultiDbPerDisk* pNewMDbs</param>
        /// <param name="pVldList">SmLunList* pVldList</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void ConfigCheckFreeSpace(SmSqlInstances pOldSvr, SmSqlInstances pNewSvr,
                                  SmSqlSnapInfosMultiDbPerDisk pOldMDbs, SmSqlSnapInfosMultiDbPerDisk pNewMDbs, SmLunList pVldList);
        /// <summary>
        /// GetSmSql2KVersion
        /// </summary>
        /// <param name="nVersion">int nVersion</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetSmSql2KVersion(out int nVersion);

        /// <summary>
        /// Get SM-SQL configuration 
        /// </summary>
        /// <param name="ppDbs">SmSqlInstances** ppDbs</param>
        /// <param name="pVldList">SmLunList* pVldList</param>
        /// <param name="ppMDbs">SmSqlSnapInfosMultiDbPerDisk** ppMDbs</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetSmSqlConfig(out SmSqlInstances ppDbs, out SmLunList pVldList, out SmSqlSnapInfosMultiDbPerDisk ppMDbs);

        /// <summary>
        /// Set SM-SQL configuration 
        /// </summary>
        /// <param name="pOldSvr">SmSqlInstances* pOldSvr</param>
        /// <param name="pSvr">SmSqlInstances* pSvr</param>
        /// <param name="pOldMDbs">SmSqlSnapInfosMultiDbPerDisk* pOldMDbs</param>
        /// <param name="pNewMDbs">SmSqlSnapInfosMultiDbPerDisk* pNewMDbs</param>
        /// <param name="lunList">SmLunList* lunList</param>
        /// <param name="pCfgIn">SmSqlConfigIn* pCfgIn</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetSmSqlConfig(SmSqlInstances pOldSvr, SmSqlInstances pSvr, 
                            SmSqlSnapInfosMultiDbPerDisk pOldMDbs, SmSqlSnapInfosMultiDbPerDisk pNewMDbs, 
                            SmLunList lunList, SmSqlConfigIn pCfgIn);

        /// <summary>
        /// Get server lun list
        /// </summary>
        /// <param name="bstrServer">const _bstr_t& bstrServer</param>
        /// <param name="pVldList">SmLunList** ppVldList</param>
        /// <param name="nIndex">int nIndex</param>
        /// <param name="bInternalCall">BOOL bInternalCall</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetLunList(string bstrServer, out SmLunList pVldList, int nIndex, [MarshalAs(UnmanagedType.U1)]bool bInternalCall);

        /// <summary>
        /// List SM-SQL backup data set retention policies
        /// </summary>
        /// <param name="pPolicyList">out SmeSets** ppPolicyList</param>        
        [OperationContract]
        [FaultContract(typeof(SmException))]
        int ListDataSetPolicies(out SmeDataSetPolicyList pPolicyList);

        /// <summary>
        /// Export configure wizard
        /// </summary>
        /// <param name="strServer">const std::string& strServer</param>       
        /// <param name="strHost">const std::string& strHost</param>
        /// <param name="strXMLFilePath">const std::string& strXMLFilePath</param>
        /// <param name="uSections">uint uSections</param>
        /// <param name="verifyInfoClient">SmwVerifyInfoOnClient</param>
        /// <param name="bkupSettingsClient">SmwBackupSettingsOnClient</param>
        /// <param name="strLogin">const std::string& strLogin</param>
        /// <param name="strPasswd">const std::string& strPasswd</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void ExportConfigure(string strServer, string strHost, string strXMLFilePath,
            uint uSections, SmwVerifyInfoOnClient verifyInfoClient, SmwBackupSettingsOnClient bkupSettingsClient,
            string strLogin, string strPasswd);

        /// <summary>
        /// Export config result 
        /// </summary>
        /// <param name="strServer">const std::string& strServer</param>
        /// <param name="strHost">const std::string& strHost</param>
        /// <param name="uSections">uint uSections</param>
        /// <param name="strXmlConfig">out std::string&  strXmlConfig</param>
        /// <param name="verifyInfoClient">SmwVerifyInfoOnClient</param>
        /// <param name="bkupSettingsClient">SmwBackupSettingsOnClient</param>
        /// <param name="strLogin">const std::string& strLogin</param>
        /// <param name="strPasswd">const std::string& strPasswd</param>        
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void ExportConfigureToString(string strServer, string strHost,
            uint uSections, SmwVerifyInfoOnClient verifyInfoClient, SmwBackupSettingsOnClient bkupSettingsClient,
            string strLogin, string strPasswd, out string strXmlConfig);

        /// <summary>
        /// Validate configure
        /// </summary>
        /// <param name="strServer">const std::string& strServer</param>
        /// <param name="strHost">const std::string& strHost</param>
        /// <param name="uSections">uint uSections</param>
        /// <param name="strXmlConfig">const std::string& strXmlConfig</param>
        /// <param name="verifyInfoClient">SmwVerifyInfoOnClient</param>
        /// <param name="bkupSettingsClient">SmwBackupSettingsOnClient</param>
        /// <param name="bAllowLocal">BOOL bAllowLocal</param>
        /// <param name="strLogin">const std::string& strLogin</param>
        /// <param name="strPasswd">const std::string& strPasswd</param>
        /// <param name="commonConfig">out SmwCommonConfigure&  commonConfig</param>
        /// <param name="pOldSvr">out SmSqlInstances*& pOldSvr</param>
        /// <param name="pNewSvr">out SmSqlInstances*& pNewSvr</param>
        /// <param name="pOldMDBs">out SmSqlSnapInfosMultiDbPerDisk*& pOldMDBs</param>
        /// <param name="pNewMDBs">out SmSqlSnapInfosMultiDbPerDisk*& pNewMDBs</param>
        /// <param name="pVldList">out SmLunList*& pVldList</param>
        /// <param name="pSnapMirrorVolumeList">out SmSqlSnapMirrorVolume*& pSnapMirrorVolumeList</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void ValidateConfigure(string strServer, string strHost, uint uSections, string strXmlConfig, 
            SmwVerifyInfoOnClient verifyInfoClient, SmwBackupSettingsOnClient bkupSettingsClient,
            [MarshalAs(UnmanagedType.U1)]bool bAllowLocal, string strLogin, string strPasswd, 
            out SmwCommonConfigure commonConfig, out SmSqlInstances pOldSvr, out SmSqlInstances pNewSvr, 
            out SmSqlSnapInfosMultiDbPerDisk pOldMDBs, out SmSqlSnapInfosMultiDbPerDisk pNewMDBs,
            out SmLunList pVldList, out SmSqlSnapMirrorVolume[] pSnapMirrorVolumeList);

        /// <summary>
        /// Get SMSQL monitor settings
        /// </summary>
        /// <param name="pMonitorOption">out SmSqlMonitorOption* pMonitorOption</param>    
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetSmSqlMonitorSettings(out SmSqlMonitorOption pMonitorOption);

        /// <summary>
        /// Set SM-SQL Monitor Settings
        /// </summary>
        /// <param name="pMonitorOption">SmSqlMonitorOption* pMonitorOption</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetSmSqlMonitorSettings(SmSqlMonitorOption pMonitorOption);

        /// <summary>
        /// Whether databases may be laid out freely on the disks
        /// </summary>
        /// <param name="bEnabled">out bool bEnabled</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetFreeLayoutEnabled(out bool bEnabled);
    }
}
