/*
 * Builds a node tree from the FSR policy settings in m_fsrPolicySettings. The root is a "Host"
 * node whose children are a "Default Policy" node and then one node per live filer; each filer
 * holds its live volumes, and each volume holds one node per LUN, named by joining that LUN's live
 * mount point names. Entries that are null or have DELETED or UNINIT status are skipped at every
 * level. Callers must set m_fsrPolicySettings before calling GetRootData(); while it is null, only
 * the bare Host node is returned. Each node added as a child stores its parent node under the
 * "Parent" key of m_Data.
 */
using System.Drawing;
using System.Windows.Forms;

using SMUIBaseLib;
using SMScheduler;
using SMHelper;


using GaldaLor.SnapManager.FSRServices;


namespace SMSQLUISnapIn
{
    /*************************************************************
     * 
     * 
     * 
     * 
     * This is implementation of ISMTreeProvider interface 
     * which builds FSR tree metadata
     * 
     * 
     * 
     * 
     * 
     * **************************************************************/
    class SMSQLFSRTreeProvider : ISMTreeProvider
    {
        /// <summary>
        /// Stored by the constructor; nothing in this class reads it.
        /// </summary>
        public SMSQLAgent m_Agent;
        /// <summary>
        /// Public and set from outside; GetRootData() reads it on every call and builds a new tree
        /// each time.
        /// </summary>
        public FractSpacePolicySettings m_fsrPolicySettings;

        public SMSQLFSRTreeProvider(SMSQLAgent agent)
        {
            m_Agent = agent;
        }

        /// <summary>
        /// Ignores objInit and returns true.
        /// </summary>
        public bool Initialize(object objInit)
        {
            return true;
        }

        public SMTreeMetadata GetTreeMetadata()
        {
            return SMSQLUIMetaData.GetFSRMetadata();
        }
        /// <summary>
        /// This overload ignores its arguments and returns no tree; only the parameterless overload
        /// builds one.
        /// </summary>
        public SMNode GetRootData(object filterCriteria, bool bNeedFreshData)
        {
            return null;
        }
        public SMNode GetRootData()
        {
            SMNode Host = new SMNode();
            Host.m_strNodeName = "Host";
            Host.m_strType = SMSQLKeyStrings.HOST;

            // Without settings, Host is returned with no children, not even the Default Policy
            // node.
            if (m_fsrPolicySettings == null)
            {
                return Host;
            }

            SMNode DefPolicy = new SMNode();
            DefPolicy.m_strNodeName = "Default Policy";
            DefPolicy.m_strType = SMSQLKeyStrings.DEFAULTPOLICY;
            // The Default Policy node never gets children here.
            DefPolicy.m_Data.Add("Parent", Host);

            Host.m_lstChildren.Add(DefPolicy);

            // Walks the first cFilers entries of Filers, casting each to FilerPolicy.
            for (int i = 0; i < m_fsrPolicySettings.cFilers; i++)
            {
                FilerPolicy fp = (FilerPolicy)m_fsrPolicySettings.Filers[i];
                if ((fp == null) || (fp.Status == GaldaLor.SnapManager.FSRServices.PolicyStatus.FSR_POLICY_STATUS_DELETED)
                    || (fp.Status == GaldaLor.SnapManager.FSRServices.PolicyStatus.FSR_POLICY_STATUS_UNINIT))
                {
                    continue;
                }


                SMNode Filer = new SMNode();
                Filer.m_strNodeName = fp.FilerName;
                Filer.m_strType = SMSQLKeyStrings.FILER;


                // A filer node is created before its volumes are scanned and is attached to Host
                // afterwards, so a filer with no live volumes still appears as an empty node.
                for (int j = 0; j < fp.cVolumes; j++)
                {
                    VolumePolicy vp = (VolumePolicy)fp.Volumes[j];
                    if ((vp == null) || (vp.Status == GaldaLor.SnapManager.FSRServices.PolicyStatus.FSR_POLICY_STATUS_DELETED)
                        || (vp.Status == GaldaLor.SnapManager.FSRServices.PolicyStatus.FSR_POLICY_STATUS_UNINIT))
                    {
                        continue;
                    }

                    SMNode Vol = new SMNode();
                    Vol.m_strNodeName = vp.VolumeName;
                    Vol.m_strType = SMSQLKeyStrings.VOLUME;

                    for (int k = 0; k < vp.cLuns; k++)
                    {
                        LunPolicy lp = (LunPolicy)vp.Luns[k];
                        if ((lp == null) || (lp.Status == GaldaLor.SnapManager.FSRServices.PolicyStatus.FSR_POLICY_STATUS_DELETED)
                            || (lp.Status == GaldaLor.SnapManager.FSRServices.PolicyStatus.FSR_POLICY_STATUS_UNINIT))
                        {
                            continue;
                        }


                        // Joins the converted names of the live mount points with ", ", for
                        // example two converted names "E:" and "F:\mnt" give the node name "E:,
                        // F:\mnt".
                        string Luns = "";
                        for (int m = 0; m < lp.cMountPoints; m++)
                        {
                            MpPolicy mp = (MpPolicy)lp.MountPoints[m];
                            if ((mp == null) || (mp.Status == GaldaLor.SnapManager.FSRServices.PolicyStatus.FSR_POLICY_STATUS_DELETED)
                                || (mp.Status == GaldaLor.SnapManager.FSRServices.PolicyStatus.FSR_POLICY_STATUS_UNINIT))
                            {
                                continue;
                            }
                            string mpName = SMSQLFSRSettingsDlg.LunNameToText(mp.MpName);
                            // The separator goes in only before the second and later names, so
                            // there is no leading or trailing comma.
                            if (Luns.Length > 0)
                            {
                                Luns += ", ";
                            }
                            Luns += mpName;
                        }

                        // A LUN with no live mount point gets no node at all.
                        if (Luns == string.Empty)
                        {
                            continue;
                        }

                        SMNode Lun = new SMNode();
                        Lun.m_strNodeName = Luns;
                        Lun.m_strType = SMSQLKeyStrings.LUN_FSR;
                        Lun.m_Data.Add("Parent", Vol);
                        Vol.m_lstChildren.Add(Lun);
                    }
                    // As with filers, a volume is attached even when none of its LUNs produced a
                    // node.
                    Vol.m_Data.Add("Parent", Filer);
                    Filer.m_lstChildren.Add(Vol);
                }
                Filer.m_Data.Add("Parent", Host);
                Host.m_lstChildren.Add(Filer);
            }
            return Host;
        }
        /// <summary>
        /// Returns null; this provider supplies no list view.
        /// </summary>
        public ISMList GetListView()
        {
            return null;
        }

        /// <summary>
        /// AddStrip cuts the resource bitmap into images of the ImageList's ImageSize width, and
        /// pure green (0,255,0) pixels become transparent. GetImageList below follows the same
        /// steps with a different bitmap.
        /// </summary>
        public ImageList GetStateImageList()
        {
            ImageList stateIcons = new ImageList();
            Color cr = Color.FromArgb(0, 255, 0);
            Bitmap bmp = new Bitmap(SMSQLResource.SMTreeState);

            stateIcons.TransparentColor = cr;
            stateIcons.Images.AddStrip(bmp);
            return stateIcons;
        }
        public ImageList GetImageList()
        {
            ImageList icons = new ImageList();
            Color cr = Color.FromArgb(0, 255, 0);
            Bitmap bmp = new Bitmap(SMSQLResource.SMSQLimagelist);

            icons.TransparentColor = cr;
            icons.Images.AddStrip(bmp);
            return icons;
        }
    }
}
