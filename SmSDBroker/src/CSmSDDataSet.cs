/*
 * Wraps a WCF dataset service behind boolean methods. Most methods follow one pattern: build a
 * request object, get the client through InitSDDatasetServiceClient, call the channel, and turn a
 * nonzero SDError in the reply into a FaultException<SDMessage>. Failures are reported through
 * DisplayErrorMessage or NotifyClientException and the method returns false; request and response
 * are disposed in finally. Listing calls (policies, members, backup versions, backups) use a
 * Start, Next, End iterator keyed by a server tag, with pages sized from m_nMax. CreateSmDataSet
 * and DeleteSmDataSet combine the smaller calls, DatasetBackupNodeName feeds the remote-backup
 * lookups, and DatasetBackupConnect and DatasetRestore run their service call under one named
 * system mutex. The two proxy fields and the static _node_id are shared by all methods.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;


using SmSDBroker;
using SDWServiceProxy;
using System.Threading;

namespace SmSDBroker
{
    using SDWServiceProxy.SDDataset_10;
    public partial class CSmSDDataSet : CSmSDBrokerBase
    {
        /// <summary>
        /// Public and static, so one value is shared by every instance and can be changed by any
        /// code. DatasetVSSBackupPrepare and DatasetBackupAdd send it as the node id argument of
        /// their requests, so a change affects all later calls of both methods in the process.
        /// </summary>
        public static String _node_id = "1";

        /*
         * Object variable
         */
        public int      m_nMax;
        /// <summary>
        /// Client for the base dataset contract. The constructor leaves it null, and each method
        /// passes it by ref to InitSDDatasetServiceClient just before use, so no call in this class
        /// reaches the channel without that step first. Nearly all service methods here go through
        /// this client.
        /// </summary>
        protected SDWServiceProxy.SDDatasetServiceClient m_proxy;
        /// <summary>
        /// Second client, used only by DatasetBackupConnect, whose request and response types come
        /// from the SDDataset_11 namespace, and by IsDFMServerAccessible, which uses SDDataset_12
        /// types. It is set up the same way, through InitSDDatasetServiceClient by ref, right
        /// before each use.
        /// </summary>
        protected SDWServiceProxy.SDDatasetServiceClient_12 m_proxy_12;

        /*
         * Class member function
         */
        public CSmSDDataSet()
            : base()
        {
            // bOK becomes true only after every assignment in the try has run. If anything threw
            // first, the finally calls base.Dispose(true) so the half-built object releases what
            // the base constructor set up, and the exception still reaches the caller of the
            // constructor.
            bool bOK = false;
            try
            {
                m_proxy = null;
                m_proxy_12 = null;
                // m_nMax is the page size requested by each iterator Next call.
                // DatasetGetAvailablePolicies and DatasetBackupNodeName subtract 80 when it
                // exceeds 80, so the default 100 becomes 20 there; the member and backup iterators
                // send it unchanged. It is public, so callers can change it between calls.
                m_nMax = 100;
                bOK = true;
            }
            finally
            {
                if (bOK == false)
                    base.Dispose(true);
            }
        }

        /// <summary> 
        /// This operation adds members to a Dataset.
        /// </summary>
        /// <param name="strDataSet"></param>
        /// <param name="pLUNList"></param>
        /// <returns></returns>
        public bool DatasetAddMembers(
            string strDataSet,
            List<String> pLUNList)
        {
            // Adds the given LUN paths to strDataSet as members in one SDDatasetMemberAdd request.
            // A null or empty list returns true with no service call, which lets CreateSmDataSet
            // pass an empty difference without special handling. The paths are wrapped by
            // ConvertToSDStorageResource and the wrappers are disposed in the inner finally.
            // Returns true only when the reply has SDError 0; service errors, faults, transport
            // errors and other exceptions are reported and give false.
            SDWServiceProxy.SDDataset_10.SDDatasetMemberAddRequest
                            pReq = null;
            SDWServiceProxy.SDDataset_10.SDDatasetMemberAddResponse
                            pResp = null;

            // Filled by ConvertToSDStorageResource and released by DeleteSDStorageResource. Both
            // loop over pLUNList.Count, so the array length and the list length must stay equal
            // between the two calls.
            SDWServiceProxy.SDStorageResource[] datasetAccessPoints = null;

            String strExcepOpString;

            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetAddMembers";

            // These early returns mean nothing needed adding; the caller gets the same true as
            // after a real service success and cannot tell the two apart.
            if (pLUNList == null)
                return true;
            if (pLUNList.Count == 0)
                return true;

            try
            {

                datasetAccessPoints = null;
                // Single-letter entries are expanded to drive roots, so "E" is sent as "E:\"; full
                // paths pass through unchanged. An exception here is handled by the outer catch,
                // before the inner finally exists.
                ConvertToSDStorageResource(pLUNList, ref datasetAccessPoints);

                // No file system type (null) and an empty volume manager type are sent, so the
                // request carries only the dataset name and the access points.
                SDWServiceProxy.FileSystemType? fileSystemType = null;
                string volumeManagerType = "";
                pReq = new SDWServiceProxy.SDDataset_10.SDDatasetMemberAddRequest();
                pReq.DatasetName = strDataSet;
                pReq.DatasetAccessPoints = datasetAccessPoints;
                pReq.FileSystemType = fileSystemType;
                pReq.VolumeManagerType = volumeManagerType;

                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory");
                    return false;
                }

                // Invoke the service method.

                try
                {
                    // The client is set up inside the inner try, so a false result returns false
                    // but still runs the finally below, which disposes the access points built
                    // above.
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;
                    
                    String strExecMsg;
                    strExecMsg = string.Format("Adding dataset member to dataset [{0}]...", strDataSet);
                    NotifyClientEvent(strExecMsg);

                    // The channel call blocks until the service answers. Transport failures
                    // surface as CommunicationException and are handled by the catches below, not
                    // here.
                    pResp = m_proxy.channel.SDDatasetMemberAdd(pReq);

                    // A reply with nonzero SDError is rethrown as FaultException<SDMessage>
                    // carrying the service message, so replies that report an error and SOAP
                    // faults of that type reach the same handler and the same false result.
                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetMemberAdd failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    // Catch order matters: FaultException<SDMessage> derives from FaultException,
                    // which derives from CommunicationException, so each more specific handler
                    // must come first or the compiler rejects the later one as unreachable.
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    // Only exceptions outside the three WCF types are also passed to
                    // NotifyClientException with the method's operation string.
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    // Runs on every exit from the inner try, including the early return when the
                    // client cannot be set up, so the LUN wrappers are disposed once and
                    // datasetAccessPoints is set to null through the ref parameter.
                    DeleteSDStorageResource(
                        pLUNList,
                        ref datasetAccessPoints);
                    
                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }

                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }
            }
            catch (Exception exc)
            {
                // Reached only by exceptions raised outside the inner try, such as during resource
                // conversion or request setup, or thrown from the inner handlers themselves; the
                // method then falls through to false.
                DisplayErrorMessage("SnapManager Exception", "Failed to add dataset memeber.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }


            // Every handled failure ends here; the success path returns true from inside the inner
            // try, and the finally still runs before it leaves.
            return false;
        }


        /// <summary>
        /// This operation removes members from a Dataset.
        /// </summary>
        /// <param name="strDataSet"></param>
        /// <param name="pLUNList"></param>
        /// <returns></returns>
        public bool DatasetRemoveMembers(
            string strDataSet, 
            List<String> pLUNList)
        {

            // Counterpart of DatasetAddMembers using SDDatasetMemberRemove, with the same
            // null-or-empty shortcut, the same drive-letter expansion and the same cleanup of the
            // access points. True only on SDError 0. Its handlers call DisplayErrorMessage only
            // and never NotifyClientException. CreateSmDataSet and DeleteSmDataSet both ignore its
            // result.
            SDWServiceProxy.SDDataset_10.SDDatasetMemberRemoveRequest
                            pReq = null;
            SDWServiceProxy.SDDataset_10.SDDatasetMemberRemoveResponse
                            pResp = null;

            SDWServiceProxy.SDStorageResource[] datasetAccessPoints = null;

            // CreateSmDataSet passes a null remove list when the dataset had no members, and
            // DeleteSmDataSet passes null when listing found none; both cases return true here
            // without contacting the service.
            if (pLUNList == null)
                return true;
            if (pLUNList.Count == 0)
                return true;

            try
            {

                datasetAccessPoints = null;
                // Same conversion as the add path: "e" becomes "e:\" and the progress event lists
                // every LUN being removed.
                ConvertToSDStorageResource(pLUNList, ref datasetAccessPoints);

                SDWServiceProxy.FileSystemType? fileSystemType = null;
                string volumeManagerType = "";
                pReq = new SDWServiceProxy.SDDataset_10.SDDatasetMemberRemoveRequest();
                pReq.DatasetName = strDataSet;
                pReq.DatasetAccessPoints = datasetAccessPoints;
                pReq.FileSystemType = fileSystemType;
                pReq.VolumeManagerType = volumeManagerType;

                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory");
                    return false;
                }

                // Invoke the service method.

                try
                {
                    // A failed client setup returns false and the finally still disposes the
                    // converted resources.
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;
                    
                    String strExecMsg;
                    strExecMsg = string.Format("Removing dataset members from dataset [{0}]...", strDataSet);
                    NotifyClientEvent(strExecMsg);

                    pResp = m_proxy.channel.SDDatasetMemberRemove(pReq);

                    // A nonzero SDError raises an event and then a typed fault, so the handler
                    // below shows the service's own message text.
                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetMemberRemove failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    // A general exception is displayed only; no NotifyClientException call is made
                    // on this path.
                    DisplayErrorMessage("DataSet Exception", exc);
                }
                finally
                {
                    DeleteSDStorageResource(
                        pLUNList,
                        ref datasetAccessPoints);
                    
                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }

                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }
            }
            catch (Exception exc)
            {
                // Exceptions from outside the inner try land here and are displayed with the
                // remove-specific text; the method then returns false below.
                DisplayErrorMessage("SnapManager Exception", "Failed to remove dataset memebers.", exc);
            }
            finally
            {
            }
            
            // All failures end with false; only SDError 0 inside the inner try gives true.
            return false;
        }

        /// <summary>
        /// Fetches dataset status and reports it through NotifyClientEvent. The return value tells
        /// whether the query succeeded, while bDataSetEnabled records whether the service answered
        /// in a usable way: true after a successful reply, and also when SDError equals 300,
        /// although that case still throws and returns false. IsDataSetPossible depends on that
        /// split. bDebugOnly is passed to DisplayErrorMessage and also suppresses the failure
        /// event.
        /// </summary>
        public bool DatasetGetInfo(
            string strDataSet,
            ref bool bDataSetEnabled,
            bool bDebugOnly)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetGetInfoResponse
                            pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetGetInfoRequest
                            pReq = null;
            SDWServiceProxy.DatasetInfo pDatasetInfo = null;
            String strOptionString;
            String strEvent = null;

            String strExcepOpString = null;

            FaultException<SDWServiceProxy.SDMessage> exc = null;
            FaultException excFault = null;
            CommunicationException excComm = null;
            Exception excGeneral = null;

            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetGetInfo";
            try
            {
                // A null or empty name skips everything: no service call is made, false is
                // returned, and bDataSetEnabled keeps the value the caller passed in.
                if (strDataSet != null && strDataSet != string.Empty)
                {
                    // Create the request message.

                    bDataSetEnabled = false;
                    // The flag was reset to false just above, only once a name is present, so from
                    // here on it reflects this call's reply alone.
                    pReq = new SDDatasetGetInfoRequest(strDataSet);
                    if (pReq == null)
                    {
                        NotifyClientEvent("Out of memory.");
                        return false;
                    }

                    // Invoke the service method.

                    pResp = null;
                    try
                    {
                        if (InitSDDatasetServiceClient(ref m_proxy) == false)
                            return false;
                        
                        // A failed client setup returns false with the flag still false; the
                        // finally below still disposes the request.
                        pResp = m_proxy.channel.SDDatasetGetInfo(pReq);

                        if (pResp.Message.SDError != 0)
                        {
                            // Code 300 is the only nonzero SDError that marks the service as
                            // enabled. The fault is thrown afterwards in every case, so the
                            // method's return value stays false even then.
                            if (pResp.Message.SDError == 300)
                            {
                                bDataSetEnabled = true;
                            }
                            // With bDebugOnly set no failure event is raised here; the error still
                            // goes to DisplayErrorMessage with the same flag.
                            if (!bDebugOnly)
                                NotifyClientEvent("SDDatasetGetInfo failed.", false);
                            throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                        }

                        // Reached only when SDError is 0, so a plain successful reply always sets
                        // the flag.
                        bDataSetEnabled = true;

                        // Get statuses.

                        pDatasetInfo = pResp.DatasetInfo;

                        // A success reply without DatasetInfo skips all status reporting but still
                        // returns true with the flag set, as the empty else branch below notes.
                        if (pDatasetInfo != null)
                        {
                            // Get any one status.

                            if (pDatasetInfo.ProtectionStatus == ProtectionStatus.UNINITIALIZED)
                            {
                                // The else-if chain reports at most one protection state as a
                                // short event. States not listed here raise no event of their own,
                                // but still appear in the detailed summary that follows.
                                NotifyClientEvent("uninitialized");
                            }
                            else if (pDatasetInfo.ProtectionStatus == ProtectionStatus.SUSPENDED)
                            {
                                NotifyClientEvent("suspended");
                            }
                            else if (pDatasetInfo.ProtectionStatus == ProtectionStatus.FAILURE)
                            {
                                NotifyClientEvent("failure");
                            }
                            else if (pDatasetInfo.ProtectionStatus == ProtectionStatus.LAG_WARNING)
                            {
                                NotifyClientEvent("lag_warning");
                            }
                            else if (pDatasetInfo.ProtectionStatus == ProtectionStatus.LAG_ERROR)
                            {
                                NotifyClientEvent("lag_error");
                            }


                            // Print statuses.

                            strEvent = String.Format(
                                        "\n\tConformance Status:\t{0}\n\tProtection Status:\t{1}\t\t\t\t\t\t\t\t\t\t\t\t" +
                                        "\n\tbApplication Data:\t{2}\n\tDP Ignored:\t\t{3}\t\t\t\t\t\t\t\t\t\t\t\t" +
                                        "\n\tDP Suspended:\t\t{4}\n\tProtected:\t\t{5}\n\tMember Count:\t\t{6}\n",
                                        pDatasetInfo.ConformanceStatus.ToString(), pDatasetInfo.ProtectionStatus.ToString(), pDatasetInfo.ApplicationData.ToString(), pDatasetInfo.DpIgnored.ToString(), pDatasetInfo.DpSuspended.ToString(),
                                        pDatasetInfo.Protected.ToString(), pDatasetInfo.MemberCount.ToString());
                            // The summary carries seven fields, one per tab-indented line. The
                            // long tab runs are part of the text passed to NotifyClientEvent and
                            // are kept as they stand.
                            NotifyClientEvent(strEvent);
                        }
                        else
                        {
                            // Dataset info is empty (for dataset create retry purpose).
                        }

                        // Success with or without DatasetInfo returns true; the finally disposes
                        // request and response before the method leaves.
                        return true;
                    }
                    catch (FaultException<SDMessage> caught)
                    {
                        exc = caught;
                        // The typed fault is displayed with bDebugOnly, so a probe call such as
                        // the one in IsDataSetPossible does not show the error as an ordinary
                        // event.
                        DisplayErrorMessage(exc, bDebugOnly);
                    }
                    catch (FaultException caught)
                    {
                        excFault = caught;
                        DisplayErrorMessage("SDAPI Fault Exception", excFault, bDebugOnly);
                    }
                    catch (CommunicationException caught)
                    {
                        excComm = caught;
                        DisplayErrorMessage("SnapDrive Communication Error", excComm, bDebugOnly);
                    }
                    catch (Exception caught)
                    {
                        excGeneral = caught;
                        // A general exception here goes to NotifyClientException only, not to
                        // DisplayErrorMessage, so bDebugOnly does not quiet it.
                        NotifyClientException(strExcepOpString, excGeneral);
                    }
                    finally
                    {
                        // Disposal runs on every path out of the inner try, including the early
                        // return after a failed client setup.
                        if (pReq != null)
                        {
                            pReq.Dispose();
                            pReq = null;
                        }

                        if (pResp != null)
                        {
                            pResp.Dispose();
                            pResp = null;
                        }
                    }
                }
                else
                {
                    // Dataset name was not specified...
                }

            }
            catch (Exception caught)
            {
                excGeneral = caught;
                // Outer failures are displayed with the debug flag and also passed to
                // NotifyClientException, then fall through to false.
                DisplayErrorMessage("SnapManager Exception", "Failed to get dataset info.", excGeneral, bDebugOnly);
                NotifyClientException(strExcepOpString, excGeneral);
            }
            finally
            {
            }

            return false;
        }


        /// <summary>
        /// This operation creates a dataset.
        /// </summary>
        /// <param name="strDataSet"></param>
        /// <param name="strAppName"></param>
        /// <param name="AppVer"></param>
        /// <param name="strAppServer"></param>
        /// <param name="strDescription"></param>
        /// <returns></returns>
        public bool DatasetCreate(
            string strDataSet, 
            string strAppName, 
            string AppVer,
            string strAppServer,
            string strDescription)
        {

            // Creates the dataset through SDDatasetCreate with its description and application
            // name, server and version, and returns true only when the reply has SDError 0. The
            // request constructor takes the description second and the application version last,
            // so the arguments below are reordered relative to this method's parameters; keep that
            // mapping if either signature changes. CreateSmDataSet calls this only when
            // IsDataSetExisting found no dataset.
            SDWServiceProxy.SDDataset_10.SDDatasetCreateResponse pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetCreateRequest pReq = null;

            string strExcepOpString;

            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetCreate";
            try
            {

                // Create the request message.

                pReq = new SDWServiceProxy.SDDataset_10.SDDatasetCreateRequest(strDataSet, strDescription, strAppName, strAppServer, AppVer);
                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method.

                pResp = null;
                try
                {
                    // The client is set up after the request is built; a failure returns false and
                    // the finally still disposes the request.
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;
                    
                    NotifyClientEvent("Creating SnapManager dataset...");
                    // The progress event is raised before the call, so it appears even when
                    // creation then fails.
                    pResp = m_proxy.channel.SDDatasetCreate(pReq);

                    // Any nonzero SDError, including one for a name that already exists, ends in
                    // the typed fault handler and a false result.
                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetCreate failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    // Errors are displayed without a debug flag, so creation failures are visible
                    // to the user of the client events.
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }

                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }

            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetCreate failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            // Every failure returns false; CreateSmDataSet stops on this result and does not go on
            // to list or add members.
            return false;
        }

        /// <summary>
        /// Asks the service to start a conformance run on the dataset through
        /// SDDatasetConformanceInitiate. True means the service accepted the request with SDError
        /// 0, not that the dataset conforms. CreateSmDataSet calls this as its last step and
        /// reports the whole operation as failed when it returns false.
        /// </summary>
        public bool DatasetVerifyConformance(string strDataSet)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetConformanceInitiateResponse
                            pResp = null;

            SDWServiceProxy.SDDataset_10.SDDatasetConformanceInitiateRequest
                            pReq = null;

            string strExcepOpString;

            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetVerifyConformance";

            try
            {
                // Create the request message.

                pReq = new SDDatasetConformanceInitiateRequest(strDataSet);
                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method.

                pResp = null;
                try
                {
                    // Same client setup rule as elsewhere: a false result returns false and the
                    // finally disposes the request.
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;
                    
                    NotifyClientEvent("Initiating SnapManager dataset conformance...");
                    // The request carries only the dataset name; the reply is checked for SDError
                    // and otherwise not read.
                    pResp = m_proxy.channel.SDDatasetConformanceInitiate(pReq);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetConformanceInitiate failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    // Success returns true right after the SDError check; nothing from the reply
                    // is passed back to the caller.
                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }

                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }

            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetConformanceInitiate failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }
            
            return false;
        }

        /// <summary>
        /// Lists the policies known to the service into pPolicyName and pPolicyDescript, where the
        /// same index pairs a name with its description, optionally keeping only those that pass
        /// the backup filter. It pages through the Start, Next, End iterator with the tag from
        /// Start. Returns true on a complete listing, and also when a typed service fault
        /// interrupts paging after more than one name was collected.
        /// </summary>
        public bool DatasetGetAvailablePolicies(
            string strDataSet, 
            ref List<String> pPolicyName, 
            ref List<String> pPolicyDescript, 
            bool bBackupOnly)
        {

            SDWServiceProxy.SDDataset_10.SDDatasetPolicyIterStartResponse pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetPolicyIterEndResponse pResp2 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetPolicyIterNextResponse pResp3 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetPolicyIterStartRequest pReq = null;
            SDWServiceProxy.SDDataset_10.SDDatasetPolicyIterNextRequest pReq2 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetPolicyIterEndRequest pReq3 = null;

            string strExcepOpString;
            
            string strTag;

            int nCount = 0;
            int nNewCount = 0;
            int nContin = 0;
            int nIndex;

            bool bIndeedBackup = false;

            SDWServiceProxy.DatasetPolicyInfo Policy;
            SDWServiceProxy.DatasetPolicyInfo[] PolicyList;

            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetGetAvailablePolicies";
            try
            {
                // Create the request message.

                pReq = new SDWServiceProxy.SDDataset_10.SDDatasetPolicyIterStartRequest();
                // The Start request takes no arguments here.
                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method. 

                pResp = null;
                try
                {
                    // If the client cannot be set up the method returns false before any iterator
                    // exists, so no End call is needed.
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;
                    
                    // Start returns a tag naming the server-side iterator and the total
                    // PolicyCount; the tag must be passed unchanged to every Next call and to End.
                    pResp = m_proxy.channel.SDDatasetPolicyIterStart(pReq);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetPolicyIterStart failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    // Get tag and count.

                    strTag = pResp.Tag;
                    // With a count of zero the output lists are not replaced and keep whatever the
                    // caller passed, possibly null. With a nonzero count fresh lists replace the
                    // caller's, so earlier contents are lost.
                    nNewCount = pResp.PolicyCount;
                    if (0 == nNewCount)
                    {
                        NotifyClientEvent("No policies found.");
                    }
                    else
                    {
                        // Get member list container, to be filled in while
                        // iterating.

                        pPolicyName = new List<String>();
                        pPolicyDescript = new List<String>();
                    }

                    // Page size example: with the default m_nMax of 100, each Next asks for 20
                    // policies; a value of 80 or less is sent unchanged.
                    nContin = m_nMax;
                    if (nContin > 80)
                    {
                        //Excluding possible soap message addition overhead.
                        nContin += -80;
                    }
                    // nNewCount starts at the total and drops by each page's length. With 45
                    // policies and pages of 20 it goes 45, 25, 5, then -15, ending after three
                    // pages. An empty page also ends the loop early.
                    while (nNewCount > 0)
                    {
                        pReq2 = new SDDatasetPolicyIterNextRequest(strTag, nContin);
                        if (pReq2 == null)
                        {
                            NotifyClientEvent("Out of memory.");
                            return false;
                        }
                        pResp3 = null;
                        // On a nonzero SDError the fault leaves the loop at once and the End call
                        // below is not made; the typed catch may still report success if enough
                        // names were gathered.
                        pResp3 = m_proxy.channel.SDDatasetPolicyIterNext(pReq2);
                        if (pResp3.Message.SDError != 0)
                        {
                            NotifyClientEvent("SDDatasetPolicyIterNext failed.", true);
                            throw new FaultException<SDMessage>(pResp3.Message, pResp3.Message.Message);
                        }

                        // The page is taken as returned; its length, not the requested page size,
                        // is what reduces the remaining count.
                        PolicyList = pResp3.PolicyInfoList;

                        // Get number of members retrieved

                        nCount = PolicyList.Length;

                        // If there are no more policies, get out of loop.

                        if (nCount <= 0)
                        {
                            break;
                        }

                        // Decrement remaining Policy count

                        nNewCount -= nCount;

                        // Iterate each policy.

                        for (nIndex = 0; nIndex < PolicyList.Length; nIndex++)
                        {
                            // Aggregate Policy member into member list.

                            Policy = PolicyList[nIndex];

                            // Backup only policy?
                            // * modifiable
                            // * NDLR compatible
                            // * # of nodes must be 1 or 2
                            // * Connection count must be 1
                            // * Connection type must be mirror

                            if (bBackupOnly)
                            {
                                // Example: a modifiable, NDLR-compatible policy with two nodes and
                                // one mirror connection is kept. The same policy with three nodes,
                                // with two connections, or with one connection of another type
                                // hits a continue and never reaches the Add calls below.
                                if (Policy.IsModifiable == false)
                                    continue;
                                if (Policy.IsNDLRCompatible == false)
                                    continue;
                                if (Policy.PolicyNodes.Length > 2)
                                    continue;
                                // After this check exactly one connection is left to test, and a
                                // null connection array has already been rejected.
                                if (Policy.PolicyConnections == null || Policy.PolicyConnections.Length != 1)
                                    continue;

                                SDWServiceProxy.PolicyConnectionInfo[] conns = Policy.PolicyConnections;
                                if (conns == null)
                                    continue;

                                // Only that single connection's type decides; a null entry is
                                // skipped as well.
                                SDWServiceProxy.PolicyConnectionInfo conn = conns[0];
                                if (conn == null || conn.ConnectionType != SDWServiceProxy.ConnectionType.mirror)
                                    continue;
                            }

                            // No filter or filter passed.

                            pPolicyName.Add(Policy.PolicyName);
                            // Name and description are added together, so the two lists stay
                            // index-aligned for callers that read them in pairs.
                            pPolicyDescript.Add(Policy.Description);
                        }

                        // Dispose iterator object for next iteration.

                        if (pReq2 != null)
                        {
                            // Each page's request and response are disposed before the next Next
                            // call creates new ones, so only one page is held at a time.
                            pReq2.Dispose();
                            pReq2 = null;
                        }
                        if (pResp3 != null)
                        {
                            pResp3.Dispose();
                            pResp3 = null;
                        }

                        // If there are more policies remaining, 
                        // call iterator for next set.
                    }

                    // End releases the server iterator for this tag. A nonzero SDError from it is
                    // only reported and does not change the true result.
                    pReq3 = new SDDatasetPolicyIterEndRequest(strTag);
                    pResp2 = m_proxy.channel.SDDatasetPolicyIterEnd(pReq3);

                    if (0 != pResp2.Message.SDError)
                    {
                        NotifyClientEvent("SDDatasetGetPoliciesEnd failed ...", true);
                    }

                    // The End pair is disposed here directly, since the finally below only covers
                    // the Start pair.
                    if (pReq3 != null)
                    {
                        pReq3.Dispose();
                        pReq3 = null;
                    }
                    if (pResp2 != null)
                    {
                        pResp2.Dispose();
                        pResp2 = null;
                    }

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                    // Partial-success rule: when a typed service fault interrupts paging after at
                    // least two names were gathered (Count > 1), bIndeedBackup makes the method
                    // return true with the partial lists. With zero or one name it returns false.
                    // Other exception types never set it.
                    if (pPolicyName != null
                        && pPolicyName.Count > 1)
                    {
                        // We have retrieved some items.
                        bIndeedBackup = true;
                    }
                    // Continue processing
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    // Disposes the Start request and response on every exit, including the early
                    // returns above.
                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }

                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }

            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "DatasetGetAvailablePolicies failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            // Only the partial-success path from the typed fault handler reaches true here; every
            // other failure returns false.
            if (bIndeedBackup == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the protection policy name attached to the dataset. strDatasetPolicy is set to
        /// null before anything else, so on any failure the caller sees null. On success it holds
        /// the name, or an empty string when none is set, which CreateSmDataSet and
        /// DatasetBackupNodeName both rely on.
        /// </summary>
        public bool DatasetGetPolicy(string strDataSet, ref String strDatasetPolicy)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetProtectionPolicyGetResponse
                            pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetProtectionPolicyGetRequest
                            pReq = null;

            String strGetPolicy;
            String strExcepOpString;

            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetGetPolicy";

            // Clearing the output first means callers that preset a placeholder, such as
            // CreateSmDataSet and DatasetBackupNodeName, never see that placeholder after this
            // call.
            strDatasetPolicy = null;
            try
            {

                // Create the request message.

                pReq = new SDWServiceProxy.SDDataset_10.SDDatasetProtectionPolicyGetRequest(strDataSet);
                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method.

                pResp = null;
                try
                {
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;
                    
                    // A failed client setup returns false with the output still null.
                    pResp = m_proxy.channel.SDDatasetProtectionPolicyGet(pReq);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetProtectionPolicyGet failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    // A null PolicyName would fail at Length below with NullReferenceException;
                    // the general catch reports it and strDatasetPolicy is left null, so the
                    // caller still sees the failure value.
                    strGetPolicy = pResp.PolicyName;

                    strDatasetPolicy = strGetPolicy;
                    // An empty name means no policy is set. The event is raised and the output is
                    // "", which CreateSmDataSet compares against to decide whether to assign a
                    // policy.
                    if (0 == strGetPolicy.Length)
                    {
                        NotifyClientEvent("No policy is set for this dataset");
                        strDatasetPolicy = "";
                    }

                    // Success returns true whether or not a policy was found; the caller
                    // distinguishes the two by the output string.
                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }

                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }

            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetProtectionPolicyGet failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }
            
            return false;
        }


        /// <summary>
        /// Assigns the named protection policy to the dataset through SDDatasetProtectionPolicySet
        /// and returns true only on SDError 0. The request is filled through properties rather than
        /// a constructor. CreateSmDataSet calls this for a dataset it just created and for an
        /// existing one whose policy is empty.
        /// </summary>
        public bool DatasetSetPolicy(string strDataSet, string strDatasetPolicy)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetProtectionPolicySetResponse
                            pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetProtectionPolicySetRequest
                            pReq = null;

            String strExcepOpString;

            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetSetPolicy";

            try
            {

                // Create the request message.

                pReq = new SDWServiceProxy.SDDataset_10.SDDatasetProtectionPolicySetRequest();
                // Dataset and policy names are sent exactly as given, with no trimming or case
                // change.
                pReq.DatasetName = strDataSet;
                pReq.PolicyName = strDatasetPolicy;

                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method.

                pResp = null;
                try
                {
                    // The client is set up inside the inner try so the request is disposed even
                    // when setup fails.
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;
                    
                    // The event includes the policy name; a null name gives empty brackets, since
                    // C# concatenation treats null as an empty string.
                    NotifyClientEvent("Setting SnapManager dataset to policy [" + strDatasetPolicy + "]...");
                    pResp = m_proxy.channel.SDDatasetProtectionPolicySet(pReq);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetProtectionPolicySet failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }

                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetProtectionPolicySet failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }

        /// <summary>
        /// Collects the names of all LUN-type access points of the dataset's members into pLUNList
        /// through the member iterator: Start, Next in pages of m_nMax, then End. pLUNList is
        /// replaced by a new list only when the member count is nonzero; otherwise it keeps the
        /// caller's value, which CreateSmDataSet and DeleteSmDataSet pass as null to mean no
        /// members. Returns true after a complete listing.
        /// </summary>
        public bool DatasetListMemeber(
            string strDataSet, 
            ref List<String> pLUNList)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetMemberIterStartResponse
                            pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetMemberIterNextResponse
                            pResp2 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetMemberIterEndResponse
                            pResp3 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetMemberIterNextRequest
                            pReq = null;
            SDWServiceProxy.SDDataset_10.SDDatasetMemberIterStartRequest
                            pReq2 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetMemberIterEndRequest
                            pReq3 = null;

            String strExcepOpString;

            String strTag;
            int nCount = 0;
            int nNewCount = 0;
            int nContin = 0;
            int nIndex;
            int nIndex2;

            SDWServiceProxy.DatasetMemberInfo member;
            SDWServiceProxy.DatasetMemberInfo[] memberList;
            SDWServiceProxy.SDStorageResource ResourcePath;

            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetListMemeber";

            // Unlike most methods here, the client is set up before the request is built and
            // outside the inner try, so a failure returns false before any request object exists.
            try
            {
                // Invoke DFM service

                if (InitSDDatasetServiceClient(ref m_proxy) == false)
                    return false;

                // Create the request message.

                pReq2 = new SDWServiceProxy.SDDataset_10.SDDatasetMemberIterStartRequest(strDataSet);
                if (pReq2 == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method. 

                pResp = null;
                try
                {
                    // Start takes the dataset name and returns the tag and MemberCount that drive
                    // the loop.
                    pResp = m_proxy.channel.SDDatasetMemberIterStart(pReq2);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetMemberIterStart failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    // Get tag and count.

                    strTag = pResp.Tag;
                    // With a count of zero the list is not created, the loop is skipped, and End
                    // is still called with the tag.
                    nNewCount = pResp.MemberCount;
                    if (0 == nNewCount)
                    {
                        NotifyClientEvent("No members found.\n");
                    }
                    else
                    {
                        // Get member list container, to be filled in while
                        // iterating.

                        pLUNList = new List<String>();
                    }

                    // Member pages use m_nMax directly, 100 by default, without the 80 reduction
                    // applied to policy pages.
                    nContin = m_nMax;
                    while (nNewCount > 0)
                    {
                        pReq = new SDDatasetMemberIterNextRequest(strTag, nContin);
                        if (pReq == null)
                        {
                            NotifyClientEvent("Out of memory.");
                            return false;
                        }
                        pResp2 = null;
                        // A nonzero SDError on any page ends the listing through the typed fault;
                        // names already added stay in pLUNList, but the method returns false.
                        pResp2 = m_proxy.channel.SDDatasetMemberIterNext(pReq);

                        if (pResp2.Message.SDError != 0)
                        {
                            NotifyClientEvent("SDDatasetMemberIterNext failed.");
                            throw new FaultException<SDMessage>(pResp2.Message, pResp2.Message.Message);
                        }

                        // Get memberl list.

                        memberList = pResp2.MemberInfo;

                        // Get number of members retrieved

                        nCount = memberList.Length;

                        // If there are no more members, get out of loop.

                        if (nCount <= 0)
                        {
                            break;
                        }

                        // Decrement remaining member count

                        nNewCount -= nCount;

                        // Iterate each member.

                        for (nIndex = 0; nIndex < memberList.Length; nIndex++)
                        {
                            // Aggregate member into member list.

                            member = memberList[nIndex];
                            // A member with no access points only raises an event and adds nothing
                            // to the list.
                            if (0 == member.DatasetAccessPoints.Length)
                            {
                                NotifyClientEvent("AccessPoint is not available.");
                            }

                            // Iterate each access point

                            for (nIndex2 = 0; nIndex2 < member.DatasetAccessPoints.Length; nIndex2++)
                            {
                                ResourcePath = member.DatasetAccessPoints[nIndex2];
                                // Access points of other resource types are skipped, so the list
                                // can hold fewer names than there are members, or more when a
                                // member has several LUNs.
                                if (ResourceType.LUN == ResourcePath.ResourceType)
                                {
                                    pLUNList.Add(ResourcePath.ResourceName);

                                }
                            }
                        }

                        // Dispose iterator object for next iteration.

                        if (pReq != null)
                        {
                            // Page objects are disposed here, so the finally only needs to cover
                            // the Start pair.
                            pReq.Dispose();
                            pReq = null;
                        }
                        if (pResp2 != null)
                        {
                            pResp2.Dispose();
                            pResp2 = null;
                        }

                        // If there are more members remaining, 
                        // call iterator for next set.
                    }

                    // End runs only after the loop finishes normally, whether through the
                    // remaining count reaching zero or an empty page.
                    pReq3 = new SDWServiceProxy.SDDataset_10.SDDatasetMemberIterEndRequest(strTag);
                    pResp3 = m_proxy.channel.SDDatasetMemberIterEnd(pReq3);

                    // An End failure is reported but the listing is still treated as complete.
                    if (0 != pResp3.Message.SDError)
                    {
                        NotifyClientEvent("SDDatasetMemberIterEnd failed ...", true);
                    }

                    if (pReq3 != null)
                    {
                        pReq3.Dispose();
                        pReq3 = null;
                    }
                    if (pResp3 != null)
                    {
                        pResp3.Dispose();
                        pResp3 = null;
                    }

                    // True means the whole member set was walked; an empty dataset also returns
                    // true with pLUNList unchanged.
                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    // Only the Start request and response are disposed here; the Next and End
                    // objects are disposed where they are used.
                    if (pReq2 != null)
                    {
                        pReq2.Dispose();
                        pReq2 = null;
                    }

                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "Failed to list dataset memeber.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }

        /// <summary>
        /// Compares the requested LUN list with the dataset's current list, ignoring case.
        /// Requested entries missing from the old list are appended to pNewLUNList, and old entries
        /// missing from the requested list to pRemoveLUNList. Either output is created only if it
        /// is null; otherwise results are appended to what it already holds. Each entry scans the
        /// whole other list, so the cost grows with the product of the two sizes.
        /// </summary>
        public void GetNewMembers(
            List<String> pLUNList,
            List<String> pOldLUNList,
            ref List<String> pNewLUNList,
            ref List<String> pRemoveLUNList)
        {

            // If either input list is null nothing happens, and both outputs keep the values the
            // caller passed.
            if (pLUNList != null && pOldLUNList != null)
            {

                // Determine new LUNs

                if (pNewLUNList == null)
                    pNewLUNList = new List<String>();

                String str1;
                String str2;
                int index2;


                for (int index1 = 0; index1 < pLUNList.Count; index1++)
                {
                    // Get LUN

                    str1 = pLUNList[index1];
                    // Single letters are expanded to drive roots, e.g. "f" becomes "f:\", both for
                    // the comparison and for the value stored in the output.
                    if (str1.Length == 1)
                        str1 = str1 + ":\\";

                    // Compare with pOldLUNList...

                    for (index2 = 0; index2 < pOldLUNList.Count; index2++)
                    {

                        // In this pass old entries are compared as stored, without expansion.
                        // Example: requested {"E", "F:\"} against old {"e:\", "G:\"}: "E" becomes
                        // "E:\", matches "e:\" ignoring case, and only "F:\" is added as new.
                        if (0 == String.Compare(str1, pOldLUNList[index2], true))
                        {
                            // We don't need to add this to pNewLUNList.

                            break;
                        }
                    }

                    // Not found in the old list, so it is new.

                    if (index2 == pOldLUNList.Count)
                    {
                        // The loop leaves index2 equal to the old list's Count only when no break
                        // happened, which marks the entry as missing.
                        pNewLUNList.Add(str1);
                    }
                }

                // The remove list follows the same rule: created only when null, otherwise
                // appended to.
                if (pRemoveLUNList == null)
                    pRemoveLUNList = new List<string>();

                // Second pass: here both sides are expanded before comparing. With the example
                // above, "G:\" has no match among the requested entries and goes to
                // pRemoveLUNList.
                for (int index1 = 0; index1 < pOldLUNList.Count; index1++)
                {
                    // Get LUN

                    str1 = pOldLUNList[index1];
                    if (str1.Length == 1)
                        str1 = str1 + ":\\";

                    // Compare with pLUNList...

                    for (index2 = 0; index2 < pLUNList.Count; index2++)
                    {
                        str2 = pLUNList[index2];
                        if (str2.Length == 1)
                            str2 = str2 + ":\\";

                        // Comparison ignores case, so "g:\" and "G:\" count as the same LUN.
                        if (0 == String.Compare(str1, str2, true))
                        {
                            // We don't need to add this to pRemoveLUNList.

                            break;
                        }
                    }

                    // Not found in the new list, so it is removed.

                    if (index2 == pLUNList.Count)
                    {
                        // The expanded form is stored, so a single letter "G" in the old list
                        // would be reported as "G:\".
                        pRemoveLUNList.Add(str1);
                    }
                }

            }
            else
            {
                // The parameters were NULL.
            }

            return;
        }


        /// <summary>
        /// Builds one LUN-typed SDStorageResource per entry of pLUNList, in order, and raises one
        /// progress event that names them all. The array length equals pLUNList.Count, which
        /// DeleteSDStorageResource depends on. A null list throws at Count, so callers that accept
        /// null check for it before calling.
        /// </summary>
        public void ConvertToSDStorageResource(
            List<String> pLUNList,
            ref SDWServiceProxy.SDStorageResource[] datasetAccessPoints)
        {

            String strOptionString;
            String str1;

            strOptionString = "Preparing ";

            // The new array replaces whatever the caller's variable held; any earlier array it
            // pointed to is not disposed here.
            datasetAccessPoints = new SDWServiceProxy.SDStorageResource[pLUNList.Count];

            for (int index1 = 0; index1 < pLUNList.Count; index1++)
            {
                SDWServiceProxy.SDStorageResource pUnit = new SDStorageResource();

                // Get LUN
                
                str1 = pLUNList[index1];
                // Drive letters are expanded the same way as in GetNewMembers, so "e" is sent as
                // "e:\".
                if (str1.Length == 1)
                    str1 = str1 + ":\\";

                // Provide Event Notification

                strOptionString = strOptionString + "LUN '";
                // Example: ["E", "F:\"] produces "Preparing LUN 'E:\', LUN 'F:\', for dataset
                // operation..."; an empty list produces "Preparing for dataset operation...".
                strOptionString = strOptionString + str1;
                strOptionString = strOptionString + "', ";

                // Build current member add item.

                pUnit.ResourceName = str1;
                pUnit.ResourceType = SDWServiceProxy.ResourceType.LUN;

                // Each slot holds a fresh object, so DeleteSDStorageResource can dispose every
                // slot without touching objects owned by anyone else.
                datasetAccessPoints[index1] = pUnit;
            }

            // The closing text is appended once after the loop, so the whole list goes out in a
            // single event.
            strOptionString = strOptionString + "for dataset operation...";
            NotifyClientEvent(strOptionString, false);

            return;
        }

        /// <summary>
        /// Disposes each element of an access-point array and clears the caller's variable through
        /// ref. It walks pLUNList.Count indices, so the array must be at least that long, as arrays
        /// from ConvertToSDStorageResource and DatasetBackupConnect are. A null array is ignored;
        /// pLUNList itself must not be null.
        /// </summary>
        public void DeleteSDStorageResource(
            List<String> pLUNList,
            ref SDWServiceProxy.SDStorageResource[] datasetAccessPoints)
        {

            // Because the caller's variable is cleared below, a second call with the same variable
            // finds null and does nothing.
            if (datasetAccessPoints != null)
            {
                for (int index1 = 0; index1 < pLUNList.Count; index1++)
                {
                    SDWServiceProxy.SDStorageResource pUnit = datasetAccessPoints[index1];
                    if (pUnit != null)
                    {
                        pUnit.Dispose();
                        datasetAccessPoints[index1] = null;
                    }
                }

                // Setting the ref parameter to null also nulls the caller's variable.
                datasetAccessPoints = null;
            }

            return;
        }

        /// <summary>
        /// Snapshot-locator version of the same cleanup. For each of the first pLUNList.Count
        /// entries it disposes the AccessPoint resource first, then the locator, nulls both, and
        /// finally clears the caller's array variable. DatasetBackupAdd and DatasetRestore call it
        /// from their finally blocks.
        /// </summary>
        public void DeleteSDSnapLocatorList(
            List<String> pLUNList,
            ref SDWServiceProxy.SnapshotLocator[] pSnapLocatorList)
        {
            if (pSnapLocatorList != null)
            {
                for (int index1 = 0; index1 < pLUNList.Count; index1++)
                {
                    SDWServiceProxy.SnapshotLocator pUnit = pSnapLocatorList[index1];
                    if (pUnit != null)
                    {
                        // The access point is disposed through the array slot and then detached
                        // from the locator, so the locator's own Dispose below no longer reaches
                        // it.
                        if( pUnit.AccessPoint != null )
                        {
                            pSnapLocatorList[index1].AccessPoint.Dispose();
                            pSnapLocatorList[index1].AccessPoint = null;
                        }

                        pUnit.Dispose();
                        pSnapLocatorList[index1] = null;
                    }
                }

                // Clearing the ref variable lets a repeat call return at once.
                pSnapLocatorList = null;
            }

            return;
        }


        /// <summary> 
        /// This operation create dataset.
        /// 
        /// So, basically, this operation tries to find a dataset.
        /// If not found, it creates one using existing services.
        /// 
        /// datsetGetInfo
        /// datsetCreate
        /// datsetGetMembers
        /// datsetAddMember
        /// datsetRemoveMember
        /// datasetVerifyConformance
        /// 
        /// The function exits after call above services and 
        /// client code orginces return value.
        /// </summary>
        /// <param name="strDataSet"></param>
        /// <param name="pLUNList"></param>
        /// <param name="strPolicyName"></param>
        /// <returns></returns>
        public bool CreateSmDataSet(
            string strDataSet,
            List<String> pLUNList,
            string strPolicyName,
            string strAppName,
            string strAppVer,
            string strAppServer,
            string strDescription)
        {

            // Creates the dataset if missing and brings it in line with the request.
            // IsDataSetExisting sets bOK when the dataset exists; its return value is not checked.
            // A missing dataset is created, and a creation failure returns false. The current
            // members are listed and compared with pLUNList; a failed add returns false while the
            // remove result is ignored. A policy is set for new datasets and for existing ones
            // whose policy is empty. A conformance run is then initiated, and its failure also
            // returns false.
            String strPolicy;
            String strExcepOpString;

            List<String> pOldLUNList = null;
            List<String> pNewLUNList = null;
            List<String> pRemoveLUNList = null;

            pOldLUNList = null;
            pNewLUNList = null;
            pRemoveLUNList = null;

            strPolicy = null;

            bool bOK = false;


            strExcepOpString = "SmSDBroker::CSmSDDataSet::CreateSmDataSet";

            try
            {
                // Get dataset info with no error display!

                bOK = false;
                bool dataSetEnabled = false;

                // dataSetEnabled receives the conformance flag but is not read afterwards; only
                // bOK steers the flow.
                IsDataSetExisting(strDataSet, ref bOK, ref dataSetEnabled);

                // When the existence query itself fails, bOK stays false and the code goes on to
                // create the dataset.
                if (bOK == true)
                {
                    NotifyClientEvent("The dataset already exists.");
                }
                else // dataset (no datset container) doesn't exist, so create...
                    if (DatasetCreate(strDataSet, strAppName, strAppVer, strAppServer, strDescription) == false)
                {
                    return false;
                }

                // If the dataset already exists...
                // Dataset has been created already...
                // So, list memeber...

                pOldLUNList = null;
                // Return value ignored: if listing fails or the dataset has no members,
                // pOldLUNList stays null and every requested LUN is treated as new.
                DatasetListMemeber(strDataSet, ref pOldLUNList);

                pNewLUNList = null;
                pRemoveLUNList = null;
                // This null check is how a dataset with no members is recognised, since
                // DatasetListMemeber creates a list only when the member count is nonzero.
                if (pOldLUNList == null)
                {
                    // pNewLUNList then refers to the caller's list itself; DatasetAddMembers only
                    // reads it. pRemoveLUNList stays null, which DatasetRemoveMembers treats as
                    // nothing to remove.
                    pNewLUNList = pLUNList;
                }
                else
                {
                    // Example: requested {E, F} with old {E:\, G:\} gives new {F:\} and remove
                    // {G:\}. The outputs start as null, so GetNewMembers creates both.
                    GetNewMembers(
                          pLUNList
                        , pOldLUNList
                        , ref pNewLUNList
                        , ref pRemoveLUNList
                        );
                }

                // And after creation or retrieved dataset is in one 
                // of two cases
                // 1) empty member list, which means I must add members.
                // 2) non-empty member list, which means I still must
                //    add members.

                // Add member to anyway.
                if (DatasetAddMembers(strDataSet, pNewLUNList) == false)
                {
                    // Reached only when the add call fails; an empty new list returns true inside
                    // DatasetAddMembers before any service call.
                    return false;
                }
                // Stale members are removed after the add. A removal failure is reported inside
                // DatasetRemoveMembers but does not stop this flow.
                DatasetRemoveMembers(strDataSet, pRemoveLUNList);
                            
                // and, check policy to see if it's empty or not.

                bool bJustCreatedDataset = false;
                if (bOK == true)
                {
                    // The placeholder is overwritten by DatasetGetPolicy, which sets the output to
                    // null first; after a successful call it is the policy name or "".
                    strPolicy = "something";
                    if (DatasetGetPolicy(strDataSet, ref strPolicy))
                    {
                        // Only an empty policy counts as unset, so an existing dataset keeps any
                        // policy it already has.
                        if (strPolicy == "")
                        {
                            bJustCreatedDataset = true;
                        }
                        else
                        {
                            NotifyClientEvent("Dataset already has a policy: " + strPolicy);
                        }
                    }
                    else
                    {
                        // A failed lookup leaves the policy untouched and the flow continues to
                        // the conformance step.
                        NotifyClientEvent("Unable to get dataset policy.");
                    }
                }
                else
                {
                    // A dataset created in this call always gets strPolicyName.
                    bJustCreatedDataset = true;
                }

                // A failed policy assignment returns false before conformance is checked.
                if (bJustCreatedDataset == true)
                {
                    // If the policy is empty, set the backup permanent policy
                    if (DatasetSetPolicy(strDataSet, strPolicyName) == false)
                    {
                        return false;
                    }
                }

                // Verify dataset conformance.

                if (DatasetVerifyConformance(strDataSet) == false)
                {
                    // Failure to start the conformance run makes the whole create report false,
                    // even though the dataset and its members are already in place.
                    return false;
                }

                // True means every required step succeeded; the ignored removal is not part of
                // that.
                return true;
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "Failed to create SnapManager dataset.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }



        /// <summary>
        /// Removes all LUN members of an existing dataset; it sends no request that deletes the
        /// dataset itself. A null or empty name returns true at once. The result is true whenever
        /// no exception escapes, even when the existence check, listing or removal failed, since
        /// their return values are not checked.
        /// </summary>
        public bool DeleteSmDataSet(string strDataSet)
        {
            List<String> pLUNList = null;
            bool bOK = false;
            String strExcepOpString;

            strExcepOpString = "SmSDBroker::CSmSDDataSet::DeleteSmDataSet";

            // Null and empty names are treated as nothing to delete rather than as errors.
            if (strDataSet == null)
                return true;

            if (strDataSet.Length == 0)
                return true;

            try
            {
                bool dataSetEnabled = false;

                // Only bOK is used; when the existence query fails it stays false and nothing is
                // removed, yet the method still returns true.
                IsDataSetExisting(strDataSet, ref bOK, ref dataSetEnabled);

                if (bOK == true)
                {
                    NotifyClientEvent("The dataset found.");

                    // Get Member List
                    pLUNList = null;
                    // If listing yields no members pLUNList stays null and the removal call
                    // returns true without contacting the service.
                    DatasetListMemeber(strDataSet, ref pLUNList);

                    // Remove member from List

                    DatasetRemoveMembers(strDataSet, pLUNList);
                }

                // True does not confirm that any member was removed.
                return true;
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "Failed to delete SnapManager dataset.", exc);
            }
            finally
            {
            }

            return false;
        }

        /// <summary>
        /// Queries SDDatasetGetInfo and reports through the ref flags: bExist when the reply
        /// carries DatasetInfo, bConformance when that info's ConformanceStatus is anything other
        /// than UNCHECKED. The return value only tells whether the query completed; it is true for
        /// a dataset that does not exist. Errors are displayed with the debug flag set.
        /// </summary>
        public bool IsDataSetExisting(string strDataSet, ref bool bExist, ref bool bConformance)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetGetInfoResponse pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetGetInfoRequest pReq = null;
            SDWServiceProxy.DatasetInfo pDatasetInfo = null;

            String strExcepOpString;

            strExcepOpString = "SmSDBroker::CSmSDDataSet::IsDataSetExisting";

            // initial values

            bExist = false;
            // Both flags start false, so every failure path leaves them false.
            bConformance = false;
            try
            {
                // Create the request message.

                if (InitSDDatasetServiceClient(ref m_proxy) == false)
                    return false;

                pReq = new SDDatasetGetInfoRequest(strDataSet);
                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method.

                pResp = null;
                try
                {
                    pResp = m_proxy.channel.SDDatasetGetInfo(pReq);
                    // A null response skips to the final return false with both flags false.
                    if (pResp != null)
                    {
                        if (pResp.Message.SDError != 0)
                        {
                            // Every nonzero SDError goes to the typed fault handler with both
                            // flags false; no code is singled out as 300 is in DatasetGetInfo.
                            throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                        }

                        // Very simply, get dataset info...

                        pDatasetInfo = pResp.DatasetInfo;

                        // Get statuses.

                        if (pDatasetInfo != null)
                        {
                            // Dataset exists...

                            bExist = true;

                            // Example: a dataset reported with ConformanceStatus UNCHECKED gives
                            // bExist true and bConformance false; any other status gives both
                            // true.
                            if (pDatasetInfo.ConformanceStatus != ConformanceStatus.UNCHECKED)
                            {
                                // Consider dataset is conforming...
                                // Which means we won't need to check further...

                                bConformance = true;
                            }
                        }
                        else
                        {
                            // It doesn't exist...
                            // bExist and bConformance were already initialized false...
                        }

                        // Success with no DatasetInfo also returns true, with both flags false,
                        // meaning the dataset was not found.
                        return true;
                    }
                    else
                    {
                        // Dataset request response was empty.
                    }
                }
                catch (FaultException<SDMessage> exc)
                {
                    // The second argument true matches the debug flag that DatasetGetInfo passes
                    // on; this method is called as a probe by CreateSmDataSet, DeleteSmDataSet and
                    // IsDataSetEnabled.
                    DisplayErrorMessage(exc, true);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc, true);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc, true);
                }
                catch (Exception exc)
                {
                    // General exceptions go only to NotifyClientException here, not to
                    // DisplayErrorMessage.
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }

                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "Failed to get dataset info.", exc, true);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }

        /// <summary>
        /// Determine whether DataSet service is available
        /// </summary>
        /// <returns></returns>
        public bool IsDataSetPossible()
        {
            // Probes whether the dataset service responds by asking DatasetGetInfo about a fixed
            // literal dataset name with bDebugOnly set, so failures are not raised as ordinary
            // events. It returns the bDataSetEnabled flag, not the call's result: true after a
            // successful reply or an SDError of 300, false when the client cannot be set up, the
            // service cannot be reached, or any other error comes back.
            string strExcepOpString;

            strExcepOpString = "SmSDBroker::CSmSDDataSet::IsDataSetPossible";

            try
            {
                bool dataSetEnabled = false;
                // The boolean result is not used; only the ref flag decides what this method
                // returns.
                DatasetGetInfo("2930asdfhg78", ref dataSetEnabled, true);
                return dataSetEnabled;
            }
            catch (Exception exc)
            {
                NotifyClientException(strExcepOpString, exc);
            }

            return false;
        }

        /// <summary>
        /// Check LUN backup capability
        /// </summary>
        /// <returns></returns>
        public bool IsDataSetEnabled(String strDataSet)
        {
            // Returns the bConformance output of IsDataSetExisting: true only when the dataset
            // exists and its conformance status is not UNCHECKED. Whether the dataset exists by
            // itself is discarded, and a failed query gives false.
            string strExcepOpString;

            strExcepOpString = "SmSDBroker::CSmSDDataSet::IsDataSetEnabled";

            try
            {
                bool tempBool = false;
                bool dataSetEnabled = false;

                // tempBool receives the existence flag and is not read, so a dataset that exists
                // but is unchecked reports false here.
                IsDataSetExisting(strDataSet, ref tempBool, ref dataSetEnabled);
                return dataSetEnabled;
            }
            catch (Exception exc)
            {
                NotifyClientException(strExcepOpString, exc);
            }

            return false;
        }

        /// <summary>
        /// Starts a dataset backup with the given description and retention type and returns the
        /// service's backup version through the pointer and the job id through strJobID. Being
        /// unsafe, it writes through nBackupVersion directly, so the caller must pass a valid,
        /// writable int address; both outputs are written only on success. The version it returns
        /// is what the later backup methods here take as nBackupVersion.
        /// </summary>
        public unsafe bool DatasetBackupStart(
            string strDataSet, 
            string strDescription, 
            SDWServiceProxy.RetentionType aRetentType, 
            int* nBackupVersion, 
            ref String strJobID)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetBackupStartResponse
                            pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetBackupStartRequest
                            pReq = null;

            String strExcepOpString;

            String strOptionString;
            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetBackupStart";

            try
            {
                // The retention type is shown through its enum name, e.g. DAILY, in the progress
                // event raised before any request is built.
                strOptionString = string.Format("Preparing to start backup using dataset [{0}] with backup on primary retention [{1}]...", strDataSet, aRetentType.ToString());
                NotifyClientEvent(strOptionString);

                // Create the request message.

				pReq = new SDDatasetBackupStartRequest(strDataSet, strDescription, aRetentType, false);
                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method.

                pResp = null;
                try
                {
                    // The client is set up after the request is built; a failure returns false
                    // with neither output written.
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;

                    // The request's last constructor argument is false; the reply supplies both
                    // the version and the job id.
                    pResp = m_proxy.channel.SDDatasetBackupStart(pReq);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetBackupStart failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    // Get backup version and job id.

                    *nBackupVersion = pResp.BackupVersion;
                    // On any failure strJobID keeps the caller's value.
                    strJobID = pResp.JobId;
                    // The version is read back through the pointer only to build the progress
                    // message.
                    int iCurBackVersion = *nBackupVersion;

                    strOptionString = string.Format("Dataset backup with backup version [{0}] started.", iCurBackVersion.ToString());
                    NotifyClientEvent(strOptionString);

                    // True means the service accepted the start; whether the backup finishes is
                    // reported later by other calls.
                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }
                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetBackupStart failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }


        /// <summary>
        /// Sends SDDatasetVSSBackupPrepare for the given backup version, with the shared _node_id
        /// and the LUNs wrapped as LUN resources, single letters expanded by
        /// ConvertToSDStorageResource. There is no null or empty check: a null pLUNList throws
        /// inside ConvertToSDStorageResource and is reported by the outer catch, while an empty
        /// list sends an empty array.
        /// </summary>
        public bool DatasetVSSBackupPrepare(
            String strDataSet, 
            int nBackupVersion, 
            List<String> pLUNList)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetVSSBackupPrepareResponse pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetVSSBackupPrepareRequest pReq = null;

            SDWServiceProxy.SDStorageResource[] datasetAccessPoints = null;
            String strOptionString;

            String strExcepOpString;
            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetVSSBackupPrepare";

            try
            {
                datasetAccessPoints = null;
                // The conversion runs before the inner try, so the resource array exists before
                // the inner finally that disposes it.
                ConvertToSDStorageResource(pLUNList, ref datasetAccessPoints);

                // nBackupVersion is normally the value written by DatasetBackupStart; it is only
                // passed through here.
                strOptionString = string.Format("Preparing VSS backup using dataset [{0}] with backup version [{1}]...", strDataSet, nBackupVersion);
                NotifyClientEvent(strOptionString);

                // Create the request message.

                pReq = new SDDatasetVSSBackupPrepareRequest(strDataSet, nBackupVersion, _node_id, datasetAccessPoints);
                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method.

                pResp = null;
                try
                {
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;

                    NotifyClientEvent("Preparing Dataset for VSS Backup...");
                    // Success needs only SDError 0; the reply carries nothing else that is read.
                    pResp = m_proxy.channel.SDDatasetVSSBackupPrepare(pReq);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetVSSBackupPrepare failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    // The converted resources are disposed on every exit from the inner try,
                    // including a failed client setup.
                    DeleteSDStorageResource(
                        pLUNList,
                        ref datasetAccessPoints);

                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }

                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetVSSBackupPrepare failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }

        /// <summary>
        /// Counterpart of DatasetVSSBackupPrepare for the same dataset, version and LUN list, sent
        /// without a node id. Same conversion, same null-list behaviour and same cleanup; true only
        /// on SDError 0.
        /// </summary>
        public bool DatasetVSSBackupEnd(
            String strDataSet, 
            int nBackupVersion, 
            List<String> pLUNList)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetVSSBackupEndResponse pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetVSSBackupEndRequest pReq = null;

            SDWServiceProxy.SDStorageResource[] datasetAccessPoints = null;

            String strOptionString;

            String strExcepOpString;
            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetVSSBackupEnd";

            try
            {
                datasetAccessPoints = null;
                // As in the prepare call, drive letters are expanded here, so both calls name the
                // LUNs the same way.
                ConvertToSDStorageResource(pLUNList, ref datasetAccessPoints);

                strOptionString = string.Format("Ending VSS backup using dataset [{0}] with backup version [{1}]...", strDataSet, nBackupVersion);
                NotifyClientEvent(strOptionString);

                // Create the request message.

                pReq = new SDDatasetVSSBackupEndRequest(strDataSet, nBackupVersion, datasetAccessPoints);
                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method.

                pResp = null;
                try
                {
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;
                    
                    // A nonzero SDError reaches the typed fault handler and gives false; the
                    // resources are still disposed in the finally.
                    pResp = m_proxy.channel.SDDatasetVSSBackupEnd(pReq);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetVSSBackupEnd failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString,exc);
                }
                finally
                {
                    DeleteSDStorageResource(
                        pLUNList,
                        ref datasetAccessPoints);
                        
                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }

                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }

            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetVSSBackupEnd failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }

        /// <summary>
        /// Registers snapshots with a backup version: entry i of pSnapList is paired with LUN i of
        /// pLUNList in a SnapshotLocator. pSnapList must have at least pLUNList.Count entries or
        /// indexing throws ArgumentOutOfRangeException, reported by the outer catch. Snapshot names
        /// are lowercased; LUN names are sent as given, without the drive-letter expansion done by
        /// ConvertToSDStorageResource. The request also carries _node_id.
        /// </summary>
        public bool DatasetBackupAdd(
            String strDataSet,
            int nBackupVersion,
            List<String> pLUNList,
            List<String> pSnapList)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetBackupAddResponse pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetBackupAddRequest pReq = null;

            SDWServiceProxy.SnapshotLocator[] pSnapLocatorList = null;
            SDWServiceProxy.SDStorageResource resPath;
            SDWServiceProxy.SnapshotLocator snapLocator = null;

            int index1;
            String strOptionString;

            String strExcepOpString;
            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetBackupAdd";

            try
            {
                // Convert LUN Lists and Snap Lists to Request param

                pSnapLocatorList = new SnapshotLocator[pLUNList.Count];
                // The locator array is sized by the LUN list, which DeleteSDSnapLocatorList later
                // uses as its loop bound.
                for (index1 = 0; index1 < pLUNList.Count; index1++)
                {
                    snapLocator = new SnapshotLocator();
                    // Example: pLUNList ["E:\", "F:\"] with pSnapList ["Snap_A", "Snap_B"] gives
                    // locators (snap_a, E:\) and (snap_b, F:\).
                    snapLocator.SnapshotName = pSnapList[index1].ToLower();

                    resPath = new SDWServiceProxy.SDStorageResource();
                    // Each locator owns its own resource object, which DeleteSDSnapLocatorList
                    // disposes along with the locator.
                    resPath.ResourceName = pLUNList[index1];
                    resPath.ResourceType = SDWServiceProxy.ResourceType.LUN;

                    snapLocator.AccessPoint = resPath;

                    pSnapLocatorList[index1] = snapLocator;

                    strOptionString = string.Format("Preparing to add snapshot '{0}' of LUN '{1}' to dataset backup...", pSnapList[index1].ToLower(), pLUNList[index1]);
                    NotifyClientEvent(strOptionString);
                }

                strOptionString = string.Format("Adding backup using dataset [{0}] with backup version [{1}]...", strDataSet, nBackupVersion);
                NotifyClientEvent(strOptionString);

                // The shared static node id travels with the locators in this request.
                pReq = new SDWServiceProxy.SDDataset_10.SDDatasetBackupAddRequest(strDataSet, nBackupVersion, pSnapLocatorList, _node_id);
                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method.
                pResp = null;
                try
                {
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;

                    pResp = m_proxy.channel.SDDatasetBackupAdd(pReq);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetBackupAdd failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    // Disposes each locator's access point and then the locator, and clears
                    // pSnapLocatorList, on every exit from the inner try.
                    DeleteSDSnapLocatorList(pLUNList, ref pSnapLocatorList);

                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }
                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetBackupAdd failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }

        /// <summary>
        /// Closes the backup identified by dataset and version through SDDatasetBackupEnd. True
        /// only on SDError 0; apart from events nothing is returned to the caller.
        /// </summary>
        public bool DatasetBackupEnd(String strDataSet, int nBackupVersion)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetBackupEndResponse pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetBackupEndRequest pReq = null;

            String strExcepOpString;
            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetBackupEnd";

            try
            {
                // Create the request message.

                pReq = new SDDatasetBackupEndRequest(strDataSet, nBackupVersion);
                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method.

                pResp = null;
                try
                {
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;

                    // The client is set up inside the inner try, so a failed setup still disposes
                    // the request in the finally.
                    pResp = m_proxy.channel.SDDatasetBackupEnd(pReq);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetBackupEnd failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }
                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetBackupEnd failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }

        /// <summary>
        /// Attaches name and value metadata to a backup identified by dataset, version and
        /// nBackupID. Field i of pFieldList is paired with value i of pValueList, so pValueList
        /// must be at least as long, and a null list throws before any request is built. An empty
        /// field list sends an empty metadata array.
        /// </summary>
        public bool DatasetBackupMetadataSet(
            String strDataSet,
            int nBackupVersion,
            int nBackupID,
            List<String> pFieldList,
            List<String> pValueList)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetBackupMetadataSetResponse pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetBackupMetadataSetRequest pReq = null;

            SDWServiceProxy.Metadata[] pMetadatas = null;

            uint index1;
            SDWServiceProxy.Metadata mData;

            String strExcepOpString;
            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetBackupMetadataSet";

            try
            {
                // Build Request Param 

                pMetadatas = new SDWServiceProxy.Metadata[pFieldList.Count];
                // Example: fields ["a", "b"] with values ["1", "2"] become two Metadata entries
                // a=1 and b=2. The uint index is cast back to int for List indexing.
                for (index1 = 0; index1 < (uint)(pFieldList.Count); index1++)
                {
                    pMetadatas[index1] = new SDWServiceProxy.Metadata();
                    pMetadatas[index1].FieldName = pFieldList[(int)(index1)];
                    // A shorter value list throws ArgumentOutOfRangeException here; the outer
                    // catch reports it before any request exists.
                    pMetadatas[index1].FieldValue = pValueList[(int)(index1)];
                }

                // Create the request message.

                pReq = new SDWServiceProxy.SDDataset_10.SDDatasetBackupMetadataSetRequest(strDataSet, nBackupVersion, nBackupID, pMetadatas);

                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method.

                pResp = null;
                try
                {
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;

                    pResp = m_proxy.channel.SDDatasetBackupMetadataSet(pReq);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetBackupMetadataSet failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    // Disposes each Metadata element on every exit; the loop bound
                    // pFieldList.Count equals the array length built above.
                    if (pMetadatas != null)
                    {
                        for (index1 = 0; index1 < (uint)(pFieldList.Count); index1++)
                        {
                            mData = pMetadatas[index1];
                            if (mData != null)
                            {
                                mData.Dispose();
                                pMetadatas[index1] = null;
                            }
                        }

                        pMetadatas = null;

                        pMetadatas = null;
                    }

                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }
                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }

            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetBackupMetadataSet failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }

        /// <summary>
        /// Asks the service to start a transfer for the dataset with the given retention type and
        /// returns the job id it assigns through strJobID. strJobID is written only on success.
        /// </summary>
        public bool DatasetBackupTransferNow(
            String strDataSet, 
            SDWServiceProxy.RetentionType nRetentionType, 
            ref String strJobID)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetTransferNowResponse pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetTransferNowRequest pReq = null;
            String strExcepOpString;

            String strOptionString;
            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetBackupTransferNow";

            try
            {
                strOptionString = string.Format("Transfering now for dataset '{0}' with retention type '{1}'...", strDataSet, nRetentionType.ToString());
                NotifyClientEvent(strOptionString);

                // Create the request message.

                pReq = new SDDatasetTransferNowRequest(strDataSet, nRetentionType);
                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method.

                pResp = null;
                try
                {
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;

                    // A nonzero SDError gives false and leaves strJobID as the caller passed it.
                    pResp = m_proxy.channel.SDDatasetTransferNow(pReq);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetTransferNow failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    // Get Job Id 

                    strJobID = pResp.JobId;

                    strOptionString = string.Format("Protection Manager returns Job ID [{0}] for this transfer job.", strJobID);
                    NotifyClientEvent(strOptionString);

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }
                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetTransferNow failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }


        /// <summary>
        /// Asks for the transfer status of one backup version and raises an event for each returned
        /// status. nTransferStatus is assigned on every pass, so it ends holding the last status in
        /// the reply. With an empty reply it keeps its earlier value and the method still returns
        /// true.
        /// </summary>
        public bool DatasetJobStatus(
            String strDataSet, 
            int nBackupVersion, 
            ref System.Enum nTransferStatus)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetBackupStatusResponse pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetBackupStatusRequest pReq = null;

            String strStatusVal;
            int nCount, nIndex;

            // The request takes an array of nullable versions; only the single given version is
            // placed in it.
            int?[] aBackupVersion = new int?[1];

            SDWServiceProxy.TransferStatus[] pTransferStatus = null;
            SDWServiceProxy.TransferStatus transferStatus;
            System.Enum tmpVal;

            String strExcepOpString;
            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetJobStatus";

            try
            {
                // Build request parameter: specify one backup version

                aBackupVersion = new int?[1];
                // The array is rebuilt inside the try with the requested version as its only
                // element.
                aBackupVersion[0] = nBackupVersion;

                // Create the request message.

                pReq = new SDDatasetBackupStatusRequest(strDataSet, aBackupVersion);

                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method.

                pResp = null;
                try
                {
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;

                    pResp = m_proxy.channel.SDDatasetBackupStatus(pReq);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetBackupStatus failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    // Get backup transfer statuses.

                    pTransferStatus = pResp.BackupTransferStatus;
                    // The loop reads BackupTransferStatus as returned; a null array would throw
                    // here and be reported by the general catch.
                    for (nIndex = 0; nIndex < pTransferStatus.Length; nIndex++)
                    {

                        // Get backup transfer status.

                        tmpVal = pTransferStatus[nIndex];
                        // The TransferStatus value is boxed into System.Enum; the caller must cast
                        // it back to TransferStatus to compare it.
                        nTransferStatus = tmpVal;

                        NotifyClientEvent(tmpVal.ToString());
                        transferStatus = pTransferStatus[nIndex];
                        // Values outside the four listed cases are reported as "unknown", while
                        // the backup listing methods use an empty string for the same case.
                        switch (transferStatus)
                        {
                            case SDWServiceProxy.TransferStatus.NOTSTARTED:
                                strStatusVal = "NotStarted"; break;
                            case SDWServiceProxy.TransferStatus.INPROGRESS:
                                strStatusVal = "InProgress"; break;
                            case SDWServiceProxy.TransferStatus.FAILED:
                                strStatusVal = "Failed"; break;
                            case SDWServiceProxy.TransferStatus.SUCCESS:
                                strStatusVal = "Success"; break;
                            default:
                                strStatusVal = "unknown"; break;
                        }
                        NotifyClientEvent("Backup Transfer Status: " + strStatusVal);
                    }

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    if (aBackupVersion != null)
                    {
                        aBackupVersion = null;

                        aBackupVersion = null;
                    }

                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }
                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetBackupStatus failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }


        /// <summary>
        /// Lists backup versions through the version iterator (Start with nBackupVersion and 0,
        /// Next in pages of m_nMax, End) and fills three index-aligned lists: version number,
        /// retention type as Int32, and transfer status text. A version adds at most one entry, and
        /// only if one of its backup ids is nonzero and not local. The lists are replaced as soon
        /// as Start succeeds, so after a later failure the caller sees partial results.
        /// </summary>
        public bool DatasetGetBackups(
            String strDataSet,
            int nBackupVersion,
            ref List<Int32> pBackupVersion,
            ref List<Int32> pRetentList,
            ref List<string> pStatus)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterNextResponse
                pResp2 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterStartResponse
                pResp = null;
            SDWServiceProxy.BackupVersionInfo pBackupVersionInfo;
            SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterEndResponse pResp3 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterStartRequest pReq2 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterEndRequest pReq3 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterNextRequest pReq = null;

            SDWServiceProxy.BackupIdInfo pBackupIdInfo;

            int nIndex;
            int nIndex2;
            int nCount = 0;
            int nNewCount = 0;
            int nContin = 0;
            int nTempoVersion;
            String strTag;
            String strOptionString;
            String strStatus;
            SDWServiceProxy.TransferStatus backupTransferStatus;

            SDWServiceProxy.BackupVersionInfo[] ppBackupVersionInfo;

            String strExcepOpString;
            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetGetBackups";

            try
            {
                int totalCount = 0;
                // Get Backup Version Iterator Start

                pReq2 = new SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterStartRequest(strDataSet, nBackupVersion, 0);
                if (pReq2 == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method. 

                pResp = null;
                try
                {
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;

                    // Start receives the dataset, nBackupVersion and 0, and replies with the tag
                    // and the number of versions to fetch.
                    pResp = m_proxy.channel.SDDatasetBackupVersionIterStart(pReq2);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetBackupVersionIterStart failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    // Get tag and count.

                    strTag = pResp.Tag;
                    // MemberCount here is the number of backup versions left to fetch; zero still
                    // creates the lists and calls End.
                    nNewCount = pResp.MemberCount;
                    if (0 == nNewCount)
                    {
                        NotifyClientEvent("No backups found.\n");
                    }

                    // Get backup list

                    pBackupVersion = new List<Int32>();
                    // The caller's lists are replaced, not appended to, on every successful Start.
                    pRetentList = new List<Int32>();
                    pStatus = new List<string>();

                    nTempoVersion = 0;
                    nContin = m_nMax;
                    // Pages use m_nMax unchanged, 100 by default; the loop ends when the count
                    // reaches zero or a page is empty.
                    while (nNewCount > 0)
                    {
                        // Iterate Backup Version Items

                        pReq = new SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterNextRequest(strTag, nContin);
                        pResp2 = null;
                        pResp2 = m_proxy.channel.SDDatasetBackupVersionIterNext(pReq);

                        // A page fault ends the listing with false; entries already added stay in
                        // the lists.
                        if (pResp2.Message.SDError != 0)
                        {
                            NotifyClientEvent("SDDatasetBackupVersionIterNext failed.");
                            throw new FaultException<SDMessage>(pResp2.Message, pResp2.Message.Message);
                        }

                        // Get number of bakcup version retrieved

                        nCount = pResp2.BackupVersions.Length;

                        // If there are no more backup version, get out of loop.

                        if (nCount <= 0)
                        {
                            break;
                        }
                        // Decrement remaining Backup Versoin count

                        nNewCount -= nCount;

                        // Iterate each Backup Version

                        for (nIndex = 0; nIndex < pResp2.BackupVersions.Length; nIndex++)
                        {
                            // Each version's descriptive fields are raised as events before the
                            // filter below decides whether it is listed.
                            pBackupVersionInfo = pResp2.BackupVersions[nIndex];

                            // Print debug info

                            strOptionString = string.Format("Backup Version: {0}", pBackupVersionInfo.BackupVersion);
                            NotifyClientEvent(strOptionString);
                            strOptionString = string.Format("Backup Description: {0}", pBackupVersionInfo.BackupDescription);
                            NotifyClientEvent(strOptionString);
                            strOptionString = string.Format("Backup Fully Propagated: {0}", pBackupVersionInfo.ForPropagation);
                            NotifyClientEvent(strOptionString);

                            // The status text is computed per version and copied into that
                            // version's entry; unknown values become an empty string.
                            backupTransferStatus = pBackupVersionInfo.BackupTransferStatus;
                            switch (backupTransferStatus)
                            {
                                case SDWServiceProxy.TransferStatus.NOTSTARTED:
                                    strStatus = "NotStarted"; break;
                                case SDWServiceProxy.TransferStatus.INPROGRESS:
                                    strStatus = "InProgress"; break;
                                case SDWServiceProxy.TransferStatus.FAILED:
                                    strStatus = "Failed"; break;
                                case SDWServiceProxy.TransferStatus.SUCCESS:
                                    strStatus = "Success"; break;
                                default:
                                    strStatus = ""; break;
                            }

                            // Iterate Backup Version Info

                            for (nIndex2 = 0; nIndex2 < pBackupVersionInfo.BackupIds.Length; nIndex2++)
                            {
                                pBackupIdInfo = new SDWServiceProxy.BackupIdInfo();
                                if (null == pBackupIdInfo)
                                {
                                    throw new Exception(@"Could not allocate memory");
                                }

                                // The loop walks the version's backup ids in order until one
                                // qualifies.
                                pBackupIdInfo = pBackupVersionInfo.BackupIds[nIndex2];
                                
                                // Example: ids [0, 17 (local), 23, 31] for version 5 add one entry
                                // for version 5 at id 23, and the break stops there. A version
                                // whose ids are all zero or all local adds nothing.
                                if (0 == pBackupIdInfo.BackupId || pBackupIdInfo.Local)
                                {
                                    continue;
                                }

                                // The version number, not the backup id, goes into the list.
                                pBackupVersion.Add(pBackupVersionInfo.BackupVersion);
                                // The version's RetentionType enum is stored as its integer value.
                                pRetentList.Add((Int32)pBackupVersionInfo.RetentionType);
                                pStatus.Add(strStatus);

                                break;
                            }
                        }
                        if (pReq != null)
                        {
                            pReq.Dispose();
                            pReq = null;
                        }
                        if (pResp2 != null)
                        {
                            pResp2.Dispose();
                            pResp2 = null;
                        }

                        // If there are more backup versions remaining, 
                        // call iterator for next set.
                    }

                    // Get Backup Version Iter End.

                    pReq3 = new SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterEndRequest(strTag);
                    pResp3 = null;
                    pResp3 = m_proxy.channel.SDDatasetBackupVersionIterEnd(pReq3);
                    // End failures are reported with the service message but do not change the
                    // true result.
                    if (0 != pResp3.Message.SDError)
                    {
                        NotifyClientEvent("SDDatasetBackupVersionIterEnd failed.");
                        NotifyClientEvent(pResp3.Message.Message);
                    }

                    if (pReq3 != null)
                    {
                        pReq3.Dispose();
                        pReq3 = null;
                    }
                    if (pResp3 != null)
                    {
                        pResp3.Dispose();
                        pResp3 = null;
                    }

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    if (pReq2 != null)
                    {
                        pReq2.Dispose();
                        pReq2 = null;
                    }
                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetGetBackup failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }
            
            return false;
        }

        /// <summary>
        /// Lists backups through the backup-list iterator (SDDatasetListBackupStart, Next, End). It
        /// first asks DatasetBackupNodeName for the node id of the policy's mirror target and
        /// returns false if none is found. Only backups whose NodeId equals that id and is not 1
        /// are kept, filling the same three index-aligned lists as DatasetGetBackups, with every
        /// status entry an empty string.
        /// </summary>
        public bool DatasetGetBackups2(
            String strDataSet,
            int nBackupVersion,
            ref List<Int32> pBackupVersion,
            ref List<Int32> pRetentList,
            ref List<string> pStatus)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetListBackupNextResponse
                pResp2 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetListBackupStartResponse
                pResp = null;
            SDWServiceProxy.BackupInfo pBackupInfo;
            SDWServiceProxy.SDDataset_10.SDDatasetListBackupEndResponse pResp3 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetListBackupStartRequest pReq2 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetListBackupEndRequest pReq3 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetListBackupNextRequest pReq = null;
            String strIndicator = null;

            int nIndex;
            int nCount = 0;
            int nNewCount = 0;
            int nContin = 0;
            String strTag;
            String strOptionString;
            String strStatus;
            int nNodeId;
            SDWServiceProxy.BackupInfo[] ppBackupVersionInfo;

            String strExcepOpString;
            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetGetBackups2";

            try
            {
                // Narrow To Peer/Source/Local only backup versions.
                strIndicator = "";
                nNodeId = 0;
                // strIndicator receives the node name, which is not used further; only nNodeId
                // filters the backups.
                if (false == DatasetBackupNodeName(strDataSet, ref strIndicator, ref nNodeId))
                {
                    return false;
                }

                int totalCount = 0;
                // Get Backup Version Iterator Start

                pReq2 = new SDWServiceProxy.SDDataset_10.SDDatasetListBackupStartRequest(strDataSet, 0);
                if (pReq2 == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method. 

                pResp = null;
                try
                {
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;

                    // Start receives the dataset and 0; unlike DatasetGetBackups no version is
                    // sent with it.
                    pResp = m_proxy.channel.SDDatasetListBackupStart(pReq2);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetListBackupStart failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    // Get tag and count.

                    strTag = pResp.Tag;
                    // MemberCount drives the paging exactly as in DatasetGetBackups, with an empty
                    // page also ending the loop.
                    nNewCount = pResp.MemberCount;
                    if (0 == nNewCount)
                    {
                        NotifyClientEvent("No backups found.\n");
                    }

                    // Get backup list

                    pBackupVersion = new List<Int32>();
                    pRetentList = new List<Int32>();
                    pStatus = new List<string>();

                    nContin = m_nMax;

                    // Pages use m_nMax unchanged; the three lists were already replaced above, so
                    // a mid-listing fault leaves partial contents.
                    while (nNewCount > 0)
                    {
                        // Iterate Backup Version Items

                        pReq = new SDWServiceProxy.SDDataset_10.SDDatasetListBackupNextRequest(strTag, nContin);
                        pResp2 = null;
                        pResp2 = m_proxy.channel.SDDatasetListBackupNext(pReq);

                        if (pResp2.Message.SDError != 0)
                        {
                            NotifyClientEvent("SDDatasetListBackupNext failed.");
                            throw new FaultException<SDMessage>(pResp2.Message, pResp2.Message.Message);
                        }

                        // Get number of bakcup version retrieved

                        nCount = pResp2.BackupInfo.Length;

                        // If there are no more backup version, get out of loop.

                        if (nCount <= 0)
                        {
                            break;
                        }

                        // Decrement remaining Backup Versoin count

                        nNewCount -= nCount;

                       // Iterate each Backup Version Info

                        for (nIndex = 0; nIndex < pResp2.BackupInfo.Length; nIndex++)
                        {
                            pBackupInfo = pResp2.BackupInfo[nIndex];
                            // Example: with nNodeId 3, backups on nodes 1, 3 and 4 keep only the
                            // one on node 3; if the target id were itself 1, nothing would pass.
                            if (pBackupInfo.NodeId == 1
                                || pBackupInfo.NodeId != nNodeId)
                            {
                                continue;
                            }

                            // Print debug info

                            strOptionString = string.Format("Backup Version: {0}", pBackupInfo.BackupVersion);
                            NotifyClientEvent(strOptionString);
                            strOptionString = string.Format("Backup ID: {0}", pBackupInfo.BackupId);
                            NotifyClientEvent(strOptionString);

                            strOptionString = "";
                            switch (pBackupInfo.RetentionType)
                            {
                                case SDWServiceProxy.RetentionType.HOURLY:
                                    strOptionString = "hourly"; break;
                                case SDWServiceProxy.RetentionType.DAILY:
                                    strOptionString = "daily"; break;
                                case SDWServiceProxy.RetentionType.WEEKLY:
                                    strOptionString = "weekly"; break;
                                case SDWServiceProxy.RetentionType.MONTHLY:
                                    strOptionString = "monthly"; break;
                                case SDWServiceProxy.RetentionType.UNLIMITED:
                                    strOptionString = "unlimited"; break;
                            }
                            strOptionString = string.Format("Backup Retention Type: {0}", strOptionString);

                            // Status is always empty on this path, since BackupInfo entries are
                            // not mapped to a transfer status here.
                            strStatus = "";
                            pBackupVersion.Add(pBackupInfo.BackupVersion);
                            pRetentList.Add((Int32)pBackupInfo.RetentionType);
                            pStatus.Add(strStatus);
                        }
                        if (pReq != null)
                        {
                            pReq.Dispose();
                            pReq = null;
                        }
                        if (pResp2 != null)
                        {
                            pResp2.Dispose();
                            pResp2 = null;
                        }

                        // If there are more backups remaining, 
                        // call iterator for next set.
                    }

                    // Get Backup Version Iter End.

                    pReq3 = new SDWServiceProxy.SDDataset_10.SDDatasetListBackupEndRequest(strTag);
                    pResp3 = null;
                    pResp3 = m_proxy.channel.SDDatasetListBackupEnd(pReq3);

                    if (0 != pResp3.Message.SDError)
                    {
                        NotifyClientEvent("SDDatasetListBackupEnd failed.");
                        NotifyClientEvent(pResp3.Message.Message);
                    }

                    if (pReq3 != null)
                    {
                        pReq3.Dispose();
                        pReq3 = null;
                    }
                    if (pResp3 != null)
                    {
                        pResp3.Dispose();
                        pResp3 = null;
                    }

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    if (pReq2 != null)
                    {
                        pReq2.Dispose();
                        pReq2 = null;
                    }
                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetGetBackup failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }

        /// <summary>
        /// Looks up, through the version iterator, the backup id stored on the policy's mirror
        /// target node for nBackupVersion. DatasetBackupNodeName first supplies that node's name
        /// and id; false from it returns false. nRemoteBackupID is reset to 0, then set to the
        /// first id whose version matches and whose NodeId equals the target id, whether local or
        /// not. transferStatus is assigned for each version examined, so after a match it holds
        /// that version's status, and without one the status of the last version examined.
        /// </summary>
        public bool DatasetGetRemoteBackupID(
            String strDataSet,
            int nBackupVersion,
            ref int nRemoteBackupID,
            ref SDWServiceProxy.TransferStatus transferStatus)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterNextResponse
                pResp2 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterEndResponse pResp3 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterStartResponse pResp = null;

            SDWServiceProxy.BackupVersionInfo pBackupVersionInfo;
            SDWServiceProxy.BackupIdInfo pBackupIdInfo;

            SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterStartRequest pReq2 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterEndRequest pReq3 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterNextRequest pReq = null;

            int nIndex;
            int nIndex2;
            int nCount = 0;
            int nNewCount = 0;
            int nContin = 0;
            int nTempoVersion;
            String strTag;
            String strOptionString;
            String strStatus;

            int iNodeId;
            String strNodeName = null;

            SDWServiceProxy.BackupVersionInfo[] ppBackupVersionInfo;

            String strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetGetRemoteBackupID";


            try
            {
                // Events passed true here and below mark diagnostic tracing messages of the
                // lookup.
                NotifyClientEvent("Getting remote backup node id...", true);

                // Reset before anything else so a failed or empty lookup reports 0.
                nRemoteBackupID = 0;

                strNodeName = "";
                iNodeId = 0;
                // The node lookup has its own policy iterator; it must succeed before this method
                // opens the version iterator.
                if (false == DatasetBackupNodeName(strDataSet, ref strNodeName, ref iNodeId))
                {
                    return false;
                }
                // The node name is only shown; matching below uses the node id.
                strOptionString = string.Format("Node name [{0}] with node ID [{1}] detected.", strNodeName, iNodeId);
                NotifyClientEvent(strOptionString);

                // Get Backup Version Iterator Start

                NotifyClientEvent("Starting DatasetGetRemoteBackupID()", true);
                // Start receives the dataset, the wanted version and 0, as in DatasetGetBackups.
                pReq2 = new SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterStartRequest(strDataSet, nBackupVersion, 0);
                if (pReq2 == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method. 

                pResp = null;
                try
                {
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;

                    NotifyClientEvent("calling SDDatasetBackupVersionIterStart()", true);
                    // A failed Start raises a typed fault and gives false with nRemoteBackupID
                    // still 0.
                    pResp = m_proxy.channel.SDDatasetBackupVersionIterStart(pReq2);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetBackupVersionIterStart failed.", true);
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    // Get tag and count.

                    strTag = pResp.Tag;
                    // Zero versions skip the loop; End is still called and the method returns true
                    // with id 0.
                    nNewCount = pResp.MemberCount;
                    if (0 == nNewCount)
                    {
                        NotifyClientEvent("No backup found.\n");
                    }

                    // Get backup info

                    nTempoVersion = 0;
                    nContin = m_nMax;
                    while (nNewCount > 0)
                    {
                        // Iterate Backup Version Items
                        NotifyClientEvent("in backup version iter loop", true);

                        pReq = new SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterNextRequest(strTag, nContin);
                        pResp2 = null;
                        NotifyClientEvent("calling SDDatasetBackupVersionIterNext()", true);
                        pResp2 = m_proxy.channel.SDDatasetBackupVersionIterNext(pReq);

                        if (pResp2.Message.SDError != 0)
                        {
                            NotifyClientEvent("SDDatasetBackupVersionIterNext failed.", true);
                            throw new FaultException<SDMessage>(pResp2.Message, pResp2.Message.Message);
                        }

                        // Get number of bakcup version retrieved

                        nCount = pResp2.BackupVersions.Length;

                        // If there are no more backup version, get out of loop.

                        if (nCount <= 0)
                        {
                            break;
                        }
                        // Decrement remaining Backup Versoin count

                        nNewCount -= nCount;

                        NotifyClientEvent("now we have a backup version ", true);
                        // Iterate each Backup Version

                        for (nIndex = 0; nIndex < pResp2.BackupVersions.Length; nIndex++)
                        {
                            pBackupVersionInfo = pResp2.BackupVersions[nIndex];

                            // Print debug info

                            strOptionString = string.Format("Backup Version: {0}", pBackupVersionInfo.BackupVersion);
                            NotifyClientEvent(strOptionString);
                            strOptionString = string.Format("Backup Description: {0}", pBackupVersionInfo.BackupDescription);
                            NotifyClientEvent(strOptionString);
                            strOptionString = string.Format("Backup Fully Propagated: {0}", pBackupVersionInfo.ForPropagation);
                            NotifyClientEvent(strOptionString);

                            // Assigned before the id search, so the output tracks whichever
                            // version was examined last.
                            transferStatus = pBackupVersionInfo.BackupTransferStatus;
                            switch (transferStatus)
                            {
                                case SDWServiceProxy.TransferStatus.NOTSTARTED:
                                    strStatus = "NotStarted"; break;
                                case SDWServiceProxy.TransferStatus.INPROGRESS:
                                    strStatus = "InProgress"; break;
                                case SDWServiceProxy.TransferStatus.FAILED:
                                    strStatus = "Failed"; break;
                                case SDWServiceProxy.TransferStatus.SUCCESS:
                                    strStatus = "Success"; break;
                                default:
                                    strStatus = ""; break;
                            }

                            NotifyClientEvent("Backup Status: " + strStatus);

                            strOptionString = string.Format("Total number ids of backup version: {0}", pBackupVersionInfo.BackupIds.Length);
                            NotifyClientEvent(strOptionString);
                            // Every id of the version is shown as an event before or while the
                            // match test runs.
                            for (nIndex2 = 0; nIndex2 < pBackupVersionInfo.BackupIds.Length; nIndex2++)
                            {
                                pBackupIdInfo = null;
                                pBackupIdInfo = pBackupVersionInfo.BackupIds[nIndex2];

                                // Print debug info
                                strOptionString = string.Format("Backup ID: {0}", pBackupIdInfo.BackupId);
                                NotifyClientEvent(strOptionString);
                                strOptionString = string.Format("Backup ID node name: {0}, node ID: {1}", pBackupIdInfo.NodeName, pBackupIdInfo.NodeId);
                                NotifyClientEvent(strOptionString);
                                strOptionString = string.Format("Backup id retention type: {0}", pBackupIdInfo.RetentionType);
                                NotifyClientEvent(strOptionString, true);


                                // The match is by backup version and node id. Local and non-local
                                // copies are both accepted; only the reported message differs.
                                if (pBackupVersionInfo.BackupVersion == nBackupVersion
                                    && pBackupIdInfo.NodeId == iNodeId)
                                {
                                    NotifyClientEvent("found!", true);
                                    // The inner break after this leaves only the id loop; the
                                    // checks on nRemoteBackupID below end the outer loops.
                                    nRemoteBackupID = pBackupIdInfo.BackupId;

                                    if (pBackupIdInfo.Local)
                                    {
                                        NotifyClientEvent("Remote backup detected with local property.");
                                        break;
                                    }
                                    else
                                    {
                                        NotifyClientEvent("Remote backup detected.");
                                        break;
                                    }
                                }
                            }

                            // The stop checks rely on a nonzero id: once a match sets
                            // nRemoteBackupID, this leaves the version loop and the check after
                            // disposal leaves the page loop, skipping any remaining pages. A
                            // matching id of 0 would not stop the search.
                            if (nRemoteBackupID != 0)
                            {
                                break;
                            }
                        }
                        NotifyClientEvent("finished backup id loop...", true);

                        if (pReq != null)
                        {
                            pReq.Dispose();
                            pReq = null;
                        }
                        if (pResp2 != null)
                        {
                            pResp2.Dispose();
                            pResp2 = null;
                        }

                        // Checked after the page objects are disposed, so stopping early does not
                        // leave this page's request or response undisposed.
                        if (nRemoteBackupID != 0)
                        {
                            break;
                        }

                        // If there are more backup versions remaining, 
                        // call iterator for next set.
                    }

                    // Get Backup Version Iter End.

                    pReq3 = new SDWServiceProxy.SDDataset_10.SDDatasetBackupVersionIterEndRequest(strTag);
                    pResp3 = null;
                    // End is called after an early stop as well, so the server iterator for strTag
                    // is released on both paths.
                    pResp3 = m_proxy.channel.SDDatasetBackupVersionIterEnd(pReq3);

                    if (0 != pResp3.Message.SDError)
                    {
                        NotifyClientEvent("SDDatasetBackupVersionIterEnd failed.");
                        NotifyClientEvent(pResp3.Message.Message);
                    }

                    if (pReq3 != null)
                    {
                        pReq3.Dispose();
                        pReq3 = null;
                    }
                    if (pResp3 != null)
                    {
                        pResp3.Dispose();
                        pResp3 = null;
                    }

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    if (pReq2 != null)
                    {
                        pReq2.Dispose();
                        pReq2 = null;
                    }
                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetCreate failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }

        /// <summary>
        /// Finds the given backup version on the mirror target node by node name,
        /// case-insensitively, using the list-backup iterator. The first match on each page is
        /// reported, and later entries on that page are skipped. nRemoteBackupID is reset to 0 here
        /// and set to the id of each match. transferStatus is not assigned by this method.
        /// </summary>
        public bool DatasetGetRemoteBackupID2(
            String strDataSet,
            int nBackupVersion,
            ref int nRemoteBackupID,
            ref SDWServiceProxy.TransferStatus transferStatus)
        {
            // Unlike DatasetGetRemoteBackupID, this version matches on node name rather than node
            // id and walks the backup-list iterator. The break after a match leaves only the
            // current page, so paging continues until the count is used up. Returns true whenever
            // the listing completes, including when no backup matched and the id stays 0.
            SDWServiceProxy.SDDataset_10.SDDatasetListBackupNextResponse
                pResp2 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetListBackupStartResponse pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetListBackupEndResponse pResp3 = null;

            SDWServiceProxy.BackupInfo pBackupInfo;

            SDWServiceProxy.SDDataset_10.SDDatasetListBackupStartRequest pReq2 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetListBackupEndRequest pReq3 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetListBackupNextRequest pReq = null;

            int nIndex;
            int nCount = 0;
            int nNewCount = 0;
            int nContin = 0;
            int nTempoVersion;
            String strTag;
            String strOptionString;
            String strStatus;

            int iNodeId;
            String strNodeName = null;
            SDWServiceProxy.BackupInfo[] ppBackupVersionInfo;

            String strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetGetRemoteBackupID2";


            try
            {
                // The reset happens before the node lookup, so any early false leaves the id at 0.
                nRemoteBackupID = 0;
                strNodeName = "";
                iNodeId = 0;

                // Narrow to peer name only dataset.
                if (false == DatasetBackupNodeName(strDataSet, ref strNodeName, ref iNodeId))
                {
                    return false;
                }
                nTempoVersion = 0;
                NotifyClientEvent("Starting DatasetGetRemoteBackupID()", true);
                // Get Backup Version Iterator Start

                pReq2 = new SDWServiceProxy.SDDataset_10.SDDatasetListBackupStartRequest(strDataSet, 0);
                if (pReq2 == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method. 

                pResp = null;
                try
                {
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;

                    NotifyClientEvent("calling SDDatasetBackupVersionIterStart()");
                    // The call opens the backup-list iterator with the dataset and 0; the event
                    // text names the version iterator but the request is a list-backup Start.
                    pResp = m_proxy.channel.SDDatasetListBackupStart(pReq2);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetListBackupStart failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    // Get tag and count.

                    strTag = pResp.Tag;
                    nNewCount = pResp.MemberCount;
                    if (0 == nNewCount)
                    {
                        NotifyClientEvent("No backup found.\n");
                    }

                    // Get backup info

                    nContin = m_nMax;

                    // Pages use m_nMax unchanged; the remaining count and empty pages end the loop
                    // as in the other listings.
                    while (nNewCount > 0)
                    {
                        // Iterate Backup Version Items

                        pReq = new SDWServiceProxy.SDDataset_10.SDDatasetListBackupNextRequest(strTag, nContin);
                        pResp2 = null;
                        NotifyClientEvent("calling SDDatasetBackupVersionIterNext()");
                        pResp2 = m_proxy.channel.SDDatasetListBackupNext(pReq);

                        if (pResp2.Message.SDError != 0)
                        {
                            NotifyClientEvent("SDDatasetListBackupNext failed.");
                            throw new FaultException<SDMessage>(pResp2.Message, pResp2.Message.Message);
                        }

                        // Get number of bakcup version retrieved

                        nCount = pResp2.BackupInfo.Length;

                        // If there are no more backup version, get out of loop.

                        if (nCount <= 0)
                        {
                            break;
                        }
                        // Decrement remaining Backup Versoin count

                        nNewCount -= nCount;

                        // Iterate each Backup Version

                        for (nIndex = 0; nIndex < pResp2.BackupInfo.Length; nIndex++)
                        {
                            pBackupInfo = pResp2.BackupInfo[nIndex];
                            // Example: looking for version 7 on node "node2", an entry (7,
                            // "NODE2") matches because the name comparison ignores case, while (7,
                            // "node1") and (8, "node2") are skipped.
                            if (pBackupInfo.BackupVersion != nBackupVersion
                                || 0 != String.Compare(strNodeName, pBackupInfo.NodeName, true))
                            {
                                continue;
                            }

                            // Print debug info

                            nRemoteBackupID = pBackupInfo.BackupId;
                            strOptionString = string.Format("Backup ID: {0}", pBackupInfo.BackupId);
                            NotifyClientEvent(strOptionString);
                            strOptionString = string.Format("Backup Node Name: {0}", pBackupInfo.NodeName);
                            NotifyClientEvent(strOptionString);

                            strOptionString = "";
                            switch (pBackupInfo.RetentionType)
                            {
                                case SDWServiceProxy.RetentionType.HOURLY:
                                    strOptionString = "hourly"; break;
                                case SDWServiceProxy.RetentionType.DAILY:
                                    strOptionString = "daily"; break;
                                case SDWServiceProxy.RetentionType.WEEKLY:
                                    strOptionString = "weekly"; break;
                                case SDWServiceProxy.RetentionType.MONTHLY:
                                    strOptionString = "monthly"; break;
                                case SDWServiceProxy.RetentionType.UNLIMITED:
                                    strOptionString = "unlimited"; break;
                            }
                            strOptionString = string.Format("Backup Retention Type: {0}", strOptionString);
                            NotifyClientEvent(strOptionString);

                            // Only the first match on a page is reported; the next page still runs
                            // its own search.
                            break;
                        }
                        if (pReq != null)
                        {
                            pReq.Dispose();
                            pReq = null;
                        }
                        if (pResp2 != null)
                        {
                            pResp2.Dispose();
                            pResp2 = null;
                        }

                        // If there are more backups remaining, 
                        // call iterator for next set.
                    }

                    // Get Backup Version Iter End.

                    pReq3 = new SDWServiceProxy.SDDataset_10.SDDatasetListBackupEndRequest(strTag);
                    pResp3 = null;
                    // End is called after the loop whatever the outcome, releasing the iterator
                    // for strTag.
                    pResp3 = m_proxy.channel.SDDatasetListBackupEnd(pReq3);

                    if (0 != pResp3.Message.SDError)
                    {
                        NotifyClientEvent("SDDatasetListBackupEnd failed.");
                        NotifyClientEvent(pResp3.Message.Message);
                    }

                    if (pReq3 != null)
                    {
                        pReq3.Dispose();
                        pReq3 = null;
                    }
                    if (pResp3 != null)
                    {
                        pResp3.Dispose();
                        pResp3 = null;
                    }

                    // True reports a finished listing; callers check nRemoteBackupID for a nonzero
                    // value to know whether a backup was found.
                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);

                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);

                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);

                }
                catch (Exception exc)
                {
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    if (pReq2 != null)
                    {
                        pReq2.Dispose();
                        pReq2 = null;
                    }
                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetCreate failed.", exc);

                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }

        /// <summary>
        /// Get node's counterpart info (e.g., name or node ID)
        /// </summary>
        /// <param name="strDataSet"></param>
        /// <param name="strNodeName"></param>
        /// <param name="nNodeID"></param>
        /// <returns></returns>
        public bool DatasetBackupNodeName(String strDataSet, ref String strNodeName, ref int nNodeID)
        {
            // Finds the mirror target of the dataset's protection policy. It reads the policy name
            // with DatasetGetPolicy, pages through all policies (Start, Next, End) for the entry
            // with that name ignoring case, and from its connections takes the first mirror
            // connection whose FromNodeId is 1, returning ToNodeId and ToNodeName. Returns true
            // only when such a connection was found; otherwise the outputs are left unchanged.
            // DatasetGetBackups2 and both remote-backup lookups depend on it.
            SDWServiceProxy.SDDataset_10.SDDatasetPolicyIterStartResponse
                            pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetPolicyIterEndResponse pResp2 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetPolicyIterNextResponse pResp3 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetPolicyIterNextRequest pReq = null;
            SDWServiceProxy.SDDataset_10.SDDatasetPolicyIterStartRequest pReq2 = null;
            SDWServiceProxy.SDDataset_10.SDDatasetPolicyIterEndRequest pReq3 = null;

            int nCount = 0;
            int nNewCount = 0;
            int nContin = 0;
            int nIndex;
            int nIndex3;

            String strTag;
            String strPolicy;
            SDWServiceProxy.DatasetPolicyInfo Policy;
            SDWServiceProxy.DatasetPolicyInfo[] PolicyList;
            SDWServiceProxy.PolicyConnectionInfo pPoliConn;
            SDWServiceProxy.PolicyConnectionInfo[] pPoliConnList;

            String strExcepOpString;

            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetBackupNodeName";

            try
            {
                // The preset text is replaced by DatasetGetPolicy, which writes null first and
                // then the actual name; an empty policy name then matches only a policy whose name
                // is empty.
                strPolicy = "Back up";
                // A failed policy lookup returns false before any policy iterator is opened.
                if (false == DatasetGetPolicy(strDataSet, ref strPolicy))
                {
                    return false;
                }

                // Create the request message.

                pReq2 = new SDWServiceProxy.SDDataset_10.SDDatasetPolicyIterStartRequest();
                if (pReq2 == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                // Invoke the service method. 

                pResp = null;
                bool bPolicy = false;
                try
                {
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;

                    // The policy iterator lists every policy, so the dataset's own policy is found
                    // by name below.
                    pResp = m_proxy.channel.SDDatasetPolicyIterStart(pReq2);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetPolicyIterStart failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    // Get tag and count.

                    strTag = pResp.Tag;
                    // With zero policies the loop is skipped, End is called, and the method
                    // returns false.
                    nNewCount = pResp.PolicyCount;
                    if (0 == nNewCount)
                    {
                        NotifyClientEvent("No policies found.");
                    }

                    // Same page sizing as DatasetGetAvailablePolicies: the default 100 becomes 20
                    // per Next call.
                    nContin = m_nMax;
                    if (nContin > 80)
                    {
                        //Excluding possible soap message addition overhead.
                        nContin += -80;
                    }

                    // The loop goes through every page even after a match, since nothing below
                    // ends it early once the node is found.
                    while (nNewCount > 0)
                    {
                        pReq = new SDWServiceProxy.SDDataset_10.SDDatasetPolicyIterNextRequest(strTag, nContin);
                        if (pReq == null)
                        {
                            NotifyClientEvent("Out of memory.");
                            return false;
                        }
                        pResp3 = null;
                        pResp3 = m_proxy.channel.SDDatasetPolicyIterNext(pReq);

                        if (pResp3.Message.SDError != 0)
                        {
                            NotifyClientEvent("SDDatasetPolicyIterNext failed.");
                            throw new FaultException<SDMessage>(pResp3.Message, pResp3.Message.Message);
                        }

                        PolicyList = pResp3.PolicyInfoList;

                        // Get number of members retrieved

                        nCount = PolicyList.Length;

                       // If there are no more policies, get out of loop.

                        if (nCount <= 0)
                        {
                            break;
                        }

                        // Decrement remaining Policy count

                        nNewCount -= nCount;

                        // Iterate each policy.

                        for (nIndex = 0; nIndex < PolicyList.Length; nIndex++)
                        {
                            // Look for the dataset's policy
                            
                            Policy = PolicyList[nIndex];
                            // Case-insensitive name match; null entries and entries with null
                            // names are skipped.
                            if (Policy != null 
                                && Policy.PolicyName != null 
                                && 0 == String.Compare(Policy.PolicyName, strPolicy, true))
                            {

                                // A matching policy that is not NDLR-compatible sets bPolicy false
                                // and leaves the rest of this page; later pages are still read.
                                if (false == Policy.IsNDLRCompatible)
                                {
                                    NotifyClientEvent("The policy is not NRLD compatible");
                                    bPolicy = false;
                                    break;
                                }

                                pPoliConnList = Policy.PolicyConnections;
                                // A null connection array on the matching policy throws
                                // NullReferenceException here; the general catch displays it and
                                // the method returns false.
                                for (nIndex3 = 0; nIndex3 < pPoliConnList.Length; nIndex3++)
                                {
                                    pPoliConn = pPoliConnList[nIndex3];
                                    if (pPoliConn.ConnectionType != SDWServiceProxy.ConnectionType.mirror)
                                    {
                                        continue;
                                    }

                                    // Example: connections [backup 1 to 2, mirror 3 to 4, mirror 1
                                    // to 5] give node 5 and its name. The inner break stops at the
                                    // first qualifying connection, but the policy loop continues,
                                    // so a later policy with the same name could replace the
                                    // result.
                                    if (pPoliConn.FromNodeId == 1)
                                    {
                                        nNodeID = pPoliConn.ToNodeId;
                                        strNodeName = pPoliConn.ToNodeName;
                                        bPolicy = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // Dispose iterator object for next iteration.

                        if (pReq != null)
                        {
                            pReq.Dispose();
                            pReq = null;
                        }
                        if (pResp3 != null)
                        {
                            pResp3.Dispose();
                            pResp3 = null;
                        }

                        // If there are more policies remaining, 
                        // call iterator for next set.
                    }

                    pReq3 = new SDWServiceProxy.SDDataset_10.SDDatasetPolicyIterEndRequest(strTag);
                    // End releases the iterator; its failure is reported but does not change
                    // bPolicy.
                    pResp2 = m_proxy.channel.SDDatasetPolicyIterEnd(pReq3);

                    if (0 != pResp2.Message.SDError)
                    {
                        NotifyClientEvent("SDDatasetGetPoliciesEnd failed ...", true);
                    }

                    if (pReq3 != null)
                    {
                        pReq3.Dispose();
                        pReq3 = null;
                    }
                    if (pResp2 != null)
                    {
                        pResp2.Dispose();
                        pResp2 = null;
                    }

                    // bPolicy is returned only after End; true requires a match on a compatible
                    // policy with a mirror connection from node 1.
                    return bPolicy;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    // General exceptions here are displayed only; no NotifyClientException call is
                    // made.
                    DisplayErrorMessage("SnapDrive Exception", exc);
                }
                finally
                {
                    if (pReq2 != null)
                    {
                        pReq2.Dispose();
                        pReq2 = null;
                    }
                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "DatasetGetAvailablePolicies failed.", exc);
            }
            finally
            {
            }

            return false;
        }


        /// <summary>
        /// Reads a backup's metadata and copies into strMetaData the value of the field with one
        /// fixed name. The inner break stops at the first such field within an entry, but every
        /// metadata entry is scanned, so with several matching entries the last one wins. If no
        /// field matches, strMetaData keeps its earlier value and the method still returns true.
        /// </summary>
        public bool DatasetBackupGetMetadata(
                String strDataSet, 
                int nBackupVersion, 
                ref String strMetaData)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetBackupMetadataGetResponse pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetBackupMetadataGetRequest pReq = null;

            SDWServiceProxy.BackupMetadata[] pMData = null;
            SDWServiceProxy.Metadata[] pMeta = null;

            uint index1;
            int index3;

            String strExcepOpString;

            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetBackupGetMetadata";

            try
            {
                // Create the request message.

                pReq = new SDWServiceProxy.SDDataset_10.SDDatasetBackupMetadataGetRequest(strDataSet, nBackupVersion);
                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                pResp = null;
                try
                {
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;

                    // A failed client setup returns false with strMetaData unchanged.
                    pResp = m_proxy.channel.SDDatasetBackupMetadataGet(pReq);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetBackupMetadataGet failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    // A null BackupMetadata array would throw at Length below and be reported by
                    // the general catch.
                    pMData = pResp.BackupMetadata;

                    // The uint index is implicitly converted to a long array index when reading
                    // pMData.
                    for (index1 = 0; index1 < (uint)(pMData.Length); index1++)
                    {
                        pMeta = pMData[index1].Metadata;
                        for (index3 = 0; index3 < pMeta.Length; index3++)
                        {
                            // Field names are compared with ==, which is ordinal and
                            // case-sensitive, so only the exact spelling matches.
                            if (pMeta[index3].FieldName == "SME_backup_metadata")
                            {
                                strMetaData = pMeta[index3].FieldValue;
                                break;
                            }
                        }
                    }

                    // True does not mean the field was found; callers must compare strMetaData
                    // with what they passed in.
                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }
                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }

            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetBackupMetadataGet failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }

        /// <summary>
        /// Mounts snapshots from a backup: LUN i with snapshot i of the given lists, all mapped to
        /// the single strMountPoint, through the m_proxy_12 client. With nBackupID 0 the request
        /// carries nBackupVersion and id 0; otherwise it carries version 0 and the id, the case the
        /// code announces as a secondary mount. On success pOrigLUNList and pMountedList are
        /// replaced with original and mounted names in pairs. bMSCS and ClusterInstName are copied
        /// onto every mapping as Shared and ClusterGroupName.
        /// </summary>
        public bool DatasetBackupConnect(
            String strDataSet,
            int nBackupVersion,
            int nBackupID,
            List<String> pLUNList,
            List<String> pSnapList,
            String strMountPoint,
            ref List<String> pOrigLUNList,
            ref List<String> pMountedList,
			bool bMSCS,
			string ClusterInstName)
        {
            // The request and response types come from the SDDataset_11 namespace, which is why
            // this method uses m_proxy_12 instead of m_proxy.
            SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupConnectResponse1 pResp = null;
            SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupConnectRequest1 pReq = null;

            SDWServiceProxy.SDStorageResource[] pOrigDstList = null;
            SDWServiceProxy.SDStorageResource[] pNewDstList = null;

            SDWServiceProxy.SnapshotLocator[] pSnapLocatorList = null;

            SDWServiceProxy.StorageResourceMapping1[] pMapList;
            SDWServiceProxy.StorageResourceMapping1[] pConnectedList;
            SDWServiceProxy.StorageResourceMapping1 pOneMap;

            System.Threading.Mutex sdDBExclusionMutex;

            int index1;

            SDWServiceProxy.SnapshotLocator snapLocator;

            SDWServiceProxy.SDStorageResource OrigResPath, NewResPath;

            String strExcepOpString;
            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetBackupConnect";

            String strOptionString;

            try
            {
                bool bCreateVersion = false;
                if (nBackupID == 0)
                    bCreateVersion = true;
                else
                    NotifyClientEvent("Ready to mount snapshot from SnapVault secondary...");

                // CAUTION!
                // DO NOT CHANGE THE THREE LOOPS BELOW TO A SINGLE LOOP.
                // .NET FRAMEWORK DISPOSES MEMORY by itself!

                // First, initialize pOrigDstList loop - pLUNList

                pOrigDstList = new SDWServiceProxy.SDStorageResource[pLUNList.Count];
                // Original resources take LUN names exactly as given, without drive-letter
                // expansion.
                for (index1 = 0; index1 < pLUNList.Count; index1++)
                {
                    OrigResPath = new SDWServiceProxy.SDStorageResource();

                    OrigResPath.ResourceName = pLUNList[index1];
                    OrigResPath.ResourceType = SDWServiceProxy.ResourceType.LUN;

                    pOrigDstList[index1] = OrigResPath;
                }

                // Second, initialize pNewDstList loop - strMountPoint
                pNewDstList = new SDWServiceProxy.SDStorageResource[pLUNList.Count];
                // Every mapping target gets its own resource object, but all of them name
                // strMountPoint.
                for (index1 = 0; index1 < pLUNList.Count; index1++)
                {
                    NewResPath = new SDWServiceProxy.SDStorageResource();

                    NewResPath.ResourceName = strMountPoint;
                    NewResPath.ResourceType = SDWServiceProxy.ResourceType.LUN;

                    pNewDstList[index1] = NewResPath;
                }

                // Third, build pSnapLocatorList from pLUNList & pSnapList

                pSnapLocatorList = new SDWServiceProxy.SnapshotLocator[pLUNList.Count];
                // pSnapList must have at least pLUNList.Count entries, or indexing throws and the
                // outer catch reports it.
                for (index1 = 0; index1 < pLUNList.Count; index1++)
                {
                    snapLocator = new SDWServiceProxy.SnapshotLocator();
                    snapLocator.SnapshotName = pSnapList[index1].ToLower();
                    // The locator refers to the same resource object as pOrigDstList[i], which the
                    // mapping below also uses as its original resource.
                    snapLocator.AccessPoint = pOrigDstList[index1];
                    snapLocator.StorageSystemName = "";
                    snapLocator.StorageVolumeName = "";

                    pSnapLocatorList[index1] = snapLocator;

                    strOptionString = string.Format("Preparing to mount snapshot '{0}' of LUN '{1}'...", pSnapList[index1].ToLower(), pLUNList[index1]);
                    NotifyClientEvent(strOptionString);
                }

                // Then, build pMapList from pLUNList, pSnapList and strMountPoint

                pMapList = new SDWServiceProxy.StorageResourceMapping1[pLUNList.Count];
                // One mapping per LUN pairs the shared original resource with its mount-point
                // resource.
                for (index1 = 0; index1 < pLUNList.Count; index1++)
                {
                    pOneMap = new StorageResourceMapping1();
                    pOneMap.OriginalStorageResource = pOrigDstList[index1];
                    pOneMap.NewStorageResource = pNewDstList[index1];

                    // SharedSpecified is set to true so the Shared value is sent even when bMSCS
                    // is false.
                    pOneMap.SharedSpecified = true;
                    pOneMap.Shared = bMSCS;
                    pOneMap.ClusterGroupName = ClusterInstName;

                    pMapList[index1] = pOneMap;
                }

                // The target path is announced once, since every mapping points at it.
                strOptionString = string.Format("Targeting to path '{0}'...", strMountPoint);
                NotifyClientEvent(strOptionString);

                strOptionString = string.Format("Mounting snapshot using Dataset [{0}] with Backup Version [{1}] and Backup ID [{2}]...", strDataSet, nBackupVersion, nBackupID);
                NotifyClientEvent(strOptionString);

                // Example: nBackupID 0 with nBackupVersion 7 sends version 7 and id 0; nBackupID
                // 42 sends version 0 and id 42.
                int iCurBackVersion = (0 == nBackupID) ? nBackupVersion : 0;


                // Create the request message.

                pReq = new SDWServiceProxy.SDDataset_10.SDDataset_11.SDDatasetBackupConnectRequest1(strDataSet, iCurBackVersion, nBackupID, pSnapLocatorList, pMapList, "");

                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }
                pResp = null;

                // A named system mutex: every thread or process opening the same name shares it,
                // so this connect and DatasetRestore, which uses the same name, run one at a time.
                // It is created unowned; ownership is taken only by WaitOne below.
                sdDBExclusionMutex = new System.Threading.Mutex(false, "LunManagementSynchronization");
                bool bMutexOwned = false;
                try
                {
                    // The client is set up before waiting, so a setup failure returns without
                    // touching the mutex; the finally still closes the handle.
                    if (InitSDDatasetServiceClient(ref m_proxy_12) == false)
                        return false;


                    NotifyClientEvent("Entering SDDatasetBackupConnect Mutex SM_LUN_MANAGEMENT_SYNCHRONIZATION_MUTEX_NAME", true  );
                    // Waits with no timeout, so a holder that never releases blocks this call
                    // indefinitely.
                    sdDBExclusionMutex.WaitOne();
                    // Set only after the wait returns, so the finally releases only a mutex this
                    // thread owns; ReleaseMutex on an unowned mutex throws ApplicationException.
                    bMutexOwned = true;
                    NotifyClientEvent("Entered SDDatasetBackupConnect Mutex SM_LUN_MANAGEMENT_SYNCHRONIZATION_MUTEX_NAME", true  );
                    // The service call is the only work done while the mutex is held; building the
                    // request happened before the wait.
                    pResp = m_proxy_12.channel.SDDatasetBackupConnect(pReq);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetBackupConnect failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    // Get the mapped target LUNs...

                    pConnectedList = pResp.ConnectedStorageResources;

                    // The caller's lists are replaced only after SDError 0, so on failure they
                    // keep their earlier values.
                    pOrigLUNList = new List<String>();
                    pMountedList = new List<String>();

                    // Results come from the service reply, so their count and order can differ
                    // from pLUNList.
                    for (index1 = 0; index1 < pConnectedList.Length; index1++)
                    {
                        OrigResPath = pConnectedList[index1].OriginalStorageResource;
                        NewResPath = pConnectedList[index1].NewStorageResource;

                        pOrigLUNList.Add(OrigResPath.ResourceName);
                        pMountedList.Add(NewResPath.ResourceName);

                        strOptionString = string.Format("Snapshot is mounted at [{0}] (its original LUN is [{1}]) using dataset successfully.", NewResPath.ResourceName, OrigResPath.ResourceName);
                        NotifyClientEvent(strOptionString);
                    }

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    // The mutex is released before the request objects are disposed, so other
                    // waiters can go ahead while cleanup runs.
                    if (bMutexOwned)
                        sdDBExclusionMutex.ReleaseMutex();
                    // Close frees this process's handle whether or not the mutex was owned.
                    sdDBExclusionMutex.Close();
                    sdDBExclusionMutex = null ;

                    NotifyClientEvent("Exited SDDatasetBackupConnect Mutex SM_LUN_MANAGEMENT_SYNCHRONIZATION_MUTEX_NAME for SDDatasetBackupConnect", true);

                    // Both resource arrays have pLUNList.Count entries, as DeleteSDStorageResource
                    // requires.
                    DeleteSDStorageResource(
                            pLUNList,
                            ref pOrigDstList);
                    DeleteSDStorageResource(
                            pLUNList,
                            ref pNewDstList);

                    // Mapping and locator disposal runs inside one loop over the LUN count, after
                    // the resource arrays above.
                    for (index1 = 0; index1 < pLUNList.Count; index1++)
                    {
                        if (pMapList != null)
                        {
                            pOneMap = pMapList[index1];
                            if (pOneMap != null)
                            {
                                pOneMap.Dispose();
                                pMapList[index1] = null;
                            }
                            pMapList = null;

                            pMapList = null;
                        }
                        if (pSnapLocatorList != null)
                        {
                            snapLocator = pSnapLocatorList[index1];
                            if (snapLocator != null)
                            {
                                snapLocator.Dispose();
                                pSnapLocatorList[index1] = null;
                            }
                            pSnapLocatorList = null;
                            pSnapLocatorList = null;
                        }
                    }

                    // Request and response are disposed last, after the mapping and locator
                    // arrays.
                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }
                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetBackupConnect failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }

        /// <summary>
        /// Restores LUN i from snapshot i of the given lists within the backup named by dataset,
        /// version and id, and returns the service job id through strJobID. Each LUN is described
        /// twice, as a SnapshotLocator and as an AccessPointSpecification, both pointing at one
        /// shared resource object. The service call runs under the same named mutex as
        /// DatasetBackupConnect and goes through m_proxy.
        /// </summary>
        public bool DatasetRestore(
            string strDataSet,
            int nBackupVersion,
            int nBackupID,
            List<String> pLUNList,
            List<String> pSnapList,
            ref String strJobID)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetRestoreResponse pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetRestoreRequest pReq = null;

            SDWServiceProxy.AccessPointSpecification[] apts;
            SDWServiceProxy.AccessPointSpecification apt;
            SDWServiceProxy.SDStorageResource rsr;

            System.Threading.Mutex sdDBExclusionMutex;

            int index1;

            SDWServiceProxy.SnapshotLocator[] pSnapLocatorList = null;
            SDWServiceProxy.SnapshotLocator snapLocator;

            String strExcepOpString;
            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetRestore";

            String strOptionString;

            try
            {
                // Build Request Parameter

                apts = new SDWServiceProxy.AccessPointSpecification[pLUNList.Count];
                // Both arrays are sized by the LUN list, and pSnapList must be at least that long.
                pSnapLocatorList = new SDWServiceProxy.SnapshotLocator[pLUNList.Count];
                for (index1 = 0; index1 < pLUNList.Count; index1++)
                {
                    snapLocator = new SDWServiceProxy.SnapshotLocator();
                    // Snapshot names are lowercased, e.g. "Snap_A" is sent as "snap_a"; LUN names
                    // are sent as given.
                    snapLocator.SnapshotName = pSnapList[index1].ToLower();
                    snapLocator.StorageSystemName = "";
                    snapLocator.StorageVolumeName = "";

                    // One resource object per LUN is shared by the locator and the access point
                    // specification built from it.
                    rsr = new SDStorageResource();
                    rsr.ResourceName = pLUNList[index1];
                    rsr.ResourceType = SDWServiceProxy.ResourceType.LUN;
                    snapLocator.AccessPoint = rsr;

                    pSnapLocatorList[index1] = snapLocator;

                    strOptionString = string.Format("Preparing to restore snapshot '{0}' of LUN '{1}'...", pSnapList[index1].ToLower(), pLUNList[index1]);
                    NotifyClientEvent(strOptionString);

                    apt = new AccessPointSpecification();
                    // The specification reuses the locator's resource rather than a copy.
                    apt.AccessPoint = rsr;
                    // Shared and SharedSpecified are both false, unlike DatasetBackupConnect,
                    // which sends the cluster fields.
                    apt.Shared = false;
                    apt.SharedSpecified = false;
                    apts[index1] = apt;
                }

                strOptionString = string.Format("Restoring snapshot using Dataset [{0}] with Backup Version [{1}] and Backup ID [{2}]...", strDataSet, nBackupVersion, nBackupID);
                NotifyClientEvent(strOptionString);

                // Create the request message.

                pReq = new SDWServiceProxy.SDDataset_10.SDDatasetRestoreRequest(strDataSet, nBackupVersion, nBackupID, pSnapLocatorList, apts);
                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }
                pResp = null;

                // Same mutex name as DatasetBackupConnect, so restores and connects are serialised
                // with each other across processes.
                sdDBExclusionMutex = new System.Threading.Mutex(false, "LunManagementSynchronization");
                bool bMutexOwned = false;
                try
                {
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;

                    NotifyClientEvent("Entering SDDatasetRestore Mutex SM_LUN_MANAGEMENT_SYNCHRONIZATION_MUTEX_NAME", true  );
                    // Waits with no timeout, after the client is set up, so a setup failure never
                    // holds the mutex.
                    sdDBExclusionMutex.WaitOne();
                    bMutexOwned = true;
                    NotifyClientEvent("Entered SDDatasetRestore Mutex SM_LUN_MANAGEMENT_SYNCHRONIZATION_MUTEX_NAME", true  );

                    // The restore call is the only step inside the locked region.
                    pResp = m_proxy.channel.SDDatasetRestore(pReq);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetRestore failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    // Get job ID

                    strJobID = pResp.JobId;

                    // strJobID is written just before returning and only on SDError 0.
                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    // Released only when WaitOne succeeded, then the handle is closed on every
                    // path.
                    if (bMutexOwned)
                        sdDBExclusionMutex.ReleaseMutex();
                    sdDBExclusionMutex.Close();
                    sdDBExclusionMutex = null ;
                    NotifyClientEvent("Exited SDDatasetRestore Mutex SM_LUN_MANAGEMENT_SYNCHRONIZATION_MUTEX_NAME", true);

                    // The access point specifications are disposed before DeleteSDSnapLocatorList
                    // disposes the locators and their resources.
                    for (index1 = 0; index1 < pLUNList.Count; index1++)
                    {
                        if (apts != null)
                        {
                            apt = apts[index1];
                            if (apt != null)
                            {
                                apt.Dispose();
                                apts[index1] = null;
                            }
                            apts = null;
                            apts = null;
                        }
                    }

                    // The shared resource objects are disposed here through the locators'
                    // AccessPoint references.
                    DeleteSDSnapLocatorList(pLUNList, ref pSnapLocatorList);

                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }
                    
                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }

            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetRestore failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }

        /// <summary>
        /// Deletes a backup identified by dataset, version and id. The request uses
        /// WhatToDelete.DeleteAllRemote, matching the remote-backup wording of the messages. True
        /// only on SDError 0.
        /// </summary>
        public bool DatasetDeleteBackup(
            String strDataSet,
            int nBackupVersion,
            int nBackupId)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetBackupDeleteResponse pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetBackupDeleteRequest pReq = null;

            String strOptionString;
            String strExcepOpString;

            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetDeleteBackup";
            try
            {
                strOptionString = string.Format("Preparing to delete remote backup using dataset [{0}] with backup version [{1}] and backup id [{2}]...", strDataSet, nBackupVersion, nBackupId);
                NotifyClientEvent(strOptionString);

                // Create the request message.

                pReq = new SDWServiceProxy.SDDataset_10.SDDatasetBackupDeleteRequest(strDataSet, nBackupVersion, nBackupId, SDWServiceProxy.SDDataset_10.WhatToDelete.DeleteAllRemote);
                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                pResp = null;
                try
                {
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;

                    NotifyClientEvent("Start deleting remote backup...");
                    // The start event is raised before the call, so it appears even when the
                    // deletion then fails.
                    pResp = m_proxy.channel.SDDatasetBackupDelete(pReq);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetBackupDelete failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString, exc);
                }
                finally
                {
                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }

                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }

            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "SDDatasetBackupDelete failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }


        /// <summary>
        /// Fetches where a backup's snapshots are stored and fills four index-aligned lists:
        /// primary snapshot name, primary StorageSystemName, secondary snapshot name and secondary
        /// StorageSystemName. The lists named QtreePath receive the StorageSystemName values. All
        /// four are replaced as soon as a successful reply arrives.
        /// </summary>
        public bool DatasetGetBackupLocation(
            String strDataSet,
            int nBackupVersion,
            int nBackupID,
            ref List<String> pPrimarySnapshot,
            ref List<String> pPrimaryQtreePath,
            ref List<String> pSecondarySnapshot,
            ref List<String> pSecondaryQtreePath)
        {
            SDWServiceProxy.SDDataset_10.SDDatasetBackupLocationGetResponse pResp = null;
            SDWServiceProxy.SDDataset_10.SDDatasetBackupLocationGetRequest pReq = null;

            SDWServiceProxy.BackupLocationInfo p = null;
            SDWServiceProxy.BackupLocationInfo[] ppBLoc = null;

            int index1;

            String strExcepOpString;
            strExcepOpString = "SmSDBroker::CSmSDDataSet::DatasetGetBackupLocation";

            try
            {
                // Create the request message.

                pReq = new SDWServiceProxy.SDDataset_10.SDDatasetBackupLocationGetRequest(strDataSet, nBackupVersion, nBackupID);
                if (pReq == null)
                {
                    NotifyClientEvent("Out of memory.");
                    return false;
                }

                pResp = null;
                try
                {
                    if (InitSDDatasetServiceClient(ref m_proxy) == false)
                        return false;

                    // Dataset, version and id are sent together; the reply lists one location per
                    // snapshot.
                    pResp = m_proxy.channel.SDDatasetBackupLocationGet(pReq);

                    if (pResp.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetBackupLocationGet failed.");
                        throw new FaultException<SDMessage>(pResp.Message, pResp.Message.Message);
                    }

                    ppBLoc = pResp.BackupLocations;

                    // The caller's lists are replaced, so earlier contents are dropped even if
                    // filling stops partway.
                    pPrimarySnapshot = new List<String>();
                    pPrimaryQtreePath = new List<String>();

                    pSecondarySnapshot = new List<String>();
                    pSecondaryQtreePath = new List<String>();

                    // Each location adds exactly one entry to each of the four lists, keeping them
                    // aligned.
                    for (index1 = 0; index1 < ppBLoc.Length; index1++)
                    {
                        p = ppBLoc[index1];

                        // A location without a primary or secondary locator throws
                        // NullReferenceException here; the general catch handles it and the lists
                        // keep the entries added before that point.
                        pPrimarySnapshot.Add(p.PrimarySnapshotLocator.SnapshotName);
                        pPrimaryQtreePath.Add(p.PrimarySnapshotLocator.StorageSystemName);

                        pSecondarySnapshot.Add(p.SecondarySnapshotLocator.SnapshotName);
                        pSecondaryQtreePath.Add(p.SecondarySnapshotLocator.StorageSystemName);
                    }

                    return true;
                }
                catch (FaultException<SDMessage> exc)
                {
                    DisplayErrorMessage(exc);
                }
                catch (FaultException exc)
                {
                    DisplayErrorMessage("SDAPI Fault Exception", exc);
                }
                catch (CommunicationException exc)
                {
                    DisplayErrorMessage("SnapDrive Communication Error", exc);
                }
                catch (Exception exc)
                {
                    DisplayErrorMessage("DataSet Exception", exc);
                    NotifyClientException(strExcepOpString,exc);
                }
                finally
                {
                    if (pReq != null)
                    {
                        pReq.Dispose();
                        pReq = null;
                    }
                    if (pResp != null)
                    {
                        pResp.Dispose();
                        pResp = null;
                    }
                }

            }
            catch (Exception exc)
            {
                DisplayErrorMessage("SnapManager Exception", "DatasetGetAvailablePolicies failed.", exc);
                NotifyClientException(strExcepOpString, exc);
            }
            finally
            {
            }

            return false;
        }

        /// <summary>
        /// Checks reachability by sending a fixed about-style XML request through SDDatasetDFMProxy
        /// on the m_proxy_12 client. Returns true for SDError 0 and also for a null response; a
        /// nonzero SDError, a fault or a communication error returns false after being displayed.
        /// </summary>
        public bool IsDFMServerAccessible()
        {
            SDWServiceProxy.SDDataset_10.SDDataset_11.SDDataset_12.SDDatasetDFMProxyResponse oResponse = null;
            SDWServiceProxy.SDDataset_10.SDDataset_11.SDDataset_12.SDDatasetDFMProxyRequest oRequest = null;
            try
            {
                // Create the request message.

                if (InitSDDatasetServiceClient(ref m_proxy_12) == false)
                    return false;

                // The request body is a fixed XML element; the reply's content beyond its SDError
                // is not read.
                oRequest = new SDWServiceProxy.SDDataset_10.SDDataset_11.SDDataset_12.SDDatasetDFMProxyRequest("<dfm-about></dfm-about>");
                oResponse = m_proxy_12.channel.SDDatasetDFMProxy(oRequest);
                // A null reply skips the SDError check and is treated as reachable.
                if(oResponse != null)
                { 
                    if (oResponse.Message.SDError != 0)
                    {
                        NotifyClientEvent("SDDatasetDFMProxy failed.");
                        throw new FaultException<SDMessage>(oResponse.Message, oResponse.Message.Message);
                    }

                    return true;
                }
                return true;
            }
            catch (FaultException<SDMessage> exc)
            {
                DisplayErrorMessage(exc);
             }
            catch (FaultException exc)
            {
                DisplayErrorMessage("SDAPI Fault Exception", exc);
            }
            catch (CommunicationException exc)
            {
                DisplayErrorMessage("SnapDrive Communication Error", exc);
            }
            catch (Exception exc)
            {
                DisplayErrorMessage("DataSet Exception", exc);
                NotifyClientException("SmSDBroker::CSmSDDataSet::IsDFMServerAccessible", exc);
            }
            finally
            {
                // Request and response are disposed here but not set to null; both are locals, so
                // nothing else holds them.
                if (oRequest != null)
                {
                    oRequest.Dispose();
                }
                if (oResponse != null)
                {
                    oResponse.Dispose();
                }
            }
            return false;
        }

        /*
         * Destructor
         */
        private void ReleaseManagedObjects()
        {
            // Private helper that forwards to DisposeStrongReferenceManagedObjects; Dispose below
            // calls that method directly rather than through this helper.
            DisposeStrongReferenceManagedObjects();
        }

        /// <summary>
        /// Both branches release the strong-reference objects first and then pass the same flag to
        /// the base Dispose inside finally, so the base runs even if the release throws. The
        /// HandleProcessCorruptedStateExceptions attribute lets the .NET Framework deliver
        /// corrupted-state exceptions to handlers in this method, and the bool parameter is
        /// marshalled as a one-byte value.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
        protected override void Dispose([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool bDisposing) {
            // The two branches differ only in the flag handed to the base class; this class
            // releases the same objects either way.
            if (bDisposing == true)
            {
                try
                {
                    DisposeStrongReferenceManagedObjects();
                } finally {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    DisposeStrongReferenceManagedObjects();
                } finally {
                    base.Dispose(false);
                }
            }
        }
    }
}
