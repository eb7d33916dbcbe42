/*
 * Static helpers that cmdlets use to normalize and check their array parameters before an
 * operation runs. Null-tolerant length helpers feed the routines that expand or default the source
 * and target server-instance arrays to one entry per database. Each of those routines ends with a
 * count check that writes an error to the cmdlet instead of throwing.
 * GetSetInputTargetServerInstance sizes its result from the source array, so calling
 * GetSetInputServerInstance first makes that size equal the database count. Two more helpers check
 * that a VMware-hosted source is paired with a VMware-hosted target, and map an instance index to
 * its host names.
 */
using System;
using System.IO;
using SysPath = System.IO.Path;
using SysEnv = System.Environment;
using System.Runtime.Remoting.Messaging;
using SMHelper;
using SMSQLClientCommon;
using SMFW; 
using GaldaLor.SnapManager.SMSQLServices;

namespace SMSQLPSSnapIn
{
    // Summary:
    //    Define static SnapManager for SQL operation functions.
    public class SmSqlSafe
    {
        /// <summary>
        /// Treats a null array as length 0 so callers can compare counts of optional parameters
        /// without null checks.
        /// </summary>
        public static int ArrayLength<aryType>(aryType[] array) where aryType:class
        {                                                
            if( array == null)
            {
                return 0;
            }
            return array.Length; 
        }
        public static int StrArrayLength(string[] strArray)
        {
            return ArrayLength( strArray );
        }
    }

