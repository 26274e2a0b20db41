using System.Collections.Generic;
using System.Linq;

namespace MsmsImportExport {
    /// <summary>
    /// One peptide hit on one protein for a spectrum, with the spectrum's title and the hit's
    /// score.
    /// </summary>
    public class TitledPeptideSearchHit {
        private readonly ProteinInformation protein;
        private readonly PeptideInformation peptide;
        private readonly string title;
        private readonly double score;

        public TitledPeptideSearchHit(ProteinInformation protein, PeptideInformation peptide, string title, double score) {
            this.protein = protein;
            this.peptide = peptide;
            this.title = title;
            this.score = score;
        }

        /// <summary>
        /// The hit as a table row keyed by the PeptideImportNode names. The modifications are a
        /// list of rows keyed by ModificationPosition and ModificationDescription.
        /// </summary>
        public IDictionary<string, object> ToExportFormat() {
            var modifications = peptide.VariableModifications.Select(m => (IDictionary<string, object>)new Dictionary<string, object> {
                { PeptideImportNode.ModificationPosition, m.Position },
                { PeptideImportNode.ModificationDescription, m.Description }
            }).ToList();
            return new Dictionary<string, object> {
                { PeptideImportNode.ProteinAccession, protein.Accession },
                { PeptideImportNode.ProteinDescription, protein.Description },
                { PeptideImportNode.ProteinMass, protein.Mass },
                { PeptideImportNode.PeptidePrecedingAA, peptide.PrecedingAminoAcid },
                { PeptideImportNode.PeptideFollowingAA, peptide.FollowingAminoAcid },
                { PeptideImportNode.PeptideSequence, peptide.Sequence },
                { PeptideImportNode.PeptideMass, peptide.CalculatedMolecularMass },
                { PeptideImportNode.PeptideModifications, modifications },
                { PeptideImportNode.ProteinScore, score },
                { PeptideImportNode.QueryTitle, title }
            };
        }
    }
}
