/*
 * Peptide record that pairs the residues adjoining it in the protein with a PeptideSequence
 * holding the sequence, variable modifications and mass. Every shorter constructor chains toward
 * the five-argument one, supplying a space for missing neighbours, an empty modification array and
 * -1 for the mass; that constructor builds the PeptideSequence. All other members forward to that
 * sequence object.
 */
using System.Collections.Generic;

namespace MsmsImportExport {
    public class PeptideInformation {
        /// <summary>
        /// Stored in place of a preceding or following residue when none is given; the Scaffold
        /// reader turns an empty neighbour cell into this value.
        /// </summary>
        public const char NoBorderAminoAcid = ' ';
        private readonly char precedingAminoAcid;
        private readonly char followingAminoAcid;
        private readonly PeptideSequence peptideSequence;

        public PeptideInformation(char precedingAminoAcid, string sequence, char followingAminoAcid)
            : this (precedingAminoAcid, sequence, followingAminoAcid, new PeptideModification[0], -1) { }

        public PeptideInformation(char precedingAminoAcid, string sequence, char followingAminoAcid, double molecularMass)
            : this(precedingAminoAcid, sequence, followingAminoAcid, new PeptideModification[0], molecularMass) { }

        public PeptideInformation(string sequence, IEnumerable<PeptideModification> variableModifications)
            : this(NoBorderAminoAcid, sequence, NoBorderAminoAcid, variableModifications, -1) { }

        public PeptideInformation(string sequence, IEnumerable<PeptideModification> variableModifications, double molecularMass)
            : this(NoBorderAminoAcid, sequence, NoBorderAminoAcid, variableModifications, molecularMass) { }

        public PeptideInformation(string sequence, double molecularMass)
            : this(NoBorderAminoAcid, sequence, NoBorderAminoAcid, new PeptideModification[0], molecularMass) { }

        public PeptideInformation(char precedingAminoAcid, string sequence, char followingAminoAcid, IEnumerable<PeptideModification> variableModifications)
            : this(precedingAminoAcid, sequence, followingAminoAcid, variableModifications, -1) { }

        /// <summary>
        /// The sequence string, modifications and mass go only to the new PeptideSequence; this
        /// class keeps just the two neighbour characters beside it.
        /// </summary>
        public PeptideInformation(char precedingAminoAcid, string sequence, char followingAminoAcid, IEnumerable<PeptideModification> variableModifications, double molecularMass)
            : this(precedingAminoAcid, followingAminoAcid, new PeptideSequence(sequence, variableModifications, molecularMass)) { }

        public PeptideInformation(char precedingAminoAcid, char followingAminoAcid, PeptideSequence peptideSequence) {
            this.precedingAminoAcid = precedingAminoAcid;
            this.followingAminoAcid = followingAminoAcid;
            this.peptideSequence = peptideSequence;
        }

        public double CalculatedMolecularMass {
            get { return peptideSequence.CalculatedMolecularMass; }
        }

        public void AddModification(PeptideModification modification) {
            peptideSequence.AddModification(modification);
        }

        public char PrecedingAminoAcid {
            get { return precedingAminoAcid; }
        }

        public char FollowingAminoAcid {
            get { return followingAminoAcid; }
        }

        public string Sequence {
            get { return peptideSequence.Sequence; }
        }

        public int ModificationCount {
            get { return peptideSequence.ModificationCount; }
        }

        /// <summary>
        /// Returned straight from the sequence object; no copy is made here.
        /// </summary>
        public IList<PeptideModification> VariableModifications {
            get { return peptideSequence.VariableModifications; }
        }
        
        public void AddModifications(IEnumerable<PeptideModification> modifications) {
            peptideSequence.AddModifications(modifications);
        }

        /// <summary>
        /// NTerminal and CTerminal are likewise read from the sequence object on each access.
        /// </summary>
        public int NTerminal {
            get { return peptideSequence.NTerminal; }
        }

        public int CTerminal {
            get { return peptideSequence.CTerminal; }
        }

        /// <summary>
        /// PeptideSequence decides which index values are accepted and what comes back when no
        /// modification sits at that index.
        /// </summary>
        public PeptideModification ModificationAtPosition(int index) {
            return peptideSequence.ModificationAtPosition(index);
        }
    }
}
