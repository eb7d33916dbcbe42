using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using GaldaLor.SnapManager.SMSQLServices;

namespace GaldaLor.SnapManager.FSRServices
{
    /// <summary>
    /// The fractional space reservation service. Its endpoint and binding come from the service's
    /// .config (the service element of this class), on a port of its own.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class FSRService : SMFW.ISMService, IFractSpaceReserve
    {
        private ServiceHost m_host;

        public void OnStart()
        {
            m_host = MonoServiceHost.Open(new ServiceHost(this));
        }

        public void OnStop()
        {
            if (m_host != null)
            {
                MonoServiceHost.Close(m_host);
                m_host = null;
            }
        }

        /// <summary>
        /// The policies of the storage this host uses, as the configuration's LUN list gives it:
        /// each storage system with its volumes, each volume's LUNs with their mount points, all
        /// in force.
        /// </summary>
        public void GetPolicySettings(out FractSpacePolicySettings pSettings)
        {
            const PolicyStatus inForce = PolicyStatus.FSR_POLICY_STATUS_INIT;
            List<FilerPolicy> filers = new List<FilerPolicy>();
            foreach (IGrouping<string, SmLunInfo> filerLuns in SMSQLService.ReadLunList().rgVLDInfo.GroupBy(l => l.strServer))
            {
                List<VolumePolicy> volumes = new List<VolumePolicy>();
                foreach (IGrouping<string, SmLunInfo> volumeLuns in filerLuns.GroupBy(l => l.strVolName))
                {
                    List<LunPolicy> luns = new List<LunPolicy>();
                    foreach (SmLunInfo lun in volumeLuns)
                    {
                        MpPolicy mountPoint = new MpPolicy { Status = inForce, MpName = lun.strVLD };
                        luns.Add(new LunPolicy { Status = inForce, cMountPoints = 1, MountPoints = new MpPolicy[] { mountPoint } });
                    }
                    volumes.Add(new VolumePolicy { Status = inForce, VolumeName = volumeLuns.Key, cLuns = luns.Count, Luns = luns.ToArray() });
                }
                filers.Add(new FilerPolicy { Status = inForce, FilerName = filerLuns.Key, cVolumes = volumes.Count, Volumes = volumes.ToArray() });
            }
            pSettings = new FractSpacePolicySettings();
            pSettings.cFilers = filers.Count;
            pSettings.Filers = filers.ToArray();
        }
    }
}
