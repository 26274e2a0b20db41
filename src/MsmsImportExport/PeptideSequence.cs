using System.Collections.Generic;
using System.Linq;

namespace MsmsImportExport {
    /// <summary>
    /// The residues of a peptide with its variable modifications. Positions are zero-based, with
    /// -1 for the N-terminus and the sequence length for the C-terminus. A molecular mass of -1
    /// means no mass is given.
    /// </summary>
    public class PeptideSequence {
        private readonly string sequence;
        private readonly List<PeptideModification> modifications;
        private readonly double molecularMass;

        public PeptideSequence(string sequence, IEnumerable<PeptideModification> modifications)
            : this(sequence, modifications, -1) { }

        public PeptideSequence(string sequence, IEnumerable<PeptideModification> modifications, double molecularMass) {
            this.sequence = sequence;
            this.modifications = new List<PeptideModification>(modifications);
            this.molecularMass = molecularMass;
        }

        /// <summary>
        /// Returns a new sequence with the same residues and modifications and the given mass.
        /// </summary>
        public PeptideSequence ReplaceMass(double mass) {
            return new PeptideSequence(sequence, modifications, mass);
        }

        public string Sequence {
            get { return sequence; }
        }

        public double CalculatedMolecularMass {
            get { return molecularMass; }
        }

        public int ModificationCount {
            get { return modifications.Count; }
        }

        public IList<PeptideModification> VariableModifications {
            get { return modifications; }
        }

        public void AddModification(PeptideModification modification) {
            modifications.Add(modification);
        }

        public void AddModifications(IEnumerable<PeptideModification> modifications) {
            this.modifications.AddRange(modifications);
        }

        public int NTerminal {
            get { return -1; }
        }

        public int CTerminal {
            get { return sequence.Length; }
        }

        public PeptideModification ModificationAtPosition(int index) {
            return modifications.FirstOrDefault(m => m.Position == index);
        }
    }
}
