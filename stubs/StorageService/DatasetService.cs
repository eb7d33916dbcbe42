// Stand-in for the storage service's dataset operations (Dataset v1.0 and v1.2 contracts of
// SDWServiceProxy) that SmSDBroker's CSmSDDataSet calls. A dataset is a record file under
// <data>/datasets; its backups name snapshots of the StorageModel; protection policies are read from
// <data>/policies.xml.
namespace StorageService
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using SDWServiceProxy;
    using DS = SDWServiceProxy.SDDataset_10;
    using DS11 = SDWServiceProxy.SDDataset_10.SDDataset_11;
    using DS12 = SDWServiceProxy.SDDataset_10.SDDataset_11.SDDataset_12;

    public class MetadataRecord
    {
        public string Name;
        public string Value;
    }

    public class LocatorRecord
    {
        public string System;
        public string Volume;
        public string Name;
        public string Uuid;
        public string AccessPoint;
    }

    public class BackupIdRecord
    {
        public int BackupId;
        public int NodeId;
        public string NodeName;
        public bool Local;
        public RetentionType Retention;
        public List<LocatorRecord> Snapshots = new List<LocatorRecord>();
    }

    public class BackupVersionRecord
    {
        public int Version;
        public string Description;
        public RetentionType Retention;
        public bool ForPropagation;
        public string JobId;
        public bool Ended;
        public TransferStatus Transfer = TransferStatus.NOTSTARTED;
        public List<string> PreparedAccessPoints = new List<string>();
        public List<BackupIdRecord> Ids = new List<BackupIdRecord>();
        public List<MetadataRecord> Metadata = new List<MetadataRecord>();
    }

    public class DatasetRecord
    {
        public string Name;
        public string Description;
        public string ApplicationName;
        public string ApplicationServerName;
        public string ApplicationVersion;
        public string PolicyName;
        public bool Conformant;
        public int LastBackupId;
        public List<string> Members = new List<string>();
        public List<BackupVersionRecord> Backups = new List<BackupVersionRecord>();
    }

    public class ConnectionRecord
    {
        public ConnectionType Type;
        public int FromNodeId;
        public string FromNodeName;
        public int ToNodeId;
        public string ToNodeName;
    }

    public class PolicyRecord
    {
        public string Name;
        public string Description;
        public bool IsModifiable;
        public bool IsNDLRCompatible;
        public List<string> Nodes = new List<string>();
        public List<ConnectionRecord> Connections = new List<ConnectionRecord>();
    }

    public partial class StorageOperations : DS.SDDataset_v10, DS12.SDDataset_v1_2
    {
        private const int LocalNode = 1;
        private readonly Dictionary<string, Queue<object>> m_iterators = new Dictionary<string, Queue<object>>();

        #region Records

        private string DatasetFile(string name)
        {
            Directory.CreateDirectory(Path.Combine(m_model.DataRoot, "datasets"));
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new StorageException(SDErrors.Invalid, string.Format("'{0}' is not a valid dataset name.", name));
            return Path.Combine(m_model.DataRoot, "datasets", name + ".xml");
        }

        private DatasetRecord Load(string name)
        {
            string file = DatasetFile(name);
            if (!File.Exists(file))
                throw new StorageException(SDErrors.DatasetNotFound, string.Format("Dataset '{0}' does not exist.", name));
            using (FileStream stream = File.OpenRead(file))
                return (DatasetRecord)new XmlSerializer(typeof(DatasetRecord)).Deserialize(stream);
        }

        private void Save(DatasetRecord dataset)
        {
            using (FileStream stream = File.Create(DatasetFile(dataset.Name)))
                new XmlSerializer(typeof(DatasetRecord)).Serialize(stream, dataset);
        }

        private List<PolicyRecord> LoadPolicies()
        {
            string file = Path.Combine(m_model.DataRoot, "policies.xml");
            if (!File.Exists(file))
                return new List<PolicyRecord>();
            using (FileStream stream = File.OpenRead(file))
                return (List<PolicyRecord>)new XmlSerializer(typeof(List<PolicyRecord>)).Deserialize(stream);
        }

        /// <summary>
        /// A backup version, or when the version is 0 the version holding the backup id.
        /// </summary>
        private static BackupVersionRecord VersionOrId(DatasetRecord dataset, int version, int backupId)
        {
            if (version != 0)
                return Version(dataset, version);
            BackupVersionRecord record = dataset.Backups.FirstOrDefault(b => b.Ids.Any(i => i.BackupId == backupId));
            if (record == null)
                throw new StorageException(SDErrors.NotFound, string.Format("Dataset '{0}' has no backup {1}.", dataset.Name, backupId));
            return record;
        }

        private static BackupVersionRecord Version(DatasetRecord dataset, int version)
        {
            BackupVersionRecord record = dataset.Backups.FirstOrDefault(b => b.Version == version);
            if (record == null)
                throw new StorageException(SDErrors.NotFound, string.Format("Dataset '{0}' has no backup version {1}.", dataset.Name, version));
            return record;
        }

        private static LocatorRecord Record(SnapshotLocator locator)
        {
            return new LocatorRecord
            {
                System = locator.StorageSystemName,
                Volume = locator.StorageVolumeName,
                Name = locator.SnapshotName,
                Uuid = locator.VersionUuid,
                AccessPoint = locator.AccessPoint != null ? locator.AccessPoint.ResourceName : null,
            };
        }

        private static SnapshotLocator Locator(LocatorRecord record)
        {
            return new SnapshotLocator
            {
                StorageSystemName = record.System,
                StorageVolumeName = record.Volume,
                SnapshotName = record.Name,
                VersionUuid = record.Uuid,
                AccessPoint = record.AccessPoint != null ? new SDStorageResource { ResourceName = record.AccessPoint, ResourceType = ResourceType.LUN } : null,
            };
        }

        private string DatasetVolumeOf(SnapshotLocator locator)
        {
            if (!string.IsNullOrEmpty(locator.StorageVolumeName))
                return locator.StorageVolumeName;
            if (locator.AccessPoint != null)
                return m_model.VolumeOf(m_model.LunOf(locator.AccessPoint.ResourceName));
            throw new StorageException(SDErrors.Invalid, "The snapshot locator names no volume and no access point.");
        }

        private static SDMessage DatasetOk()
        {
            return new SDMessage { SDError = SDErrors.Ok, Message = string.Empty };
        }

        /// <summary>
        /// Runs one dataset action under the storage lock; its failure becomes the returned message.
        /// </summary>
        private SDMessage RunDataset(Action action)
        {
            try
            {
                lock (m_model.Lock)
                    action();
                return DatasetOk();
            }
            catch (Exception ex)
            {
                StorageException se = ex as StorageException;
                return new SDMessage { SDError = se != null ? se.Code : SDErrors.Failed, Message = ex.Message };
            }
        }

        private static FaultException<SDMessage> NotSupported(string operation)
        {
            SDMessage message = new SDMessage { SDError = SDErrors.NotSupported, Message = operation + " is not supported by the storage service stand-in." };
            return new FaultException<SDMessage>(message, new FaultReason(message.Message), new FaultCode("SDNotSupportedFault"));
        }

        private string StartIterator(IEnumerable<object> items)
        {
            string tag = Guid.NewGuid().ToString();
            m_iterators[tag] = new Queue<object>(items);
            return tag;
        }

        private List<T> NextItems<T>(string tag, int maximum)
        {
            Queue<object> queue;
            if (tag == null || !m_iterators.TryGetValue(tag, out queue))
                throw new StorageException(SDErrors.Invalid, string.Format("'{0}' is not an open iteration.", tag));
            List<T> items = new List<T>();
            while (queue.Count > 0 && (maximum <= 0 || items.Count < maximum))
                items.Add((T)queue.Dequeue());
            return items;
        }

        private void EndIterator(string tag)
        {
            if (tag == null || !m_iterators.Remove(tag))
                throw new StorageException(SDErrors.Invalid, string.Format("'{0}' is not an open iteration.", tag));
        }

        #endregion

        #region Dataset and members

        public DS.SDDatasetCreateResponse SDDatasetCreate(DS.SDDatasetCreateRequest request)
        {
            return new DS.SDDatasetCreateResponse(RunDataset(() =>
            {
                if (File.Exists(DatasetFile(request.DatasetName)))
                    throw new StorageException(SDErrors.Exists, string.Format("Dataset '{0}' already exists.", request.DatasetName));
                Save(new DatasetRecord
                {
                    Name = request.DatasetName,
                    Description = request.DatasetDescription,
                    ApplicationName = request.ApplicationName,
                    ApplicationServerName = request.ApplicationServerName,
                    ApplicationVersion = request.ApplicationVersion,
                });
            }));
        }

        public DS.SDDatasetGetInfoResponse SDDatasetGetInfo(DS.SDDatasetGetInfoRequest request)
        {
            DatasetInfo info = null;
            SDMessage message = RunDataset(() =>
            {
                DatasetRecord dataset = Load(request.DatasetName);
                info = new DatasetInfo
                {
                    MemberCount = dataset.Members.Count,
                    Protected = !string.IsNullOrEmpty(dataset.PolicyName),
                    ProtectionStatus = string.IsNullOrEmpty(dataset.PolicyName) ? ProtectionStatus.UNINITIALIZED : ProtectionStatus.PROTECTED,
                    ConformanceStatus = dataset.Conformant ? ConformanceStatus.CONFORMANT : ConformanceStatus.UNCHECKED,
                    ApplicationData = dataset.ApplicationName,
                };
            });
            return new DS.SDDatasetGetInfoResponse(message, info);
        }

        public DS.SDDatasetMemberAddResponse SDDatasetMemberAdd(DS.SDDatasetMemberAddRequest request)
        {
            return new DS.SDDatasetMemberAddResponse(RunDataset(() =>
            {
                DatasetRecord dataset = Load(request.DatasetName);
                foreach (SDStorageResource resource in request.DatasetAccessPoints ?? new SDStorageResource[0])
                {
                    if (!Directory.Exists(m_model.MapPath(resource.ResourceName)))
                        throw new StorageException(SDErrors.NotFound, string.Format("LUN '{0}' does not exist.", resource.ResourceName));
                    if (!dataset.Members.Contains(resource.ResourceName, StringComparer.OrdinalIgnoreCase))
                        dataset.Members.Add(resource.ResourceName);
                }
                dataset.Conformant = false;
                Save(dataset);
            }));
        }

        public DS.SDDatasetMemberRemoveResponse SDDatasetMemberRemove(DS.SDDatasetMemberRemoveRequest request)
        {
            return new DS.SDDatasetMemberRemoveResponse(RunDataset(() =>
            {
                DatasetRecord dataset = Load(request.DatasetName);
                foreach (SDStorageResource resource in request.DatasetAccessPoints ?? new SDStorageResource[0])
                    if (dataset.Members.RemoveAll(m => string.Equals(m, resource.ResourceName, StringComparison.OrdinalIgnoreCase)) == 0)
                        throw new StorageException(SDErrors.NotFound, string.Format("'{0}' is not a member of dataset '{1}'.", resource.ResourceName, dataset.Name));
                dataset.Conformant = false;
                Save(dataset);
            }));
        }

        public DS.SDDatasetMemberIterStartResponse SDDatasetMemberIterStart(DS.SDDatasetMemberIterStartRequest request)
        {
            int count = 0;
            string tag = null;
            SDMessage message = RunDataset(() =>
            {
                DatasetRecord dataset = Load(request.DatasetName);
                count = dataset.Members.Count;
                tag = StartIterator(dataset.Members.Select(m => (object)new DatasetMemberInfo
                {
                    DatasetAccessPoints = new[] { new SDStorageResource { ResourceName = m, ResourceType = ResourceType.LUN } },
                }));
            });
            return new DS.SDDatasetMemberIterStartResponse(message, count, tag);
        }

        public DS.SDDatasetMemberIterNextResponse SDDatasetMemberIterNext(DS.SDDatasetMemberIterNextRequest request)
        {
            List<DatasetMemberInfo> items = null;
            SDMessage message = RunDataset(() => items = NextItems<DatasetMemberInfo>(request.Tag, request.Maximum));
            return new DS.SDDatasetMemberIterNextResponse(message, items != null ? items.ToArray() : null);
        }

        public DS.SDDatasetMemberIterEndResponse SDDatasetMemberIterEnd(DS.SDDatasetMemberIterEndRequest request)
        {
            return new DS.SDDatasetMemberIterEndResponse(RunDataset(() => EndIterator(request.Tag)));
        }

        /// <summary>
        /// A dataset conforms when every member LUN is there.
        /// </summary>
        public DS.SDDatasetConformanceInitiateResponse SDDatasetConformanceInitiate(DS.SDDatasetConformanceInitiateRequest request)
        {
            return new DS.SDDatasetConformanceInitiateResponse(RunDataset(() =>
            {
                DatasetRecord dataset = Load(request.DatasetName);
                dataset.Conformant = dataset.Members.All(m => Directory.Exists(m_model.MapPath(m)));
                Save(dataset);
            }));
        }

        #endregion

        #region Policies

        public DS.SDDatasetPolicyIterStartResponse SDDatasetPolicyIterStart(DS.SDDatasetPolicyIterStartRequest request)
        {
            int count = 0;
            string tag = null;
            SDMessage message = RunDataset(() =>
            {
                List<PolicyRecord> policies = LoadPolicies();
                count = policies.Count;
                tag = StartIterator(policies.Select(p => (object)new DatasetPolicyInfo
                {
                    PolicyName = p.Name,
                    Description = p.Description,
                    IsModifiable = p.IsModifiable,
                    IsNDLRCompatible = p.IsNDLRCompatible,
                    PolicyNodes = p.Nodes.ToArray(),
                    PolicyConnections = p.Connections.Select(c => new PolicyConnectionInfo
                    {
                        ConnectionType = c.Type,
                        FromNodeId = c.FromNodeId,
                        FromNodeName = c.FromNodeName,
                        ToNodeId = c.ToNodeId,
                        ToNodeName = c.ToNodeName,
                    }).ToArray(),
                }));
            });
            return new DS.SDDatasetPolicyIterStartResponse(message, count, tag);
        }

        public DS.SDDatasetPolicyIterNextResponse SDDatasetPolicyIterNext(DS.SDDatasetPolicyIterNextRequest request)
        {
            List<DatasetPolicyInfo> items = null;
            SDMessage message = RunDataset(() => items = NextItems<DatasetPolicyInfo>(request.Tag, request.Maximum));
            return new DS.SDDatasetPolicyIterNextResponse(message, items != null ? items.ToArray() : null);
        }

        public DS.SDDatasetPolicyIterEndResponse SDDatasetPolicyIterEnd(DS.SDDatasetPolicyIterEndRequest request)
        {
            return new DS.SDDatasetPolicyIterEndResponse(RunDataset(() => EndIterator(request.Tag)));
        }

        public DS.SDDatasetProtectionPolicyGetResponse SDDatasetProtectionPolicyGet(DS.SDDatasetProtectionPolicyGetRequest request)
        {
            string policy = null;
            SDMessage message = RunDataset(() => policy = Load(request.DatasetName).PolicyName);
            return new DS.SDDatasetProtectionPolicyGetResponse(message, policy);
        }

        /// <summary>
        /// Sets one of the policies of policies.xml; an empty name takes the policy off.
        /// </summary>
        public DS.SDDatasetProtectionPolicySetResponse SDDatasetProtectionPolicySet(DS.SDDatasetProtectionPolicySetRequest request)
        {
            return new DS.SDDatasetProtectionPolicySetResponse(RunDataset(() =>
            {
                DatasetRecord dataset = Load(request.DatasetName);
                if (!string.IsNullOrEmpty(request.PolicyName) && !LoadPolicies().Any(p => p.Name == request.PolicyName))
                    throw new StorageException(SDErrors.NotFound, string.Format("Policy '{0}' does not exist.", request.PolicyName));
                dataset.PolicyName = string.IsNullOrEmpty(request.PolicyName) ? null : request.PolicyName;
                Save(dataset);
            }));
        }

        #endregion

        #region Backup cycle

        public DS.SDDatasetBackupStartResponse SDDatasetBackupStart(DS.SDDatasetBackupStartRequest request)
        {
            int version = 0;
            string jobId = null;
            SDMessage message = RunDataset(() =>
            {
                DatasetRecord dataset = Load(request.DatasetName);
                version = dataset.Backups.Count == 0 ? 1 : dataset.Backups.Max(b => b.Version) + 1;
                jobId = Guid.NewGuid().ToString();
                dataset.Backups.Add(new BackupVersionRecord
                {
                    Version = version,
                    Description = request.BackupDescription,
                    Retention = request.RetentionType,
                    ForPropagation = request.ForPropagation,
                    JobId = jobId,
                });
                Save(dataset);
            });
            return new DS.SDDatasetBackupStartResponse(message, version, jobId);
        }

        private BackupVersionRecord OpenVersion(DatasetRecord dataset, int version)
        {
            BackupVersionRecord record = Version(dataset, version);
            if (record.Ended)
                throw new StorageException(SDErrors.Invalid, string.Format("Backup version {0} of dataset '{1}' has ended.", version, dataset.Name));
            return record;
        }

        /// <summary>
        /// Records the access points of the backup; each must be a member of the dataset.
        /// </summary>
        public DS.SDDatasetVSSBackupPrepareResponse SDDatasetVSSBackupPrepare(DS.SDDatasetVSSBackupPrepareRequest request)
        {
            return new DS.SDDatasetVSSBackupPrepareResponse(RunDataset(() =>
            {
                DatasetRecord dataset = Load(request.DatasetName);
                BackupVersionRecord record = OpenVersion(dataset, request.BackupVersion);
                foreach (SDStorageResource resource in request.AccessPointList ?? new SDStorageResource[0])
                {
                    if (!dataset.Members.Contains(resource.ResourceName, StringComparer.OrdinalIgnoreCase))
                        throw new StorageException(SDErrors.Invalid, string.Format("'{0}' is not a member of dataset '{1}'.", resource.ResourceName, dataset.Name));
                    record.PreparedAccessPoints.Add(resource.ResourceName);
                }
                Save(dataset);
            }));
        }

        public DS.SDDatasetVSSBackupEndResponse SDDatasetVSSBackupEnd(DS.SDDatasetVSSBackupEndRequest request)
        {
            return new DS.SDDatasetVSSBackupEndResponse(RunDataset(() =>
            {
                DatasetRecord dataset = Load(request.DatasetName);
                BackupVersionRecord record = OpenVersion(dataset, request.BackupVersion);
                foreach (SDStorageResource resource in request.AccessPointList ?? new SDStorageResource[0])
                    if (!record.PreparedAccessPoints.Contains(resource.ResourceName, StringComparer.OrdinalIgnoreCase))
                        throw new StorageException(SDErrors.Invalid, string.Format("'{0}' was not prepared for backup version {1}.", resource.ResourceName, request.BackupVersion));
                Save(dataset);
            }));
        }

        /// <summary>
        /// Adds the snapshots to the backup version on the node; each must exist.
        /// </summary>
        public DS.SDDatasetBackupAddResponse SDDatasetBackupAdd(DS.SDDatasetBackupAddRequest request)
        {
            return new DS.SDDatasetBackupAddResponse(RunDataset(() =>
            {
                DatasetRecord dataset = Load(request.DatasetName);
                BackupVersionRecord record = OpenVersion(dataset, request.BackupVersion);
                int node;
                if (!int.TryParse(request.NodeNameOrId, out node))
                    node = LocalNode;
                BackupIdRecord id = record.Ids.FirstOrDefault(i => i.NodeId == node);
                if (id == null)
                {
                    id = new BackupIdRecord { BackupId = ++dataset.LastBackupId, NodeId = node, NodeName = request.NodeNameOrId, Local = node == LocalNode, Retention = record.Retention };
                    record.Ids.Add(id);
                }
                foreach (SnapshotLocator locator in request.SnapshotList ?? new SnapshotLocator[0])
                {
                    SnapshotInfo info = m_model.FindSnapshot(DatasetVolumeOf(locator), locator.SnapshotName);
                    LocatorRecord added = Record(locator);
                    added.System = info.SystemName;
                    added.Volume = info.Volume;
                    added.Name = info.Name;
                    added.Uuid = info.VersionUuid;
                    id.Snapshots.Add(added);
                }
                Save(dataset);
            }));
        }

        public DS.SDDatasetBackupEndResponse SDDatasetBackupEnd(DS.SDDatasetBackupEndRequest request)
        {
            return new DS.SDDatasetBackupEndResponse(RunDataset(() =>
            {
                DatasetRecord dataset = Load(request.DatasetName);
                OpenVersion(dataset, request.BackupVersion).Ended = true;
                Save(dataset);
            }));
        }

        public DS.SDDatasetBackupMetadataSetResponse SDDatasetBackupMetadataSet(DS.SDDatasetBackupMetadataSetRequest request)
        {
            return new DS.SDDatasetBackupMetadataSetResponse(RunDataset(() =>
            {
                DatasetRecord dataset = Load(request.DatasetName);
                BackupVersionRecord record = request.BackupVersion.HasValue
                    ? Version(dataset, request.BackupVersion.Value)
                    : dataset.Backups.FirstOrDefault(b => b.Ids.Any(i => i.BackupId == request.BackupId));
                if (record == null)
                    throw new StorageException(SDErrors.NotFound, string.Format("Dataset '{0}' has no backup {1}.", dataset.Name, request.BackupId));
                foreach (Metadata m in request.BackupMetadata ?? new Metadata[0])
                {
                    record.Metadata.RemoveAll(x => x.Name == m.FieldName);
                    record.Metadata.Add(new MetadataRecord { Name = m.FieldName, Value = m.FieldValue });
                }
                Save(dataset);
            }));
        }

        public DS.SDDatasetBackupMetadataGetResponse SDDatasetBackupMetadataGet(DS.SDDatasetBackupMetadataGetRequest request)
        {
            BackupMetadata[] result = null;
            SDMessage message = RunDataset(() =>
            {
                BackupVersionRecord record = Version(Load(request.DatasetName), request.BackupVersion);
                result = new[] { new BackupMetadata { Metadata = record.Metadata.Select(m => new Metadata { FieldName = m.Name, FieldValue = m.Value }).ToArray() } };
            });
            return new DS.SDDatasetBackupMetadataGetResponse(message, result);
        }

        /// <summary>
        /// Transfers the local snapshots of every ended backup version not yet transferred over the
        /// mirror relationships of their volumes; the copies become the version's remote backup.
        /// </summary>
        public DS.SDDatasetTransferNowResponse SDDatasetTransferNow(DS.SDDatasetTransferNowRequest request)
        {
            string jobId = Guid.NewGuid().ToString();
            SDMessage message = RunDataset(() =>
            {
                DatasetRecord dataset = Load(request.DatasetName);
                List<MirrorRecord> mirrors = m_model.LoadMirrors();
                try
                {
                    foreach (BackupVersionRecord record in dataset.Backups.Where(b => b.Ended && b.Transfer != TransferStatus.SUCCESS))
                    {
                        record.Transfer = TransferStatus.FAILED;
                        BackupIdRecord local = record.Ids.FirstOrDefault(i => i.Local);
                        if (local == null)
                            continue;
                        BackupIdRecord remote = new BackupIdRecord { BackupId = ++dataset.LastBackupId, NodeId = LocalNode + 1, Local = false, Retention = request.RetentionType };
                        foreach (LocatorRecord snapshot in local.Snapshots)
                        {
                            MirrorRecord mirror = mirrors.FirstOrDefault(m => string.Equals(m.SourceVolume, snapshot.Volume, StringComparison.OrdinalIgnoreCase));
                            if (mirror == null)
                                throw new StorageException(SDErrors.NotFound, string.Format("Volume '{0}' has no mirror relationship.", snapshot.Volume));
                            m_model.TransferSnapshot(mirror, snapshot.Name);
                            remote.NodeName = mirror.DestinationSystem;
                            remote.Snapshots.Add(new LocatorRecord { System = mirror.DestinationSystem, Volume = mirror.DestinationVolume, Name = snapshot.Name, Uuid = snapshot.Uuid });
                        }
                        record.Ids.Add(remote);
                        record.Transfer = TransferStatus.SUCCESS;
                    }
                }
                finally
                {
                    m_model.SaveMirrors(mirrors);
                    Save(dataset);
                }
            });
            return new DS.SDDatasetTransferNowResponse(message, jobId);
        }

        public DS.SDDatasetBackupStatusResponse SDDatasetBackupStatus(DS.SDDatasetBackupStatusRequest request)
        {
            TransferStatus[] result = null;
            SDMessage message = RunDataset(() =>
            {
                DatasetRecord dataset = Load(request.DatasetName);
                result = (request.BackupVersionList ?? new int?[0]).Select(v =>
                {
                    BackupVersionRecord record = v.HasValue ? dataset.Backups.FirstOrDefault(b => b.Version == v.Value) : null;
                    return record != null ? record.Transfer : TransferStatus.InvalidBackupVersion;
                }).ToArray();
            });
            return new DS.SDDatasetBackupStatusResponse(message, result);
        }

        #endregion

        #region Listings

        /// <summary>
        /// The backup versions of the dataset, one version or the one holding a backup id when
        /// they are given (non-zero).
        /// </summary>
        public DS.SDDatasetBackupVersionIterStartResponse SDDatasetBackupVersionIterStart(DS.SDDatasetBackupVersionIterStartRequest request)
        {
            int count = 0;
            string tag = null;
            SDMessage message = RunDataset(() =>
            {
                List<BackupVersionRecord> versions = Load(request.DatasetName).Backups
                    .Where(b => request.BackupVersion == 0 || b.Version == request.BackupVersion)
                    .Where(b => request.BackupId == 0 || b.Ids.Any(i => i.BackupId == request.BackupId)).ToList();
                count = versions.Count;
                tag = StartIterator(versions.Select(b => (object)new BackupVersionInfo
                {
                    BackupVersion = b.Version,
                    BackupDescription = b.Description,
                    ForPropagation = b.ForPropagation,
                    BackupTransferStatus = b.Transfer,
                    RetentionType = b.Retention,
                    BackupIds = b.Ids.Select(i => new BackupIdInfo { BackupId = i.BackupId, Local = i.Local, NodeId = i.NodeId, NodeName = i.NodeName, RetentionType = i.Retention }).ToArray(),
                }));
            });
            return new DS.SDDatasetBackupVersionIterStartResponse(message, count, tag);
        }

        public DS.SDDatasetBackupVersionIterNextResponse SDDatasetBackupVersionIterNext(DS.SDDatasetBackupVersionIterNextRequest request)
        {
            List<BackupVersionInfo> items = null;
            SDMessage message = RunDataset(() => items = NextItems<BackupVersionInfo>(request.Tag, request.Maximum));
            return new DS.SDDatasetBackupVersionIterNextResponse(message, items != null ? items.ToArray() : null, items != null ? items.Count : 0);
        }

        public DS.SDDatasetBackupVersionIterEndResponse SDDatasetBackupVersionIterEnd(DS.SDDatasetBackupVersionIterEndRequest request)
        {
            return new DS.SDDatasetBackupVersionIterEndResponse(RunDataset(() => EndIterator(request.Tag)));
        }

        /// <summary>
        /// The backups (one per backup id) of the dataset, or the one with the backup id when it
        /// is given (non-zero).
        /// </summary>
        public DS.SDDatasetListBackupStartResponse SDDatasetListBackupStart(DS.SDDatasetListBackupStartRequest request)
        {
            int count = 0;
            string tag = null;
            SDMessage message = RunDataset(() =>
            {
                List<BackupInfo> backups = Load(request.DatasetName).Backups
                    .SelectMany(b => b.Ids.Select(i => new BackupInfo { BackupVersion = b.Version, BackupId = i.BackupId, NodeId = i.NodeId, NodeName = i.NodeName, RetentionType = i.Retention }))
                    .Where(b => request.BackupId == 0 || b.BackupId == request.BackupId).ToList();
                count = backups.Count;
                tag = StartIterator(backups.Cast<object>());
            });
            return new DS.SDDatasetListBackupStartResponse(message, count, tag);
        }

        public DS.SDDatasetListBackupNextResponse SDDatasetListBackupNext(DS.SDDatasetListBackupNextRequest request)
        {
            List<BackupInfo> items = null;
            SDMessage message = RunDataset(() => items = NextItems<BackupInfo>(request.Tag, request.Maximum));
            return new DS.SDDatasetListBackupNextResponse(message, items != null ? items.ToArray() : null, items != null ? items.Count : 0);
        }

        public DS.SDDatasetListBackupEndResponse SDDatasetListBackupEnd(DS.SDDatasetListBackupEndRequest request)
        {
            return new DS.SDDatasetListBackupEndResponse(RunDataset(() => EndIterator(request.Tag)));
        }

        /// <summary>
        /// For each local snapshot of the backup, where it is and where its remote copy is.
        /// </summary>
        public DS.SDDatasetBackupLocationGetResponse SDDatasetBackupLocationGet(DS.SDDatasetBackupLocationGetRequest request)
        {
            BackupLocationInfo[] result = null;
            SDMessage message = RunDataset(() =>
            {
                DatasetRecord dataset = Load(request.DatasetName);
                BackupVersionRecord record = request.BackupVersion.HasValue
                    ? Version(dataset, request.BackupVersion.Value)
                    : dataset.Backups.FirstOrDefault(b => b.Ids.Any(i => i.BackupId == request.BackupId));
                if (record == null)
                    throw new StorageException(SDErrors.NotFound, string.Format("Dataset '{0}' has no backup {1}.", dataset.Name, request.BackupId));
                List<LocatorRecord> remote = record.Ids.Where(i => !i.Local).SelectMany(i => i.Snapshots).ToList();
                result = record.Ids.Where(i => i.Local).SelectMany(i => i.Snapshots).Select(s => new BackupLocationInfo
                {
                    PrimarySnapshotLocator = Locator(s),
                    SecondarySnapshotLocator = remote.Where(r => r.Name == s.Name).Select(Locator).FirstOrDefault(),
                }).ToArray();
            });
            return new DS.SDDatasetBackupLocationGetResponse(message, result);
        }

        #endregion

        #region Restore, delete, connect

        /// <summary>
        /// Restores the LUN of each primary snapshot from that snapshot.
        /// </summary>
        public DS.SDDatasetRestoreResponse SDDatasetRestore(DS.SDDatasetRestoreRequest request)
        {
            string jobId = Guid.NewGuid().ToString();
            SDMessage message = RunDataset(() =>
            {
                VersionOrId(Load(request.DatasetName), request.BackupVersion, request.BackupId);
                foreach (SnapshotLocator locator in request.PrimarySnapshots ?? new SnapshotLocator[0])
                    m_model.RestoreLun(DatasetVolumeOf(locator), locator.SnapshotName);
            });
            return new DS.SDDatasetRestoreResponse(message, jobId);
        }

        /// <summary>
        /// Deletes the remote, the local or all snapshots of a backup version (or of the version
        /// holding the backup id) and drops their backup ids; a version left without ids goes.
        /// </summary>
        public DS.SDDatasetBackupDeleteResponse SDDatasetBackupDelete(DS.SDDatasetBackupDeleteRequest request)
        {
            return new DS.SDDatasetBackupDeleteResponse(RunDataset(() =>
            {
                DatasetRecord dataset = Load(request.DatasetName);
                BackupVersionRecord record = VersionOrId(dataset, request.BackupVersion, request.BackupId);
                List<BackupIdRecord> ids = record.Ids.Where(i =>
                    request.WhatToDelete == DS.WhatToDelete.DeleteAll
                    || (request.WhatToDelete == DS.WhatToDelete.DeleteAllLocal && i.Local)
                    || (request.WhatToDelete == DS.WhatToDelete.DeleteAllRemote && !i.Local)).ToList();
                try
                {
                    foreach (BackupIdRecord id in ids)
                    {
                        foreach (LocatorRecord snapshot in id.Snapshots.ToList())
                        {
                            if (m_model.ListSnapshots(snapshot.Volume).Any(s => string.Equals(s.Name, snapshot.Name, StringComparison.OrdinalIgnoreCase)))
                                m_model.DeleteSnapshot(snapshot.Volume, snapshot.Name);
                            id.Snapshots.Remove(snapshot);
                        }
                        record.Ids.Remove(id);
                    }
                    if (record.Ids.Count == 0)
                        dataset.Backups.Remove(record);
                }
                finally
                {
                    Save(dataset);
                }
            }));
        }

        /// <summary>
        /// Connects each primary snapshot at the new resource of its mapping (or the next free
        /// drive) and answers the mappings with the connected resources.
        /// </summary>
        public DS11.SDDatasetBackupConnectResponse1 SDDatasetBackupConnect(DS11.SDDatasetBackupConnectRequest1 request)
        {
            List<StorageResourceMapping1> connected = new List<StorageResourceMapping1>();
            SDMessage message = RunDataset(() =>
            {
                VersionOrId(Load(request.DatasetName), request.BackupVersion, request.BackupId);
                SnapshotLocator[] snapshots = request.PrimarySnapshots ?? new SnapshotLocator[0];
                for (int i = 0; i < snapshots.Length; i++)
                {
                    StorageResourceMapping1 mapping = (request.StorageResourceMappings != null && i < request.StorageResourceMappings.Length) ? request.StorageResourceMappings[i] : null;
                    string mountPath = (mapping != null && mapping.NewStorageResource != null) ? mapping.NewStorageResource.ResourceName : null;
                    string mounted = m_model.ConnectSnapshot(DatasetVolumeOf(snapshots[i]), snapshots[i].SnapshotName, mountPath);
                    connected.Add(new StorageResourceMapping1
                    {
                        OriginalStorageResource = mapping != null ? mapping.OriginalStorageResource : snapshots[i].AccessPoint,
                        NewStorageResource = new SDStorageResource { ResourceName = mounted, ResourceType = ResourceType.LUN },
                    });
                }
            });
            return new DS11.SDDatasetBackupConnectResponse1(message, connected.ToArray());
        }

        /// <summary>
        /// There is no DFM server behind the stand-in, so the proxy call says so.
        /// </summary>
        public DS12.SDDatasetDFMProxyResponse SDDatasetDFMProxy(DS12.SDDatasetDFMProxyRequest request)
        {
            return new DS12.SDDatasetDFMProxyResponse(new SDMessage { SDError = SDErrors.NotSupported, Message = "No DFM server is configured for the storage service stand-in." });
        }

        #endregion
    }
}
