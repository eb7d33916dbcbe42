using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.SqlServer.Management.Smo;
using SmSqlSMO;
using SMSQLClientCommon;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// Availability groups through SmSqlSMO's CSmSqlSMOAG: the groups an instance lists (with their
    /// replicas and databases), the databases new-backup -ag backs up, and the group work of
    /// clone-replica (the replica created, the database added and joined) and reseed (the
    /// database restored without recovery on a secondary and joined again).
    /// </summary>
    public partial class SMSQLService
    {
        /// <summary>The instance's availability groups as SmSqlSMO walks them; none when it cannot connect.</summary>
        private static List<SmSqlAG> ReadAvailabilityGroups(string server)
        {
            List<SmSqlAG> groups = new List<SmSqlAG>();
            CSmSqlSMOAG smo = new CSmSqlSMOAG(SqlLoginTimeout);
            try
            {
                if (smo.ConnectSqlInstance(server, null, null, true))
                {
                    int count = smo.GetAGCount();
                    for (int i = 0; i < count && smo.GetNextAG(i); i++)
                    {
                        groups.Add(ReadAG(smo));
                    }
                }
            }
            finally
            {
                smo.Dispose();
            }
            return groups;
        }

        /// <summary>The group GetNextAG selected: its replicas, and its databases joined here or not.</summary>
        private static SmSqlAG ReadAG(CSmSqlSMOAG smo)
        {
            SmSqlAG ag = new SmSqlAG();
            int role = 0;
            smo.GetAGProperties(ref ag.wszAGName, ref ag.wszPrimaryInstName, ref role);
            ag.ulLocalReplicRole = (uint)role;
            List<SmSqlAGReplica> replicas = new List<SmSqlAGReplica>();
            int count = smo.GetAGReplicaCount();
            for (int i = 0; i < count; i++)
            {
                SmSqlAGReplica replica = new SmSqlAGReplica();
                int priority = 0, replicaRole = 0;
                if (smo.GetAGReplicaProperties(i, ref replica.wszReplicaInstName, ref priority, ref replicaRole, ref replica.nFailoverMode, ref replica.nAvailabilityMode))
                {
                    replica.ulBackupPrioirty = (uint)priority;
                    replica.ulAGRole = (uint)replicaRole;
                    replicas.Add(replica);
                }
            }
            ag.cReplicas = (uint)replicas.Count;
            ag.rgAvailabilityReplicas = replicas.ToArray();
            List<SmSqlAGDatabase> databases = new List<SmSqlAGDatabase>();
            count = smo.GetAGDbCount();
            for (int i = 0; i < count; i++)
            {
                SmSqlAGDatabase database = new SmSqlAGDatabase();
                int state = 0;
                bool joined = false;
                if (smo.GetAGDatabaseProperties(i, ref database.wszDbName, ref state, ref joined))
                {
                    database.nDbIndex = i;
                    database.ulAGSynchState = (uint)state;
                    database.bIsJoined = joined ? 1 : 0;
                    databases.Add(database);
                }
            }
            ag.cAGDbCount = (uint)databases.Count;
            ag.rgAGDatabase = databases.ToArray();
            return ag;
        }

        private static SmSqlAGReplica Replica(SmSqlAG ag, string instance)
        {
            return Array.Find(ag.rgAvailabilityReplicas, delegate(SmSqlAGReplica r) { return String.Equals(r.wszReplicaInstName, instance, StringComparison.OrdinalIgnoreCase); });
        }

        /// <summary>
        /// The replica the group prefers for backups: the one of highest backup priority, the first
        /// listed of equals; a replica of priority 0 never backs up.
        /// </summary>
        private static string PreferredBackupReplica(SmSqlAG ag)
        {
            SmSqlAGReplica preferred = null;
            foreach (SmSqlAGReplica replica in ag.rgAvailabilityReplicas)
            {
                if (replica.ulBackupPrioirty > 0 && (preferred == null || replica.ulBackupPrioirty > preferred.ulBackupPrioirty))
                {
                    preferred = replica;
                }
            }
            return preferred == null ? null : preferred.wszReplicaInstName;
        }

        /// <summary>
        /// The instance's groups, the other instances of its groups, and each group database's
        /// fields: this replica's role, priority and synchronization, and whether it is the
        /// group's preferred backup replica.
        /// </summary>
        private static void ReadAvailabilityGroups(SmSqlDatabases instance)
        {
            List<SmSqlAG> groups = ReadAvailabilityGroups(instance.wszServer);
            List<string> others = new List<string>();
            foreach (SmSqlAG ag in groups)
            {
                SmSqlAGReplica local = Replica(ag, instance.wszServer);
                bool preferred = local != null && local.wszReplicaInstName == PreferredBackupReplica(ag);
                foreach (SmSqlAGReplica replica in ag.rgAvailabilityReplicas)
                {
                    if (replica != local && !others.Exists(delegate(string o) { return String.Equals(o, replica.wszReplicaInstName, StringComparison.OrdinalIgnoreCase); }))
                    {
                        others.Add(replica.wszReplicaInstName);
                    }
                }
                foreach (SmSqlAGDatabase agDb in ag.rgAGDatabase)
                {
                    SmSqlDatabase db = Array.Find(instance.pDb, delegate(SmSqlDatabase d) { return String.Equals(d.wszDbName, agDb.wszDbName, StringComparison.OrdinalIgnoreCase); });
                    if (db != null)
                    {
                        db.bIsAG = true;
                        db.wszAGName = ag.wszAGName;
                        db.ulAGRole = ag.ulLocalReplicRole;
                        db.ulAGSynchState = agDb.ulAGSynchState;
                        db.ulBackupPriority = local == null ? 0 : local.ulBackupPrioirty;
                        db.bAGPreferredBackupReplica = preferred;
                    }
                }
            }
            instance.cAGs = groups.Count;
            instance.rgAGs = groups.ToArray();
            instance.cReplicas = (uint)others.Count;
            instance.ppwszAlwaysOnInstances = others.ToArray();
        }

        /// <summary>
        /// Whether the backup input chooses the replica: with bPreferredBackupReplica only the
        /// group's preferred backup replica, else its role (-prm, -sec; neither is both) and, when
        /// given, the priority range.
        /// </summary>
        private static bool BackupReplicaChosen(SmSqlBackupIn backupIn, SmSqlAG ag, SmSqlAGReplica replica)
        {
            if (backupIn.bPreferredBackupReplica)
            {
                return replica.wszReplicaInstName == PreferredBackupReplica(ag);
            }
            bool primary = replica.ulAGRole == (uint)AvailabilityReplicaRole.Primary;
            if ((backupIn.bPrimary || backupIn.bSecondary) && !(primary ? backupIn.bPrimary : backupIn.bSecondary))
            {
                return false;
            }
            return backupIn.nBackupPriorityMax <= 0 || (replica.ulBackupPrioirty >= backupIn.nBackupPriorityMin && replica.ulBackupPrioirty <= backupIn.nBackupPriorityMax);
        }

        /// <summary>
        /// new-backup -ag: the databases of each group named, on the replicas of this machine the
        /// input chooses where they are joined, join the databases to back up.
        /// </summary>
        private void AddGroupDatabases(SmSqlBackupIn backupIn)
        {
            if (backupIn == null || backupIn.cAGs <= 0 || backupIn.ppwszAvailabilityGroups == null)
            {
                return;
            }
            List<SmSqlBackupDbIn> dbIns = new List<SmSqlBackupDbIn>(backupIn.pDbIn ?? new SmSqlBackupDbIn[0]);
            SmSqlServers servers;
            GetAvailableSqlServers(out servers, true);
            foreach (string server in servers.ppwszServer)
            {
                foreach (SmSqlAG ag in ReadAvailabilityGroups(server))
                {
                    SmSqlAGReplica local = Replica(ag, server);
                    if (local == null || !Array.Exists(backupIn.ppwszAvailabilityGroups, delegate(string n) { return String.Equals(n, ag.wszAGName, StringComparison.OrdinalIgnoreCase); })
                        || !BackupReplicaChosen(backupIn, ag, local))
                    {
                        continue;
                    }
                    foreach (SmSqlAGDatabase agDb in ag.rgAGDatabase)
                    {
                        if (agDb.bIsJoined != 0 && !dbIns.Exists(delegate(SmSqlBackupDbIn d) { return String.Equals(d.wszServer, local.wszReplicaInstName, StringComparison.OrdinalIgnoreCase) && String.Equals(d.wszDbName, agDb.wszDbName, StringComparison.OrdinalIgnoreCase); }))
                        {
                            SmSqlBackupDbIn dbIn = new SmSqlBackupDbIn();
                            dbIn.wszServer = local.wszReplicaInstName;
                            dbIn.wszDbName = agDb.wszDbName;
                            dbIn.nFileGroupID = -1;
                            dbIn.nFederatedID = -1;
                            dbIns.Add(dbIn);
                            NotifyClient(String.Format("Database [{0}] of availability group {1} on its {2} replica [{3}] (backup priority {4}).", agDb.wszDbName, ag.wszAGName,
                                (AvailabilityReplicaRole)local.ulAGRole, local.wszReplicaInstName, local.ulBackupPrioirty), 0, 0);
                        }
                    }
                }
            }
            backupIn.cDBs = (uint)dbIns.Count;
            backupIn.pDbIn = dbIns.ToArray();
        }

        /// <summary>
        /// The group clone-replica or reseed restores the database for: the one the data set names,
        /// else the one the target instance lists it in; null for none.
        /// </summary>
        private static string GroupOf(SmSqlDataSetDatabase dbSet, string instance, string database)
        {
            if (!String.IsNullOrEmpty(dbSet.wszAGName))
            {
                return dbSet.wszAGName;
            }
            SmSqlAG ag = ReadAvailabilityGroups(instance).Find(delegate(SmSqlAG g)
            {
                return Array.Exists(g.rgAGDatabase, delegate(SmSqlAGDatabase d) { return String.Equals(d.wszDbName, database, StringComparison.OrdinalIgnoreCase); });
            });
            return ag == null ? null : ag.wszAGName;
        }

        /// <summary>
        /// reseed: on a secondary replica the database leaves its group, and the backup's metadata
        /// (SQL Server's full backup taken with the snapshot) is restored over it WITH NORECOVERY.
        /// </summary>
        private void ReseedDatabase(SMSQLBackupSetRecord set, string instance, string database, string agName)
        {
            CSmSqlSMOAG smo = ConnectSql(new CSmSqlSMOAG(RestoreSqlLoginTimeout), instance);
            try
            {
                string name = null, primary = null;
                int role = 0;
                if (smo.IsAGDatabase(ref database, ref agName) && smo.GetAGProperties(ref name, ref primary, ref role) && role != (int)AvailabilityReplicaRole.Primary)
                {
                    NotifyClient(String.Format("Database {0} leaves availability group {1} on {2}", database, agName, instance), 0, 0);
                    smo.RemoveDatabaseFromAG(ref database, ref agName);
                }
                NotifyClient(String.Format("Restoring database {0} from backup metadata {1} with no recovery", database, set.MetadataPath), 0, 0);
                string metadata = set.MetadataPath;
                BackupDeviceItem device = new BackupDeviceItem(metadata, DeviceType.File);
                ArrayList files = new ArrayList();
                smo.RestoreLocalDatabase(ref database, ref metadata, ref device, ref files, ref files, true, false);
            }
            catch (Exception e)
            {
                smo.DisplayErrorMessage(e);
                throw new RestoreStepException(E_FAIL, SqlError(smo, String.Format("Failed to reseed database {0} on {1} from backup metadata {2}.", database, instance, set.MetadataPath)));
            }
            finally
            {
                smo.Dispose();
            }
        }

        /// <summary>
        /// clone-replica and reseed, the database restoring on the target: the target is made a
        /// replica of the group when it is none (on the primary, with the client's commit, failover
        /// and readable-secondary modes and the target's mirroring port), the database is added to
        /// the group on the primary and joined on the target.
        /// </summary>
        private void JoinAvailabilityGroup(SmSqlRestoreDbIn restoreIn, string agName, string sourceInstance, string instance, string database)
        {
            string primary = restoreIn.wszPrimarySvr, port = null;
            bool bReplica = false;
            RunAG(instance, delegate(CSmSqlSMOAG smo)
            {
                bReplica = smo.IsAvailRepExist(ref agName);
                if (!bReplica && !smo.GetDbMirroringPort(ref port))
                {
                    throw new RestoreStepException(E_FAIL, String.Format("SQL Server instance {0} has no database mirroring endpoint to join availability group {1}.", instance, agName));
                }
            });
            if (String.IsNullOrEmpty(primary))
            {
                RunAG(sourceInstance, delegate(CSmSqlSMOAG smo)
                {
                    if (!smo.GetPrimaryReplicaName(ref agName, ref primary))
                    {
                        throw new RestoreStepException(E_FAIL, String.Format("Availability group {0} does not exist on {1}.", agName, sourceInstance));
                    }
                });
            }
            RunAG(primary, delegate(CSmSqlSMOAG smo)
            {
                if (!bReplica)
                {
                    string machine, query = String.Empty;
                    SmSqlSrvName.GetHostRoot(instance, out machine);
                    NotifyClient(String.Format("Creating availability replica {0} of group {1} on {2}", instance, agName, primary), 0, 0);
                    if (!smo.CreateAvailRep(ref agName, ref query, ref machine, ref instance, ref port, restoreIn.bSyncRep, restoreIn.bFailMode, restoreIn.bReadableSecondary))
                    {
                        throw new RestoreStepException(E_FAIL, SqlError(smo, String.Format("Failed to create availability replica {0} of group {1}.", instance, agName)));
                    }
                }
                if (!smo.IsAGDatabase(ref database, ref agName))
                {
                    NotifyClient(String.Format("Adding database {0} to availability group {1} on {2}", database, agName, primary), 0, 0);
                    smo.AddDatabaseToAG(ref database, ref agName);
                }
            });
            if (!String.Equals(primary, instance, StringComparison.OrdinalIgnoreCase))
            {
                NotifyClient(String.Format("Joining database {0} to availability group {1} on {2}", database, agName, instance), 0, 0);
                RunAG(instance, delegate(CSmSqlSMOAG smo) { smo.AddDatabaseToAG(ref database, ref agName); });
            }
            SmSqlAG ag = ReadAvailabilityGroups(instance).Find(delegate(SmSqlAG g) { return String.Equals(g.wszAGName, agName, StringComparison.OrdinalIgnoreCase); });
            if (ag == null || !Array.Exists(ag.rgAGDatabase, delegate(SmSqlAGDatabase d) { return String.Equals(d.wszDbName, database, StringComparison.OrdinalIgnoreCase) && d.bIsJoined != 0; }))
            {
                throw new RestoreStepException(E_FAIL, String.Format("Database {0} did not join availability group {1} on {2}.", database, agName, instance));
            }
        }

        /// <summary>One group step on an instance; an SMO failure becomes the step's error.</summary>
        private void RunAG(string instance, Action<CSmSqlSMOAG> step)
        {
            CSmSqlSMOAG smo = ConnectSql(new CSmSqlSMOAG(RestoreSqlLoginTimeout), instance);
            try
            {
                step(smo);
            }
            catch (RestoreStepException)
            {
                throw;
            }
            catch (Exception e)
            {
                smo.DisplayErrorMessage(e);
                throw new RestoreStepException(E_FAIL, SqlError(smo, String.Format("Availability group step on {0} failed.", instance)));
            }
            finally
            {
                smo.Dispose();
            }
        }
    }
}
