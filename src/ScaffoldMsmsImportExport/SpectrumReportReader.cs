/*
 * Turns a tab-separated spectrum report into peptide search hits. Read scans rows until one whose
 * first cell is "Experiment name" and maps the required column titles from that header row; the
 * score title may come from an XML file beside the assembly. ReadHits then walks the remaining
 * rows up to an "END OF FILE" marker. Each assigned row that is not marked incorrect yields one
 * hit per protein it names. A per-reader dictionary keyed by accession makes repeated proteins
 * share one ProteinInformation.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Xml.Linq;
using System.Reflection;
using ExcelTableReader;
using MsmsImportExport;

namespace ScaffoldMsmsImportExport {
    public class SpectrumReportReader {

        /// <summary>
        /// Column 0, where both the header marker and the end-of-file marker are looked for.
        /// </summary>
        private static readonly ExcelTableReader.ExcelTableColumn firstColumn = new ExcelTableReader.ExcelTableColumn(0);

        public ExcelTableColumn SpectrumName {
            get;
            private set;
        }

        public ExcelTableColumn PeptideProbability {
            get;
            private set;
        }

        public ExcelTableColumn PeptideSequence {
            get;
            private set;
        }

        public ExcelTableColumn PreviousAminoAcid {
            get;
            private set;
        }

        public ExcelTableColumn FollowingAminoAcid {
            get;
            private set;
        }

        public ExcelTableColumn PeptideMass {
            get;
            private set;
        }

        public ExcelTableColumn ProteinMass {
            get;
            private set;
        }

        public ExcelTableColumn ProteinDescription {
            get;
            private set;
        }

        public ExcelTableColumn Accession {
            get;
            private set;
        }

        public ExcelTableColumn Assigned {
            get;
            private set;
        }

        public ExcelTableColumn VariableModifications {
            get;
            private set;
        }

        public ExcelTableColumn OtherProteins {
            get;
            private set;
        }

        public ExcelTableColumn ManualValidation {
            get;
            private set;
        }

        /// <summary>
        /// The file is opened read-only with read sharing. Read returns a fully built list or an
        /// empty sequence, so every row is consumed before the using blocks close the file.
        /// </summary>
        public static IEnumerable<TitledPeptideSearchHit> ReadExcelFile(FileInfo excelFile)
        {
            using (var stream = excelFile.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var input = new StreamReader(stream)) {
            	return Read(input.ReadTabSeparatedFile());
        	}
        }

        /// <summary>
        /// Returns the text of scaffoldConfig/columns/Score from scaffoldReaderConfig.xml in the
        /// assembly's directory. A missing directory, file, columns element or Score element leaves
        /// the default title. Any exception while loading or reading is written to the console, and
        /// the default is kept.
        /// </summary>
        private static string ScoreColumnTitle()
        {
            var scaffold = (XNamespace)"http://www.nonlinear.com/SpectrumReport/config/1.0";
            var name = scaffold + "scaffoldConfig";
            var columns = scaffold + "columns";
            var score = scaffold + "Score";

            var defaultTitle = "Peptide identification probability";
			var executingAssembly = Assembly.GetExecutingAssembly();
			var location = Path.GetDirectoryName(executingAssembly.Location);
			if (string.IsNullOrEmpty(location)) {
				return defaultTitle;
			}
			var config = new FileInfo(Path.Combine(location, "scaffoldReaderConfig.xml"));
			if (!config.Exists) {
				return defaultTitle;
			}
			try {
				using (var stream = config.OpenRead())
				using (var reader = new StreamReader(stream)) {
					var document = XDocument.Load(reader);
					var scaffoldConfig = document.RequiredElement(name);
					var columnsConfig = scaffoldConfig.Element(columns) ?? new XElement(columns);
					var scoreColumn = columnsConfig.Element(score) ?? new XElement(score, defaultTitle);
					defaultTitle = scoreColumn.Value;
				}
			} catch (Exception ex) {
				Console.WriteLine(ex.Message);
			}
			return defaultTitle;
		}

		/// <summary>
		/// Rows before the first header are skipped, and with no header row at all the result is
		/// empty rather than an error.
		/// </summary>
		public static IEnumerable<TitledPeptideSearchHit> Read(IEnumerable<ExcelTableReader.ExcelTableRow> excelRows)
        {
            SpectrumReportReader reader = null;

            // The same enumerator carries on into ReadHits, so data rows begin right after the
            // header.
            IEnumerator<ExcelTableReader.ExcelTableRow> start = excelRows.GetEnumerator();
            while (reader == null && start.MoveNext()) {
                if (start.Current.ReadString(firstColumn) == "Experiment name") {
                    var columns = start.Current.ReadColumnHeaders();
                    reader = new SpectrumReportReader {
                        SpectrumName = columns.RequiredColumn("Spectrum name"),
                        PeptideProbability = columns.RequiredColumn(ScoreColumnTitle()),
                        PeptideSequence = columns.RequiredColumn("Peptide sequence"),
                        PreviousAminoAcid = columns.RequiredColumn("Previous amino acid"),
                        FollowingAminoAcid = columns.RequiredColumn("Next amino acid"),
                        PeptideMass = columns.RequiredColumn("Actual peptide mass (AMU)"),
                        ProteinMass = columns.RequiredColumn("Protein molecular weight (Da)"),
                        ProteinDescription = columns.RequiredColumn("Protein name"),
                        Accession = columns.RequiredColumn("Protein accession numbers"),
                        Assigned = columns.RequiredColumn("Assigned"),
                        VariableModifications = columns.RequiredColumn("Variable modifications identified by spectrum"),
                        OtherProteins = columns.RequiredColumn("Other Proteins"),
                        ManualValidation = columns.RequiredColumn("Manual validation")
                    };
                }
            }

            if (reader == null) {
                return Enumerable.Empty<TitledPeptideSearchHit>();
            } else {
                try {
                    // ToList forces the lazy ReadHits to run inside this try. Cell type errors
                    // therefore surface here as InvalidOperationException instead of during the
                    // caller's later enumeration.
                    return reader.ReadHits(start).ToList();
                } catch (ExcelTableIncorrectValueTypeException reason) {
                    throw new InvalidOperationException(reason.Message, reason);
                }
            }
        }
        
        /// <summary>
        /// Maps each accession to one protein object shared by every hit that names it. It lives
        /// only as long as this reader, which is created once per Read call.
        /// </summary>
        private readonly Dictionary<string, ProteinInformation> proteins = new Dictionary<string, ProteinInformation>();

        private IEnumerable<TitledPeptideSearchHit> ReadHits(IEnumerator<ExcelTableReader.ExcelTableRow> rows)
        {
            var ordinal = StringComparer.OrdinalIgnoreCase;
            // Reading stops when rows run out or when the first cell equals END OF FILE in any
            // letter case.
            while (rows.MoveNext() && !ordinal.Equals(rows.Current.ReadString(firstColumn, string.Empty), "END OF FILE")) {
                var row = rows.Current;
                // Unassigned rows, and rows whose manual validation reads "incorrect" in any case,
                // are skipped before any required cell is read, so they may hold blank values.
                if (!row.ReadRequiredBoolean(Assigned)) {
                    continue;
                }
                if (ordinal.Equals(row.ReadString(ManualValidation), "incorrect")) {
                    continue;
                }
                var title = row.ReadRequiredString(SpectrumName);
                var score = row.ReadRequiredDouble(PeptideProbability);
                // Upper-casing lets lower-case letters in the report match upper-case residue
                // symbols.
                var sequence = row.ReadRequiredString(PeptideSequence).ToUpper();
                var precedingAminoAcid = AdjoiningAminoAcid(row.ReadString(PreviousAminoAcid, string.Empty));
                var followingAminoAcid = AdjoiningAminoAcid(row.ReadString(FollowingAminoAcid, string.Empty));
                var molecularMass = row.ReadRequiredDouble(PeptideMass);
                // This one PeptideInformation object is shared by every hit yielded for the row,
                // one hit per protein.
                var peptide = new PeptideInformation(precedingAminoAcid, sequence, followingAminoAcid, Modifications(row, sequence), molecularMass);
                using (var proteinInformation = Proteins(row).GetEnumerator()) {
                    while (proteinInformation.MoveNext()) {
                        yield return new TitledPeptideSearchHit(proteinInformation.Current, peptide, title, score);
                    }
                }
            }
        }

        /// <summary>
        /// The row's main protein always comes first. Then comes one entry per comma-separated
        /// accession in Other Proteins, each created with an empty description and mass -1, so it
        /// only fills gaps in a stored entry and never replaces known values.
        /// </summary>
        private IEnumerable<ProteinInformation> Proteins(ExcelTableRow row)
        {
            var mass = row.ReadRequiredDouble(ProteinMass);
            var description = row.ReadRequiredString(ProteinDescription);
            var accessions = row.ReadRequiredString(Accession);
            yield return FindAndUpdateProtein(ParseProtein(accessions, description, mass));

            var otherProteins = row.ReadString(OtherProteins);
            if (!string.IsNullOrEmpty(otherProteins)) {
                // For example, "P1,P2" becomes P1 and P2; spaces after the commas are kept.
                foreach (var otherAccession in otherProteins.Trim('"').Split(',')) {
                    yield return FindAndUpdateProtein(new ProteinInformation(otherAccession, string.Empty, -1));
                }
            }
        }

        /// <summary>
        /// Strips the surrounding quotes. With several accessions, the first becomes the key and
        /// the full list is appended to the description, so "P1,P2" with description Actin becomes
        /// accession P1 and description "Actin [P1,P2]".
        /// </summary>
        private static ProteinInformation ParseProtein(string accession, string description, double mass)
        {
            accession = accession.Trim('"');
            description = description.Trim('"');
            var accessions = accession.Split(',');
            if (accessions.Length > 1) {
                description = string.Format(CultureInfo.InvariantCulture, "{0} [{1}]", description, accession);
                accession = accessions[0];
            }
            return new ProteinInformation(accession, description, mass);
        }

        /// <summary>
        /// Returns the stored protein for the accession, adding the new one the first time it is
        /// seen. An empty description or a mass of -1 on the stored entry is filled from the
        /// newcomer. Values already set are never replaced, so the first real value wins.
        /// </summary>
        private ProteinInformation FindAndUpdateProtein(ProteinInformation discoveredProtein)
        {
            ProteinInformation protein;
            if (!proteins.TryGetValue(discoveredProtein.Accession, out protein)) {
                protein = discoveredProtein;
                proteins.Add(discoveredProtein.Accession, protein);
            }
            if (string.IsNullOrEmpty(protein.Description) && !string.IsNullOrEmpty(discoveredProtein.Description)) {
                protein.Description = discoveredProtein.Description;
            }
            if (protein.Mass == -1 && discoveredProtein.Mass != -1) {
                protein.Mass = discoveredProtein.Mass;
            }
            return protein;
        }

        /// <summary>
        /// Each comma-separated entry is split at its first colon into position text and
        /// description; "M3: Oxidation" gives position 2 and description Oxidation. The result is
        /// lazy, so parsing runs only when it is enumerated.
        /// </summary>
        private IEnumerable<PeptideModification> Modifications(ExcelTableRow row, string sequence)
        {
            var variableModifications = row.ReadString(VariableModifications);
            if (!string.IsNullOrEmpty(variableModifications)) {
                var modifications = variableModifications.Trim('"');
                foreach (var variableModification in modifications.Split(',')) {
                    var positionText = variableModification.BeforeFirst(':').TrimStart(' ');
                    var description = variableModification.AfterFirst(':');
                    var position = ParsePosition(positionText, sequence);
                    yield return new PeptideModification(description.Trim(), position);
                }
            }
        }

        /// <summary>
        /// Maps n-term to -1 and c-term to the sequence length. Any other text has its first
        /// character dropped and the number made zero-based, so M3 gives 2. A non-numeric remainder
        /// throws InvalidOperationException quoting the text.
        /// </summary>
        private static int ParsePosition(string numberText, string sequence)
        {
            int position;
            if (StringComparer.OrdinalIgnoreCase.Equals(numberText, "n-term")) {
                position = -1;
            } else if (StringComparer.OrdinalIgnoreCase.Equals(numberText, "c-term")) {
                position = sequence.Length;
            } else {
                try {
                    var trimmedText = numberText.Trim().Remove(0, 1);
                    position = int.Parse(trimmedText, CultureInfo.InvariantCulture) - 1;
                } catch (FormatException reason) {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Could not parse modification position '{0}'", numberText), reason);
                }
            }
            return position;
        }

        /// <summary>
        /// An empty neighbour cell is stored as PeptideInformation.NoBorderAminoAcid, a space.
        /// </summary>
        private static char AdjoiningAminoAcid(string entry)
        {
            return string.IsNullOrEmpty(entry) ? PeptideInformation.NoBorderAminoAcid : entry[0];
        }
    }
}
