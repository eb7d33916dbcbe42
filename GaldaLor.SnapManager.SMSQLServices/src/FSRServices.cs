/*
 * Defines the fractional space reservation service contract and the policy tree that its one
 * operation returns. The settings hold storage systems, each storage system holds volumes, each
 * volume holds LUNs, and each LUN holds mount points. Every level pairs an array with a count and
 * carries a PolicyStatus.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using GaldaLor.SnapManager.SMSQLServices;

namespace GaldaLor.SnapManager.FSRServices
{
    /// <summary>
    /// IFractSpaceReserve service contract: the fractional space reservation policies of the
    /// storage systems, volumes, LUNs and mount points this host uses.
    /// </summary>
    [ServiceContract(Namespace = "http://GaldaLor.SnapManager.FSRServices")]
    public interface IFractSpaceReserve
    {
        /// <summary>
        /// Get the policy settings
        /// </summary>
        /// <param name="pSettings">out FractSpacePolicySettings* pSettings</param>
        [OperationContract]
        [FaultContract(typeof(SmException))]
        void GetPolicySettings(out FractSpacePolicySettings pSettings);
    }

    /// <summary>State of one policy entry.</summary>
    public enum PolicyStatus
    {
        FSR_POLICY_STATUS_UNINIT = 0,
        FSR_POLICY_STATUS_DELETED = 1,
        /// <summary>
        /// FSRService.GetPolicySettings gives every entry at every level this status.
        /// </summary>
        FSR_POLICY_STATUS_INIT = 2
    }

    [Serializable]
    [DataContract]
    public class MpPolicy
    {
        [DataMember] public PolicyStatus Status;
        [DataMember] public string MpName;
    }

    [Serializable]
    [DataContract]
    public class LunPolicy
    {
        [DataMember] public PolicyStatus Status;
        /// <summary>
        /// FSRService sets this to 1, with a single mount point named by the LUN's strVLD.
        /// </summary>
        [DataMember] public int cMountPoints;
        [DataMember] public MpPolicy[] MountPoints;
    }

    [Serializable]
    [DataContract]
    public class VolumePolicy
    {
        [DataMember] public PolicyStatus Status;
        [DataMember] public string VolumeName;
        [DataMember] public int cLuns;
        [DataMember] public LunPolicy[] Luns;
    }

    [Serializable]
    [DataContract]
    public class FilerPolicy
    {
        [DataMember] public PolicyStatus Status;
        [DataMember] public string FilerName;
        [DataMember] public int cVolumes;
        [DataMember] public VolumePolicy[] Volumes;
    }

    [Serializable]
    [DataContract]
    public class FractSpacePolicySettings
    {
        /// <summary>
        /// FSRService fills this with the length of Filers, so a LUN list with no entries gives 0
        /// and an empty array.
        /// </summary>
        [DataMember] public int cFilers;
        [DataMember] public FilerPolicy[] Filers;
    }
}
