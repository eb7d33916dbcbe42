using System;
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
        /// The policies kept on this host. The storage this host uses keeps no fractional space
        /// reservation policy, so the list of storage systems is empty.
        /// </summary>
        public void GetPolicySettings(out FractSpacePolicySettings pSettings)
        {
            pSettings = new FractSpacePolicySettings();
            pSettings.cFilers = 0;
            pSettings.Filers = new FilerPolicy[0];
        }
    }
}
