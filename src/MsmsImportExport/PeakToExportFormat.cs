/*
 * Key names for peak records held as string-keyed dictionaries, plus the rule that picks the
 * exported retention-time window of a peak. When a standard deviation is recorded, each end of the
 * window is the mean plus or minus three deviations. Otherwise the end is the chromatogram's own
 * start or end time taken from the record.
 */
using System;
using System.Collections.Generic;

namespace MsmsImportExport {
    static class PeakToExportFormat {
        public const string PeakObject = "peak";
        public const string Id = "id";
        public const string Mz = "mz";
        public const string Z = "z";

        public const string ChromatogramStartReferenceRetentionTime = "minimumRetentionTime";
        public const string ChromatogramEndReferenceRetentionTime = "maximumRetentionTime";

        public const string NominalReferenceRetentionTime = "referenceRetentionTime";

        public const string MaximumNominalRetentionTimeAllRuns = "maximumRetentionTimeAllRuns";
        public const string MinimumNominalRetentionTimeAllRuns = "minimumRetentionTimeAllRuns";

        public const string NominalRetentionTimeMean = "retentionTimeMean";
        public const string NominalRetentionTimeStandardDeviation = "retentionTimeStd";

        public static TimeSpan ChooseMaximumRetentionTime(IDictionary<string, object> peak) {
            return RetentionTimeLimit(peak, ChromatogramEndReferenceRetentionTime, +3);
        }

        public static TimeSpan ChooseMinimumRetentionTime(IDictionary<string, object> peak) {
            return RetentionTimeLimit(peak, ChromatogramStartReferenceRetentionTime, -3);
        }

        /// <summary>
        /// A missing key throws through Get. For example, a mean of 10 min and a deviation of 30 s
        /// give a window of 8.5 to 11.5 min. A deviation of exactly zero ticks skips the mean and
        /// returns the stored minimum or maximum retention time.
        /// </summary>
        private static TimeSpan RetentionTimeLimit(IDictionary<string, object> peak, string chromatogramLimit, int standardDeviations) {
            var standardDeviation = peak.Get<TimeSpan>(NominalRetentionTimeStandardDeviation);
            TimeSpan limit;
            if (standardDeviation.Ticks == 0) {
                limit = peak.Get<TimeSpan>(chromatogramLimit);
            } else {
                var mean = peak.Get<TimeSpan>(NominalRetentionTimeMean);
                limit = mean + TimeSpan.FromTicks(standardDeviation.Ticks * standardDeviations);
            }
            return limit;
        }
    }
}
