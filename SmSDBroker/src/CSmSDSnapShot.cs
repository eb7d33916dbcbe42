/*
 * Exposes snapshot create, delete, rename, restore, mount, dismount, split and replication
 * operations of a local storage-management service as plain bool or int results. Operations that
 * take LUN paths follow one route: the paths go through the base class's
 * ConvertToSDStorageResource, a request object is filled, an Init method creates the needed proxy
 * on first use and stores it in a field, the call is sent, and the reply's SDError or result array
 * becomes the return value. Faults, communication errors and other exceptions are mostly caught
 * and reported through the base class's DisplayErrorMessage and NotifyClient methods instead of
 * being thrown. The proxy fields are the shared state, so later operations on the same instance
 * reuse whatever an earlier call created. The replication helpers pair filer and volume lists by
 * index, poll status with short sleeps against a time budget, and feed the destinations they find
 * into retention-rule queries.
 */
namespace SmSDBroker
{
    using URIConstant = SDWServiceProxy.URIConstant;
    using SmCommonData;
    using SnapDrive.Nsf.Interfaces;
    using SnapDrive.Proxy;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;

    /// <summary>
    /// Wraps the local storage-management service for snapshot create, delete, rename, restore,
    /// mount, dismount, split, replication and notices. Each proxy field is created on first use
    /// and then reused by later calls on this instance.
    /// </summary>
    public class CSmSDSnapShot : CSmSDBrokerBase
    {
        /// <summary>
        /// Returned as a failure status by the methods that return int. 0 means success.
        /// </summary>
        private const int E_FAIL = -2147467259;

        /// <summary>
        /// Proxy filled by InitSDSnapShotClient and shared by create, batched delete, restore,
        /// mount, dismount, batched rename, label setting and locator-based delete, so whichever of
        /// these runs first creates it for the rest.
        /// </summary>
        protected SDSnapshot_v1_1Proxy m_proxy;
        /// <summary>
        /// Filled by InitSDDiscoverClient and used to list snapshots for one resource, to discover
        /// snapshots by locator, and to look up version ids by snapshot name.
        /// </summary>
        protected SDDiscovery_v10Proxy m_pDiscoverProxy;
         protected SdChannel<SDStorageResolutionChannel> m_pResolutionProxy;
        /// <summary>
        /// Filled by InitSDSnapRemoteProxy for the unversioned SnapshotRemote path. The list-based
        /// mirror update, every status query, and retention-rule set and get all go through it.
        /// </summary>
        protected SDSnapRemote_v1_3 m_SDSnapRemoteProxy;
        /// <summary>
        /// Same proxy type as m_SDSnapRemoteProxy but created for a different endpoint by
        /// InitSDSnapMirrorProxy. Only the LUN-list mirror update uses it, so the two fields must
        /// not be passed to each other's Init method.
        /// </summary>
        protected SDSnapRemote_v1_3 m_SDSnapMirrorProxy;
        /// <summary>
        /// Channel wrapper filled by InitSDFindSnapShot. Callers reach the service through its
        /// Proxy property, to look for a snapshot on a destination volume and to list every
        /// snapshot of a volume.
        /// </summary>
        protected SdChannel<SDDiscovery_v10Channel> m_pFindSnapshotProxy;
        /// <summary>
        /// Filled by InitSDAdminClient. The first call fixes which admin endpoint it talks to,
        /// since later calls keep the existing object whatever filer type they pass.
        /// </summary>
        protected SDAdmin_v10 m_pSDAdminProxy;
        protected SDAdmin_v10 m_pSDAdminProxy_7Mode;
        /// <summary>
        /// Second snapshot proxy, filled by InitSDSnapShotClient2 and used only for per-resource
        /// delete and rename, so those paths never depend on m_proxy having been created.
        /// </summary>
        protected SDSnapshot_v1_1 m_snapShotProxy;
        /// <summary>
        /// Clone-split proxy shared by SplitSDSnapshot and SplitSDCloneEstimate through
        /// InitSDSplitClone.
        /// </summary>
        protected SDCloneSplit_v10_Proxy m_SDSplitCloneProxy;

