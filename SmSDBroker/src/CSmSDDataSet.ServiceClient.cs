using System;

namespace SmSDBroker
{
    public partial class CSmSDDataSet
    {
        private const string LocalStorageServer = "localhost";

        /// <summary>
        /// Creates the dataset channel to the storage service of this machine, on loopback, when the
        /// ref is null. False means no channel could be made.
        /// </summary>
        public bool InitSDDatasetServiceClient(ref SDWServiceProxy.SDDatasetServiceClient proxy)
        {
            if (proxy == null)
            {
                proxy = new SDWServiceProxy.SDDatasetServiceClient(LocalStorageServer);
            }
            return proxy != null;
        }

        public bool InitSDDatasetServiceClient(ref SDWServiceProxy.SDDatasetServiceClient_12 proxy)
        {
            if (proxy == null)
            {
                proxy = new SDWServiceProxy.SDDatasetServiceClient_12(LocalStorageServer);
            }
            return proxy != null;
        }

        /// <summary>
        /// Closes both dataset channels.
        /// </summary>
        private void DisposeStrongReferenceManagedObjects()
        {
            if (m_proxy != null)
            {
                m_proxy.Dispose();
                m_proxy = null;
            }
            if (m_proxy_12 != null)
            {
                m_proxy_12.Dispose();
                m_proxy_12 = null;
            }
        }
    }
}
