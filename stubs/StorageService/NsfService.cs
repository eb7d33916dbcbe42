// Stand-in for the storage service's snapshot, discovery, mirror, admin and clone-split operations
// that SmSDBroker's CSmSDSnapShot calls through the client SDK, carried out on the StorageModel.
namespace StorageService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using SnapDrive.Nsf.Interfaces;
    using SnapDrive.Proxy;

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single, UseSynchronizationContext = false)]
    public partial class StorageOperations : SDSnapshot_v1_1, SDDiscovery_v10Channel, SDSnapRemote_v1_3, SDAdmin_v10, SDCloneSplit_v10
    {
        private readonly StorageModel m_model;

        public StorageOperations(StorageModel model)
        {
            m_model = model;
        }

        private static SDMessage Ok()
        {
            return new SDMessage(SDErrors.Ok, string.Empty);
        }

        private static SDMessage Error(Exception ex)
        {
            StorageException se = ex as StorageException;
            return se != null ? new SDMessage(se.Code, se.Message) : new SDMessage(SDErrors.Failed, ex.Message);
        }

        /// <summary>
        /// Runs one storage action; its failure becomes the returned message.
        /// </summary>
        private SDMessage Run(Action action)
        {
            try
            {
                lock (m_model.Lock)
                    action();
                return Ok();
            }
            catch (Exception ex)
            {
                return Error(ex);
            }
        }

        private string VolumeOf(SnapshotLocator locator)
        {
            if (locator.AccessPoint != null && !string.IsNullOrEmpty(locator.AccessPoint.ResourceName))
                return m_model.VolumeOf(m_model.LunOf(locator.AccessPoint.ResourceName));
            if (string.IsNullOrEmpty(locator.StorageVolumeName))
                throw new StorageException(SDErrors.Invalid, "The snapshot locator names no volume and no access point.");
            return locator.StorageVolumeName;
        }

        private static SnapshotLocator Locator(SnapshotInfo info, SDStorageResource accessPoint)
        {
            return new SnapshotLocator
            {
                StorageSystemName = info.SystemName,
                StorageVolumeName = info.Volume,
                SnapshotName = info.Name,
                VersionUuid = info.VersionUuid,
                AccessPoint = accessPoint,
            };
        }

        private static SDStorageSnapshot Listed(SnapshotInfo info)
        {
            return new SDStorageSnapshot { Snapshot = Locator(info, new SDStorageResource { ResourceName = info.Lun, ResourceType = ResourceType.RESOURCE_LUN_QTREE }) };
        }

        #region Snapshot

        public SDSnapshotCreateResponse SDSnapshotCreate(SDSnapshotCreateRequest request)
        {
            SnapshotCreateParams p = request.SnapshotCreateParams;
            List<SnapshotLocator> created = new List<SnapshotLocator>();
            List<SnapshotInfo> made = new List<SnapshotInfo>();
            SDMessage message = Run(() =>
            {
                foreach (SDStorageResource resource in p.StorageResources ?? new SDStorageResource[0])
                {
                    try
                    {
                        SnapshotInfo info = m_model.CreateSnapshot(resource.ResourceName, p.SnapshotName);
                        made.Add(info);
                        created.Add(Locator(info, resource));
                    }
                    catch (StorageException)
                    {
                        if (p.DeleteAllOnOneFailure)
                        {
                            foreach (SnapshotInfo info in made)
                                m_model.DeleteSnapshot(info.Volume, info.Name);
                            created.Clear();
                        }
                        throw;
                    }
                }
                if (p.UpdateSnapmirror)
                {
                    List<MirrorRecord> mirrors = m_model.LoadMirrors();
                    foreach (SnapshotInfo info in made)
                        foreach (MirrorRecord mirror in mirrors.Where(m => string.Equals(m.SourceVolume, info.Volume, StringComparison.OrdinalIgnoreCase)))
                            m_model.TransferSnapshot(mirror, info.Name);
                    m_model.SaveMirrors(mirrors);
                }
            });
            return new SDSnapshotCreateResponse { Message = message, SnapshotsCreated = created.ToArray() };
        }

        public SDSnapshotsDeleteResponse SDSnapshotsDelete(SDSnapshotsDeleteRequest request)
        {
            List<SnapshotDeleteResult> results = new List<SnapshotDeleteResult>();
            foreach (SnapshotDeleteParam p in request.inParams ?? new SnapshotDeleteParam[0])
            {
                SDMessage message = Run(() => m_model.DeleteSnapshot(VolumeOf(p.SnapshotLocator), p.SnapshotLocator.SnapshotName));
                results.Add(new SnapshotDeleteResult { SnapshotLocator = p.SnapshotLocator, Message = message });
                if (message.SDError != SDErrors.Ok && request.bAbortOnError)
                    break;
            }
            return new SDSnapshotsDeleteResponse { deleteResults = results.ToArray() };
        }

        public SDSnapshotDeleteResponse SDSnapshotDelete(SDSnapshotDeleteRequest request)
        {
            SnapshotLocator locator = request.SnapshotDeleteParams.SnapshotLocator;
            return new SDSnapshotDeleteResponse { Message = Run(() => m_model.DeleteSnapshot(VolumeOf(locator), locator.SnapshotName)) };
        }

        /// <summary>
        /// A LUN access point restores the whole LUN; a file access point (file-level restore
        /// allowed) restores that file.
        /// </summary>
        public SDSnapshotRestoreResponse1 SDSnapshotRestore(SDSnapshotRestoreRequest1 request)
        {
            SDMessage message = Run(() =>
            {
                foreach (SnapshotRestoreParam1 p in request.SnapshotRestoreParams ?? new SnapshotRestoreParam1[0])
                {
                    foreach (SnapshotLocator locator in p.Snapshots ?? new SnapshotLocator[0])
                    {
                        string volume = VolumeOf(locator);
                        string resource = locator.AccessPoint != null ? locator.AccessPoint.ResourceName : null;
                        if (resource == null || m_model.IsLun(resource))
                            m_model.RestoreLun(volume, locator.SnapshotName);
                        else if (p.FileLevelRestore == FileLevelRestore.SDRSFileBased_Allowed)
                            m_model.RestoreFile(volume, locator.SnapshotName, resource);
                        else
                            throw new StorageException(SDErrors.Invalid, string.Format("'{0}' is not a LUN and file-level restore is not allowed.", resource));
                    }
                }
            });
            return new SDSnapshotRestoreResponse1 { Message = message };
        }

        public SDSnapshotConnectResponse1 SDSnapshotConnect(SDSnapshotConnectRequest1 request)
        {
            SnapshotConnectParams1 p = request.SnapshotConnectParams;
            List<ConnectedResource1> connected = new List<ConnectedResource1>();
            SDMessage message = Run(() =>
            {
                SnapshotLocator[] snapshots = p.SnapshotToConnect ?? new SnapshotLocator[0];
                for (int i = 0; i < snapshots.Length; i++)
                {
                    SnapshotLocator locator = snapshots[i];
                    StorageResourceMapping1 mapping = (p.StorageResourceMappings != null && i < p.StorageResourceMappings.Length) ? p.StorageResourceMappings[i] : null;
                    string mountPath = (mapping != null && mapping.NewStorageResource != null) ? mapping.NewStorageResource.ResourceName : null;
                    if (string.IsNullOrEmpty(mountPath) && !string.IsNullOrEmpty(p.PrefixForVolumeCloneName) && snapshots.Length == 1)
                        mountPath = p.PrefixForVolumeCloneName;
                    string mounted = m_model.ConnectSnapshot(VolumeOf(locator), locator.SnapshotName, mountPath);
                    connected.Add(new ConnectedResource1
                    {
                        StorageResourceMapping = new StorageResourceMapping1
                        {
                            OriginalStorageResource = locator.AccessPoint,
                            NewStorageResource = new SDStorageResource { ResourceName = mounted, ResourceType = ResourceType.RESOURCE_LUN_QTREE },
                        },
                    });
                }
            });
            return new SDSnapshotConnectResponse1 { Message = message, ConnectedResources = connected.ToArray() };
        }

        public SDSnapshotDisconnectResponse1 SDSnapshotDisconnect(SDSnapshotDisconnectRequest1 request)
        {
            return new SDSnapshotDisconnectResponse1
            {
                Message = Run(() =>
                {
                    foreach (SDStorageResource resource in request.StorageResources ?? new SDStorageResource[0])
                        m_model.DisconnectSnapshot(resource.ResourceName);
                }),
            };
        }

        public SDSnapshotSetAttributesResponse SDSnapshotSetAttributes(SDSnapshotSetAttributesRequest request)
        {
            return new SDSnapshotSetAttributesResponse
            {
                Message = Run(() =>
                {
                    foreach (SnapshotLocator locator in request.Snapshots ?? new SnapshotLocator[0])
                        m_model.SetLabel(VolumeOf(locator), locator.SnapshotName, request.Label);
                }),
            };
        }

        public SDSnapshotsRenameResponse SDSnapshotsRename(SDSnapshotsRenameRequest request)
        {
            List<SnapshotRenameResult> results = new List<SnapshotRenameResult>();
            foreach (SnapshotRenameParams p in request.inParams ?? new SnapshotRenameParams[0])
            {
                SnapshotLocator renamed = null;
                SDMessage message = Run(() => renamed = Locator(m_model.RenameSnapshot(VolumeOf(p.OldSnapshot), p.OldSnapshot.SnapshotName, p.NewSnapshotName), p.OldSnapshot.AccessPoint));
                results.Add(new SnapshotRenameResult { Snapshot = renamed, Message = message });
            }
            return new SDSnapshotsRenameResponse { renameResults = results.ToArray() };
        }

        public SDSnapshotRenameResponse SDSnapshotRename(SDSnapshotRenameRequest request)
        {
            return new SDSnapshotRenameResponse
            {
                Message = Run(() => m_model.RenameSnapshot(VolumeOf(request.OldSnapshot), request.OldSnapshot.SnapshotName, request.NewSnapshotName)),
            };
        }

        #endregion

        #region Discovery

        /// <summary>
        /// The snapshots of the resource's volume, or of the locator's volume; a locator with a
        /// snapshot name lists only that snapshot.
        /// </summary>
        public SDDiscoverySnapshotListInfoResponse SDDiscoverySnapshotListInfo(SDDiscoverySnapshotListInfoRequest request)
        {
            List<SDStorageSnapshot> listed = new List<SDStorageSnapshot>();
            SDMessage message = Run(() =>
            {
                string volume;
                string name = null;
                if (request.StorageResource != null)
                    volume = m_model.VolumeOf(m_model.LunOf(request.StorageResource.ResourceName));
                else if (request.Snapshot != null)
                {
                    volume = VolumeOf(request.Snapshot);
                    name = request.Snapshot.SnapshotName;
                }
                else
                    throw new StorageException(SDErrors.Invalid, "No storage resource or snapshot given.");
                listed.AddRange(m_model.ListSnapshots(volume)
                    .Where(i => string.IsNullOrEmpty(name) || string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase))
                    .Select(Listed));
            });
            return new SDDiscoverySnapshotListInfoResponse { Message = message, Snapshots = listed.ToArray() };
        }

        /// <summary>
        /// Finds the named snapshots (matching the version uuid when given) on their volumes and,
        /// when asked, their copies on the mirror destinations of those volumes.
        /// </summary>
        public SDDiscoverSnapshotsResponse SDDiscoverSnapshots(SDDiscoverSnapshotsRequest request)
        {
            List<SDStorageSnapshot> found = new List<SDStorageSnapshot>();
            SDMessage message = Run(() =>
            {
                List<MirrorRecord> mirrors = m_model.LoadMirrors();
                foreach (SnapshotLocator locator in request.Snapshots ?? new SnapshotLocator[0])
                {
                    List<string> volumes = new List<string> { VolumeOf(locator) };
                    if (request.IsGetSecondarySnapshots)
                        volumes.AddRange(mirrors.Where(m => string.Equals(m.SourceVolume, volumes[0], StringComparison.OrdinalIgnoreCase)).Select(m => m.DestinationVolume));
                    foreach (string volume in volumes)
                        found.AddRange(m_model.ListSnapshots(volume)
                            .Where(i => request.IsGetAllSnapshots || string.Equals(i.Name, locator.SnapshotName, StringComparison.OrdinalIgnoreCase))
                            .Where(i => string.IsNullOrEmpty(locator.VersionUuid) || i.VersionUuid == locator.VersionUuid)
                            .Select(Listed));
                }
            });
            return new SDDiscoverSnapshotsResponse { Message = message, Snapshots = found.ToArray() };
        }

        #endregion

        #region Mirror

        private static SnapMirrorRelationshipStatus Status(MirrorRecord m)
        {
            return new SnapMirrorRelationshipStatus
            {
                SnapMirrorRelationship = new SnapMirrorRelationship
                {
                    SourceStorageLocation = new StorageVolume { StorageSystemName = m.SourceSystem, StorageVolumeName = m.SourceVolume },
                    DestinationStorageLocation = new StorageVolume { StorageSystemName = m.DestinationSystem, StorageVolumeName = m.DestinationVolume },
                },
                SnapMirrorState = string.IsNullOrEmpty(m.LastSnapshot) ? SnapMirrorState.SDSMRRS_Unknown : SnapMirrorState.SDSMRRS_SnapMirrored,
                SnapMirrorStatus = m.Transferring ? SnapMirrorStatus.SDSMRRS_Unknown : SnapMirrorStatus.SDSMRRS_Idle,
                SnapMirrorRelationshipType = m.Type,
            };
        }

        /// <summary>
        /// Transfers the snapshot over the given relationships (a new destination makes a new
        /// relationship record), or over every relationship of the resource's volume.
        /// </summary>
        public SDSnapmirrorUpdateResponse SDSnapmirrorUpdate(SDSnapmirrorUpdateRequest request)
        {
            List<SnapMirrorRelationshipStatus> statuses = new List<SnapMirrorRelationshipStatus>();
            SDMessage message = Run(() =>
            {
                List<MirrorRecord> mirrors = m_model.LoadMirrors();
                List<MirrorRecord> chosen = new List<MirrorRecord>();
                if (request.SnapMirrorRelationships != null)
                {
                    foreach (SnapMirrorRelationship r in request.SnapMirrorRelationships)
                    {
                        StorageVolume src = r.SourceStorageLocation;
                        StorageVolume dst = r.DestinationStorageLocation;
                        MirrorRecord mirror = m_model.FindMirror(mirrors, src.StorageSystemName, src.StorageVolumeName, dst != null ? dst.StorageSystemName : null, dst != null ? dst.StorageVolumeName : null);
                        if (mirror == null && dst != null)
                        {
                            mirror = new MirrorRecord { SourceSystem = src.StorageSystemName, SourceVolume = src.StorageVolumeName, DestinationSystem = dst.StorageSystemName, DestinationVolume = dst.StorageVolumeName };
                            mirrors.Add(mirror);
                        }
                        if (mirror == null)
                            throw new StorageException(SDErrors.NotFound, string.Format("Volume '{0}' has no mirror relationship.", src.StorageVolumeName));
                        chosen.Add(mirror);
                    }
                }
                else if (request.SDStorageResource != null)
                {
                    string volume = m_model.VolumeOf(m_model.LunOf(request.SDStorageResource.ResourceName));
                    chosen.AddRange(mirrors.Where(m => string.Equals(m.SourceVolume, volume, StringComparison.OrdinalIgnoreCase)));
                    if (chosen.Count == 0)
                        throw new StorageException(SDErrors.NotFound, string.Format("Volume '{0}' has no mirror relationship.", volume));
                }
                foreach (MirrorRecord mirror in chosen)
                {
                    m_model.TransferSnapshot(mirror, request.SourceSnapshotName);
                    statuses.Add(Status(mirror));
                }
                m_model.SaveMirrors(mirrors);
            });
            return new SDSnapmirrorUpdateResponse { Message = message, SnapMirrorRelationshipStatus = statuses.ToArray() };
        }

        public SDSnapmirrorGetStatusResponse SDSnapmirrorGetStatus(SDSnapmirrorGetStatusRequest request)
        {
            List<StorageVolumeSnapMirrorStatus> result = new List<StorageVolumeSnapMirrorStatus>();
            SDMessage message = Run(() =>
            {
                List<MirrorRecord> mirrors = m_model.LoadMirrors();
                foreach (StorageVolume volume in request.StorageVolumes ?? new StorageVolume[0])
                    result.Add(new StorageVolumeSnapMirrorStatus
                    {
                        StorageVolume = volume,
                        SnapMirrorRelationshipStatus = m_model.MirrorsOf(mirrors, volume.StorageSystemName, volume.StorageVolumeName).Select(Status).ToArray(),
                    });
            });
            return new SDSnapmirrorGetStatusResponse { Message = message, StorageVolumeSnapMirrorStatus = result.ToArray() };
        }

        public SDRetentionPolicyRuleGetResponse SDRetentionPolicyRuleGet(SDRetentionPolicyRuleGetRequest request)
        {
            List<RelationshipRetentionPolicyRuleInfo> result = new List<RelationshipRetentionPolicyRuleInfo>();
            SDMessage message = Run(() =>
            {
                List<MirrorRecord> mirrors = m_model.LoadMirrors();
                foreach (SnapMirrorRelationship r in request.SnapMirrorRelationships ?? new SnapMirrorRelationship[0])
                {
                    StorageVolume dst = r.DestinationStorageLocation;
                    MirrorRecord mirror = m_model.FindMirror(mirrors, r.SourceStorageLocation.StorageSystemName, r.SourceStorageLocation.StorageVolumeName,
                        dst != null ? dst.StorageSystemName : null, dst != null ? dst.StorageVolumeName : null);
                    if (mirror == null)
                        continue;
                    result.Add(new RelationshipRetentionPolicyRuleInfo
                    {
                        SnapMirrorRelationship = Status(mirror).SnapMirrorRelationship,
                        RetentionPolicyRules = mirror.Rules.Select(x => new RetentionPolicyRule { SnapLabel = x.SnapLabel, NumberOfSnapsToKeep = x.Keep, PreserveSnaps = x.Preserve, SnapMirrorPolicy = x.Policy }).ToArray(),
                    });
                }
            });
            return new SDRetentionPolicyRuleGetResponse { Message = message, RelationshipRetentionPolicyRuleInfo = result.ToArray() };
        }

        /// <summary>
        /// Sets the rules on each relationship; a rule replaces the one with the same label.
        /// </summary>
        public SDRetentionPolicyRuleSetResponse SDRetentionPolicyRuleSet(SDRetentionPolicyRuleSetRequest request)
        {
            SDMessage message = Run(() =>
            {
                List<MirrorRecord> mirrors = m_model.LoadMirrors();
                foreach (SnapMirrorRelationship r in request.SnapMirrorRelationships ?? new SnapMirrorRelationship[0])
                {
                    StorageVolume dst = r.DestinationStorageLocation;
                    MirrorRecord mirror = m_model.FindMirror(mirrors, r.SourceStorageLocation.StorageSystemName, r.SourceStorageLocation.StorageVolumeName,
                        dst != null ? dst.StorageSystemName : null, dst != null ? dst.StorageVolumeName : null);
                    if (mirror == null)
                        throw new StorageException(SDErrors.NotFound, string.Format("Volume '{0}' has no mirror relationship.", r.SourceStorageLocation.StorageVolumeName));
                    foreach (RetentionPolicyRule rule in request.RetentionPolicyRules ?? new RetentionPolicyRule[0])
                    {
                        mirror.Rules.RemoveAll(x => x.SnapLabel == rule.SnapLabel);
                        mirror.Rules.Add(new RetentionRuleRecord { SnapLabel = rule.SnapLabel, Keep = rule.NumberOfSnapsToKeep, Preserve = rule.PreserveSnaps, Policy = rule.SnapMirrorPolicy });
                    }
                }
                m_model.SaveMirrors(mirrors);
            });
            return new SDRetentionPolicyRuleSetResponse { Message = message };
        }

        #endregion

        #region Admin and clone split

        public SDAdminSendAutosupportResponse SDAdminSendAutosupport(SDAdminSendAutosupportRequest request)
        {
            AutosupportMessage m = request.AutosupportMessage;
            string target = request.StorageSystemName ?? (request.StorageResource != null ? request.StorageResource.ResourceName : m_model.SystemName);
            return new SDAdminSendAutosupportResponse
            {
                Message = Run(() => m_model.AppendAutosupport(string.Format("{0:o}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}",
                    DateTime.UtcNow, target, m.EventID, m.EventSource, m.Category, m.LogLevel, m.MessageGenerated, m.AppVersion, m.EventDesc))),
            };
        }

        public SDCloneSplitEstimateResponse SDCloneSplitEstimate(SDCloneSplitEstimateRequest request)
        {
            List<SplitResult> results = new List<SplitResult>();
            foreach (SDStorageResource resource in request.StorageResources ?? new SDStorageResource[0])
            {
                long required = 0, available = 0;
                SDMessage message = Run(() => m_model.EstimateSplit(resource.ResourceName, out required, out available));
                results.Add(new SplitResult { StorageResource = resource, Message = message, RequiredSpace = required, AvailableSpace = available });
            }
            return new SDCloneSplitEstimateResponse { SplitEstimateResults = results.ToArray() };
        }

        public SDCloneSplitStartResponse SDCloneSplitStart(SDCloneSplitStartRequest request)
        {
            List<SplitResult> results = new List<SplitResult>();
            foreach (SDStorageResource resource in request.StorageResources ?? new SDStorageResource[0])
                results.Add(new SplitResult { StorageResource = resource, Message = Run(() => m_model.SplitClone(resource.ResourceName)) });
            return new SDCloneSplitStartResponse { SplitStartResults = results.ToArray() };
        }

        #endregion
    }
}
