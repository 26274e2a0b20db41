/*
 * Fixed node names for peptide data: protein fields, the peptide with its flanking residues and
 * modifications, and the query's title, m/z, charge and retention time, plus exact and approximate
 * run names. Only the string values count for matching, so Charge is "z", and QueryTitle has the
 * same value as the trace key of that name.
 */
namespace MsmsImportExport
{
    static class PeptideImportNode
    {
        public const string ProteinAccession = "proteinAccession";
        public const string ProteinDescription = "proteinDescription";
        public const string ProteinMass = "proteinMass";
        public const string PeptidePrecedingAA = "precedingAA";
        public const string PeptideFollowingAA = "followingAA";
        public const string PeptideSequence = "peptideSequence";
        public const string PeptideMass = "peptideMass";
        public const string PeptideModifications = "modifications";
        public const string ModificationPosition = "modificationPosition";
        public const string ModificationDescription = "modificationDescription";
        public const string ProteinScore = "proteinScore";
        public const string QueryTitle = "queryTitle";
        public const string Mz = "mz";
        public const string Charge = "z";
        public const string RetentionTime = "retentionTime";
        public const string ExactRunName = "exactRunName";
        public const string ApproximateRunName = "approximateRunName";
    }
}