        /// <summary>
        /// Creates no proxies. Each one stays null until the first operation that needs it calls
        /// the matching Init method.
        /// </summary>
        public CSmSDSnapShot()
        {
            // flag stays false only if an assignment throws, and then the base dispose runs before
            // the exception leaves the constructor.
            bool flag = false;
            try
            {
                this.m_proxy = null;
                this.m_pDiscoverProxy = null;
                this.m_pResolutionProxy = null;
                this.m_SDSnapRemoteProxy = null;
                this.m_SDSnapMirrorProxy = null;
                this.m_pSDAdminProxy = null;
                this.m_pSDAdminProxy_7Mode = null;
                this.m_snapShotProxy = null;
                this.m_SDSplitCloneProxy = null;
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Builds one restore parameter per LUN key of dictSnapLunFile. Every file under a LUN uses
        /// the snapshot locator of its first file.
        /// </summary>
        public void FormSDRestoreRequestForSAN(ref List<SnapshotRestoreParam1> inParams, Dictionary<string, List<LUNFILES>> dictSnapLunFile, Dictionary<string, List<string>> dictLocalFilesOnLUN)
        {
            SnapshotRestoreParam1 item;
            SnapshotLocator locator;
            SmSnapshotLocator locator2; int num;
            List<LUNFILES> list;
            SDStorageResource resource;
            List<SnapshotLocator> list2;
            bool flag = false;
            List<string> list3 = null;
            SDStorageResource[] pAccessPoints = null;
            // The two fragments are joined around the LUN key with no space before the second one.
            // For example, key E:\ gives the message LUN  E:\can't be completely restored going
            // for FLR.
            string str = "LUN  ";
            string str2 = "can't be completely restored going for FLR";
            // inParams must already hold a list. Entries are appended and never cleared, one per
            // LUN key, in the dictionary's enumeration order, so earlier parameters from the
            // caller stay in front.
            foreach (KeyValuePair<string, List<LUNFILES>> pair in dictSnapLunFile)
            {
                list = pair.Value;
                List<string> list1 = new List<string>();
                // Only the file names reach the conversion, so the request's storage resources are
                // the requested files of this LUN and not the LUN itself.
                for (num = 0; num < list.Count; num++)
                {
                    list1.Add(list[num].m_strFileName);
                }
                // All files grouped under one LUN are assumed to share a snapshot. Only the first
                // entry's locator is used, and an empty file list would throw here.
                locator2 = list[0].m_SMSnapShotLocator;
                // Cleared for each LUN so the conversion fills a fresh array instead of seeing the
                // previous LUN's resources.
                pAccessPoints = null;
                // flag is reset by the conversion for each LUN and then used as the force-restore
                // value below.
                base.ConvertToSDStorageResource(list1, ref pAccessPoints, null, true, ref flag);
                // Each LUN gets its own parameter and its own one-locator list, so no two LUNs
                // share a locator object.
                item = new SnapshotRestoreParam1();
                list2 = new List<SnapshotLocator>();
                // Copied field by field from the broker's SmSnapshotLocator into the service's
                // SnapshotLocator type. AccessPoint stays unset unless the local-files check below
                // finds the LUN free of other files.
                locator = new SnapshotLocator();
                locator.SnapshotName = locator2.SnapshotName;
                locator.StorageSystemName = locator2.StorageSystemName;
                locator.StorageVolumeName = locator2.StorageVolumeName;
                locator.VersionUuid = locator2.VersionUuid;
                // The requested files are sent as storage resources even when the access point
                // names the whole LUN, so one parameter shape serves both whole-LUN and file-level
                // restore.
                item.StorageResources = pAccessPoints;
                item.ForceRestore = flag;
                // The Specified flag follows the value, so a false force-restore is left off the
                // request instead of being sent as false.
                item.ForceRestoreSpecified = flag;
                // Volume-based restore is never allowed here. File-level restore is always
                // allowed, so partly restorable LUNs can still be restored file by file.
                item.VolumeBasedRestore =VolumeBasedRestore1.SDRSVolumeBased_Disallowed;
                item.FileLevelRestore = FileLevelRestore.SDRSFileBased_Allowed;
                item.FileLevelRestoreSpecified = true;
              
                // A LUN missing from dictLocalFilesOnLUN gets no access point and no message, the
                // same as a LUN that has other local files.
                if (dictLocalFilesOnLUN.TryGetValue(pair.Key, out list3))
                {
                    // No other local files on the LUN means the whole LUN can be restored, so its
                    // name is set as the snapshot's access point. Otherwise the locator has no
                    // access point and restore falls back to the listed files.
                    if (0 == list3.Count)
                    {
                        // The access point is a bare resource that carries only the LUN key as its
                        // name. No resource type is set on it.
                        resource = new SDStorageResource();
                        resource.ResourceName = pair.Key;
                        locator.AccessPoint = resource;
                        string msg = "Setting access point for LUN  " + resource.ResourceName + "This LUN will be completely restored";
                        this.NotifyClientEvent(msg, false);
                    }
                   else
                    {
                        string str4 = str + pair.Key + str2;
                        this.NotifyClientEvent(str4, false);
                    }

                  }
                // Snapshots is built from a list that holds only this locator, so every parameter
                // carries exactly one.
                list2.Add(locator);
                item.Snapshots = list2.ToArray();
                inParams.Add(item);
            }
        }
        
        /// <summary>
        /// Paths come back from Directory.GetFiles starting with root exactly as passed, so
        /// ProcessSnapShot's exact-string removal only matches requested paths written in the same
        /// form.
        /// </summary>
        public List<string> GetFiles(string root, string searchPattern)
        {
            int index;
            string str;
            string[] strArray;
            // The list starts empty, so a root with no matching files returns an empty list.
            // ProcessSnapShot passes that on, and FormSDRestoreRequestForSAN then restores the LUN
            // whole.
            List<string> list = new List<string>();
            try
            {
                // Recursive search. If any directory cannot be read the whole listing is
                // abandoned, the error is reported, and a list holding only the root is returned,
                // so the LUN is never taken as having no other files.
                strArray = Directory.GetFiles(root, searchPattern, SearchOption.AllDirectories);
                if (strArray.Length != 0)
                {
                    string[] strArray2 = strArray;
                    for (index = 0; index < strArray2.Length; index++)
                    {
                        // FileInfo.Attributes reads the attributes from disk. A file removed after
                        // the listing throws here, which sends the whole call into the catch and
                        // its root-only fallback.
                        str = strArray2[index];
                        // System-attributed files are never returned, so they do not count as
                        // local files on the LUN.
                        if ((new FileInfo(str).Attributes & FileAttributes.System) == 0)
                        {
                            list.Add(str);
                         }

                     }
                 }
            }
            catch (Exception ex)
            {
                string event1 = "Exception occured while Getting Files for LUN  access point for LUN " + root + " Exception Desc :" + ex.Message;
                NotifyClientEvent(event1, false);
                // Clear drops any names gathered before the failure, so the fallback list holds
                // the root and nothing else.
                list.Clear();
                list.Add(root);
            }
            return list;
        }

        /// <summary>
        /// Groups the requested files by LUN, then for each LUN lists the files present on disk
        /// that were not requested. pFileList[i] holds the files of snapshot pVolList[i], so it
        /// needs at least as many entries as pVolList.
        /// </summary>
        public void ProcessSnapShot(List<SmSnapshotLocator> pVolList, List<List<string>> pFileList, ref Dictionary<string, List<LUNFILES>> dictSnapLunFile, ref Dictionary<string, List<string>> dictLocalFilesOnLUN)
        {
            // Both output dictionaries are replaced, not merged, so whatever the caller passed in
            // is discarded even when pVolList is empty.
            dictSnapLunFile = new Dictionary<string, List<LUNFILES>>();
            int index = 0;
            // The count check guards the do-while, which would otherwise run once and index an
            // empty list.
            if (0 < pVolList.Count)
            {
                do
                {
                    // pFileList is indexed by snapshot position. A shorter list throws
                    // ArgumentOutOfRangeException, and this method does not catch it, so it
                    // reaches the caller.
                    List<string> list1 = pFileList[index];
                    int num2 = 0;
                    if (0 < list1.Count)
                    {
                        do
                        {
                            // A new list is made on every pass but kept only when the LUN key is
                            // new. For a known key it is dropped and the stored list is extended
                            // instead.
                            LUNFILES item = new LUNFILES();
                            List<LUNFILES> list = new List<LUNFILES>();
                            item.m_strFileName = list1[num2];
                            // Each file keeps the locator of the snapshot it was listed under.
                            // FormSDRestoreRequestForSAN later reads only the first file's locator
                            // for each LUN.
                            item.m_SMSnapShotLocator = pVolList[index];
                            // Files are keyed by their LUN name. Files from different snapshots on
                            // the same LUN land in one list, in input order.
                            if (dictSnapLunFile.ContainsKey(this.RetrieveLUNName(item.m_strFileName)))
                            {
                                // RetrieveLUNName is called again with the same input to fetch the
                                // stored list. Its result is the only key that either dictionary
                                // uses.
                                list = dictSnapLunFile[this.RetrieveLUNName(item.m_strFileName)];
                                list.Add(item);
                            }
                            else
                            {
                                list.Add(item);
                                dictSnapLunFile.Add(this.RetrieveLUNName(item.m_strFileName), list);
                            }
                            num2++;
                        }
                        while (num2 < list1.Count);
                    }
                    index++;
                }
                while (index < pVolList.Count);
            }

            // Filled only after every file is grouped, so each LUN is scanned on disk once,
            // however many snapshots contribute files to it.
            dictLocalFilesOnLUN = new Dictionary<string, List<string>>();
            List<string> files;
            foreach (KeyValuePair<string, List<LUNFILES>> pair in dictSnapLunFile)
            {
                // Every file under the LUN root, system files excluded. Requested files are then
                // removed, leaving only the files a full-LUN restore would overwrite.
                files = this.GetFiles(pair.Key, "*.*");
                foreach (LUNFILES n in pair.Value)
                {
                    // Removal matches exact strings, so a requested path that differs in case or
                    // form from the enumerated path stays in the local list.
                    files.Remove(n.m_strFileName);
                }
                // Keyed by the same LUN names as dictSnapLunFile, which FormSDRestoreRequestForSAN
                // relies on when it looks each LUN up with TryGetValue.
                dictLocalFilesOnLUN.Add(pair.Key, files);
            }
        }
        /// <summary>
        /// Creates the snapshot client only when the ref is null, so an existing proxy is reused.
        /// False means no client could be made, and the caller must stop.
        /// </summary>
        public bool InitSDSnapShotClient(ref SDSnapshot_v1_1Proxy proxy)
        {
            // Once a proxy exists the factory is not called again for this field, and true is
            // returned at once.
            if (proxy == null)
            {
                // Built but unused. The factory derives the endpoint from the machine name and
                // port.
                String uri = String.Format("net.tcp://{0}:{1}/SnapDrive/Snapshot", Environment.MachineName, URIConstant.portno());
                // Convert.ToInt32 throws if the port value is not a valid int. That exception
                // leaves this method, and every operation shown here calls this inside a try, so
                // the operation's own handlers report it.
                proxy = SdProxyFactory.GetSdSnapshotProxy(Environment.MachineName, Convert.ToInt32(URIConstant.portno()));
                if (proxy == null)
                {
                    // Reached only when the factory returns null. A factory that throws goes to
                    // the calling operation's handlers instead.
                    NotifyClientEvent("Unable to create SDAPI client, out of memory.", false);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Fills the field used by per-resource delete and rename. The endpoint is handed over as
        /// an unformatted pattern, with the machine name and port given as separate arguments.
        /// </summary>
        public bool InitSDSnapShotClient2(ref SDSnapshot_v1_1 proxy)
        {
            if (proxy == null)
            {
               
                // Passed as a format pattern, which the factory fills with the machine name and
                // port.
                proxy = SdProxyFactory.GetSnapshotProxy(Environment.MachineName, Convert.ToInt32(URIConstant.portno()), "net.tcp://{0}:{1}/SnapDrive/SDSnapshot/v_1_1");
                if (proxy == null)
                {

                    NotifyClientEvent("Unable to create SDAPI client, out of memory.", false);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// No endpoint string is passed here. The factory picks the discovery endpoint from the
        /// machine name and port alone.
        /// </summary>
        public bool InitSDDiscoverClient(ref SDDiscovery_v10Proxy proxy)
        {
            if (proxy == null)
            {
                proxy = SdProxyFactory.GetSdDiscoveryProxy(Environment.MachineName, Convert.ToInt32(URIConstant.portno()));
                if (proxy == null)
                {
                    NotifyClientEvent("Unable to create SDAPI client, out of memory.", false);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same create-once pattern as the other Init methods, for the storage-resolution channel.
        /// It returns false only when the factory yields null.
        /// </summary>
        public bool InitSDStorageResolutionClient(ref SdChannel<SDStorageResolutionChannel> proxy)
        {
            if (proxy == null)
            {
                proxy = SdProxyFactory.GetStorageResolutionProxy(Environment.MachineName, Convert.ToInt32(URIConstant.portno()));
                if (proxy == null)
                {
                    NotifyClientEvent("Unable to create SDAPI client, out of memory.", false);
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Creates the proxy for the unversioned SnapshotRemote path. InitSDSnapMirrorProxy creates
        /// the same type for a versioned path, so each caller must pass its own field.
        /// </summary>
        public bool InitSDSnapRemoteProxy(ref SDSnapRemote_v1_3 proxy)
        {
            if (proxy == null)
            {
                // The URI is formatted here from the machine name and port, while the factory also
                // receives both values separately.
                string uri = string.Format("net.tcp://{0}:{1}/SnapDrive/SnapshotRemote", Environment.MachineName, URIConstant.portno());
                proxy = SdProxyFactory.GetSnapRemoteProxy(Environment.MachineName, Convert.ToInt32(URIConstant.portno()), uri);
                if (proxy == null)
                {
                    base.NotifyClientEvent("Unable to create SDAPI proxy, out of memory.", false);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Same proxy type as the remote client but a different versioned endpoint. It is kept in a
        /// separate field so each keeps its own endpoint.
        /// </summary>
        public bool InitSDSnapMirrorProxy(ref SDSnapRemote_v1_3 proxy)
        {
            if (proxy == null)
            {
                String uri = String.Format("net.tcp://{0}:{1}/SnapDrive/SDSnapRemote/v_1_3", Environment.MachineName,URIConstant.portno());
                   proxy = SdProxyFactory.GetSnapRemoteProxy(Environment.MachineName, Convert.ToInt32(URIConstant.portno()),uri);
                if (proxy == null)
                {
                    NotifyClientEvent("Unable to create SDAPI proxy for mirror, out of memory.", false);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// nFilerType matters only when the proxy is first created. Once set, later calls reuse it
        /// whatever type they pass.
        /// </summary>
        public bool InitSDAdminClient(ref SDAdmin_v10 pSDAdminProxy, FilerType nFilerType)
        {
            if (pSDAdminProxy == null)
            {
                // Clustered systems use the admin proxy built by the factory. Other systems use
                // the versioned endpoint pattern.
                if (nFilerType == FilerType.C_MODE)
                {
                    pSDAdminProxy = SdProxyFactory.GetSDAdminProxy(Environment.MachineName, Convert.ToInt32(URIConstant.portno()));
                }
                else
                {
                    pSDAdminProxy = SdProxyFactory.GetAdminProxy(Environment.MachineName, Convert.ToInt32(URIConstant.portno()), "net.tcp://{0}:{1}/SnapDrive/SDAdmin/v_10");
                }
                if (pSDAdminProxy == null)
                {
                    NotifyClientEvent("Unable to create SDAPI client, out of memory.", false);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Whichever of SplitSDSnapshot or SplitSDCloneEstimate runs first creates the shared split
        /// proxy, and the other reuses it.
        /// </summary>
        public bool InitSDSplitClone(ref SDCloneSplit_v10_Proxy pSDSplitCloneProxy)
        {
            if (pSDSplitCloneProxy == null)
            {
                pSDSplitCloneProxy = SdProxyFactory.GetSDCloneSplitProxy(Environment.MachineName, Convert.ToInt32(URIConstant.portno()));
                if (pSDSplitCloneProxy == null)
                {
                    NotifyClientEvent("Unable to create SDAPI client, out of memory.", false);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The result is a channel wrapper, not a bare proxy. The versioned discovery URI is
        /// formatted here, and callers use the wrapper's Proxy property.
        /// </summary>
        public bool InitSDFindSnapShot(ref SdChannel<SDDiscovery_v10Channel> proxy)
        {
            if (proxy == null)
            {
                string uri = String.Format("net.tcp://{0}:{1}/SnapDrive/SDDiscovery/v_10", Environment.MachineName, URIConstant.portno());
                proxy = SdProxyFactory.GetDiscoveryProxy(Environment.MachineName, Convert.ToInt32(URIConstant.portno()), uri);
                if (proxy == null)
                {
                    NotifyClientEvent("Unable to create SDAPI client, out of memory.", false);
                    return false;
                }
               }
            return true;
        }

        /// <summary>
        /// Appends the access-point names of created snapshots to pSnapLUNList and creates the list
        /// when it is null. Existing entries are kept, so repeated calls with the same list
        /// accumulate names.
        /// </summary>
        public bool CreateSDSnapshot(List<string> pLUNList, string strSnapshot, bool bFailOneAbort, bool bUpdateMirror, ref List<string> pSnapLUNList)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::CreateSDSnapshot";
            try
            {
                // Declared inside the outer try, so a throw during conversion skips the inner
                // finally and goes straight to the outer handler.
                SDStorageResource[] pAccessPoints = null;
                bool bIsSingleDevice = false;
                // The create uses the conversion's resources as is. The single-device flag is not
                // used here.
                ConvertToSDStorageResource(pLUNList, ref pAccessPoints, null,false, ref bIsSingleDevice);
                SDSnapshotCreateRequest req = new SDSnapshotCreateRequest();
                SnapshotCreateParams snapshotCreateParams = new SnapshotCreateParams();
                // The params object is attached to the request first, so every later assignment
                // through req.SnapshotCreateParams fills that same object.
                req.SnapshotCreateParams = snapshotCreateParams;
                req.SnapshotCreateParams.StorageResources = pAccessPoints;
                req.SnapshotCreateParams.SnapshotName = strSnapshot;
                // Always sent, so a failure on one resource deletes or keeps all created snapshots
                // as the caller chose.
                req.SnapshotCreateParams.DeleteAllOnOneFailure = bFailOneAbort;
                req.SnapshotCreateParams.DeleteAllOnOneFailureSpecified = true;

                // The mirror update is sent only when requested, leaving the service default
                // otherwise.
                if (bUpdateMirror)
                {
                    req.SnapshotCreateParams.UpdateSnapmirrorSpecified = true;
                    req.SnapshotCreateParams.UpdateSnapmirror = true;
                }

                SDSnapshotCreateResponse resp = null;
                // The handlers below go from most to least specific. FaultException<SDMessage>
                // derives from FaultException, which derives from CommunicationException, so
                // moving a general clause earlier would make the later ones unreachable.
                try
                {
                    // The client is created only after the request is built, so a conversion
                    // failure never creates a proxy.
                    if (!this.InitSDSnapShotClient(ref this.m_proxy))
                    {
                        return false;
                    }
                    // A transport error throws out of this call into the handlers below, and the
                    // method then ends with its final false.
                    resp = this.m_proxy.SDSnapshotCreate(req);
                    // A reported error is shown but not returned. If created snapshots are still
                    // listed, the method reports success.
                    if (resp.Message.SDError != 0)
                    {
                        this.NotifyClientEvent("Snapshot creation failed.");
                        // The reply's message is wrapped in a FaultException and passed to
                        // DisplayErrorMessage. It is never thrown.
                        FaultException<SDMessage> exc = new FaultException<SDMessage>(resp.Message, resp.Message.Message);
                        this.DisplayErrorMessage(exc);
                    }
                    // Success depends on the created list being present, not on the error code. A
                    // missing list returns false.
                    if (resp.SnapshotsCreated != null)
                    {
                        if (pSnapLUNList == null)
                        {
                            pSnapLUNList = new List<string>();

                            if (pSnapLUNList == null)
                            {
                                this.NotifyClientEvent("Out of memory, null pointer.");
                                return false;
                            }
                        }

                        SnapshotLocator[] snaps = resp.SnapshotsCreated;

                        for (int i = 0; i < snaps.Length; i++)
                        {
                            SnapshotLocator snap1 = snaps[i];

                            // Entries without an access-point name are skipped, so the output may
                            // hold fewer names than snapshots created.
                            if ((snap1 != null) && (snap1.AccessPoint != null) && (snap1.AccessPoint.ResourceName != null))
                            {
                                pSnapLUNList.Add(snap1.AccessPoint.ResourceName);
                            }
                        }
                        // True whenever the created array exists, even when it is empty or every
                        // entry lacked a name.
                        return true;
                    }
                    // A reply without a created array returns false even when SDError was 0.
                    return false;
                }
                catch (FaultException<SDMessage> faultException)
                {
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                }
                catch (CommunicationException exception2)
                {
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    this.DisplayErrorMessage("SDAPI create snapshot exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                 }
                finally
                {
                    // Runs on every path after the conversion, including early returns from a
                    // failed client.
                    this.DeleteSDStorageResource(pLUNList, ref pAccessPoints);
                    if (req != null)
                    {
                        // The as-cast yields null when the request type is not IDisposable, and a
                        // using on null does nothing. Setting req to null inside does not stop
                        // disposal, because the using statement already holds the reference.
                        using (req as IDisposable)
                        {
                            req = null;
                        }
                     }
                 }
            }
            catch (Exception exc)
            {
                // Reached for exceptions outside the inner try, such as a throw from the
                // conversion, from building the request, or from the inner finally's release call.
                this.DisplayErrorMessage("SnapManager Exception", "Failed to create snapshot.", exc);
                this.NotifyClientException(fctName, exc);
            }
            finally
            {
            }
            // Reached only after a handled exception. Every reply path returns earlier.
            return false;
        }

        /// <summary>
        /// Deletes strSnapshot on each resource converted from pLUNList and returns the helper's
        /// result. Any exception yields false, and the resources are released in every case.
        /// </summary>
        public bool DeleteSDSnapshot(List<string> pLUNList, string strSnapshot, bool bFailOneAbort)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::DeleteSDSnapshot";
            // Declared before the try so the finally can pass it to DeleteSDStorageResource even
            // when the conversion throws.
            SDStorageResource[] pAccessPoints = null;
            try
            {
                bool bIsSingleDevice = false;
                base.ConvertToSDStorageResource(pLUNList, ref pAccessPoints, null, false, ref bIsSingleDevice);
                bool status = false;
                // A single-device conversion uses the batched delete with the abort flag.
                // Otherwise each resource is deleted with its own request and bFailOneAbort is not
                // used.
                if (bIsSingleDevice)
                {
                    status = this.SDSnapshotsDelete(pAccessPoints, strSnapshot, bFailOneAbort);
                }
                else
                {
                    status = this.SDSnapshotDelete(pAccessPoints, strSnapshot);
                }
                return status;
            }
            catch (Exception exc)
            {
                this.DisplayErrorMessage("SnapManager Exception", "Failed to delete snapshot.", exc);
                this.NotifyClientException(fctName, exc);
            }
            finally
            {
                // Runs after the helper returns, so the delete requests still referred to live
                // resources when they were sent.
                this.DeleteSDStorageResource(pLUNList, ref pAccessPoints);
            }
            return false;
        }
       
        /// <summary>
        /// Sends every deletion in one request. True needs a non-empty result array in which no
        /// entry carries an error code other than 0 or 1.
        /// </summary>
        public bool SDSnapshotsDelete(SDStorageResource[] pAccessPoints, string strSnapshot, bool bFailOneAbort)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::SDSnapshotsDelete";
            // The request is built before the try, so a null pAccessPoints throws to the caller.
            // DeleteSDSnapshot's own catch handles it there.
            SDSnapshotsDeleteRequest req = new SDSnapshotsDeleteRequest();
            req.bAbortOnError = bFailOneAbort;
            // Zero is passed as the concurrency level for the batched delete.
            req.iConcurrencyLevel = 0;
            List<SnapshotDeleteParam> inParams = new List<SnapshotDeleteParam>();

            // An empty access-point array still sends a request, with no delete parameters in it.
            for (int i = 0; i < pAccessPoints.Length; i++)
            {
                SDStorageResource strRes = pAccessPoints[i];
                SnapshotDeleteParam snapshotDelParam = new SnapshotDeleteParam();
                snapshotDelParam.SnapshotLocator = new SnapshotLocator();
                snapshotDelParam.SnapshotLocator.SnapshotName = strSnapshot;
                // The caller's converted resource is placed in the locator. DeleteSDSnapshot
                // releases its resources only after this method returns.
                snapshotDelParam.SnapshotLocator.AccessPoint = strRes;
                inParams.Add(snapshotDelParam);
             }
            req.inParams = inParams.ToArray();

            try
            {
                if (!this.InitSDSnapShotClient(ref this.m_proxy))
                {
                    return false;
                }
                SDSnapshotsDeleteResponse resp = this.m_proxy.SDSnapshotsDelete(req);
                bool flag = true;
                SnapshotDeleteResult[] deleteResults = resp.deleteResults;
                // An empty or missing result array counts as failure, even with no error reported.
                if ((deleteResults != null) && (deleteResults.Length > 0))
                {
                    // A null entry, or an entry with no Message, is skipped and does not fail the
                    // call.
                    foreach (SnapshotDeleteResult snapshot1 in deleteResults)
                    {
                        // An error code of 1 is treated like success, along with 0. Any other
                        // non-zero code on any entry fails the whole call.
                        if (((snapshot1 != null) && (snapshot1.Message != null)) && ((snapshot1.Message.SDError != 0) && (snapshot1.Message.SDError != 1)))
                        {
                            flag = false;
                            if (!string.IsNullOrEmpty(snapshot1.Message.Message))
                            {
                                // The text and then the numeric code go out as two client events,
                                // and only when the text is non-empty. An error with empty text
                                // still fails the call but sends no event.
                                this.NotifyClientEvent(snapshot1.Message.Message);
                                this.NotifyClientEvent(snapshot1.Message.SDError.ToString());
                            }
                        }
                    }
                }
                else
                {
                    flag = false;
                }
                return flag;
            }
            catch (FaultException<SDMessage> faultException)
            {
                this.DisplayErrorMessage(faultException);
            }
            catch (FaultException exception)
            {
                this.DisplayErrorMessage("SDAPI Fault Exception", exception);
            }
            catch (CommunicationException exception2)
            {
                this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
            }
            catch (Exception exception3)
            {
                this.DisplayErrorMessage("SDAPI SDSnapshotsDelete exception", exception3);
                this.NotifyClientException(fctName, exception3);
             }
            finally
            {
                // The empty using block disposes the request at once when its type is IDisposable
                // and does nothing otherwise.
                if (req != null)
                {
                    using (req as IDisposable)
                    {
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Deletes the snapshot with one request per access point through the second snapshot
        /// client. flag starts true and is cleared by any reply that has no message or carries a
        /// non-zero SDError.
        /// </summary>
        public bool SDSnapshotDelete(SDStorageResource[] pAccessPoints, string strSnapshot)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::SDSnapshotDelete";
            bool flag = true;

            // A null array throws before any request is made, and DeleteSDSnapshot catches it.
            foreach (SDStorageResource resource in pAccessPoints)
            {
                SDSnapshotDeleteRequest req = new SDSnapshotDeleteRequest();
                SnapshotDeleteParam param = new SnapshotDeleteParam();
                param.SnapshotLocator = new SnapshotLocator();
                param.SnapshotLocator.SnapshotName = strSnapshot;
                param.SnapshotLocator.AccessPoint = resource;
                // Each per-resource delete asks the service not to report an error for the
                // snapshot. The explicit Specified flag makes the field go on the wire.
                param.bSnapShotNoErrorSpecified = true;
                param.bSnapShotNoError = true;

                req.SnapshotDeleteParams = param;

                try
                {
                    // Called on every pass but creates the client only on the first. A failure
                    // returns false at once, so later resources are not tried and earlier
                    // deletions stay done.
                    if (!this.InitSDSnapShotClient2(ref this.m_snapShotProxy))
                    {
                        return false;
                    }
                    SDSnapshotDeleteResponse resp = this.m_snapShotProxy.SDSnapshotDelete(req);
                    SDMessage message = resp.Message;
                    // A reply without a Message counts as failure here, whereas the batched path
                    // skips entries that have no Message.
                    int num = ((message != null) && (message.SDError == 0)) ? 1 : 0;
                    bool flag2 = num != 0;
                    if (!flag2)
                    {
                        message = resp.Message;
                        if ((message != null) && !string.IsNullOrEmpty(message.Message))
                        {
                            this.NotifyClientEvent(resp.Message.Message);
                        }
                    }
                    // Failures accumulate. One resource failing makes the result false but the
                    // remaining resources are still attempted.
                    flag &= flag2;
                }
                catch (FaultException<SDMessage> faultException)
                {
                    // The fault is reported and the loop moves on to the next resource.
                    base.DisplayErrorMessage(faultException, false);
                }
                catch (FaultException exception)
                {
                    string msg = "SDAPI Fault Exception";
                    base.DisplayErrorMessage(msg, exception, false);
                }
                catch (CommunicationException exception2)
                {
                    base.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    this.DisplayErrorMessage("SDAPI SDSnapshotDelete exception", exception3);
                    base.NotifyClientException(fctName, exception3);
                }
            }
            return flag;
        }
        /// <summary>
        /// Appends snapshot names to pSnapList and creates the list when it is null. Existing
        /// entries are kept.
        /// </summary>
        public  bool EnumSDSnapshotOneResource(List<string> pLUNList, ref List<string> pSnapList)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::EnumSDSnapshotOneResource";
            bool isSingleDevice = false;
            SDStorageResource[] pAccessPoints = null;
            try
            {
                pAccessPoints = null;
                // No snapshot name and a false file flag are passed, so the paths are converted as
                // whole resources.
                base.ConvertToSDStorageResource(pLUNList, ref pAccessPoints, null, false, ref isSingleDevice);
                SDDiscoverySnapshotListInfoRequest req = new SDDiscoverySnapshotListInfoRequest();
                // Only the first converted resource is listed. Other LUNs in the list are ignored,
                // and an empty conversion throws here.
                req.StorageResource = pAccessPoints[0];
                SDDiscoverySnapshotListInfoResponse resp = null;
                try
                {
                    // The discovery proxy is created after the request is built. A false return
                    // here still runs the finally below, so the resources are released.
                    if (!this.InitSDDiscoverClient(ref this.m_pDiscoverProxy))
                    {
                        return false;
                    }
                    resp = this.m_pDiscoverProxy.SDDiscoverySnapshotListInfo(req);
                    // A reported error is shown, but a returned snapshot array still counts as
                    // success.
                    if (resp.Message.SDError != 0)
                    {
                        this.NotifyClientEvent("Snapshot enumeration failed.");
                        FaultException<SDMessage> exc = new FaultException<SDMessage>(resp.Message, resp.Message.Message);
                        this.DisplayErrorMessage(exc);
                    }
                    // A reply with a snapshot array succeeds even after the error branch above. A
                    // reply without one returns false.
                    if (resp.Snapshots != null)
                    {
                        if (pSnapList == null)
                        {
                            pSnapList = new List<string>();

                            if (pSnapList == null)
                            {
                                this.NotifyClientEvent("Out of memory, null pointer.");
                                return false;
                            }
                        }
                        SDStorageSnapshot[] snaps = resp.Snapshots;
                        for (int i = 0; i < snaps.Length; i++)
                        {
                            // Null entries and unnamed snapshots are skipped. Snapshot itself is
                            // read without a check, so an entry with no Snapshot throws into the
                            // generic handler and leaves pSnapList partly filled.
                            SDStorageSnapshot snap1 = snaps[i];
                            if ((snap1 != null) && (snap1.Snapshot.SnapshotName != null))
                            {
                                pSnapList.Add(snap1.Snapshot.SnapshotName);
                            }
                        }
                        // An empty array also returns true, with nothing added to pSnapList.
                        return true;
                    }
                    return false;
                }
                catch (FaultException<SDMessage> faultException)
                {
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                }
                catch (CommunicationException exception2)
                {
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    this.DisplayErrorMessage("SDAPI enum snapshot exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
                finally
                {
                    this.DeleteSDStorageResource(pLUNList, ref pAccessPoints);
                    if (req != null)
                    {
                        using (req as IDisposable)
                        {
                         }
                     }
                 }
            }
            catch (Exception exc)
            {
                this.DisplayErrorMessage("SnapManager Exception", "Failed to enum snapshot.", exc);
                this.NotifyClientException(fctName, exc);
            }
            finally
            {
            }
            return false;
        }
        /// <summary>
        /// Restores strSnapshot onto the resources converted from pLUNList, as files or as whole
        /// disks. The resources are released in the finally after the helper returns.
        /// </summary>
        public bool RestoreSDSnapshot(List<string> pLUNList, string strSnapshot, bool bForceRestore, bool bFileBaseRestore)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::RestoreSDSnapshot";
            SDStorageResource[] pAccessPoints = null;
            try
            {
                bool bGetSingleDevice = false;
                // The file-restore flag also tells the conversion to treat the paths as files.
                base.ConvertToSDStorageResource(pLUNList, ref pAccessPoints, null, bFileBaseRestore, ref bGetSingleDevice);
                bool status = false;
                if (bFileBaseRestore)
                {
                    // The conversion's single-device flag is handed on as the bSMBResource
                    // argument, which both helpers use to set ForceRestore.
                    status = this.RestoreFiles(pAccessPoints, strSnapshot, bForceRestore, bGetSingleDevice);
                }
                else
                {
                    status = this.RestoreDisks(pAccessPoints, strSnapshot, bForceRestore, bGetSingleDevice);
                }

                return status;
            }
            catch (Exception exc)
            {
                this.DisplayErrorMessage("SnapManager Exception", "Failed to restore snapshot.", exc);
                this.NotifyClientException(fctName, exc);
            }
            finally
            {
                this.DeleteSDStorageResource(pLUNList, ref pAccessPoints);
            }
            return false;
        }
        /// <summary>
        /// Builds one restore parameter that lists every access point both as a storage resource
        /// and as a locator, and returns true only for a reply with SDError 0.
        /// </summary>
        public bool RestoreFiles(SDStorageResource[] pAccessPoints, string strSnapshot, bool bForceRestore, bool bSMBResource)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::RestoreFiles";

            SDSnapshotRestoreRequest1 req = new SDSnapshotRestoreRequest1();
            List<SnapshotRestoreParam1> inParams = new List<SnapshotRestoreParam1>();
            SnapshotRestoreParam1 param = new SnapshotRestoreParam1();
            List<SnapshotLocator> snapLocators = new List<SnapshotLocator>();
            // One locator per access point, each naming strSnapshot. For three files the single
            // parameter carries three locators.
            for (int i = 0; i < pAccessPoints.Length; i++)
            {
                SDStorageResource currentStorageResource = pAccessPoints[i];
                SnapshotLocator snapLocator = new SnapshotLocator();
                snapLocator.SnapshotName = strSnapshot;
                snapLocator.AccessPoint = currentStorageResource;

                snapLocators.Add(snapLocator);
            }
            // File restore sends all resources and their locators in one parameter. Disk restore
            // builds one parameter per resource.
            param.StorageResources = pAccessPoints;
            param.Snapshots = snapLocators.ToArray();
            // Force-restore follows the resource-kind flag from conversion, not bForceRestore. The
            // field is sent only when that flag is true.
            param.ForceRestore = bSMBResource;
            param.ForceRestoreSpecified = bSMBResource;
            // Both restore paths forbid volume-based restore. File restore allows file-level
            // restore, disk restore forbids it.
            param.VolumeBasedRestore = VolumeBasedRestore1.SDRSVolumeBased_Disallowed;
            param.FileLevelRestore = FileLevelRestore.SDRSFileBased_Allowed;
            param.FileLevelRestoreSpecified = true;

            // The request holds exactly one parameter, whatever the number of files.
            inParams.Add(param);
            req.SnapshotRestoreParams = inParams.ToArray();

            try
            {
                if (!this.InitSDSnapShotClient(ref this.m_proxy))
                {
                    return false;
                }
                SDSnapshotRestoreResponse1 resp = this.m_proxy.SDSnapshotRestore(req);
                // Unlike create and enumerate, a non-zero SDError here returns false at once,
                // after the error is shown.
                if (resp.Message.SDError != 0)
                {
                    this.NotifyClientEvent("Snapshot restore failed.");
                    FaultException<SDMessage> exc = new FaultException<SDMessage>(resp.Message, resp.Message.Message);
                    this.DisplayErrorMessage(exc);
                    return false;
                }

                this.NotifyClientEvent("Snapshot restore completed successfully.");
                return true;
            }
            catch (FaultException<SDMessage> faultException)
            {
                this.DisplayErrorMessage(faultException, false);
            }
            catch (FaultException exception)
            {
                string msg = "SDAPI Fault Exception";
                this.DisplayErrorMessage(msg, exception, false);
            }
            catch (CommunicationException exception2)
            {
                this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
            }
            catch (Exception exception3)
            {
                this.DisplayErrorMessage("SDAPI restore snapshot exception", exception3);
                this.NotifyClientException(fctName, exception3);
            }
            
            return false;

        }
        /// <summary>
        /// Builds one restore parameter per access point, each with a one-element resource array
        /// and one locator, and sends them all in one request. Two disks give two parameters.
        /// </summary>
        public bool RestoreDisks(SDStorageResource[] pAccessPoints, string strSnapshot, bool bForceRestore, bool bSMBResource)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::RestoreDisks";
            SDSnapshotRestoreRequest1 req = new SDSnapshotRestoreRequest1();
            List<SnapshotRestoreParam1> inParams = new List<SnapshotRestoreParam1>();

            for (int i = 0; i < pAccessPoints.Length; i++)
            {
                SDStorageResource resource = pAccessPoints[i];
                SnapshotRestoreParam1 param = new SnapshotRestoreParam1();
                List<SnapshotLocator> source = new List<SnapshotLocator>();
                SnapshotLocator item = new SnapshotLocator();
                item.SnapshotName = strSnapshot;
                item.AccessPoint = resource;
                source.Add(item);
                // A new one-element array is made for each disk, so each parameter names only its
                // own disk.
                SDStorageResource[] resourceArray = new SDStorageResource[1];
                resourceArray[0] = resource;
                param.StorageResources = resourceArray;
                param.Snapshots = source.ToArray();
                param.ForceRestore = bSMBResource;
                param.ForceRestoreSpecified = bSMBResource;
                param.VolumeBasedRestore = VolumeBasedRestore1.SDRSVolumeBased_Disallowed;
                param.FileLevelRestore = FileLevelRestore.SDRSFileBased_Disallowed;
                param.FileLevelRestoreSpecified = true;
                inParams.Add(param);
            }
             req.SnapshotRestoreParams = inParams.ToArray();
          
            try
            {
                if (!this.InitSDSnapShotClient(ref this.m_proxy))
                {
                    return false;
                }
                // The whole request succeeds or fails on the reply's single SDError. There are no
                // per-disk results to read.
                SDSnapshotRestoreResponse1 resp = this.m_proxy.SDSnapshotRestore(req);
                if (resp.Message.SDError != 0)
                {
                    this.NotifyClientEvent("Snapshot restore failed.");
                    FaultException<SDMessage> exc = new FaultException<SDMessage>(resp.Message, resp.Message.Message);
                    this.DisplayErrorMessage(exc);
                    return false;
                }
                this.NotifyClientEvent("Snapshot restore completed successfully.");
                return true;
            }
            catch (FaultException<SDMessage> faultException)
            {
                this.DisplayErrorMessage(faultException, false);
            }
            catch (FaultException exception)
            {
                string msg = "SDAPI Fault Exception";
                this.DisplayErrorMessage(msg, exception, false);
            }
            catch (CommunicationException exception2)
            {
                this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
            }
            catch (Exception exception3)
            {
                this.DisplayErrorMessage("SDAPI restore snapshot exception", exception3);
                this.NotifyClientException(fctName, exception3);
            }
            return false;
        }
        /// <summary>
        /// Connects strSnapshot for the converted resources and appends the names of the new
        /// resources to pNewLUNList, creating the list when it is null.
        /// </summary>
        public bool MountSDSnapshot(List<string> pLUNList, string strSnapshot, bool bUseDrvLetterIfAvail, string strMountPointDir, string strHost, string strMirrDestFiler, string strMirrDestVol, bool bShare, string strClusterGroup, ref List<string> pNewLUNList, bool bIgnoreLicense)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::MountSDSnapshot";
            SDStorageResource[] pAccessPoints = null;
            try
            {
                pAccessPoints = null;
                bool isMDS = false;
                this.ConvertToSDStorageResource(pLUNList, ref pAccessPoints, null, false, ref isMDS);
                SDSnapshotConnectRequest1 req = new SDSnapshotConnectRequest1();
                req.SnapshotConnectParams = new SnapshotConnectParams1();

                // Starts false and is set by any CIFS share. A list that mixes shares and LUNs is
                // therefore sent entirely in volume-clone mode.
                bool isFlexClone = false;
                List<SnapshotLocator> snapLocators = new List<SnapshotLocator>();
                foreach (SDStorageResource pLuns in pAccessPoints)
                {
                    // Any CIFS share resource switches the whole request to volume-clone mode,
                    // which uses the mount directory as a name prefix and sends no LUN mappings.
                    if (pLuns.ResourceType == ResourceType.RESOURCE_SDCIFS_SHARE)
                        isFlexClone = true;

                    SnapshotLocator item = new SnapshotLocator();
                    item.SnapshotName = strSnapshot;
                    // One progress event per resource, each naming the same snapshot.
                    NotifyClientEvent("Mounting snapshot: " + item.SnapshotName, false);
                    item.AccessPoint = pLuns;
                    // Empty strings rather than null when there is no mirror destination, so the
                    // locator fields are always set.
                    item.StorageSystemName = strMirrDestFiler != null ? strMirrDestFiler : "";
                    item.StorageVolumeName = strMirrDestVol != null ? strMirrDestVol : "";

                    snapLocators.Add(item);
                }
                // Every locator names the same snapshot and, when given, the same mirror
                // destination filer and volume.
                req.SnapshotConnectParams.SnapshotToConnect = snapLocators.ToArray();

                req.SnapshotConnectParams.RemoteHostName = strHost;
                //If Volume is a SnapMirror Destination then set 
                // strMirrDestFiler and strMirrDestVol values
                // and initialize SnapshotConnectParams.SnapMirrorDestination = true
                // else leave both variables null  and initialize  SnapshotConnectParams.SnapMirrorDestination = false
                if (!string.IsNullOrEmpty(strMirrDestFiler) && !string.IsNullOrEmpty(strMirrDestVol))
                {
                    // Needs both strMirrDestFiler and strMirrDestVol non-empty. With only one set,
                    // the locators still carry it but the destination flag is not sent.
                    req.SnapshotConnectParams.SnapMirrorDestination = true;
                    req.SnapshotConnectParams.SnapMirrorDestinationSpecified = true;
                }

                // LUN mode: bUseDrvLetterIfAvail feeds AutoName, and the clone level is fixed at
                // SDCloneLevel_ImmediateFlexClone. Each is sent with its Specified flag.
                if (!isFlexClone)
                {
                    req.SnapshotConnectParams.AutoName = bUseDrvLetterIfAvail;
                    req.SnapshotConnectParams.AutoNameSpecified = true;
                    req.SnapshotConnectParams.CloneLevel = CloneLevel.SDCloneLevel_ImmediateFlexClone;
                    req.SnapshotConnectParams.CloneLevelSpecified = true;
                    // bShare goes both on the request and on the mapping below.
                    req.SnapshotConnectParams.Shared = bShare;
                    req.SnapshotConnectParams.SharedSpecified = true;

                    List<StorageResourceMapping1> mappingList = new List<StorageResourceMapping1>();
                    StorageResourceMapping1 mapping = new StorageResourceMapping1();
                    // The cluster group is sent only for shared mounts.
                    if (bShare && !string.IsNullOrEmpty(strClusterGroup))
                    {
                        mapping.ClusterGroupName = strClusterGroup;
                    }
                    // Only the first resource is mapped to the mount point. Any other LUNs in the
                    // list get no explicit mapping.
                    mapping.OriginalStorageResource = pAccessPoints[0];
                    mapping.NewStorageResource = new SDStorageResource();
                    mapping.NewStorageResource.ResourceName = strMountPointDir;
                    // The new resource is always typed RESOURCE_LUN_QTREE and named by
                    // strMountPointDir, whatever the original resource's type.
                    mapping.NewStorageResource.ResourceType = ResourceType.RESOURCE_LUN_QTREE;
                    mapping.Shared = bShare;
                    mapping.SharedSpecified = true;
                    mappingList.Add(mapping);
                    req.SnapshotConnectParams.StorageResourceMappings = mappingList.ToArray();
                }
                else
                {
                    // Volume-clone mode sets only the name prefix. Auto-name, clone level, sharing
                    // and mappings stay unset, so bUseDrvLetterIfAvail, bShare and strClusterGroup
                    // have no effect here.
                    req.SnapshotConnectParams.PrefixForVolumeCloneName = strMountPointDir;
                }
                // The license-ignore flag is sent only when true. False leaves the field off the
                // wire.
                req.SnapshotConnectParams.IgnoreCloneLicenseSpecified = bIgnoreLicense;
                req.SnapshotConnectParams.IgnoreCloneLicense = bIgnoreLicense;

                SDSnapshotConnectResponse1 resp = null;
                try
                {
                    // As in create, the proxy is made only after the request is fully built.
                    if (!this.InitSDSnapShotClient(ref this.m_proxy))
                    {
                        return false;
                    }

                    resp = this.m_proxy.SDSnapshotConnect(req);
                    if (resp.Message.SDError != 0)
                    {
                        this.NotifyClientEvent("Snapshot mount failed.");
                        FaultException<SDMessage> exc = new FaultException<SDMessage>(resp.Message, resp.Message.Message);
                        this.DisplayErrorMessage(exc);
                        return false;
                    }
                    // Success needs a connected-resources array. A success code without one
                    // returns false.
                    if (resp.ConnectedResources != null)
                    {
                        // Created only when null. Names are appended after any entries already in
                        // the caller's list.
                        if (pNewLUNList == null)
                        {
                            pNewLUNList = new List<string>();

                            if (pNewLUNList == null)
                            {
                                this.NotifyClientEvent("Out of memory, null pointer.");
                                return false;
                            }
                        }
                        ConnectedResource1[] mappings = resp.ConnectedResources;
                        for (int i = 0; i < mappings.Length; i++)
                        {
                            ConnectedResource1 mapping = mappings[i];

                            // Entries without a mapping are skipped, so pNewLUNList may hold fewer
                            // names than resources mounted.
                            if (mapping.StorageResourceMapping == null)
                            {
                                continue;
                            }
                            
                            // NewStorageResource is read without a check. A mapping without one
                            // throws into the generic handler and leaves pNewLUNList partly
                            // filled.
                            if (mapping.StorageResourceMapping.NewStorageResource.ResourceName != null)
                            {
                                pNewLUNList.Add(mapping.StorageResourceMapping.NewStorageResource.ResourceName);
                            }
                        }
                        // Reported even when no names were added, since any connected-resources
                        // array counts as success.
                        this.NotifyClientEvent("Snapshot mount completed successfully.");
                        return true;
                    }
                    return false;
                }
                catch (FaultException<SDMessage> faultException)
                {
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                }
                catch (CommunicationException exception2)
                {
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    this.DisplayErrorMessage("SDAPI mount snapshot exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
                finally
                {
                    // Runs after success too. The new names were already copied into pNewLUNList
                    // as strings, so releasing the converted resources does not affect them.
                    this.DeleteSDStorageResource(pLUNList, ref pAccessPoints);
                    
                    if (req != null)
                    {
                        using (req as IDisposable)
                        {
                            req = null;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                this.DisplayErrorMessage("SnapManager Exception", "Failed to mount snapshot.", exc);
                this.NotifyClientException(fctName, exc);
            }
            finally
            {
            }
            return false;
        }
         /// <summary>
         /// Starts a clone split on the converted resources and returns 0 on success and E_FAIL on
         /// every failure path.
         /// </summary>
         public int SplitSDSnapshot(List<string> pLUNList)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::SplitSDSnapshot";
            SDStorageResource[] pAccessPoints = null;
            try
            {
                pAccessPoints = null;
                bool bGetSingleDevice = false;
                // No snapshot name and a false file flag are passed, so the paths are converted as
                // whole resources.
                base.ConvertToSDStorageResource(pLUNList, ref pAccessPoints, null,false, ref bGetSingleDevice);
                try
                {
                    // The split client is created before the estimate, so SplitSDCloneEstimate
                    // finds it already set and does not create its own.
                    if (!this.InitSDSplitClone(ref this.m_SDSplitCloneProxy))
                    {
                        return E_FAIL;
                    }
                    // The space estimate runs only for multi-device conversions. Single-device
                    // splits start without checking free space.
                    if (!bGetSingleDevice)
                    {
                        // A false estimate returns E_FAIL before any start request is sent. The
                        // estimate has already reported its reason.
                        if (!this.SplitSDCloneEstimate(pAccessPoints))
                        {
                            return E_FAIL;
                        }
                    }
                    SDCloneSplitStartRequest req = new SDCloneSplitStartRequest();
                    req.StorageResources = pAccessPoints;
                    // Blocking mode, so the start call returns after the split request is handled
                    // rather than immediately.
                    req.SplitMode = SplitMode.SDSplitBlocking;

                    // The split starts on the same resource array the estimate checked.
                    SDCloneSplitStartResponse resp = this.m_SDSplitCloneProxy.SDCloneSplitStart(req);

                    bool isSuccessfull = true;

                    // A reply with no results at all counts as success.
                    if (resp.SplitStartResults != null)
                    {
                        for (int i = 0; i < resp.SplitStartResults.Length; i++)
                        {
                            // Every result is checked and every error reported before failing, so
                            // all failing resources are shown together.
                            if ((resp.SplitStartResults[i].Message != null) && (resp.SplitStartResults[i].Message.SDError != 0))
                            {
                                isSuccessfull = false;
                                this.NotifyClientEvent("Snapshot split failed.");
                                FaultException<SDMessage> exc = new FaultException<SDMessage>(resp.SplitStartResults[i].Message, resp.SplitStartResults[i].Message.Message);
                                this.DisplayErrorMessage(exc);
                            }
                        }
                        if (!isSuccessfull)
                        {
                            return E_FAIL;
                        }
                    }
                    this.NotifyClientEvent("split operation initiated successfully on the LUN/share backed by snapshot.");
                    return 0;
                }
                catch (FaultException<SDMessage> faultException)
                {
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                }
                catch (CommunicationException exception2)
                {
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    this.DisplayErrorMessage("SDAPI split snapshot exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
                finally
                {
                    this.DeleteSDStorageResource(pLUNList, ref pAccessPoints);
                }
            }
            catch (Exception exc)
            {
                this.DisplayErrorMessage("SnapManager Exception", "Failed to split snapshot.", exc);
                this.NotifyClientException(fctName, exc);
            }
            finally
            {
            }
            // Reached only after a handled exception. All other paths return earlier.
            return E_FAIL;
        }

        /// <summary>
        /// Returns true only when the estimate reply holds results, none of them carries an error,
        /// and each required space is no more than its available space.
        /// </summary>
        public  bool SplitSDCloneEstimate(SDStorageResource[] pAccessPoints)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::SplitSDCloneEstimate";
            // These locals only hold exceptions on their way to DisplayErrorMessage. Nothing reads
            // them afterwards.
            FaultException<SDMessage> exc = null;
            FaultException<SDMessage> exc2 = null;
            FaultException exception = null;
            CommunicationException exception2 = null;
            Exception exception3 = null;
            // The return value. It is set true in one place only, after every result has passed.
            bool flag2 = false;
            try
            {
                if (!this.InitSDSplitClone(ref this.m_SDSplitCloneProxy))
                {
                    // If the split client cannot be created, the estimate reports success, and the
                    // later start call does the same check and returns E_FAIL.
                    return true;
                }

                SDCloneSplitEstimateRequest req = new SDCloneSplitEstimateRequest();
                // A false clone type with an empty snapshot name asks for an estimate on the
                // resources themselves, not on a named snapshot.
                req.CloneType = false;
                req.SnapshotName = string.Empty;
                req.StorageResources = pAccessPoints;

                // The estimate covers the same resource array that the split will start on.
                SDCloneSplitEstimateResponse resp = this.m_SDSplitCloneProxy.SDCloneSplitEstimate(req);
                   // A reply with no estimate results leaves the return value false, so the split
                   // does not start.
                   int num = ((resp.SplitEstimateResults != null) && (resp.SplitEstimateResults.Length > 0)) ? 1 : 0;
                bool flag = num != 0;
                if (flag)
                {
                    // All results are walked even after one fails, so every problem is reported.
                    for (int i = 0; i < resp.SplitEstimateResults.Length; i++)
                    {
                        // The error check comes first, so a result with an error is never also
                        // compared on space.
                        if ((resp.SplitEstimateResults[i].Message != null) && (resp.SplitEstimateResults[i].Message.SDError != 0))
                        {
                             flag = false;
                            this.NotifyClientEvent("Estimation for split operation failed.");
                            exc = new FaultException<SDMessage>(resp.SplitEstimateResults[i].Message, resp.SplitEstimateResults[i].Message.Message);
                            this.DisplayErrorMessage(exc);
                        }
                        else if (Convert.ToInt64(resp.SplitEstimateResults[i].RequiredSpace) > Convert.ToInt64(resp.SplitEstimateResults[i].AvailableSpace))
                        {
                            // For example, 10 required against 8 available fails here, while 8
                            // against 10, or equal sizes, pass.
                            flag = false;
                            this.NotifyClientEvent("Space is not available in the aggregate for split.");
                            exc2 = new FaultException<SDMessage>(resp.SplitEstimateResults[i].Message, resp.SplitEstimateResults[i].Message.Message);
                            this.DisplayErrorMessage(exc2);
                        }
                    }
                    if (flag)
                    {
                        this.NotifyClientEvent("Split clone estimation retrieved successfully.");
                        flag2 = true;
                    }
                }
            }
            catch (FaultException<SDMessage> exception4)
            {
                exc = exception4;
                this.DisplayErrorMessage(exc);
            }
            catch (FaultException exception5)
            {
                exception = exception5;
                this.DisplayErrorMessage("SDAPI Fault Exception", exception);
            }
            catch (CommunicationException exception6)
            {
                exception2 = exception6;
                this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
            }
            catch (Exception exception7)
            {
                exception3 = exception7;
                this.DisplayErrorMessage("SDAPI split snapshot exception", exception3);
                this.NotifyClientException(fctName, exception3);
            }
            finally
            {
            }
            return flag2;
        }


        /// <summary>
        /// Disconnects the converted resources and returns 0 on success, a separate code when the
        /// service rejects the disconnect, or E_FAIL for any other failure.
        /// </summary>
        public int DismountSDSnapshot(List<string> pLUNList, string strSnapshot, bool bIsUNC, bool bShare, bool bForceDisconnect)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::DismountSDSnapshot";
            SDStorageResource[] pAccessPoints = null;
            try
            {
                pAccessPoints = null;
                bool isSingleDevice = false;
                string snapshotToDisconnect = null;
                // UNC resources are converted without a snapshot name, and the shared and force
                // flags are left at their defaults.
                if (bIsUNC)
                {
                    snapshotToDisconnect = null;
                }
                else
                {
                    snapshotToDisconnect = strSnapshot;
                }
                this.ConvertToSDStorageResource(pLUNList, ref pAccessPoints, snapshotToDisconnect, false, ref isSingleDevice);
                SDSnapshotDisconnectRequest1 req = new SDSnapshotDisconnectRequest1();
                req.StorageResources = pAccessPoints;
                if (!bIsUNC)
                {
                    req.Shared = bShare;
                    req.ForceDisconnect = bForceDisconnect;
                }
                SDSnapshotDisconnectResponse1 resp = null;
                try
                {
                    if (!this.InitSDSnapShotClient(ref this.m_proxy))
                    {
                        return E_FAIL;
                    }
                    resp = this.m_proxy.SDSnapshotDisconnect(req);
                    if (resp.Message.SDError != 0)
                    {
                        this.NotifyClientEvent("Snapshot dismount failed.");
                        FaultException<SDMessage> exc = new FaultException<SDMessage>(resp.Message, resp.Message.Message);
                        this.DisplayErrorMessage(exc);
                        // A distinct code is returned when the service rejects the disconnect, so
                        // callers can tell it apart from E_FAIL, which means the call could not be
                        // made.
                        return -1073475471;
                    }
                    this.NotifyClientEvent("LUN/share backed by snapshot is dismounted successfully.");
                    return 0;
                }
                catch (FaultException<SDMessage> faultException)
                {
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                }
                catch (CommunicationException exception2)
                {
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    this.DisplayErrorMessage("SDAPI mount snapshot exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
                finally
                {
                    this.DeleteSDStorageResource(pLUNList, ref pAccessPoints);
                    if (req != null)
                    {
                        using (req as IDisposable)
                        {
                            req = null;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                this.DisplayErrorMessage("SnapManager Exception", "Failed to mount snapshot.", exc);
                this.NotifyClientException(fctName, exc);
            }
            finally
            {
            }
            // Reached after a handled exception, including a throw from the conversion.
            return E_FAIL;
        }
        /// <summary>
        /// Renames strOldSnapshot to strNewSnapshot on every access point in one request. True
        /// needs a non-empty result array with no error code other than 0 or 1.
        /// </summary>
        public bool RenameSDSnapShot2(SDStorageResource[] pAccessPoints, string strOldSnapshot, string strNewSnapshot)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::RenameSDSnapShot2";
            try
            {
                SDSnapshotsRenameRequest req = new SDSnapshotsRenameRequest();
                List<SnapshotRenameParams> renameParms = new List<SnapshotRenameParams>();

                // A null array throws here into the outer handler, which returns false.
                foreach (SDStorageResource strRes in pAccessPoints)
                {
                    SnapshotRenameParams param = new SnapshotRenameParams();
                    param.OldSnapshot = new SnapshotLocator();
                    param.OldSnapshot.SnapshotName = strOldSnapshot;
                    param.OldSnapshot.AccessPoint = strRes;
                    param.NewSnapshotName = strNewSnapshot;
                    renameParms.Add(param);
                 }
                req.inParams = renameParms.ToArray();

                SDSnapshotsRenameResponse resp = null;
                try
                {
                    if (!this.InitSDSnapShotClient(ref this.m_proxy))
                    {
                        return false;
                    }
                    resp = this.m_proxy.SDSnapshotsRename(req);
                    bool flag = true;
                    SnapshotRenameResult[] renameResults = resp.renameResults;
                    // An empty or missing result array is failure.
                    if ((renameResults != null) && (renameResults.Length > 0))
                    {
                        foreach (SnapshotRenameResult snapshot1 in renameResults)
                        {
                            // As with batched deletes, error code 1 is accepted alongside 0.
                            if (((snapshot1 != null) && (snapshot1.Message != null)) && ((snapshot1.Message.SDError != 0) && (snapshot1.Message.SDError != 1)))
                            {
                                flag = false;
                                if (!string.IsNullOrEmpty(snapshot1.Message.Message))
                                {
                                    this.NotifyClientEvent(snapshot1.Message.Message);
                                    this.NotifyClientEvent(snapshot1.Message.SDError.ToString());
                                }
                            }
                        }
                        // Reached only with a non-empty array. A null or empty one falls through
                        // to false.
                        return flag;
                    }
                    return false;
                }
                catch (FaultException<SDMessage> faultException)
                {
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                }
                catch (CommunicationException exception2)
                {
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    this.DisplayErrorMessage("SDAPI rename snapshot exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
                finally
                {
                    if (req != null)
                    {
                        using (req as IDisposable)
                        {
                             req = null;
                        }
                     }
                 }
            }
            catch (Exception exc)
            {
                this.DisplayErrorMessage("SnapManager Exception", "Failed to rename snapshot.", exc);
                this.NotifyClientException(fctName, exc);
            }
            finally
            {
            }
            return false;
        }

        /// <summary>
        /// Renames the snapshot with one request per access point through the second snapshot
        /// client. Any reply with no message or a non-zero SDError makes the result false.
        /// </summary>
        public bool RenameSDSnapShot3(SDStorageResource[] pAccessPoints, string strOldSnapshot, string strNewSnapshot)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::RenameSDSnapShot3";
            bool flag = true;

            foreach (SDStorageResource resource in pAccessPoints)
            {
                SDSnapshotRenameRequest req = new SDSnapshotRenameRequest();
                SnapshotLocator locator = new SnapshotLocator();
                // req.OldSnapshot and locator are the same object, so setting the name through one
                // and the access point through the other fills a single locator.
                req.OldSnapshot = locator;
                locator.SnapshotName = strOldSnapshot;
                req.OldSnapshot.AccessPoint = resource;
                req.NewSnapshotName = strNewSnapshot;

                try
                {
                    // Creates the client on the first pass only. A failure returns false without
                    // trying the remaining resources, and earlier renames stay done.
                    if (!this.InitSDSnapShotClient2(ref this.m_snapShotProxy))
                    {
                        return false;
                    }
                    SDSnapshotRenameResponse resp = this.m_snapShotProxy.SDSnapshotRename(req);
                    SDMessage message = resp.Message;
                    int num = ((message != null) && (message.SDError == 0)) ? 1 : 0;
                    bool flag2 = num != 0;
                    if (!flag2)
                    {
                        message = resp.Message;
                        if ((message != null) && !string.IsNullOrEmpty(message.Message))
                        {
                            this.NotifyClientEvent(resp.Message.Message);
                        }
                    }
                    // One failed rename makes the result false while the rest are still attempted.
                    flag &= flag2;
                }
                catch (FaultException<SDMessage> faultException)
                {
                    this.DisplayErrorMessage(faultException, false);
                }
                catch (FaultException exception)
                {
                    string msg = "SDAPI Fault Exception";
                    this.DisplayErrorMessage(msg, exception, false);
                }
                catch (CommunicationException exception2)
                {
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    this.DisplayErrorMessage("SDAPI RenameSDSnapShot3 exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
            }
            return flag;
        }

        /// <summary>
        /// Renames the snapshot on the resources converted from pLUNList, in one batched request
        /// for a single-device conversion and per resource otherwise, then releases the resources.
        /// </summary>
        public bool RenameSDSnapshot(List<string> pLUNList, string strSnapshot, string strNewSnapshot)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::RenameSDSnapshot";
            SDStorageResource[] pAccessPoints = null;
            try
            {
                bool isSingleDevice = false;
                base.ConvertToSDStorageResource(pLUNList, ref pAccessPoints, null, false, ref isSingleDevice);
                bool status = false;
                // A single-device conversion renames in one batched request. Otherwise each
                // resource is renamed separately.
                if (isSingleDevice)
                {
                    status = this.RenameSDSnapShot2(pAccessPoints,strSnapshot,strNewSnapshot);
                }
                else
                {
                    status = this.RenameSDSnapShot3(pAccessPoints, strSnapshot, strNewSnapshot);
                }
                return status;
            }
            catch (Exception exc)
            {
                this.DisplayErrorMessage("SnapManager Exception", "Failed to delete snapshot.", exc);
                this.NotifyClientException(fctName, exc);
            }
            finally
            {
                this.DeleteSDStorageResource(pLUNList, ref pAccessPoints);
             }
            return false;
        }
        /// <summary>
        /// Builds storage details for an SMB share footprint. Null means the footprint is
        /// incomplete, its volume is missing, or a cast failed.
        /// </summary>
        public SmSQLActiveStorage GetSMBStorage(SDStorageFootprint pFootprint, Dictionary<string, int> licDictionary)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::GetSMBStorage";
            // The host resource and the storage-system resource must both be present. Otherwise
            // null is returned without any event.
            if ((pFootprint != null) && (pFootprint.HostResource != null) && (pFootprint.StorageSystemResource != null))
            {
                try
                {
                    // Direct casts throw on another resource type, and the handler below turns
                    // that into a null result.
                    SDCIFSShare share1 = (SDCIFSShare)pFootprint.HostResource;
                    SDStorageSystemDirectory dir1 = (SDStorageSystemDirectory)pFootprint.StorageSystemResource;
                    if ((dir1 != null) && (share1 != null))
                    {
                        int weldeFenLicense = 0;
                        // License keys are looked up in lower case, so the dictionary must be
                        // keyed by lower-case system names. A missing system gives license 0.
                        if (((dir1.StorageSystemId != null) && (dir1.StorageSystemId.Name != null)) && licDictionary.ContainsKey(dir1.StorageSystemId.Name.ToLower()))
                        {
                            // With a null licDictionary, ContainsKey throws when the system name
                            // is set, and the handler below turns that into null.
                            weldeFenLicense = licDictionary[dir1.StorageSystemId.Name.ToLower()];
                        }
                        this.NotifyClientEvent(share1.ResourceName, true);
                        this.NotifyClientEvent(share1.Path, true);
                        this.NotifyClientEvent(dir1.ResourceName, true);
                        this.NotifyClientEvent(share1.Volume, true);
                        // Checked only after the names above were sent as events, so those events
                        // appear even when null is returned.
                        if (dir1.Volume == null)
                        {
                            this.NotifyClientEvent("pSys->volume is nullptr.", true);
                            return null;
                        }
                        this.NotifyClientEvent(dir1.Volume.ResourceName, true);
                        // Built only once every required part is known to be present.
                        SmSQLActiveStorage storage = new SmSQLActiveStorage();
                        storage.strVServerName = share1.VServer;
                        string path = share1.ResourceName;
                        storage.strPath = path;
                        // The path always ends with a backslash, which the share-name suffix
                        // checks below rely on.
                        if (!path.EndsWith("\\"))
                        {
                            storage.strPath = storage.strPath + "\\";
                        }
                        storage.strVolumeName = dir1.Volume.Name;
                        // Each nullable volume flag falls back to false when the service leaves it
                        // unset.
                        storage.bIsSnapmirrorSource = (dir1.Volume.SnapMirrorSource.HasValue) ? dir1.Volume.SnapMirrorSource.Value : false;
                        storage.bSnapMirrorDest = (dir1.Volume.SnapMirrorDest.HasValue) ? dir1.Volume.SnapMirrorDest.Value : false;
                        storage.bSnapVaultPrimary = (dir1.Volume.SnapVaultPrimary.HasValue) ? dir1.Volume.SnapVaultPrimary.Value : false;
                        storage.bSnapVaultSecondary = (dir1.Volume.SnapVaultSecondary.HasValue) ? dir1.Volume.SnapVaultSecondary.Value : false;
                        storage.bIsFlexClone = (dir1.Volume.IsFlexClone.HasValue) ? dir1.Volume.IsFlexClone.Value : false;
                        storage.bFlexCloneEnabled = (dir1.Volume.FlexCloneEnabled.HasValue) ? dir1.Volume.FlexCloneEnabled.Value : false;
                        // Only the exact mode string Cluster counts as clustered. Anything else,
                        // including null, is treated as 7-mode.
                        FilerType eSystemType = (dir1.StorageSystemId.Mode == "Cluster") ? FilerType.C_MODE : FilerType.SEVEN_MODE;
                        storage.eFilerType = eSystemType;
                        
                        storage.bGaldaLorDisk = true;
                        // SMB storage is flagged as a snapshot only when its volume is a
                        // FlexClone.
                        storage.bSnapshot = storage.bIsFlexClone;
                        // Local-disk attributes do not apply to a share, so boot disk, RWS files,
                        // sharing and mount points are fixed at false, and NTFS at true.
                        storage.bBootOrSystemDisk = false;
                        storage.bDoesVolumeHaveRWSFiles = false;
                        storage.bShared = false;
                        storage.bVolumeHasMountPoints = false;
                        storage.bHasNTFS = true;
                        storage.eType = StorageType.eSMBType;
                        // The int license is cast to uint, so a negative stored value wraps. For
                        // example, -1 becomes 4294967295.
                        storage.dwWeldeFenLicense = (uint)weldeFenLicense;
                        // An unset clone level gives 0.
                        storage.lCloneLevel = (dir1.Volume.FlexCloneLevel.HasValue) ? ((uint)dir1.Volume.FlexCloneLevel.Value) : 0;
                        storage.bLeafClone = (dir1.Volume.IsLeaf.HasValue) ? dir1.Volume.IsLeaf.Value : false;

                        // Administrative shares are not marked as share disks. For example, the
                        // path \\srv\admin$\ matches here.
                        if (storage.strPath.EndsWith("\\ipc$\\") || storage.strPath.EndsWith("\\admin$\\"))
                        {
                            storage.bGaldaLorDisk = false;
                        }
                        return storage;
                    }
                    return null;
                }
                catch (Exception exc)
                {
                    this.DisplayErrorMessage("SDAPI GetSMBStorage exception", exc);
                    this.NotifyClientException(fctName, exc);
                }
                return null;
            }
            return null;

        }

        /// <summary>
        /// Builds storage details for a local filesystem footprint. Null comes back for a missing
        /// footprint or host resource, an unnamed resource, a share disk, or a failed cast.
        /// </summary>
        public SmSQLActiveStorage GetLocalStorage(SDStorageFootprint pFootprint, Dictionary<string, int> licDictionary)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::GetLocalStorage";
            if ((pFootprint != null) && (pFootprint.HostResource != null))
            {

                try
                {
                    // A direct cast. A host resource of another type throws InvalidCastException
                    // into the handler below, which returns null.
                    SDFilesystem filesystem1 = (SDFilesystem)pFootprint.HostResource;
                    if (filesystem1 == null)
                    {
                        return null;
                    }
                    if (filesystem1.ResourceName == null)
                    {
                        this.NotifyClientEvent("Resource name is null", true);
                        return null;
                    }
                    // Share disks are rejected here and handled by the SMB path instead.
                    bool flag1 = filesystem1.GaldaLorDisk != null ? filesystem1.GaldaLorDisk.Value : false;
                    if (flag1)
                    {
                        return null;
                    }
                    
                    SmSQLActiveStorage storage = new SmSQLActiveStorage();
                    string path = filesystem1.ResourceName;
                    storage.strPath = path;
                    // A drive root keeps only its letter. For example, D:\ becomes D, while a
                    // deeper path such as D:\mnt\ is left whole.
                    if (path.EndsWith(":\\"))
                    {
                        string str3 = storage.strPath.Replace(":\\", "");
                        storage.strPath = str3;
                        storage.strPath = str3.Trim();
                    }
                    // Storage-system fields are cleared, because a local disk in this result has
                    // no server, volume or replication relationships.
                    storage.wszStoragePath = null;
                    storage.strVServerName = null;
                    storage.strVolumeName = null;
                    storage.bIsSnapmirrorSource = false;
                    storage.bSnapMirrorDest = false;
                    storage.bSnapVaultPrimary = false;
                    storage.bSnapVaultSecondary = false;
                    storage.bIsFlexClone = false;
                    storage.bFlexCloneEnabled = false;
                    // -1 marks a disk with no reported id.
                    storage.iDiskID = (filesystem1.DiskID.HasValue) ? filesystem1.DiskID.Value : -1;
                    storage.strDiskSerialNum = filesystem1.DiskSerialNumber;
                    storage.bGaldaLorDisk = false;
                    // Each nullable filesystem flag falls back to false when it is unset.
                    storage.bSnapshot = (filesystem1.Snapshot.HasValue) ? filesystem1.Snapshot.Value : false;
                    storage.bBootOrSystemDisk = (filesystem1.BootOrSystemDisk.HasValue) ? filesystem1.BootOrSystemDisk.Value : false;
                    storage.bDoesVolumeHaveRWSFiles = (filesystem1.VolumeHasRWSFiles.HasValue) ? filesystem1.VolumeHasRWSFiles.Value : false;
                    storage.bShared = (filesystem1.Shared.HasValue) ? filesystem1.Shared.Value : false;
                    storage.bVolumeHasMountPoints = (filesystem1.VolumeHasMountPoints.HasValue) ? filesystem1.VolumeHasMountPoints.Value : false;
                    storage.bHasNTFS = (filesystem1.HasNTFS.HasValue) ? filesystem1.HasNTFS.Value : false;
                    // Marked as LUN storage, the counterpart of the eSMBType that GetSMBStorage
                    // sets.
                    storage.eType = StorageType.eLUNType;
                    return storage;
                 }
                catch (Exception exc)
                {
                    this.DisplayErrorMessage("SDAPI GetLocalStorage exception", exc);
                    this.NotifyClientException(fctName, exc);
                }
                return null;
            }
            return null;
        }
        #region SnapMirror

        /// <summary>
        /// Sends one mirror-update request per converted resource through the mirror proxy.
        /// strSnapshot is not placed in these requests.
        /// </summary>
        public bool SDSnapMirrorUpdate(List 
            <string> pLUNList, string strSnapshot)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::SDSnapMirrorUpdate";

            // An empty LUN list is failure, not a no-op.
            if (pLUNList == null || pLUNList.Count == 0)
            {
                return false;
            }
            // returnvalue follows only the latest resource, while isallsuccess remembers any
            // failure. Both must be true at the end.
            bool returnvalue = false;
            bool isallsuccess = true;
            SDStorageResource[] pAccessPoints = null;

            try
            {
                pAccessPoints = null;
                bool bGetSingleDevice = false;
                base.ConvertToSDStorageResource(pLUNList, ref pAccessPoints, null, false, ref bGetSingleDevice);
                for (int i = 0; i < pAccessPoints.Length; i++)
                {
                    SDSnapmirrorUpdateRequest sdReq = new SDSnapmirrorUpdateRequest();
                    // Each request carries just one converted resource.
                    sdReq.SDStorageResource = pAccessPoints[i];

                    SDSnapmirrorUpdateResponse updateResponce = null;
                    
                        // Returning here skips the remaining resources, and earlier updates are
                        // not undone.
                        if (!this.InitSDSnapMirrorProxy(ref this.m_SDSnapMirrorProxy))
                        {
                            return false;
                        }
                        updateResponce = this.m_SDSnapMirrorProxy.SDSnapmirrorUpdate(sdReq);



                        // Each resource is updated with its own request. isallsuccess records any
                        // failure, so one failure makes the final result false though the rest are
                        // still updated.
                        returnvalue = (updateResponce.Message.SDError == 0) ? true : false;
                        if (updateResponce.Message.SDError != 0)
                        {
                            this.NotifyClientEvent("Snapmirror update failed for " + pAccessPoints[i].ResourceName + ".");
                            FaultException<SDMessage> exception = new FaultException<SDMessage>(updateResponce.Message, updateResponce.Message.Message);
                            this.DisplayErrorMessage(exception);
                            isallsuccess = false;
                        }
                        else
                            returnvalue = true;
 
                   
                }

                // For example, with three resources where the second fails, returnvalue is true
                // from the third but isallsuccess is false, so false is returned.
                if (returnvalue == true && isallsuccess == true)
                    returnvalue = true;
                else
                    returnvalue = false;
            }
            catch (FaultException<SDMessage> exception)
            {
                base.DisplayErrorMessage(exception, false);
            }
            catch (FaultException exception2)
            {
                string msg = "SDAPI Fault Exception";
                base.DisplayErrorMessage(msg, exception2, false);
            }
            catch (CommunicationException exception3)
            {
                base.DisplayErrorMessage("SnapDrive Communication Error", exception3);
            }
            catch (Exception exception4)
            {
                base.DisplayErrorMessage("SDAPI Snapmirror Update exception", exception4);
                base.NotifyClientException(fctName, exception4);
            }

            return returnvalue;


        }
        /// <summary>
        /// Builds one relationship per source filer/volume pair, with a destination when
        /// destination lists are given. All of them go in one request, which is retried while the
        /// service reports another transfer in progress.
        /// </summary>
        public bool SDSnapMirrorUpdate(List<string> pFilerList,
                                       List<string> pVolumeList,
                                              string strSnapshot,
                                              List<string> pDestFilerList,
                                              List<string> pDestVolList,
                                    int nTimeOutInMinutes)
     
        {

            const string fctName = "SmSDBroker::CSmSDSnapShot::SDSnapMirrorUpdate";
            bool result = false;
            try
            {

                bool bDestVolumesPresent = false;
                // pVolumeList and pFilerList must not be null. A null list throws into the outer
                // handler, which returns false.
                int nElements = pVolumeList.Count;
                // Filer and volume lists are paired by index and must be the same length, or
                // nothing is sent.
                if (nElements != pFilerList.Count)
                    return false;

                // Destination lists are optional. When either is given, both must match the source
                // count, so relationships can be built by index.
                if (pDestFilerList!=null && pDestFilerList.Count > 0) //This conditions is when dest volume info is available
                {
                    // When pDestFilerList has entries, pDestVolList must not be null either. A
                    // null one throws here into the outer handler.
                    if (nElements == pDestVolList.Count && pDestVolList.Count == pDestFilerList.Count)
                        bDestVolumesPresent = true;
                    else
                        return false;

                }


                // One slot per pair, filled in list order, so relationship i joins pFilerList[i]
                // with pVolumeList[i].
                SnapMirrorRelationship[] pSnapmirrorRelationship = new  SnapMirrorRelationship[nElements];

                for (int ctr = 0; ctr < nElements; ctr++)
                {
                    pSnapmirrorRelationship[ctr] = new SnapMirrorRelationship();
                    pSnapmirrorRelationship[ctr].SourceStorageLocation = new  StorageVolume();
                    pSnapmirrorRelationship[ctr].SourceStorageLocation.StorageSystemName = pFilerList[ctr];
                    pSnapmirrorRelationship[ctr].SourceStorageLocation.StorageVolumeName = pVolumeList[ctr];

                    // Without destination lists, DestinationStorageLocation stays unset on every
                    // relationship.
                    if (bDestVolumesPresent)
                    {
                        pSnapmirrorRelationship[ctr].DestinationStorageLocation = new StorageVolume();
                        pSnapmirrorRelationship[ctr].DestinationStorageLocation.StorageSystemName = pDestFilerList[ctr];
                        pSnapmirrorRelationship[ctr].DestinationStorageLocation.StorageVolumeName = pDestVolList[ctr];
                         
                    }
                 }

                SDSnapmirrorUpdateRequest req = new SDSnapmirrorUpdateRequest();
                req.SourceSnapshotName = strSnapshot;
                // The same snapshot name is used as source and destination, so the transfer keeps
                // the name on the mirror.
                req.DestinationSnapshotName = strSnapshot;
                req.SnapMirrorRelationships = pSnapmirrorRelationship;


                SDSnapmirrorUpdateResponse resp = null;
                try
                {
                    // With nTimeOutInMinutes at 0 or less the retry loop never runs, so no update
                    // is sent and false is returned.
                    if (!this.InitSDSnapRemoteProxy(ref this.m_SDSnapRemoteProxy))
                    {
                        return false;
                    }
                    // Wait between retries in milliseconds. It is also divided by 1000 to advance
                    // the seconds counter, so it must stay a multiple of 1000 for the count to be
                    // exact.
                    int ms = 5000;
                    // Each pass either returns on success or a non-retryable error, or sleeps 5000
                    // ms and adds 5 to tm, so the budget counts only sleep time, not call time.
                    // For example, nTimeOutInMinutes = 2 allows at most 24 retries (120 / 5) after
                    // the first call.
                    for (int tm = 0; tm < nTimeOutInMinutes * 60; )
                    {
                         // The same request object is sent unchanged on every retry.
                         resp = this.m_SDSnapRemoteProxy.SDSnapmirrorUpdate(req);
                         result = (resp.Message.SDError == 0) ? true : false;
                        if (resp.Message.SDError != 0)
                        {
                            FaultException<SDMessage> exc = new FaultException<SDMessage>(resp.Message, resp.Message.Message);
                            result = false;
                            // Only a busy-transfer reply is retried. The match is on the message
                            // text, so a reworded service message would end the loop on the first
                            // busy reply.
                            if (true == exc.Message.Contains("Another transfer is in progress"))
                            {
                                this.NotifyClientEvent("Another update is in progress...");
                                this.NotifyClientEvent("Retrying to transfer snapshot: [" + strSnapshot + "] again....");
                                // Thread.Sleep blocks the calling thread for the whole wait.
                                Thread.Sleep(ms);

                                // Adds 5 per retry, since 5000 / 1000 is 5.
                                tm += (ms / 1000);
                                continue;
                            }
                            // A non-busy error is reported once here, and the loop then ends with
                            // result false.
                            this.NotifyClientEvent("Snapmirror update failed.");
                            this.DisplayErrorMessage(exc);
                        }
                        // Reached on success and on any error other than the busy-transfer one, so
                        // those end the loop after a single attempt.
                        break;
                    }
                }
                catch (FaultException<SDMessage> faultException)
                {
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                }
                catch (CommunicationException exception2)
                {
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    this.DisplayErrorMessage("SDAPI Snapmirror Update exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
                finally
                {
                    
                    // The request is disposed before the relationships it refers to are released.
                    if (req != null)
                    {
                        using (req as IDisposable)
                        {
                            req = null;
                        }
                     }

                    // nElements is the array length, so the index is always in range. Each
                    // relationship is released only after its source location.
                    for (int ctr = 0; ctr < nElements; ctr++)
                    {
                        if (pSnapmirrorRelationship != null && pSnapmirrorRelationship[ctr] != null && pSnapmirrorRelationship[ctr].SourceStorageLocation != null)
                        {
                            using (pSnapmirrorRelationship[ctr].SourceStorageLocation as IDisposable)
                            {
                                pSnapmirrorRelationship[ctr].SourceStorageLocation = null;
                            }
                        }


                        if (pSnapmirrorRelationship[ctr] != null)
                        {
                            using (pSnapmirrorRelationship[ctr] as IDisposable)
                            {
                                pSnapmirrorRelationship[ctr] = null;
                            }
                        }
                    }

                    if (pSnapmirrorRelationship != null)
                    {
                        pSnapmirrorRelationship = null;
                        pSnapmirrorRelationship = null;
                    }
              }
            }
            catch (Exception exc)
            {
                string msg = "Failed to update snapmirror";
                string caption = "SnapManager Exception";
                this.DisplayErrorMessage(caption, msg, exc, false);
                this.NotifyClientException(fctName, exc);
            }

            // Holds the outcome of the last attempt. If the budget runs out during busy retries it
            // stays false.
            return result;
        }

        /// <summary>
        /// Polls status for the filer/volume pairs until every reported relationship is in the
        /// SDSMRRS_SnapMirrored state, a status error comes back, or nTimeOutInMiliSec of wall time
        /// has passed.
        /// </summary>
        public bool SDGetSnapmirrorUpdateStatus(List<string> pVolumeList, 
                                                 List<string> pFilerList,
                                                 int nTimeOutInMiliSec)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::SDGetSnapmirrorUpdateStatus";
            bool result = false;
            try
            {

                // pVolumeList and pFilerList must not be null. They are paired by index and must
                // be the same length.
                int nVolumeCount = pVolumeList.Count;
                if ( nVolumeCount != pFilerList.Count)
                    return false;
                int nRelCount = nVolumeCount;
                StorageVolume[]  volume = new StorageVolume[nVolumeCount];

                for (int ctr = 0; ctr < nVolumeCount; ctr++)
                {
                    volume[ctr] = new StorageVolume();
                    volume[ctr].StorageSystemName = pFilerList[ctr];
                    volume[ctr].StorageVolumeName = pVolumeList[ctr];
                }
                SDSnapmirrorGetStatusRequest req = null ;
                SDSnapmirrorGetStatusResponse resp = null;
                try
                {
                    if (!this.InitSDSnapRemoteProxy(ref this.m_SDSnapRemoteProxy))
                    {
                        return false  ;
                    }
                    // Built once and reused for every poll.
                    req = new SDSnapmirrorGetStatusRequest(volume);
                    // With nTimeOutInMiliSec at 0 or less the loop below never runs, and false is
                    // returned without a status call.
                    DateTime tmstart = System.DateTime.Now;
                    int msSleep = 5 ;

                    // tm advances by msSleep (5 ms) per pass, but the loop is really bounded by
                    // the wall-clock check below, which also counts the time spent in each status
                    // call.
                    for (int tm = 0; tm < nTimeOutInMiliSec; )
                    {
                        // The sleep comes before each call, so even the first poll waits 5 ms.
                        Thread.Sleep(msSleep);

                        resp = this.m_SDSnapRemoteProxy.SDSnapmirrorGetStatus(req);
                        // A null response skips this branch, and the following access then throws,
                        // which the generic handler turns into a false result.
                        if (resp != null && resp.Message.SDError != 0)
                        {
                            this.NotifyClientEvent("Snapmirror get status failed.");
                            FaultException<SDMessage> exc = new FaultException<SDMessage>(resp.Message, resp.Message.Message);
                            DisplayErrorMessage(exc);
                            result = false;
                            break  ;
                        }

                        // resp is successfully populated when control reaches here
                        int nRelCount_Actual = resp.StorageVolumeSnapMirrorStatus.Length;
                        // Starts true and is cleared by any relationship not in the SnapMirrored
                        // state. One non-mirrored relationship out of many makes the whole poll
                        // report not ready.
                        result = true;

                        // A reply listing no relationships leaves result true, so the poll reports
                        // ready at once.
                        for (int indxRel = 0; indxRel < nRelCount_Actual; indxRel++)
                        {
                            SnapMirrorRelationshipStatus[] pRefStatus = resp.StorageVolumeSnapMirrorStatus[indxRel].SnapMirrorRelationshipStatus;
                            for (int ctr = 0; ctr < pRefStatus.Length; ctr++)
                            {
                                // Once any relationship fails the test, result stays false for
                                // every later entry in this poll.
                                if ((pRefStatus[ctr].SnapMirrorState == SnapMirrorState.SDSMRRS_SnapMirrored) && result)
                                    result = true;
                                else
                                    result = false;
                            }
                        }
                        TimeSpan tmElapsed = System.DateTime.Now.Subtract(tmstart);
                        double relMilliSec = tmElapsed.TotalMilliseconds;
                        // Success ends the poll at once. Otherwise it stops when wall time reaches
                        // the budget. For example, 10000 ms ends after about 10 s, however many 5
                        // ms sleeps fit in it.
                        if (result == true || relMilliSec >= nTimeOutInMiliSec)
                            break;

                        tm += msSleep ;
                    }

                }
                catch (FaultException<SDMessage> faultException)
                {
                    result = false;
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                    result = false;
                }
                catch (CommunicationException exception2)
                {
                    result = false;
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    result = false;
                    this.DisplayErrorMessage("SDAPI SDSnapmirrorGetStatusRequest exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
                finally
                {
                   // Releases every built volume whether the poll succeeded, failed or threw.
                   // nRelCount equals the array length, so the index stays in range.
                   for (int ctr = 0; ctr < nRelCount; ctr++)
                        {
                            if (volume != null)
                            {
                                StorageVolume pvol = volume[ctr];

                                if (pvol != null)
                                {
                                    using (pvol as IDisposable)
                                    {
                                        volume[ctr] = null;
                                    }
                                }
                            }
                        }

                        volume = null;
                        volume =  null;

                        // The request and the last reply are disposed after the volumes, when
                        // their types are IDisposable.
                        if (req != null)
                        {
                            using (req as IDisposable)
                            {
                                req = null;
                            }
                        }

                        if (resp != null)
                        {
                            using (resp as IDisposable)
                            {
                                resp = null;
                            }
                        }

                }
            }
            catch (Exception exc)
            {
                string msg = "Failed to get snapmirror status";
                string caption = "SnapManager Exception";
                this.DisplayErrorMessage(caption, msg, exc, false);
                this.NotifyClientException(fctName, exc);
            }

            // True only after a poll in which every listed relationship was mirrored. A status
            // error, a handled exception or a timeout gives false.
            return result;
        }


        /// <summary>
        /// Finds the named snapshot with the given version on each filer/volume pair, including
        /// copies on secondary storage, and replaces pLocatorList with one locator per snapshot the
        /// service returns.
        /// </summary>
        public bool SDDiscoverSnapshots(List<string> pVolumeList,
                                        List<string> pFilerList,
                                        string strSnapshot,
                                        List<string> strVersionUuid,
                                       ref List<SmSnapshotLocator> pLocatorList
                                       )
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::SDDiscoverSnapshots";
            bool result = false;
            try
            {

                int nVolumeCount = pVolumeList.Count;
                if (nVolumeCount != pFilerList.Count)
                    return false;
                int nRelCount = nVolumeCount;
                // Replaced once the list counts match, so later failures leave the caller an empty
                // list rather than its old one.
                pLocatorList = new List<SmSnapshotLocator>();

                SDDiscoverSnapshotsRequest req = new SDDiscoverSnapshotsRequest();
                SDDiscoverSnapshotsResponse resp = null;
                try
                {
                    // Asks for the named snapshot only, including copies on secondary storage.
                    req.IsGetAllSnapshots = false;
                    req.IsGetSecondarySnapshots = true;
                    // One locator per volume, paired by index with the filer and version lists.
                    // strVersionUuid must have at least as many entries as pVolumeList.
                    req.Snapshots = new SnapshotLocator[nVolumeCount];
                    for (int ctr = 0; ctr < nVolumeCount; ctr++)
                    {
                        req.Snapshots[ctr] = new SnapshotLocator();
                        // Every locator asks for the same snapshot name. Only system, volume and
                        // version differ from pair to pair.
                        req.Snapshots[ctr].SnapshotName = strSnapshot;
                        req.Snapshots[ctr].VersionUuid = strVersionUuid[ctr];
                        req.Snapshots[ctr].StorageSystemName = pFilerList[ctr];
                        req.Snapshots[ctr].StorageVolumeName = pVolumeList[ctr];
                    }
                    // The request is filled before the client is made, so a short strVersionUuid
                    // throws first and leaves the later locator slots null.
                    if (!this.InitSDDiscoverClient(ref this.m_pDiscoverProxy))
                    {
                        return false;
                    }
                    resp = this.m_pDiscoverProxy.SDDiscoverSnapshots(req);
                   
                    // resp.Snapshots and each entry's Snapshot are read without checks. A reply
                    // that lacks them throws into the generic handler, which sets false.
                    for (int ctr = 0; ctr < resp.Snapshots.Length; ctr++)
                      {
                        SmSnapshotLocator Loc = new SmSnapshotLocator();
                        Loc.StorageSystemName = resp.Snapshots[ctr].Snapshot.StorageSystemName ;
                        Loc.StorageVolumeName = resp.Snapshots[ctr].Snapshot.StorageVolumeName;
                        Loc.SnapshotName = resp.Snapshots[ctr].Snapshot.SnapshotName;
                        Loc.VersionUuid = resp.Snapshots[ctr].Snapshot.VersionUuid;
                        pLocatorList.Add(Loc);
                       }
                    // True only when the service returned at least one locator. An empty reply
                    // counts as failure.
                    result = (pLocatorList.Count > 0) ? true : false;
                }
                catch (FaultException<SDMessage> faultException)
                {
                    result = false;
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    result = false;
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                }
                catch (CommunicationException exception2)
                {
                    result = false;
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    result = false;
                    this.DisplayErrorMessage("SDAPI SDDiscoverSnapshots exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
                finally
                {
                    // Releases each request locator. nRelCount equals the array length, so the
                    // index is in range.
                    for (int ctr = 0; ctr < nRelCount; ctr++)
                    {
                        // The null checks cover a fill that stopped partway, for example on a
                        // short strVersionUuid, which leaves the later slots empty.
                        if (req != null)
                        {
                            SnapshotLocator[] snapRequest = req.Snapshots;

                            if (snapRequest != null)
                            {
                                SnapshotLocator pvol = snapRequest[ctr];

                                if (pvol != null)
                                {
                                    using (pvol as IDisposable)
                                    {
                                        req.Snapshots[ctr] = null;
                                    }
                                }
                            }
                        }
                    }

                    if (req != null && req.Snapshots != null)
                    {
                        req.Snapshots = null;
                        req.Snapshots = null;

                        if (req != null)
                        {
                            using (req as IDisposable)
                            {
                                req = null;
                            }
                        }
                    }

                    if (resp != null)
                    {
                        using (resp as IDisposable)
                        {
                            resp = null;
                        }
                    }

                }
            }
            catch (Exception exc)
            {
                string msg = "Failed to get snapmirror status";
                string caption = "SnapManager Exception";
                this.DisplayErrorMessage(caption, msg, exc, false);
                this.NotifyClientException(fctName, exc);
            }

            return result;
        }

        /// <summary>
        /// Single-pair form. The list form does all the work, including replacing pLocatorList.
        /// </summary>
        public bool SDDiscoverSnapshots(string StorageVolumeName,
                                        string StorageSystemName,
                                        string strSnapshotName,
                                        string strVersionUuid,
                                       ref List<SmSnapshotLocator> pLocatorList
                                       )
        {

            List<string> pVolumeList = new List<string>() ;
            pVolumeList.Add(StorageVolumeName);

            List<string> pFilerList = new List<string>();
            pFilerList.Add(StorageSystemName);

            List<string> pVersionUuidList = new List<string>();
            pVersionUuidList.Add(strVersionUuid) ;

            // Single-volume form. It wraps each value in a one-item list, so the list form's
            // length checks always pass.
            return SDDiscoverSnapshots(pVolumeList,
                                       pFilerList,
                                       strSnapshotName,
                                       pVersionUuidList,
                                  ref pLocatorList );

        }

        /// <summary>
        /// Polls the source volumes named in an update reply with SDGetSnapmirrorUpdateStatus,
        /// using the same millisecond budget.
        /// </summary>
        public bool SDGetSnapmirrorUpdateStatusFromResponse(SDSnapmirrorUpdateResponse pSnapmirrorUpdateResponse, int nTimeOutInMiliSec)
        {
            List<string> pVolumeList = new List<string>();
            List<string> pFilerList = new List<string>();
            // Only the source side of each relationship is polled. Destination details in the
            // update reply are not used.
            int nRelCount = pSnapmirrorUpdateResponse.SnapMirrorRelationshipStatus.Length;

            // No handler here. A null reply, or a relationship without SnapMirrorRelationship or
            // SourceStorageLocation, throws straight to the caller.
            for (int ctr = 0; ctr < nRelCount; ctr++)
            {
                pFilerList.Add(pSnapmirrorUpdateResponse.SnapMirrorRelationshipStatus[ctr].SnapMirrorRelationship.SourceStorageLocation.StorageSystemName);
                pVolumeList.Add(pSnapmirrorUpdateResponse.SnapMirrorRelationshipStatus[ctr].SnapMirrorRelationship.SourceStorageLocation.StorageVolumeName);
            }

            // The filer and volume lists are built in step, so the called method's length check
            // always passes.
            return SDGetSnapmirrorUpdateStatus(pVolumeList, pFilerList, nTimeOutInMiliSec);
        }

        /// <summary>
        /// pLocatorList is passed by ref but only read.
        /// </summary>
        public bool SDSnapshotSetLabel(ref List<SmSnapshotLocator> pLocatorList,
                                      string strLabel)
        { 
            const string fctName = "SmSDBroker::CSmSDSnapShot::SDSnapshotSetLabel";
            bool result = false;
            try
            {

                // The request is filled before the client is made. A null entry in pLocatorList
                // throws at the copy below into the outer handler.
                var req = new SDSnapshotSetAttributesRequest();

                // One request locator per caller locator, same order. The label is applied to all
                // of them in one call.
                req.Snapshots = new SnapDrive.Nsf.Interfaces.SnapshotLocator[pLocatorList.Count];
                // An empty pLocatorList sends a request with no snapshots in it.
                for (int ctr = 0; ctr < pLocatorList.Count; ctr++)
                {
                    req.Snapshots[ctr] = new SnapDrive.Nsf.Interfaces.SnapshotLocator();
                    req.Snapshots[ctr].StorageSystemName = pLocatorList[ctr].StorageSystemName;
                    req.Snapshots[ctr].StorageVolumeName = pLocatorList[ctr].StorageVolumeName;
                    req.Snapshots[ctr].SnapshotName = pLocatorList[ctr].SnapshotName;
                    req.Snapshots[ctr].VersionUuid = pLocatorList[ctr].VersionUuid;
                }
                // The label is set once on the request and applies to every locator in it.
                req.Label = strLabel;

                 try
                {
                    if (!this.InitSDSnapShotClient(ref this.m_proxy))
                    {
                        return false;
                    }

                    var resp = this.m_proxy.SDSnapshotSetAttributes(req);
                      // Success is judged by SDError alone. No per-snapshot results are read.
                      result = (resp.Message.SDError == 0) ? true : false;
                    if (result == false)
                    {
                        this.NotifyClientEvent("Set label  failed.");
                        FaultException<SDMessage> exc = new FaultException<SDMessage>(resp.Message, resp.Message.Message);
                        this.DisplayErrorMessage(exc);
                        result = false;
                    }
                    
                  }
                catch (FaultException<SDMessage> faultException)
                {
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                }
                catch (CommunicationException exception2)
                {
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    this.DisplayErrorMessage("SDAPI SDSnapshotSetAttributes  exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
                finally
                {
                    // Runs even after a failed call. req.Snapshots was sized from
                    // pLocatorList.Count, so the index stays in range while the list is unchanged.
                    for(int ctr=0; ctr<pLocatorList.Count;ctr++)
                    {
                        SnapshotLocator[] snapLocales = req.Snapshots;

                        if (snapLocales != null)
                        {
                            SnapshotLocator pLocale = snapLocales[ctr];

                            if (pLocale != null)
                            {
                                using (pLocale as IDisposable)
                                {
                                    req.Snapshots[ctr] = null;

                                }

                            }
                        }
                        

                    }
                    if (req.Snapshots != null)
                    {
                        req.Snapshots = null;
                        req.Snapshots = null;


                    }
                     
                }
            }
            catch (Exception exc)
            {
                string msg = "Failed to set label snapmirror";
                string caption = "SnapManager Exception";
                this.DisplayErrorMessage(caption, msg, exc, false);
                this.NotifyClientException(fctName, exc);
            }

            // Stays false after any handled exception or a failed client.
            return result;
        }

        /// <summary>
        /// Queries relationship status for each filer/volume pair once and attaches every
        /// destination found to its source entry, whatever the relationship type.
        /// </summary>
        public bool SDGetSnapmirrorDestinations(List<string> pVolumeList, 
                                                List<string> pFilerList,
                                              ref List<SnapMirrorSource> pSnapMirrorSources)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::SDGetSnapmirrorDestinations";
            bool result = false;
            try
            {

                int nVolumeCount = pVolumeList.Count;
                if (nVolumeCount != pFilerList.Count)
                    return false;
                // One source entry per requested pair is created before the call. A pair with no
                // relationships in the reply stays in the list with an empty destination list.
                pSnapMirrorSources = new List<SnapMirrorSource>() ;
                
                int nRelCount = nVolumeCount;
                // The volume array and the source list are filled in the same loop, so index i
                // refers to the same pair in both.
                StorageVolume[] volume = new StorageVolume[nVolumeCount];

                for (int ctr = 0; ctr < nVolumeCount; ctr++)
                {
                    volume[ctr] = new StorageVolume();
                    volume[ctr].StorageSystemName = pFilerList[ctr];
                    volume[ctr].StorageVolumeName = pVolumeList[ctr];

                    // Each source starts with an empty destination list, so callers can read
                    // pDestinations without a null check.
                    SnapMirrorSource source = new SnapMirrorSource();
                    source.SourceServer = pFilerList[ctr];
                    source.SourceVolume = pVolumeList[ctr];
                    source.pDestinations = new List<SnapMirrorDestination>();
                    pSnapMirrorSources.Add(source);
                }
                SDSnapmirrorGetStatusRequest req = null;
                SDSnapmirrorGetStatusResponse resp = null;
                try
                {
                    if (!this.InitSDSnapRemoteProxy(ref this.m_SDSnapRemoteProxy))
                    {
                        return false;
                    }

                    // A single status call covers all requested volumes. There is no polling here.
                    req = new SDSnapmirrorGetStatusRequest(volume);
                    resp = this.m_SDSnapRemoteProxy.SDSnapmirrorGetStatus(req);
                    if (resp!=null && resp.Message.SDError != 0)
                    {
                        this.NotifyClientEvent("Snapmirror get status failed.");
                        FaultException<SDMessage> exc = new FaultException<SDMessage>(resp.Message, resp.Message.Message);
                        this.DisplayErrorMessage(exc);
                        return false;
                    }
              
                    // resp is successfully populated when control reaches here
                    int nRelCount_Actual = resp.StorageVolumeSnapMirrorStatus.Length;

                    for (int indxRel = 0; indxRel < nRelCount_Actual; indxRel++)
                    {
                        // Entries without both a volume name and a system name cannot be matched
                        // to a source and are skipped.
                        if (resp.StorageVolumeSnapMirrorStatus[indxRel].StorageVolume != null &&
                           !string.IsNullOrEmpty(resp.StorageVolumeSnapMirrorStatus[indxRel].StorageVolume.StorageVolumeName) &&
                           !string.IsNullOrEmpty(resp.StorageVolumeSnapMirrorStatus[indxRel].StorageVolume.StorageSystemName))
                        {
                            int ctr = 0;
                            for (; ctr < nVolumeCount; ctr++)
                            {
                                // Response volumes are matched back to the requested source pairs
                                // case-insensitively. Volumes the caller did not ask for are
                                // skipped by the check below.
                                if (string.Compare(pSnapMirrorSources[ctr].SourceVolume, resp.StorageVolumeSnapMirrorStatus[indxRel].StorageVolume.StorageVolumeName, true) == 0 &&
                                     string.Compare(pSnapMirrorSources[ctr].SourceServer, resp.StorageVolumeSnapMirrorStatus[indxRel].StorageVolume.StorageSystemName, true) == 0)
                                    break;
                            }
                            // No requested source matched this response entry, so its
                            // relationships are dropped.
                            if (ctr == nVolumeCount)
                                continue; // Continue with next relationship

                            SnapMirrorRelationshipStatus[] pRefStatus = resp.StorageVolumeSnapMirrorStatus[indxRel].SnapMirrorRelationshipStatus;
                            for (int rctr = 0; rctr < pRefStatus.Length; rctr++)
                            {
                                // Relationships with no destination location are skipped.
                                if (pRefStatus[rctr].SnapMirrorRelationship != null && pRefStatus[rctr].SnapMirrorRelationship.DestinationStorageLocation != null)
                                {
                                    // srv holds the volume name and volName the system name. The
                                    // assignments below cross them back, so DestinationServer gets
                                    // the system name and DestinationVolume the volume name.
                                    string srv = pRefStatus[rctr].SnapMirrorRelationship.DestinationStorageLocation.StorageVolumeName;
                                    string volName = pRefStatus[rctr].SnapMirrorRelationship.DestinationStorageLocation.StorageSystemName;
                                    if (!string.IsNullOrEmpty(srv) && !string.IsNullOrEmpty(volName))
                                    {
                                        SnapMirrorDestination dest = new SnapMirrorDestination();
                                        dest.DestinationServer = volName;
                                        dest.DestinationVolume = srv;
                                        // Idle and SnapMirrored both count as mirrored. Every
                                        // other state, including transferring ones, is reported as
                                        // unknown.
                                        dest.SnapMirrorState = (pRefStatus[rctr].SnapMirrorState == SnapMirrorState.SDSMRRS_SnapMirrored ||
                                                                pRefStatus[rctr].SnapMirrorState == SnapMirrorState.SDSMRRS_Idle) ? EnumSnapMirrorState.SNAPMIRROR_STATE_SNAPMIRRORED : EnumSnapMirrorState.SNAPMIRROR_STATE_UNKNOWN;
                                        // Destinations are appended in reply order, so a source
                                        // with several relationships gets several entries.
                                        pSnapMirrorSources[ctr].pDestinations.Add(dest);
                                   }

                                }
                            }
 
                        }
                     }
                     // Success means the status call worked. It does not mean any destination was
                     // found.
                     result = true;

                }
                catch (FaultException<SDMessage> faultException)
                {
                    result = false;
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                    result = false;
                }
                catch (CommunicationException exception2)
                {
                    result = false;
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    result = false;
                    this.DisplayErrorMessage("SDAPI SDSnapmirrorGetStatusRequest exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
 
            }
            catch (Exception exc)
            {
                string msg = "Failed to get snapmirror status";
                string caption = "SnapManager Exception";
                this.DisplayErrorMessage(caption, msg, exc, false);
                this.NotifyClientException(fctName, exc);
            }

            return result;
        }

        /// <summary>
        /// Same query and matching as the three-argument overload, but keeps either vault or
        /// non-vault destinations, depending on bRunVerifnOnDestVolumes.
        /// </summary>
        public bool SDGetSnapmirrorDestinations(List<string> pVolumeList,
                                                List<string> pFilerList,
                                              ref List<SnapMirrorSource> pSnapMirrorSources,
                                                bool       bRunVerifnOnDestVolumes)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::SDGetSnapmirrorDestinations";
            bool result = false;
            try
            {

                int nVolumeCount = pVolumeList.Count;
                if (nVolumeCount != pFilerList.Count)
                    return false;
                pSnapMirrorSources = new List<SnapMirrorSource>();

                int nRelCount = nVolumeCount;
                StorageVolume[] volume = new StorageVolume[nVolumeCount];

                for (int ctr = 0; ctr < nVolumeCount; ctr++)
                {
                    volume[ctr] = new StorageVolume();
                    volume[ctr].StorageSystemName = pFilerList[ctr];
                    volume[ctr].StorageVolumeName = pVolumeList[ctr];

                    SnapMirrorSource source = new SnapMirrorSource();
                    source.SourceServer = pFilerList[ctr];
                    source.SourceVolume = pVolumeList[ctr];
                    source.pDestinations = new List<SnapMirrorDestination>();
                    pSnapMirrorSources.Add(source);
                }
                SDSnapmirrorGetStatusRequest req = null;
                SDSnapmirrorGetStatusResponse resp = null;
                try
                {
                    if (!this.InitSDSnapRemoteProxy(ref this.m_SDSnapRemoteProxy))
                    {
                        return false;
                    }

                    req = new SDSnapmirrorGetStatusRequest(volume);
                    resp = this.m_SDSnapRemoteProxy.SDSnapmirrorGetStatus(req);
                    if (resp != null && resp.Message.SDError != 0)
                    {
                        this.NotifyClientEvent("Snapmirror get status failed.");
                        FaultException<SDMessage> exc = new FaultException<SDMessage>(resp.Message, resp.Message.Message);
                        this.DisplayErrorMessage(exc);
                        return false;
                    }

                    // resp is successfully populated when control reaches here
                    int nRelCount_Actual = resp.StorageVolumeSnapMirrorStatus.Length;

                    for (int indxRel = 0; indxRel < nRelCount_Actual; indxRel++)
                    {
                           // As in the other overload, entries lacking a volume or system name are
                           // skipped.
                           if (resp.StorageVolumeSnapMirrorStatus[indxRel].StorageVolume != null &&
                               !string.IsNullOrEmpty(resp.StorageVolumeSnapMirrorStatus[indxRel].StorageVolume.StorageVolumeName) &&
                               !string.IsNullOrEmpty(resp.StorageVolumeSnapMirrorStatus[indxRel].StorageVolume.StorageSystemName))
                         {
                           int ctr = 0;
                            for (; ctr < nVolumeCount; ctr++)
                            {
                                if (string.Compare(pSnapMirrorSources[ctr].SourceVolume, resp.StorageVolumeSnapMirrorStatus[indxRel].StorageVolume.StorageVolumeName, true) == 0 &&
                                     string.Compare(pSnapMirrorSources[ctr].SourceServer, resp.StorageVolumeSnapMirrorStatus[indxRel].StorageVolume.StorageSystemName, true) == 0)
                                    break;
                            }
                            if (ctr == nVolumeCount)
                                continue; // Continue with next relationship

                            SnapMirrorRelationshipStatus[] pRefStatus = resp.StorageVolumeSnapMirrorStatus[indxRel].SnapMirrorRelationshipStatus;
                            for (int rctr = 0; rctr < pRefStatus.Length; rctr++)
                            {
                                if (pRefStatus[rctr].SnapMirrorRelationship != null && pRefStatus[rctr].SnapMirrorRelationship.DestinationStorageLocation != null)
                                {
                                    string srv = pRefStatus[rctr].SnapMirrorRelationship.DestinationStorageLocation.StorageVolumeName;
                                    string volName = pRefStatus[rctr].SnapMirrorRelationship.DestinationStorageLocation.StorageSystemName;
                                    if (!string.IsNullOrEmpty(srv) && !string.IsNullOrEmpty(volName))
                                    {
                                        SnapMirrorDestination dest = new SnapMirrorDestination();
                                        dest.DestinationServer = volName;
                                        dest.DestinationVolume = srv;
                                        dest.SnapMirrorState = (pRefStatus[rctr].SnapMirrorState == SnapMirrorState.SDSMRRS_SnapMirrored ||
                                                                pRefStatus[rctr].SnapMirrorState == SnapMirrorState.SDSMRRS_Idle) ? EnumSnapMirrorState.SNAPMIRROR_STATE_SNAPMIRRORED : EnumSnapMirrorState.SNAPMIRROR_STATE_UNKNOWN;
                                        // Vault relationships are kept only when verification is
                                        // off, and all other types only when it is on. So each
                                        // call returns one kind of destination, never both.
                                        if (string.Compare(pRefStatus[rctr].SnapMirrorRelationshipType, "vault") == 0
                                            && bRunVerifnOnDestVolumes == false)
                                        {
                                            // Reached only for relationships typed vault. The
                                            // comparison is case-sensitive, so a type spelled
                                            // Vault goes to the other branch, and a null type
                                            // compares unequal to vault and counts as non-vault.
                                            pSnapMirrorSources[ctr].pDestinations.Add(dest);
                                        }
                                        else  if (string.Compare(pRefStatus[rctr].SnapMirrorRelationshipType, "vault") != 0
                                           && bRunVerifnOnDestVolumes == true )
                                        {
                                            pSnapMirrorSources[ctr].pDestinations.Add(dest);
                                        }
                                    }

                                }
                            }

                        }
                     }
                    // True means only that the status call worked. The filtering may leave every
                    // destination list empty.
                    result = true;

                }
                catch (FaultException<SDMessage> faultException)
                {
                    result = false;
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                    result = false;
                }
                catch (CommunicationException exception2)
                {
                    result = false;
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    result = false;
                    this.DisplayErrorMessage("SDAPI SDSnapmirrorGetStatusRequest exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }

            }
            catch (Exception exc)
            {
                string msg = "Failed to get snapmirror status";
                string caption = "SnapManager Exception";
                this.DisplayErrorMessage(caption, msg, exc, false);
                this.NotifyClientException(fctName, exc);
            }

            return result;
        }


        /// <summary>
        /// Lists snapshot info for the destination volume through the find-snapshot channel and
        /// returns true if any listed name matches strSnapshot.
        /// </summary>
        public bool IsSDSnapshotExistsOnDestVolume(string destVolume,
                                                   string destFiler,
                                                   string strSnapshot)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::IsSDSnapshotExistsOnDestVolume";
            bool result = false;
            try
            {

                // The locator carries the snapshot name with the destination filer and volume. No
                // access point or version is set.
                var req = new SDDiscoverySnapshotListInfoRequest();
               
                   req.Snapshot = new SnapshotLocator();
                    req.Snapshot.SnapshotName = strSnapshot;
                    req.Snapshot.StorageSystemName = destFiler;
                    req.Snapshot.StorageVolumeName = destVolume;

                SDDiscoverySnapshotListInfoResponse resp = null;
                try
                {
                    if (!this.InitSDFindSnapShot(ref this.m_pFindSnapshotProxy))
                    {
                        return false;
                    }
                    // The field holds the channel wrapper, and the call goes through its Proxy
                    // property.
                    resp = this.m_pFindSnapshotProxy.Proxy.SDDiscoverySnapshotListInfo(req);
                    // resp is successfully populated when control reaches here
                    
                    if (resp.Message.SDError != 0)
                    {
                        this.NotifyClientEvent("Snapshot Listing failed.");
                        FaultException<SDMessage> exception = new FaultException<SDMessage>(resp.Message, resp.Message.Message);
                        this.DisplayErrorMessage(exception);
                    }
                    
                    // A reported error does not end the check. Any snapshots returned are still
                    // scanned, and a reply with none leaves false.
                    if (resp.Snapshots != null)
                    {
                        SDStorageSnapshot[] pLists = resp.Snapshots;

                        for (int indx = 0; indx < pLists.Length; indx++)
                        {
                            SDStorageSnapshot pVol = pLists[indx];

                            // The name is compared without regard to case, so a snapshot differing
                            // only in case counts as present.
                            if (pVol != null && pVol.Snapshot.SnapshotName != null && string.Compare(pVol.Snapshot.SnapshotName, strSnapshot,true) == 0)
                            {
                                result = true;
                                break;
                            }
                        }

                    }
                }
                catch (FaultException<SDMessage> faultException)
                {
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                }
                catch (CommunicationException exception2)
                {
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    this.DisplayErrorMessage("SDAPI List snapshot info exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
            }
            catch (Exception exc)
            {
                string msg = "Failed to find snapshot.";
                string caption = "SnapManager Exception";
                this.DisplayErrorMessage(caption, msg, exc, false);
                this.NotifyClientException(fctName, exc);
            }
            return result;
        }

        /// <summary>
        /// Polls status until the chosen relationship is idle and mirrored and returns true only
        /// then. Without destination lists the first reported relationship is checked, and with
        /// them the relationship to the matching destination.
        /// </summary>
        public bool SDGetSnapmirrorTrasferStatus(List<string> pVolumeList,
                                                 List<string> pFilerList,
                                                 int nTimeOutInMiliSec,
                                                 List<string> pDestVolList,
                                                 List<string> pDestFilerList)    
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::SDGetSnapmirrorTrasferStatus";
            bool result = false;
            // Whole seconds, used only for the messages. For example, 2500 ms reports 2 seconds.
            int nTimeOutInsecs = nTimeOutInMiliSec / 1000;
            string tmOutMsg = "Getting snapmirror transfer status with a time out of " + nTimeOutInsecs.ToString() + " seconds";
            // Sent before any argument is checked, so it appears even when the method returns
            // false at once.
            NotifyClientEvent(tmOutMsg, false);
            result = false;
            
            try
            {

                int nVolumeCount = pVolumeList.Count;
                if (nVolumeCount != pFilerList.Count)
                    return false;

                bool bDestVolumesPresent = false;
                // Destination volumes are optional. When given, their count must match the source
                // count, because they are matched to sources by index.
                if (pDestVolList != null && pDestVolList.Count > 0)
                {
                    bDestVolumesPresent = true;
                    // pDestFilerList is not counted here, but it is indexed in step with
                    // pDestVolList below, so it needs at least as many entries as the source
                    // lists.
                    if (nVolumeCount != pDestVolList.Count || nVolumeCount != pFilerList.Count)
                        return false;

                }

                int nRelCount = nVolumeCount;
                StorageVolume[] volume = new StorageVolume[nVolumeCount];

                for (int ctr = 0; ctr < nVolumeCount; ctr++)
                {
                    volume[ctr] = new StorageVolume();
                    volume[ctr].StorageSystemName = pFilerList[ctr];
                    volume[ctr].StorageVolumeName = pVolumeList[ctr];
                }
                SDSnapmirrorGetStatusRequest req = null ;
                SDSnapmirrorGetStatusResponse resp = null;
                try
                {
                    if (!this.InitSDSnapRemoteProxy(ref this.m_SDSnapRemoteProxy))
                    {
                        return false;
                    }
                    req = new SDSnapmirrorGetStatusRequest(volume);
                    DateTime tmstart = System.DateTime.Now;
                    int msSleep = 5;

                    // The loop counter is advanced only by sleep time. The real stop is the
                    // elapsed-time check, which also includes time spent in each status call.
                    for (int tm = 0; tm < nTimeOutInMiliSec; )
                    {
                        // Unlike SDGetSnapmirrorUpdateStatus, the first request goes out before
                        // any sleep.
                        resp = this.m_SDSnapRemoteProxy.SDSnapmirrorGetStatus(req);
                        if (resp != null && resp.Message.SDError != 0)
                        {
                            this.NotifyClientEvent("Snapmirror get status failed.");
                            FaultException<SDMessage> exc = new FaultException<SDMessage>(resp.Message, resp.Message.Message);
                            DisplayErrorMessage(exc);
                            result = false;
                            break;
                        }

                        // resp is successfully populated when control reaches here
                        int nRelCount_Actual = resp.StorageVolumeSnapMirrorStatus.Length;
                        // isIdle starts true so the first relationship examined decides it alone.
                        // isAtleastOneInMatch records whether any relationship was examined at
                        // all.
                        bool isIdle = true;
                        bool isAtleastOneInMatch = false;
                        // Without destinations, only the first relationship of the first volume
                        // that reports any is checked. Every other volume and relationship is
                        // ignored for the idle test.
                        if (bDestVolumesPresent == false)
                        {
                            for (int indxRel = 0; indxRel < nRelCount_Actual; indxRel++)
                            {
                                SnapMirrorRelationshipStatus[] pRefStatus = resp.StorageVolumeSnapMirrorStatus[indxRel].SnapMirrorRelationshipStatus;
                                int ctr = 0;
                                // ctr stays 0, so only the first relationship is read, and a
                                // volume with no relationships is passed over.
                                if (pRefStatus.Length > 0)
                                {
                                    // The state must be SDSMRRS_SnapMirrored or SDSMRRS_Idle and
                                    // the transfer status SDSMRRS_Idle. A mirrored relationship
                                    // that is still transferring counts as not idle.
                                    if ((pRefStatus[ctr].SnapMirrorState == SnapMirrorState.SDSMRRS_SnapMirrored || 
                                        pRefStatus[ctr].SnapMirrorState == SnapMirrorState.SDSMRRS_Idle) && isIdle == true &&
                                          pRefStatus[ctr].SnapMirrorStatus == SnapMirrorStatus.SDSMRRS_Idle)
                                        isIdle = true;
                                    else
                                        isIdle = false;
                                    isAtleastOneInMatch = true;

                                    // Stops after the first volume with relationships, so the
                                    // result reflects that one relationship.
                                    break;

                                }

                            }

                        }
                        else
                        {
                            // With destinations, the first source pair found in the response whose
                            // listed relationship targets the same destination decides the result.
                            // Names are compared case-insensitively.
                            for (int indxRel = 0; indxRel < nRelCount; indxRel++)
                            {
                                // For each requested pair the reply's volumes are scanned in
                                // order, and the outer loop walks the requested pairs in order, so
                                // the earliest requested pair with a matching relationship decides
                                // the result.
                                for (int indxRel_Resp = 0; indxRel_Resp < nRelCount_Actual; indxRel_Resp++)
                                {
                                    // StorageVolume is read without a null check here. A reply
                                    // entry without one throws into the generic handler.
                                    if (string.Compare(pFilerList[indxRel], resp.StorageVolumeSnapMirrorStatus[indxRel_Resp].StorageVolume.StorageSystemName, true) == 0 &&
                                         string.Compare(pVolumeList[indxRel], resp.StorageVolumeSnapMirrorStatus[indxRel_Resp].StorageVolume.StorageVolumeName, true) == 0)
                                    {
                                        // This is the pair we are interested in...
                        SnapMirrorRelationshipStatus[] pRefStatus = resp.StorageVolumeSnapMirrorStatus[indxRel_Resp].SnapMirrorRelationshipStatus;
                                    for (int ctr = 0; ctr < pRefStatus.Length; ctr++)
                                    {
                                            // A relationship counts only if its destination system
                                            // and volume both match the destination lists at the
                                            // source pair's index, ignoring case.
                                            if (pRefStatus[ctr].SnapMirrorRelationship != null && pRefStatus[ctr].SnapMirrorRelationship.DestinationStorageLocation != null &&
                                                  
                                                 string.Compare(pDestFilerList[indxRel], pRefStatus[ctr].SnapMirrorRelationship.DestinationStorageLocation.StorageSystemName, true) == 0 &&
                                                 string.Compare(pDestVolList[indxRel], pRefStatus[ctr].SnapMirrorRelationship.DestinationStorageLocation.StorageVolumeName, true) == 0
                                                 
                                                 )
                                            {
                                                if ((pRefStatus[ctr].SnapMirrorState == SnapMirrorState.SDSMRRS_SnapMirrored || 
                                                    pRefStatus[ctr].SnapMirrorState == SnapMirrorState.SDSMRRS_Idle) && isIdle == true &&
                                                      pRefStatus[ctr].SnapMirrorStatus == SnapMirrorStatus.SDSMRRS_Idle)
                                                    isIdle = true;
                                                else
                                                    isIdle = false;
                                                isAtleastOneInMatch = true;

                                                break;  // Smirror relationship is found; no need to go any Further
                                            }
                                        }
                                        if (isAtleastOneInMatch)
                                            break; // go for next pair
                                    }
                                }
                                if (isAtleastOneInMatch)
                                    break;

                            }
                        }
                        // Success needs a relationship to be found and found idle. No matching
                        // relationship gives false, even though isIdle stays true.
                        result = isIdle && isAtleastOneInMatch;

                        TimeSpan tmElapsed = System.DateTime.Now.Subtract(tmstart);
                        double relMilliSec = tmElapsed.TotalMilliseconds;
                        // Idle ends polling even when no relationship matched, so an empty or
                        // unmatched response returns false at once instead of waiting for the
                        // timeout.
                        if (isIdle == true)
                            break;
                        // Measured against wall time from the first request, so slow status calls
                        // shorten the number of retries.
                        if ( relMilliSec >= nTimeOutInMiliSec)
                        {
                            int seconds = nTimeOutInsecs;
                            this.NotifyClientEvent("Snapmirror status is not Idle till " + seconds.ToString() + " seconds..  Operation TimedOut...");
                            break;
                        }

                        // Wait is 5 ms between polls, so a busy transfer produces a status request
                        // and a client message about every few milliseconds for the whole timeout.
                        Thread.Sleep(msSleep);
                        this.NotifyClientEvent("Snapmirror Status is not Idle, trying again.....");
                        tm += msSleep;
                    }

                }
                catch (FaultException<SDMessage> faultException)
                {
                    result = false;
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                    result = false;
                }
                catch (CommunicationException exception2)
                {
                    result = false;
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    result = false;
                    this.DisplayErrorMessage("SDAPI SDSnapmirrorGetStatusRequest exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
            }
            catch (Exception exc)
            {
                string msg = "Failed to get snapmirror status";
                string caption = "SnapManager Exception";
                this.DisplayErrorMessage(caption, msg, exc, false);
                this.NotifyClientException(fctName, exc);
            }

            // False after a status error, a handled exception, no matching relationship, or a
            // timeout.
            return result;
        }

        /// <summary>
        /// Lists snapshots named strSnapshotName on a primary volume and replaces pLocatorList with
        /// a locator, version included, for each one returned.
        /// </summary>
        public bool SDGetVersionUuidBySnaphotName(string strPriStorageVolumeName,
                                                  string strPriStorageSystemName,
                                                   string strSnapshotName,
                                                 ref List<SmSnapshotLocator> pLocatorList)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::SDGetVersionUuidBySnaphotName";
            bool result = false;
            try
            {

                // Both the primary volume and the system must be non-empty. Only the snapshot name
                // may be empty.
                if (strPriStorageVolumeName == null || strPriStorageVolumeName.Length < 1 ||
                  strPriStorageSystemName == null || strPriStorageSystemName.Length < 1)
                    return false;

                var req = new SDDiscoverySnapshotListInfoRequest();

                SDDiscoverySnapshotListInfoResponse resp = null;
                try
                {
                    req.Snapshot = new SnapshotLocator();
                    req.Snapshot.SnapshotName = strSnapshotName;
                    req.Snapshot.StorageSystemName = strPriStorageSystemName;
                    req.Snapshot.StorageVolumeName = strPriStorageVolumeName;


                    if (!this.InitSDDiscoverClient(ref this.m_pDiscoverProxy))
                    {
                        return false;
                    }
                    // pLocatorList is replaced only after this reply arrives. A rejected argument
                    // or a failed client leaves the caller's list as it was.
                    resp = this.m_pDiscoverProxy.SDDiscoverySnapshotListInfo(req);

                    // resp is successfully populated when control reaches here
                    pLocatorList = new List<SmSnapshotLocator>();

                    // The reply's SDError is not read, and only the number of returned snapshots
                    // decides the result. A reply without an array throws into the generic
                    // handler, which returns false.
                    SDStorageSnapshot[] pLists = resp.Snapshots;

                    for (int ctr = 0; ctr < pLists.Length; ctr++)
                    {
                        SDStorageSnapshot pVol = pLists[ctr];
                        SmSnapshotLocator Loc = new SmSnapshotLocator();
                        Loc.StorageSystemName = pVol.Snapshot.StorageSystemName;
                        Loc.StorageVolumeName = pVol.Snapshot.StorageVolumeName;
                        Loc.SnapshotName = pVol.Snapshot.SnapshotName;
                        Loc.VersionUuid = pVol.Snapshot.VersionUuid;
                        pLocatorList.Add(Loc);
 
                    }

                    // True only when at least one snapshot was listed.
                    result = (pLocatorList.Count > 0) ? true : false;
                 }
                catch (FaultException<SDMessage> faultException)
                {
                    result = false;
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    result = false;
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                }
                catch (CommunicationException exception2)
                {
                    result = false;
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    result = false;
                    this.DisplayErrorMessage("SDAPI SDGetVersionUuidBySnaphotName exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
                finally
                {
                 }
            }
            catch (Exception exc)
            {
                string msg = "Failed to get snapmirror status";
                string caption = "SnapManager Exception";
                this.DisplayErrorMessage(caption, msg, exc, false);
                this.NotifyClientException(fctName, exc);
            }
            
            return result;
        }


        /// <summary>
        /// Sets one retention rule, a label and a count to keep, in pSnapMirrorPolicy for the
        /// relationship from the primary volume to the secondary volume.
        /// </summary>
        public bool SDSetRetentionRuleInGivenPolicy(string pPrimaryStorageList, 
                                              string pPrimaryVolumeList, string pSecondaryStorageList,
                                                string pSecondaryVolumeList, string pSnapLabel,
                                                string nNumberOfSnapsToKeep, string pSnapMirrorPolicy)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::SDSetRetentionRuleInGivenPolicy";
            bool result = false;
            try
            {
                var req = new SDRetentionPolicyRuleSetRequest();

                // Exactly one rule is applied to exactly one source/destination relationship per
                // call. The string parameters hold single names, not lists.
                req.RetentionPolicyRules = new SnapDrive.Nsf.Interfaces.RetentionPolicyRule[1];
                req.RetentionPolicyRules[0] = new SnapDrive.Nsf.Interfaces.RetentionPolicyRule();
                req.RetentionPolicyRules[0].SnapMirrorPolicy = pSnapMirrorPolicy;
                req.RetentionPolicyRules[0].SnapLabel = pSnapLabel;
                // The count is sent as the caller's string, unparsed.
                // GetRelationshipRetentionPolicyRuleInfo converts returned counts with
                // Convert.ToInt32.
                req.RetentionPolicyRules[0].NumberOfSnapsToKeep = nNumberOfSnapsToKeep;
                // Every rule set through this method asks that existing snapshots be preserved.
                bool? bPreserveSnaps  = (bool?)true;
                req.RetentionPolicyRules[0].PreserveSnaps = bPreserveSnaps;

                // A single relationship. Its source is the primary system and volume, and its
                // destination the secondary ones.
                req.SnapMirrorRelationships = new SnapDrive.Nsf.Interfaces.SnapMirrorRelationship[1];
                req.SnapMirrorRelationships[0] = new SnapDrive.Nsf.Interfaces.SnapMirrorRelationship();
                req.SnapMirrorRelationships[0].SourceStorageLocation = new SnapDrive.Nsf.Interfaces.StorageVolume();
                req.SnapMirrorRelationships[0].SourceStorageLocation.StorageSystemName = pPrimaryStorageList;
                req.SnapMirrorRelationships[0].SourceStorageLocation.StorageVolumeName = pPrimaryVolumeList;
                req.SnapMirrorRelationships[0].DestinationStorageLocation = new SnapDrive.Nsf.Interfaces.StorageVolume();
                req.SnapMirrorRelationships[0].DestinationStorageLocation.StorageSystemName = pSecondaryStorageList;
                req.SnapMirrorRelationships[0].DestinationStorageLocation.StorageVolumeName = pSecondaryVolumeList;
                SDRetentionPolicyRuleSetResponse resp = null;

                try
                {
                    if (!this.InitSDSnapRemoteProxy(ref this.m_SDSnapRemoteProxy))
                    {
                        return false;
                    }
                    // Success depends on SDError alone.
                    resp = this.m_SDSnapRemoteProxy.SDRetentionPolicyRuleSet(req);
                    result = (resp.Message.SDError == 0) ? true : false;
                    if (result == false)
                    {
                        this.NotifyClientEvent("Set Rule in given policy  failed.");
                        FaultException<SDMessage> exc = new FaultException<SDMessage>(resp.Message, resp.Message.Message);
                        this.DisplayErrorMessage(exc);
                        result = false;
                    }

                }
                catch (FaultException<SDMessage> faultException)
                {
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                }
                catch (CommunicationException exception2)
                {
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    this.DisplayErrorMessage("SDAPI SDRetentionPolicyRuleSet  exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
                finally
                {
                 }
            }
            catch (Exception exc)
            {
                string msg = "Failed to get retention rule";
                string caption = "SnapManager Exception";
                this.DisplayErrorMessage(caption, msg, exc, false);
                this.NotifyClientException(fctName, exc);
            }

            return result;
        }
        /// <summary>
        /// Deletes snapshots named by full locators, with system, volume, name and version, in one
        /// request. Unlike SDSnapshotsDelete, no access point is set.
        /// </summary>
        public bool SDDeleteSnapshotByItsLocator(List<SmSnapshotLocator> pLocator, bool bDeleteAssociatedSnapshots, bool bDeleteAssociatedSnapshotsSpecified, bool bAbortOnError)
        {
             const string fctName = "SmSDBroker::CSmSDSnapShot::SDDeleteSnapshotByItsLocator";
            bool result = false  ;

            try
            {
                SDSnapshotsDeleteRequest req = new SDSnapshotsDeleteRequest();
                req.bAbortOnError = bAbortOnError;
                // Zero concurrency, as in SDSnapshotsDelete.
                req.iConcurrencyLevel = 0;
                List<SnapshotDeleteParam> inParams = new List<SnapshotDeleteParam>();

                // A null entry in pLocator throws at the copy below into the outer handler. An
                // empty list sends a request with no parameters.
                foreach(SmSnapshotLocator locator in pLocator)
                {
                SnapshotDeleteParam snapshotDelParam = new SnapshotDeleteParam();
                snapshotDelParam.SnapshotLocator = new SnapshotLocator();
                snapshotDelParam.SnapshotLocator.StorageSystemName = locator.StorageSystemName;
                snapshotDelParam.SnapshotLocator.StorageVolumeName = locator.StorageVolumeName;
                snapshotDelParam.SnapshotLocator.SnapshotName = locator.SnapshotName;
                snapshotDelParam.SnapshotLocator.VersionUuid = locator.VersionUuid;
                snapshotDelParam.SnapshotLocator.VersionUuid = locator.VersionUuid;
                // The associated-snapshots choice and whether it is sent are set independently by
                // the caller.
                snapshotDelParam.DeleteAssociatedSnapshots = bDeleteAssociatedSnapshots;
                snapshotDelParam.DeleteAssociatedSnapshotsSpecified = bDeleteAssociatedSnapshotsSpecified;
                inParams.Add(snapshotDelParam);
                 }
               
                req.inParams = inParams.ToArray();

                SDSnapshotsDeleteResponse resp = null;
                try
                {
                    if (!this.InitSDSnapShotClient(ref this.m_proxy))
                    {
                        return false;
                    }
                    resp = this.m_proxy.SDSnapshotsDelete(req);
                    bool flag = true;
                    SnapshotDeleteResult[] deleteResults = resp.deleteResults;
                    if ((deleteResults != null) && (deleteResults.Length > 0))
                    {
                        foreach (SnapshotDeleteResult snapshot1 in deleteResults)
                        {
                            // Error code 1 is accepted as well as 0. Any other code fails the
                            // call.
                            if (((snapshot1 != null) && (snapshot1.Message != null)) && ((snapshot1.Message.SDError != 0) && (snapshot1.Message.SDError != 1)))
                            {
                                flag = false;
                                if (!string.IsNullOrEmpty(snapshot1.Message.Message))
                                {
                                    this.NotifyClientEvent(snapshot1.Message.Message);
                                    this.NotifyClientEvent(snapshot1.Message.SDError.ToString());
                                }
                            }
                        }
                    }
                    else
                    {
                        flag = false;
                    }
                    // The reply path returns flag directly. result is returned only after a
                    // handled exception, when it is still false.
                    return flag;
                    
                }
                catch (FaultException<SDMessage> faultException)
                {
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                }
                catch (CommunicationException exception2)
                {
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    this.DisplayErrorMessage("SDAPI delete snapshot exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
            }
            catch (Exception exc)
            {
                result = false;
                string msg = "Failed to delete snapshot.";
                string caption = "SnapManager Exception";
                this.DisplayErrorMessage(caption, msg, exc, false);
                this.NotifyClientException(fctName, exc);
            }
            return result;
        }

        /// <summary>
        /// Sends one event message with its ID, source, description, version, category and level to
        /// a storage system through the admin client. True only for a reply with SDError 0.
        /// </summary>
        public bool SDSendEMSAutoSupport(string strFiler, string strDisk, string strEventSource, string strEventDesc, string strAppVersion, string strCategory, int nEventID, int nLogLevel, bool bAsup)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::SDSendEMSAutoSupport";
            bool bResult = false;
            try
            {
                var req = new SDAdminSendAutosupportRequest();
                // With no filer name, the storage system is resolved from the disk through the
                // first converted resource. A filer name, when given, always wins.
                if (strFiler == null && strDisk != null)
                {
                    List<string> StrList = new List<string>();
                    StrList.Add(strDisk);
                    SDStorageResource[] pAccessPoints = null;
                    bool bGetSingleDevice = false;
                    this.ConvertToSDStorageResource(StrList, ref pAccessPoints, null, false, ref bGetSingleDevice);
                    // An empty conversion throws at index 0 into the outer handler, and nothing is
                    // sent.
                    req.StorageResource = pAccessPoints[0];
                }
                else
                {
                    // When both strFiler and strDisk are null, this branch sets a null system
                    // name, and the request goes out with no target named.
                    req.StorageSystemName = strFiler;
                }
                var Asup = new AutosupportMessage();

                // Asup and req.AutosupportMessage are the same object, so fields set through
                // either name land in the request.
                req.AutosupportMessage = Asup;
                Asup.EventID = nEventID;
                req.AutosupportMessage.EventSource = strEventSource;
                req.AutosupportMessage.EventDesc = strEventDesc;
                req.AutosupportMessage.AppVersion = strAppVersion;
                req.AutosupportMessage.Category = strCategory;

                // A negative level wraps to a large unsigned value. For example, -1 becomes
                // 4294967295.
                req.AutosupportMessage.LogLevel = (uint)nLogLevel;
                // bAsup is sent as MessageGenerated.
                req.AutosupportMessage.MessageGenerated = bAsup;
                SDAdminSendAutosupportResponse resp = null;

                try
                {
                    // The admin client is always created for clustered systems here, whatever kind
                    // the storage system is.
                    if (!this.InitSDAdminClient(ref this.m_pSDAdminProxy, FilerType.C_MODE))
                    {
                        return false;
                    }
                    resp = this.m_pSDAdminProxy.SDAdminSendAutosupport(req);
                    if (resp.Message.SDError != 0)
                    {
                        this.NotifyClientEvent("SDAdminSendAutosupport failed.");
                        FaultException<SDMessage> exc = new FaultException<SDMessage>(resp.Message, resp.Message.Message);
                        this.DisplayErrorMessage(exc);
                        return false;
                    }
                    this.NotifyClientEvent("Storage system EMS/Asup message is sent successfully", true);
                    bResult = true;
                 }
                catch (FaultException<SDMessage> faultException)
                {
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                }
                catch (CommunicationException exception2)
                {
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    this.DisplayErrorMessage("SDAPI SDAdminSendAutosupport exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
                finally
                {
                    if (req != null)
                    {
                        using (req as IDisposable)
                        {
                            req = null;
                        }
                     }
                 }
            }
            catch (Exception exc)
            {

                this.DisplayErrorMessage("SnapManager Exception", "Failed to send EMS Autosupport message.", exc);
                this.NotifyClientException(fctName, exc);
            }
            finally
            {
            }
            return bResult;



        }


        /// <summary>
        /// Finds destinations for each requested pair, asks for the retention rules of every
        /// source-destination relationship in one request, and replaces pMirrorSources with one
        /// single-destination source per relationship that has rules.
        /// </summary>
        public bool GetRelationshipRetentionPolicyRuleInfo(List<string> pVolumeList, List<string> pFilerList, ref List<SnapMirrorSource> pMirrorSources)
        {
             const string fctName = "SmSDBroker::CSmSDSnapShot::GetRelationshipRetentionPolicyRuleInfo";
            bool result = false;
            List<SnapMirrorSource> pDestinationSources = null;
            // Destinations come from the status query that ignores relationship type, so every
            // mirrored or vault destination gets its rules requested.
            if (!this.SDGetSnapmirrorDestinations(pVolumeList, pFilerList,ref pDestinationSources))
                return false;

            try
            {

              int ctr = 0;
                    
              // First find SnapMirrorRelationship count

              int nSM_REL_Count = 0;
              // The request array is sized to the total destination count across all sources, so
              // the fill loop below writes exactly that many entries. For example, two sources
              // with 2 and 1 destinations give 3 relationships.
              for (int indxSM_REL_index = 0; indxSM_REL_index < pDestinationSources.Count; indxSM_REL_index++)
              {
                  nSM_REL_Count = nSM_REL_Count + pDestinationSources[indxSM_REL_index].pDestinations.Count;
              }

              ctr = 0;

              var req = new SDRetentionPolicyRuleGetRequest();
              // With no destinations found the array is empty, and the request is still sent.
              req.SnapMirrorRelationships = new SnapDrive.Nsf.Interfaces.SnapMirrorRelationship[nSM_REL_Count];
              for (int indxSM_REL = 0; indxSM_REL < pDestinationSources.Count; indxSM_REL++)
              {
                  int nRelCount = pDestinationSources[indxSM_REL].pDestinations.Count;

                  for (int indxSM_REL_DEST = 0; indxSM_REL_DEST < nRelCount; indxSM_REL_DEST++)
                  {
                      // Each slot pairs a source with one of its destinations, taken from the
                      // earlier status query.
                      req.SnapMirrorRelationships[ctr] = new SnapDrive.Nsf.Interfaces.SnapMirrorRelationship();
                      req.SnapMirrorRelationships[ctr].SourceStorageLocation = new SnapDrive.Nsf.Interfaces.StorageVolume();
                      req.SnapMirrorRelationships[ctr].SourceStorageLocation.StorageSystemName = pDestinationSources[indxSM_REL].SourceServer;
                      req.SnapMirrorRelationships[ctr].SourceStorageLocation.StorageVolumeName = pDestinationSources[indxSM_REL].SourceVolume;
                      req.SnapMirrorRelationships[ctr].DestinationStorageLocation = new SnapDrive.Nsf.Interfaces.StorageVolume();
                      req.SnapMirrorRelationships[ctr].DestinationStorageLocation.StorageSystemName = pDestinationSources[indxSM_REL].pDestinations[indxSM_REL_DEST].DestinationServer;
                      req.SnapMirrorRelationships[ctr].DestinationStorageLocation.StorageVolumeName = pDestinationSources[indxSM_REL].pDestinations[indxSM_REL_DEST].DestinationVolume;
                      // ctr runs across all sources, so each relationship takes the next free
                      // slot, and ctr ends at nSM_REL_Count.
                      ctr++;
                  }
              }
  

                SDRetentionPolicyRuleGetResponse resp = null;
                try
                {
                    if (!this.InitSDSnapRemoteProxy(ref this.m_SDSnapRemoteProxy))
                    {
                        return false;
                     }
                    resp = this.m_SDSnapRemoteProxy.SDRetentionPolicyRuleGet(req);
                    result = (resp.Message.SDError == 0) ? true : false;
                    if (result == false)
                    {
                        this.NotifyClientEvent("Retention Policy Rule get  failed.");
                        FaultException<SDMessage> exc = new FaultException<SDMessage>(resp.Message, resp.Message.Message);
                        this.DisplayErrorMessage(exc);
                        result = false;
                     }
                    else
                    {
                        // Replaced only on a successful reply. On failure the caller's list is
                        // left as passed in.
                        pMirrorSources = new List<SnapMirrorSource>();

                        // Each rule-info entry becomes its own single-destination source, so one
                        // source volume with two destinations appears twice in the output.
                        for (ctr = 0; ctr < resp.RelationshipRetentionPolicyRuleInfo.Length; ctr++)
                        {
                            SnapMirrorSource source = new SnapMirrorSource();
                            source.pDestinations = new List<SnapMirrorDestination>();
                            // Names come from the reply, not the request, so each source is
                            // reported as the service names it.
                            source.SourceServer = resp.RelationshipRetentionPolicyRuleInfo[ctr].SnapMirrorRelationship.SourceStorageLocation.StorageSystemName;
                            source.SourceVolume = resp.RelationshipRetentionPolicyRuleInfo[ctr].SnapMirrorRelationship.SourceStorageLocation.StorageVolumeName;
                            source.pDestinations.Add(new SnapMirrorDestination());
                            source.pDestinations[0].DestinationServer = resp.RelationshipRetentionPolicyRuleInfo[ctr].SnapMirrorRelationship.DestinationStorageLocation.StorageSystemName;
                            source.pDestinations[0].DestinationVolume = resp.RelationshipRetentionPolicyRuleInfo[ctr].SnapMirrorRelationship.DestinationStorageLocation.StorageVolumeName;
                            source.pDestinations[0].RetentionRuleList = new List<OneRetentionRule>();

                            RetentionPolicyRule[] ptrRules = resp.RelationshipRetentionPolicyRuleInfo[ctr].RetentionPolicyRules;
                            // A relationship with no rule array throws at this Length read into
                            // the generic handler.
                            for (int indexRule = 0; indexRule < ptrRules.Length; indexRule++)
                            {
                                RetentionPolicyRule Rule = ptrRules[indexRule];
                                OneRetentionRule oRule = new OneRetentionRule();
                                oRule.Label = Rule.SnapLabel;
                                // The rule count comes back as a string. A non-numeric value
                                // throws here and is caught by the generic handler, leaving
                                // pMirrorSources partly filled.
                                oRule.nSnapshotRetention = Convert.ToInt32(Rule.NumberOfSnapsToKeep);
                                source.pDestinations[0].RetentionRuleList.Add(oRule);
                            }
                            // Relationships with no retention rules are left out of the result.
                            if (source.pDestinations[0].RetentionRuleList != null && source.pDestinations[0].RetentionRuleList.Count > 0)
                                pMirrorSources.Add(source);
                        }
                    }
                }
                catch (FaultException<SDMessage> faultException)
                {
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                }
                catch (CommunicationException exception2)
                {
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    this.DisplayErrorMessage("SDAPI SDRetentionPolicyRuleGet  exception", exception3);
                    this.NotifyClientException(fctName, exception3);
                }
                finally
                {
                 }
            }
            catch (Exception exc)
            {
                string msg = "Failed to get Retention Policy Rule";
                string caption = "SnapManager Exception";
                this.DisplayErrorMessage(caption, msg, exc, false);
                this.NotifyClientException(fctName, exc);
            }

            return result;
        }

        /// <summary>
        /// Lists every snapshot on strVol of strStorageSystem through the find-snapshot channel and
        /// gives the caller a new list of locators.
        /// </summary>
        public void GetAllSnapshotList(ref List<SmSnapshotLocator> pListSnapshotLocator, string strVol, string strStorageSystem)
        {
            const string fctName = "SmSDBroker::CSmSDSnapShot::GetAllSnapshotList";

            // Results go into a local list, so the caller's reference is swapped only once, at the
            // end.
            List<SmSnapshotLocator> pSnapshotLocator = new List<SmSnapshotLocator>();
            try
            {
                var req = new SDDiscoverySnapshotListInfoRequest();
                // Only system and volume name the target. Version and access point stay unset.
                req.Snapshot = new SnapshotLocator();
                req.Snapshot.StorageSystemName = strStorageSystem;
                req.Snapshot.StorageVolumeName = strVol;
                // An empty snapshot name asks for every snapshot on the volume rather than one by
                // name.
                req.Snapshot.SnapshotName = "";

                SDDiscoverySnapshotListInfoResponse resp = null;
                try
                {
                    if (!this.InitSDFindSnapShot(ref this.m_pFindSnapshotProxy))
                    {

                        // Returning here skips the final assignment, so a failed client leaves the
                        // caller's list as passed in.
                        return;
                    }
                    resp = this.m_pFindSnapshotProxy.Proxy.SDDiscoverySnapshotListInfo(req);

                    // A service error is reported but the snapshots, if any, are still read.
                    if (resp.Message.SDError != 0)
                    {
                        this.NotifyClientEvent("CSmSDSnapShot::GetAllSnapshotList -> Snapshot Listing failed.");
                        FaultException<SDMessage> exception = new FaultException<SDMessage>(resp.Message, resp.Message.Message);
                        this.DisplayErrorMessage(exception);
                    }

                    // Without a snapshot array the local list stays empty, and the caller receives
                    // it empty.
                    if (resp.Snapshots != null)
                    {
                        SDStorageSnapshot[] pLists = resp.Snapshots;
                        for (int indx = 0; indx < pLists.Length; indx++)
                        {
                            SDStorageSnapshot pVol = pLists[indx];
                            SmSnapshotLocator vol = new SmSnapshotLocator();
                            vol.SnapshotName = pVol.Snapshot.SnapshotName;
                            vol.StorageSystemName = pVol.Snapshot.StorageSystemName;
                            // Volume names may come back qualified with a prefix before a colon.
                            // Only the part after the first colon is kept, so a name with more
                            // colons keeps just its second segment.
                            if (pVol.Snapshot.StorageVolumeName.Contains(":"))
                            {
                                char[] position = ":".ToCharArray();
                                string[] strList = pVol.Snapshot.StorageVolumeName.Split(position);
                                // For example, svm1:vol1 keeps vol1, and a:b:c keeps b.
                                vol.StorageVolumeName = strList[1];
                            }
                            else
                            {
                                vol.StorageVolumeName = pVol.Snapshot.StorageVolumeName;
                            }
                            // The version id is copied unchanged, so these locators carry
                            // everything the locator-based methods such as
                            // SDDeleteSnapshotByItsLocator read.
                            vol.VersionUuid = pVol.Snapshot.VersionUuid;
                            pSnapshotLocator.Add(vol);
                        }
                    }
                }
                catch (FaultException<SDMessage> faultException)
                {
                    this.DisplayErrorMessage(faultException);
                }
                catch (FaultException exception)
                {
                    this.DisplayErrorMessage("SDAPI Fault Exception", exception);
                }
                catch (CommunicationException exception2)
                {
                    this.DisplayErrorMessage("SnapDrive Communication Error", exception2);
                }
                catch (Exception exception3)
                {
                    this.DisplayErrorMessage("SDAPI List snapshot info exception", exception3);
                    this.NotifyClientException(fctName, exception3);
               }
            }
            catch (Exception exc)
            {
                string msg = "Failed to find snapshot.";
                string caption = "SnapManager Exception";
                this.DisplayErrorMessage(caption, msg, exc, false);
                this.NotifyClientException(fctName, exc);

            }
            // Always replaces the caller's list, even when listing failed, so failure and an empty
            // volume both yield an empty list.
            pListSnapshotLocator = pSnapshotLocator;
            return;
        }
  

  
       #endregion

    }
}
