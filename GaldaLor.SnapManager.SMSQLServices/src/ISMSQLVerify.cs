using System.ServiceModel;
using System.Runtime.InteropServices;
using SMFW;

namespace GaldaLor.SnapManager.SMSQLServices
{
    /// <summary>
    /// ISMSQLVerify service contract
    /// </summary>
    [ServiceContract(Namespace = "http://GaldaLor.SnapManager.SMSQLServices")]
    public interface ISMSQLVerify
    {
        /// <summary>
        /// Remote DBCC
        /// </summary>
        /// <param name="pMountSet">MountInfo* pMountSet</param>
        /// <param name="lunList">SmLunList* lunList</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        uint RemoteDBCCVerify(ref MountInfo pMountSet, SmLunList lunList);
        
        /// <summary>
        /// Get SnapMirror destination mirror volumes and vault volumes
        /// </summary>
        /// <param name="ppSnapMirrorVolumes">out SmSqlSnapMirrorVolume** ppSnapMirrorVolumes</param>
        /// <param name="lunList">SmLunList* lunList</param>
        /// <param name="bGetMirror"> bool bGetMirror</param>
        /// <param name="bGetVault"> bool bGetVault</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetFlexCloneDestVolumes(out SmSqlSnapMirrorVolume[] ppSnapMirrorVolumes, SmLunList lunList,
             [MarshalAs(UnmanagedType.U1)]bool bGetMirror, [MarshalAs(UnmanagedType.U1)]bool bGetVault);

        /// <summary>
        /// SetNewSelectedDestVolumes
        /// </summary>
        /// <param name="pListSrcDestVol">SmwSrcDestVolume* pListSrcDestVol</param>
        /// <param name="wszHost">LPCWSTR wszHost</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void SetNewSelectedDestVolumes(SmwSrcDestVolume[] pListSrcDestVol, string wszHost);
    }
}
