/*
 * Holds a mirror destination with its snapshot locators, and a source volume identified by volume
 * and filer name.
 */
using System;
using System.Collections.Generic;
using SmSDBroker;

namespace GaldaLor.SqlService
{
    internal class MIRRORSNAPSHOTSDETAILS
    {
        public SnapMirrorDestination destMirror;
        public List<SmSnapshotLocator> listSnapShots;
    }

    internal class CSourceVolDetails : IEquatable<CSourceVolDetails>
    {
        public string m_strVolName;
        public string m_strFilerName;

        public virtual Boolean Equals(CSourceVolDetails objVolDetails)
        {
            // Equal only when both names match under String.Compare's culture-sensitive,
            // case-sensitive comparison.
            int rc_name = String.Compare(m_strVolName, objVolDetails.m_strVolName);
            int rc_filer = String.Compare(m_strFilerName, objVolDetails.m_strFilerName);
            if (rc_name == 0 && rc_filer == 0)
                return (true);
            else
                return (false);
        }

        public override int GetHashCode()
        {
            // Adds both name hashes, so equal objects hash alike; a null name throws here.
            return (m_strFilerName.GetHashCode() + m_strVolName.GetHashCode());
        }
    }
}
