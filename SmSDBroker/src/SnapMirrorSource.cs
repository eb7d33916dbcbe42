/*
 * Models mirror links as nested lists: a source volume and server hold destinations, each with its
 * own mirror state and labelled snapshot retention counts. The lists stay null until assigned.
 */
using System.Collections.Generic;
using SmCommonData;


namespace SmSDBroker
{
    public class OneRetentionRule
    {
        public string Label;
        public int nSnapshotRetention;
    }

    public class SnapMirrorDestination
    {
        public string DestinationVolume;
        public string DestinationServer;
        public EnumSnapMirrorState SnapMirrorState;
        public List<OneRetentionRule> RetentionRuleList;
    }

    public class SnapMirrorSource
    {
        public string SourceVolume;
        public string SourceServer;
        public List<SnapMirrorDestination> pDestinations;
    }
}
