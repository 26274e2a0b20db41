/*
 * Tests SpectrumReportReader on a spectrum report, from an Excel file and from tab-separated text
 * read through ReadReport. Each valid hit gives one row per protein, faulty cells fail with
 * InvalidOperationException naming the cell's address, and the score column's header can be
 * renamed through scaffoldReaderConfig.xml beside the assembly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace ScaffoldMsmsImportExport.Tests
{
    /// <summary>
    /// One class, so that the test writing scaffoldReaderConfig.xml runs apart from the others.
    /// </summary>
    public class SpectrumReportReaderTests
    {
        /// <summary>
        /// The header's fourteen columns are lettered A to N in error messages, so Spectrum name is
        /// B and Actual peptide mass is G.
        /// </summary>
        private const string Header = "Experiment name\tSpectrum name\tPeptide identification probability\tPeptide sequence\tPrevious amino acid\tNext amino acid\tActual peptide mass (AMU)\tProtein molecular weight (Da)\tProtein name\tProtein accession numbers\tAssigned\tVariable modifications identified by spectrum\tOther Proteins\tManual validation";

        private static List<IDictionary<string, object>> ReadReport(string header, string row)
        {
            // The header is row 1 and the given row is row 2, which is why the expected addresses
            // end in 2.
            var hits = SpectrumReportReader.Read(new StringReader(header + "\n" + row).ReadTabSeparatedFile());
            return hits.Select(h => h.ToExportFormat()).ToList();
        }

        [Fact]
        public void ReadExcelFileGivesOneRowForEachProteinOfEachValidHit()
        {
            // Numbers in the report have a decimal point whatever the machine's culture.
            var culture = CultureInfo.CurrentCulture;
            // Under de-DE a culture-bound parse would misread the decimal points, and finally puts
            // the culture back even if reading throws.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            List<IDictionary<string, object>> rows;
            try
            {
                rows = SpectrumReportReader.ReadExcelFile(new FileInfo(Path.Combine("Data", "report.xls")))
                    .Select(h => h.ToExportFormat()).ToList();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            Assert.Equal(new[] { "spectrum 1", "spectrum 1", "spectrum 4" }, rows.Select(r => r["queryTitle"]));
            Assert.Equal(new[] { "P1", "P3", "P3" }, rows.Select(r => r["proteinAccession"]));
            var first = rows[0];
            Assert.Equal("Protein one [P1,P2]", first["proteinDescription"]);
            Assert.Equal(52000.5, first["proteinMass"]);
            Assert.Equal('K', first["precedingAA"]);
            Assert.Equal('A', first["followingAA"]);
            Assert.Equal("PEPMIK", first["peptideSequence"]);
            Assert.Equal(845.4, first["peptideMass"]);
            Assert.Equal(0.95, (double)first["proteinScore"], 9);
            var modifications = (IEnumerable<IDictionary<string, object>>)first["modifications"];
            // Positions are zero-based with -1 for the N-terminus, so 6, the length of PEPMIK, is
            // the C-terminus.
            Assert.Equal(new object[] { -1, 3, 6 }, modifications.Select(m => m["modificationPosition"]));
            Assert.Equal(new[] { "Acetyl", "Oxidation", "Amidated" }, modifications.Select(m => m["modificationDescription"]));
            // The other protein of the first hit gets its description and mass from the later row.
            Assert.Equal("Protein three", rows[1]["proteinDescription"]);
            Assert.Equal(31000.0, rows[1]["proteinMass"]);
            Assert.Equal(' ', rows[2]["precedingAA"]);
        }

        [Fact]
        public void FaultyCellsAreReportedWithTheirAddress()
        {
            // Spectrum name, column B, is empty here.
            var missing = Assert.Throws<InvalidOperationException>(() => ReadReport(Header, "Sample\t\t0.9\tGAK\tR\tL\t274.2\t100\tP\tP1\tTRUE\t\t\t"));
            Assert.Contains("B2", missing.Message);

            // The text heavy sits in the mass column G and must be quoted in the message.
            var wrongType = Assert.Throws<InvalidOperationException>(() => ReadReport(Header, "Sample\ts\t0.9\tGAK\tR\tL\theavy\t100\tP\tP1\tTRUE\t\t\t"));
            Assert.Contains("G2", wrongType.Message);
            Assert.Contains("heavy", wrongType.Message);

            // The modification's position, mx before the colon, is not a number and is named in
            // the message.
            var position = Assert.Throws<InvalidOperationException>(() => ReadReport(Header, "Sample\ts\t0.9\tGAK\tR\tL\t274.2\t100\tP\tP1\tTRUE\tmx: Oxidation\t\t"));
            Assert.Contains("mx", position.Message);
        }

        [Fact]
        public void ScoreColumnTitleComesFromTheConfigBesideTheAssembly()
        {
            var config = Path.Combine(Path.GetDirectoryName(typeof(SpectrumReportReader).Assembly.Location), "scaffoldReaderConfig.xml");
            // The config maps the Score column to the header Best score, and the header below is
            // renamed to match.
            File.WriteAllText(config, "<scaffoldConfig xmlns='http://www.nonlinear.com/SpectrumReport/config/1.0'><columns><Score>Best score</Score></columns></scaffoldConfig>");
            try
            {
                var rows = ReadReport(Header.Replace("Peptide identification probability", "Best score"), "Sample\ts\t0.5\tGAK\tR\tL\t274.2\t100\tP\tP1\tTRUE\t\t\t");
                Assert.Equal(0.5, rows.Single()["proteinScore"]);
            }
            finally
            {
                // Deleting the file in finally keeps the default header in force for any later
                // read.
                File.Delete(config);
            }
        }
    }
}