    public class SmSqlPsParamHelper
    {
        public static bool CheckDuplicates( System.Management.Automation.Cmdlet cmd, string[] aryToCheck, 
            string[] aryToCheckQualifier, string strOptionType)
        {
            string strDup = null;
            // Compares every ordered pair ignoring case, so {"A","b","a"} with no qualifiers
            // reports "A" (i=0 matches j=2); the outer loop stops at the first index that has a
            // match.
            for( int i=0; i < aryToCheck.Length; i++)
            {
                if( strDup != null)
                {
                    break;
                }
                for( int j=0; j < aryToCheck.Length; j++)
                {
                    if( i != j)
                    {
                        if( String.Compare( aryToCheck[i], aryToCheck[j], true) == 0)
                        {
                            // Names alone count as duplicates when qualifiers are absent or not
                            // one per name; otherwise the qualifier at the same index must also
                            // match, case-insensitively.
                            if( aryToCheckQualifier == null || 
                                aryToCheckQualifier.Length != aryToCheck.Length ||
                                String.Compare(aryToCheckQualifier[i], aryToCheckQualifier[j], true) == 0)
                            {
                                strDup = aryToCheck[i];
                            }
                        }
                    }
                }
            }

            if (strDup != null)
            {
                string strErr = String.Format("Found an invalid duplicate value of '{0}' specified for the '{1}' option", strDup, strOptionType);
                string strEx = String.Format("[Invalid duplicate input for {0} parameter.]", strOptionType);
                // The error goes to the cmdlet and false is returned, so the caller decides
                // whether to stop.
                SmSqlErrorPs.WriteError(cmd, strErr, System.Management.Automation.ErrorCategory.InvalidArgument, strEx);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Only compares the two counts; the option names are used solely to build the error text.
        /// </summary>
        public static bool CheckCounts( System.Management.Automation.Cmdlet cmd, int sourceCnt, string strSrcOption, int destinationCnt, string strDstOption)
        {
            if( sourceCnt == destinationCnt)
            {
                return true;
            }
            else
            {
                string strErr = String.Format("The number of items '{0}' specified for the '{1}' parameter", sourceCnt, strSrcOption);
                strErr += String.Format(" does not match with the number of items '{0}' specified in the '{1}' parameter.", 
                    destinationCnt, strDstOption);
                strErr += " Please make sure the parameter counts match.";
                string strEx = String.Format("[Invalid counts for the '{0}' and '{1}' parameters]", strSrcOption,strDstOption);
                SmSqlErrorPs.WriteError(cmd, strErr, System.Management.Automation.ErrorCategory.InvalidArgument, strEx);
                return false;
            }
        }

        static void SetServerInstanceDefault( string strSqlSrvInstanceDefault, ref string[] ServerInstance)
        {
            // Overwrites every slot with the same value; callers pass a freshly allocated array so
            // the caller's input is not altered.
            for (int i = 0; i < ServerInstance.Length; i++)
            {
                ServerInstance[i] = strSqlSrvInstanceDefault;
            }
        }

        public static void GetSetInputServerInstance( System.Management.Automation.Cmdlet cmd, string[] Database, ref string[] ServerInstance)
        {
            int iDbLen = SmSqlSafe.StrArrayLength(Database);

            // A single instance is repeated for every database, e.g. {"S1"} with three databases
            // becomes {"S1","S1","S1"}.
            if (SmSqlSafe.StrArrayLength(ServerInstance) == 1 && iDbLen > 1) //propagate
            {
                // us array assign so to prevent changing input array.
                string strInst1 = ServerInstance[0];
                ServerInstance = new string[iDbLen];
                SetServerInstanceDefault(strInst1, ref ServerInstance);
            }

            // With no instances given, each database defaults to the local machine name; if
            // Database is also null or empty the result is an empty array and the counts match at
            // 0.
            if (SmSqlSafe.StrArrayLength(ServerInstance) == 0)
            {
                ServerInstance = new string[iDbLen];
                SetServerInstanceDefault(System.Environment.MachineName, ref ServerInstance);
            }

            // The returned bool is not used; a mismatch is only reported through the cmdlet's
            // error stream.
            CheckCounts(cmd,
                SmSqlSafe.StrArrayLength(ServerInstance), "-ServerInstance (source SQL Server instance names)",
                SmSqlSafe.StrArrayLength(Database), "-Database (database names to process)");
        }

        public static void GetSetInputTargetServerInstance( System.Management.Automation.Cmdlet cmd,
            string[] ServerInstance, string[] Database, ref string[] TargetServerInstance)
        {
            int iTarLen = SmSqlSafe.StrArrayLength(TargetServerInstance); // get target count            
            int iDbLen = SmSqlSafe.StrArrayLength(Database);
            int iSrvInstLen = SmSqlSafe.StrArrayLength(ServerInstance);

            // Expansion runs when no targets were given or there are fewer targets than databases.
            if (iTarLen == 0 || iDbLen > iTarLen) // need propagation
            {
                // Sized from the source-instance count, not the database count, so any surplus
                // database entries stay uncovered and the later count check reports them.
                string[] strArrayTargetServerInstance = new string[iSrvInstLen];
                
                //copy user elements
                for (int i = 0; i < iTarLen; i++)
                {
                    strArrayTargetServerInstance[i] = TargetServerInstance[i];
                }
                //copy source values to remaining
                for (int i = iTarLen; i < iSrvInstLen; i++)
                {
                    strArrayTargetServerInstance[i] = ServerInstance[i];
                }
                //transfer it back
                TargetServerInstance = strArrayTargetServerInstance;
            }

            CheckCounts(cmd,
                SmSqlSafe.StrArrayLength(TargetServerInstance), "-TargetServerInstance (destination SQL Server Instance names)",
                SmSqlSafe.StrArrayLength(Database), "-Database (source database names)");
        }

        public static void GetSetInputTargetServerInstanceClone(System.Management.Automation.Cmdlet cmd,
            string[] ServerInstance, string[] Database, ref string[] TargetServerInstance)
        {
            int iDbLen = SmSqlSafe.StrArrayLength(Database);

            // Fallbacks are tried in order and each later one runs only while the target array is
            // still empty: repeat a single target, copy sources one-to-one, repeat the first
            // source, then use the local machine name.
            if (SmSqlSafe.StrArrayLength(TargetServerInstance) == 1 && iDbLen > 1) //propagate
            {
                // us array assign so to prevent changing input array.
                string strInst1 = TargetServerInstance[0];
                TargetServerInstance = new string[iDbLen];
                SetServerInstanceDefault(strInst1, ref TargetServerInstance);
            }

            // if no input for the target, default it to the source servers
            if (SmSqlSafe.ArrayLength<string>(TargetServerInstance) == 0 && 0 < SmSqlSafe.ArrayLength<string>(ServerInstance) && 
                SmSqlSafe.ArrayLength<string>(ServerInstance) == SmSqlSafe.ArrayLength<string>(Database) )
            {
                TargetServerInstance = new string[iDbLen];
                for (int i = 0; i < ServerInstance.Length; i++)
                {
                    TargetServerInstance[i] = ServerInstance[i];
                }
            }

            // Sources that do not match the database count, e.g. {"A"} with two databases, fall
            // through to here and give {"A","A"}.
            if (SmSqlSafe.ArrayLength<string>(TargetServerInstance) == 0 && 0 < SmSqlSafe.ArrayLength<string>(ServerInstance))
            {
                string strInst1 = ServerInstance[0];
                TargetServerInstance = new string[iDbLen];
                SetServerInstanceDefault(strInst1,ref TargetServerInstance);
            }

            if (SmSqlSafe.StrArrayLength(TargetServerInstance) == 0)
            {
                // Sized from Database directly rather than through the null-tolerant helper.
                TargetServerInstance = new string[Database.Length];
                SetServerInstanceDefault(System.Environment.MachineName,ref TargetServerInstance);
            }

            CheckCounts(cmd,
                SmSqlSafe.StrArrayLength(TargetServerInstance), "-TargetServerInstance (destination SQL Server Instance names)",
                SmSqlSafe.StrArrayLength(Database), "-Database (source database names)");
        }

        public static bool IsValidVmTargetServer(GaldaLor.SnapManager.SMSQLServices.EnumOp eOp, string strSrcName, string strTargetName, ref string strErr)
        {
            // Both names empty returns false without setting strErr.
            if (String.IsNullOrEmpty(strSrcName) && String.IsNullOrEmpty( strTargetName))
            {
                return false;
            }

            string strHostSrc = String.Empty;
            // An empty name stands for the local machine on either side.
            if( ! String.IsNullOrEmpty(strSrcName))
            {
                SmSqlSrvName sqlNameSrc = new SmSqlSrvName(strSrcName);
                sqlNameSrc.GetHostRoot(ref strHostSrc);
            }
            else
            {
                strHostSrc = SysEnv.MachineName;
            }

            string strHostTgt = String.Empty;
            if (!String.IsNullOrEmpty(strTargetName))
            {
                SmSqlSrvName sqlNameTgt = new SmSqlSrvName(strTargetName);
                sqlNameTgt.GetHostRoot(ref strHostTgt);
            }
            else
            {
                strHostTgt = SysEnv.MachineName;
            }

            SMSQLClientCommon.SMWMIWrapper wmiWrapperSrc = new SMWMIWrapper(strHostSrc);
            SMSQLClientCommon.SMWMIWrapper wmiWrapperTgt = new SMWMIWrapper(strHostTgt);

            // The only failing combination is a VMware source with a non-VMware target; every
            // other pairing returns true.
            if( wmiWrapperSrc.IsVMware() && !wmiWrapperTgt.IsVMware())
            {
                // Only clone and verify operations fill in strErr; any other operation still
                // returns false but leaves strErr unchanged.
                switch( eOp)
                {
                case EnumOp.CLONE:
                case EnumOp.CLONE_DATABASE:
                    strErr = String.Format("\nThe source SQL Server {0} was running on a VMware virtual machine.\nThe destination server {1} selected is not on a VMWare virtual machine {2}.\n",
                        strHostSrc, strHostTgt.ToUpper(), wmiWrapperTgt.SystemModelDescription());
                    break;
                case EnumOp.VERIFY:
                    strErr = String.Format("\nThe source SQL Server {0} is running on a VMware virtual machine.\nThe verification server {1} selected is not on a VMWare virtual machine {2}.\n",
                        strHostSrc, strHostTgt.ToUpper(), wmiWrapperTgt.SystemModelDescription());
                    break;
                }
                return false;
            }
            return true;
        }
    }

    public class SmSqlPSDenaliHelper
    {
        public static bool GetHostNamesBySmSqlDataSetInstances( GaldaLor.SnapManager.SMSQLServices.SmSqlDataSetInstances pDataset, int nInstanceIndex, ref string strRestoreHost, ref string strHost)
        {
            // With no host table, false is returned and both ref strings keep their incoming
            // values.
            if (pDataset.rgHosts == null)
            {
                return false;                
            }
            
            bool bHostFound = false;
            // Each host entry owns the half-open instance range [nStartIndex, nStartIndex +
            // nCount); with entries (0,2) and (2,3), index 3 falls in the second because 2 <= 3 <
            // 5.
            for (uint nHosts = 0; nHosts < pDataset.cHosts; ++nHosts)
            {   
                if(pDataset.rgHosts[nHosts].nStartIndex  <= nInstanceIndex &&     nInstanceIndex < (pDataset.rgHosts[nHosts].nStartIndex + pDataset.rgHosts[nHosts].nCount))
                {
                    if (pDataset.rgHosts[nHosts].wszHost != null)
                    {
                        strHost = pDataset.rgHosts[nHosts].wszHost;
                        bHostFound = true;
                    }
                    // The restore host can be set even when the entry has no host name, in which
                    // case the method still returns false.
                    if ( pDataset.rgHosts[nHosts].wszRestoreHost != null)
                    {
                        strRestoreHost = pDataset.rgHosts[nHosts].wszRestoreHost;
                    }
                    // Only the first entry whose range contains the index is used.
                    break;
                }
            }

            return bHostFound;
        }        
    }
}
