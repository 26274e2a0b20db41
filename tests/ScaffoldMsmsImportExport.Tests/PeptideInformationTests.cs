/*
 * Tests PeptideInformation's terminal positions and lookup by position: NTerminal is -1 and
 * CTerminal is the sequence length, 5 for PEPMK, so both terminal modifications are found at those
 * positions.
 */
using MsmsImportExport;
using Xunit;

namespace ScaffoldMsmsImportExport.Tests
{
    public class PeptideInformationTests
    {
        [Fact]
        public void ModificationsAreFoundByPosition()
        {
            var peptide = new PeptideInformation('K', "PEPMK", 'A', new[] { new PeptideModification("Oxidation (M)", 3) }, 600.3);
            peptide.AddModification(new PeptideModification("Acetyl", peptide.NTerminal));
            peptide.AddModifications(new[] { new PeptideModification("Amidated", peptide.CTerminal) });

            Assert.Equal("PEPMK", peptide.Sequence);
            Assert.Equal('K', peptide.PrecedingAminoAcid);
            Assert.Equal('A', peptide.FollowingAminoAcid);
            Assert.Equal(600.3, peptide.CalculatedMolecularMass);
            // Modifications from the constructor, AddModification and AddModifications all land in
            // one list.
            Assert.Equal(3, peptide.ModificationCount);
            Assert.Equal("Oxidation (M)", peptide.ModificationAtPosition(3).Description);
            Assert.Equal("Acetyl", peptide.ModificationAtPosition(-1).Description);
            Assert.Equal("Amidated", peptide.ModificationAtPosition(5).Description);
            // No modification at position 0 gives null; the two-argument constructor leaves the
            // mass at -1.
            Assert.Null(peptide.ModificationAtPosition(0));
            Assert.Equal(-1, new PeptideInformation("GAK", new PeptideModification[0]).CalculatedMolecularMass);
        }
    }
}
