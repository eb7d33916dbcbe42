using System;
using System.ServiceProcess;

namespace SnapMgrService
{
    public partial class SnapMgrServiceWinService
    {
        /// <summary>
        /// The service's entry point: the service control manager (or mono-service) runs it.
        /// </summary>
        public static void Main()
        {
            ServiceBase.Run(new ServiceBase[] { new SnapMgrServiceWinService() });
        }

        /// <summary>
        /// Nothing in the tree says which security the service sets on itself, and a service under
        /// mono-service has no security descriptor to change: there is nothing to set here.
        /// </summary>
        private void SetServiceSecurity()
        {
        }

        /// <summary>
        /// No DR service exists in the tree (SDWServiceProxy's SDDRInterfaces are a storage service client
        /// contract), so there is none to start or stop.
        /// </summary>
        private void StartDRServices()
        {
        }

        private void StopDRServices()
        {
        }
    }
}
