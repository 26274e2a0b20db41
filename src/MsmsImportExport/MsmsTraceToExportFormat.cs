/*
 * Fixed key names for the fields of a query's MS/MS trace data, such as precursor m/z and
 * retention time, scan number, masses, intensities and abundances. The string values define the
 * keys, so "normalisedAbundance" keeps its spelling whatever the constant is called.
 */
namespace MsmsImportExport
{
    static class MsmsTraceToExportFormat
    {
        public const string QueryObject = "query";
        public const string QueryTitle = "queryTitle";
        public const string RunName = "runName";
        public const string PrecursorMz = "precursorMz";
        public const string PrecursorRetentionTime = "precursorRt";
        public const string ScanNumber = "scanNumber";
        public const string Masses = "masses";
        public const string Intensities = "intensities";
        public const string RawAbundance = "rawAbundance";
        public const string NormalizedAbundance = "normalisedAbundance";
        public const string SampleRetentionTime = "sampleRetentionTime";
        public const string PrecursorIntensity = "precursorIntensity";
    }
}
