/*
 * Tests reading mzIdentML 1.0 into hits with ScaffoldMzMLReader and MzMLReader, and naming
 * modifications with ModificationDescription. The sample has two proteins, two peptides, the
 * search's modification list and two spectra; each PeptideEvidence under an identification item
 * becomes its own hit, so spectrum 1 gives one row for DB1 and one for DB2. Hits are compared
 * through ToExportFormat, so the keys checked are the export row names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace ScaffoldMsmsImportExport.Tests
{
    public class MzMLReaderTests
    {
        /// <summary>
        /// Both Modification elements of PEP1 match a SearchModification by mass delta and
        /// residues; DB2's sequence holds an X and has no pre or post attributes, and spectrum 2
        /// has no score parameter.
        /// </summary>
        private const string File = @"<mzIdentML xmlns='http://psidev.info/psi/pi/mzIdentML/1.0'>
  <SequenceCollection>
    <DBSequence id='DB1' accession='P1'><seq>GAK</seq><cvParam name='protein description' value='Protein one'/></DBSequence>
    <DBSequence id='DB2' accession='P2'><seq>GXK</seq></DBSequence>
    <Peptide id='PEP1'>
      <peptideSequence>PEPMK</peptideSequence>
      <Modification location='4' residues='M' monoisotopicMassDelta='15.994915'/>
      <Modification location='0' residues='.' monoisotopicMassDelta='42.010565'/>
    </Peptide>
    <Peptide id='PEP2'><peptideSequence>GAK</peptideSequence></Peptide>
  </SequenceCollection>
  <AnalysisProtocolCollection><SpectrumIdentificationProtocol><ModificationParams>
    <SearchModification fixedMod='false'><ModParam massDelta='15.994915' residues='M'><cvParam name='unknown modification' value='Oxidation'/></ModParam></SearchModification>
    <SearchModification fixedMod='true'><ModParam massDelta='42.010565' residues='.'><cvParam name='unknown modification' value='Acetyl'/></ModParam></SearchModification>
  </ModificationParams></SpectrumIdentificationProtocol></AnalysisProtocolCollection>
  <DataCollection><AnalysisData><SpectrumIdentificationList>
    <SpectrumIdentificationResult spectrumID='spectrum 1'>
      <SpectrumIdentificationItem Peptide_ref='PEP1' calculatedMassToCharge='300.5' chargeState='2'>
        <PeptideEvidence DBSequence_Ref='DB1' pre='K' post='A'/>
        <PeptideEvidence DBSequence_Ref='DB2'/>
        <cvParam name='Scaffold: Peptide Probability' value='0.95'/>
      </SpectrumIdentificationItem>
    </SpectrumIdentificationResult>
    <SpectrumIdentificationResult spectrumID='spectrum 2'>
      <SpectrumIdentificationItem Peptide_ref='PEP2' calculatedMassToCharge='275.2' chargeState='1'>
        <PeptideEvidence DBSequence_Ref='DB1' pre='R' post='-'/>
      </SpectrumIdentificationItem>
    </SpectrumIdentificationResult>
  </SpectrumIdentificationList></AnalysisData></DataCollection>
</mzIdentML>";

        [Fact]
        public void ReadHitsGivesOneHitForEachPeptideEvidence()
        {
            var rows = ScaffoldMzMLReader.Load(new StringReader(File)).ReadHits().Select(h => h.ToExportFormat()).ToList();

            Assert.Equal(new[] { "spectrum 1", "spectrum 1", "spectrum 2" }, rows.Select(r => r["queryTitle"]));
            var first = rows[0];
            Assert.Equal("P1", first["proteinAccession"]);
            Assert.Equal("Protein one", first["proteinDescription"]);
            // The expected protein mass for DB1's sequence GAK is a sum of four constants.
            Assert.Equal(18.010565 + 57.021464 + 71.037114 + 128.09496, (double)first["proteinMass"], 6);
            Assert.Equal("PEPMK", first["peptideSequence"]);
            // The peptide mass comes from m/z and charge: subtract the constant, then multiply by
            // the charge 2.
            Assert.Equal((300.5 - 1.00727646688) * 2, (double)first["peptideMass"], 6);
            Assert.Equal('K', first["precedingAA"]);
            Assert.Equal('A', first["followingAA"]);
            Assert.Equal(0.95, first["proteinScore"]);
            var modifications = (IEnumerable<IDictionary<string, object>>)first["modifications"];
            // mzIdentML locations are one-based with 0 for the N-terminus, so location 4 becomes 3
            // and location 0 becomes -1, in file order.
            Assert.Equal(new object[] { 3, -1 }, modifications.Select(m => m["modificationPosition"]));
            Assert.Equal(new[] { "Oxidation (M)", "Acetyl (.)" }, modifications.Select(m => m["modificationDescription"]));
            // A protein without description or with a residue that has no mass.
            Assert.Equal(new object[] { "P2", string.Empty, -1.0, ' ', ' ' }, new[] { "proteinAccession", "proteinDescription", "proteinMass", "precedingAA", "followingAA" }.Select(k => rows[1][k]));
            // With no score parameter the score is NaN rather than zero.
            Assert.True(double.IsNaN((double)rows[2]["proteinScore"]));
            // Charge 1 gives 275.2 - 1.00727646688 = 274.19272353312.
            Assert.Equal(274.19272353312, (double)rows[2]["peptideMass"], 6);
        }

        [Fact]
        public void FaultyFilesGiveInvalidOperationException()
        {
            // Unparsable text fails at Load, not at ReadHits, with the XmlException kept as inner
            // exception.
            var notXml = Assert.Throws<InvalidOperationException>(() => ScaffoldMzMLReader.Load(new StringReader("not xml")));
            Assert.IsType<XmlException>(notXml.InnerException);
            Assert.Equal("The file is not valid XML.", notXml.Message);

            // A file with no SpectrumIdentificationList still loads; only ReadHits fails.
            var noResults = MzMLReader.Load(new StringReader("<mzIdentML xmlns='http://psidev.info/psi/pi/mzIdentML/1.0'><SequenceCollection/></mzIdentML>"), "score");
            Assert.Throws<InvalidOperationException>(() => noResults.ReadHits());
        }

        [Fact]
        public void ModificationsAreNamedByTheirMassDeltaAndResidues()
        {
            var descriptions = new ModificationDescription();
            descriptions.AddModification("15.994915", "M", "Oxidation");
            descriptions.AddModification("79.966331", "STY", string.Empty);

            // A named pair prints as name then residues in brackets; an empty name or an unknown
            // pair falls back to the mass delta, and adding a pair twice throws ArgumentException
            // even with a new name.
            Assert.Equal("Oxidation (M)", descriptions.DescribeModification("15.994915", "M"));
            Assert.Equal("79.966331 (STY)", descriptions.DescribeModification("79.966331", "STY"));
            Assert.Equal("15.994915 (C)", descriptions.DescribeModification("15.994915", "C"));
            Assert.Throws<ArgumentException>(() => descriptions.AddModification("15.994915", "M", "Other"));
        }
    }
}
