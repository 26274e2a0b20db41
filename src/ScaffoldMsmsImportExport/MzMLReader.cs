/*
 * Reads an mzIdentML 1.0 document and turns it into titled peptide search hits. The constructor
 * builds two lookup tables from SequenceCollection, each keyed by element id. The peptide table
 * uses the search modifications declared in the analysis protocol, and the protein table holds
 * accession, description and mass. ReadHits then walks every SpectrumIdentificationResult, each of
 * its SpectrumIdentificationItems and each item's PeptideEvidence. It yields one hit per evidence,
 * resolving the peptide and protein references against those tables. XML parse or read errors
 * surface as InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using MsmsImportExport;
using ScaffoldMsmsImportExport.Properties;

namespace ScaffoldMsmsImportExport
{
	public class MzMLReader
	{
		/// <summary>
		/// Every element name below is in this namespace, so elements under any other namespace are
		/// not matched.
		/// </summary>
		private static readonly XNamespace ns = "http://psidev.info/psi/pi/mzIdentML/1.0";
		private static readonly XName rootNode = ns + "mzIdentML";
		private static readonly XName dataCollectionNode = ns + "DataCollection";
		private static readonly XName analysisDataNode = ns + "AnalysisData";
		private static readonly XName spectrumIdentificationListNode = ns + "SpectrumIdentificationList";
		private static readonly XName spectrumIdentificationResultNode = ns + "SpectrumIdentificationResult";
		private static readonly XName spectrumIdentificationItemNode = ns + "SpectrumIdentificationItem";
		private static readonly XName cvParamNode = ns + "cvParam";
		private static readonly XName sequenceCollectionNode = ns + "SequenceCollection";
		private static readonly XName peptideNode = ns + "Peptide";
		private static readonly XName peptideSequenceNode = ns + "peptideSequence";
		private static readonly XName modificationNode = ns + "Modification";
		private static readonly XName peptideEvidenceNode = ns + "PeptideEvidence";
		private static readonly XName dbSequenceNode = ns + "DBSequence";
		private static readonly XName seqNode = ns + "seq";
		private static readonly XName analysisProtocolCollectionNode = ns + "AnalysisProtocolCollection";
		private static readonly XName spectrumIdentificationProtocolNode = ns + "SpectrumIdentificationProtocol";
		private static readonly XName modificationParamsNode = ns + "ModificationParams";
        private static readonly XName searchModificationNode = ns + "SearchModification";
		private static readonly XName modParamNode = ns + "ModParam";

		private readonly XElement root;
		/// <summary>
		/// Keyed by Peptide id, which SpectrumIdentificationItem refers to through Peptide_ref.
		/// </summary>
		private readonly IDictionary<string, PeptideSequence> peptides;
		/// <summary>
		/// Keyed by DBSequence id, not accession, because PeptideEvidence refers to it through
		/// DBSequence_Ref.
		/// </summary>
		private readonly IDictionary<string, ProteinInformation> proteins;
		/// <summary>
		/// Name of the cvParam whose value becomes each hit's score.
		/// </summary>
		private readonly string identificationScoreTitle;

		public static MzMLReader Load(TextReader reader, string identificationScoreTitle)
		{
			try
			{
				// Parsing and building both lookup tables happen here, so a malformed document
				// fails at load time.
				return new MzMLReader(XDocument.Load(reader), identificationScoreTitle);
			}
			catch (XmlException e)
			{
				throw new InvalidOperationException(Resources.NoValidXml, e);
			}
		}

		private MzMLReader(XContainer document, string identificationScoreTitle)
		{
			this.identificationScoreTitle = identificationScoreTitle;
			// Must be assigned before PeptideCollection runs, because that method reads the search
			// modifications from this field.
			root = document.RequiredElement(MzMLReader.rootNode);
			var sequenceCollection = root.RequiredElement(MzMLReader.sequenceCollectionNode);
			peptides = PeptideCollection(sequenceCollection);
			proteins = ProteinCollection(sequenceCollection);
		}

		public IEnumerable<TitledPeptideSearchHit> ReadHits()
		{
			var hits = new List<TitledPeptideSearchHit>();
			// AddRange fully enumerates the lazy iterators inside this try, so XmlExceptions
			// raised while reading items are also wrapped here.
			try
			{
				var spectraIdentification = root.RequiredElement(MzMLReader.dataCollectionNode)
					.RequiredElement(MzMLReader.analysisDataNode)
					.RequiredElement(MzMLReader.spectrumIdentificationListNode);
				foreach (var specIdResult in spectraIdentification.Elements(MzMLReader.spectrumIdentificationResultNode))
				{
					hits.AddRange(ReadSpectrumIdentificationResult(specIdResult));
				}
			}
			catch (XmlException e)
			{
				throw new InvalidOperationException(e.Message, e);
			}
			return hits;
		}

        public IEnumerable<TitledPeptideSearchHit> ReadSpectrumIdentificationResult(XElement spectrumIdentificationResult)
		{
            // The spectrumID becomes the title shared by every hit from this result.
            var title = spectrumIdentificationResult.RequiredAttribute("spectrumID").Value;
            foreach (var spectrumIdentificationItem in spectrumIdentificationResult.Elements(MzMLReader.spectrumIdentificationItemNode))
 			{
				foreach (var peptideHit in ReadPeptideHits(spectrumIdentificationItem, title))
				{
					yield return peptideHit;
				}
			}
		}

        /// <summary>
        /// This is lazy: the score, the peptide lookup and the mass are computed only when
        /// enumeration starts. A Peptide_ref that has no entry in the peptide table throws
        /// KeyNotFoundException at that point.
        /// </summary>
        private IEnumerable<TitledPeptideSearchHit> ReadPeptideHits(XElement spectrumIdentificationItem, string title)
		{
			var score = IdentificationScore(spectrumIdentificationItem);
			var peptideRef = spectrumIdentificationItem.RequiredAttribute("Peptide_ref").Value;
			var sequence = peptides[peptideRef];
            var calculatedMassToCharge = spectrumIdentificationItem.RequiredAttributeAsNumber("calculatedMassToCharge");
            // The cast truncates any fractional charge, so 2.0 becomes 2.
            var nominalChargeState = (int)spectrumIdentificationItem.RequiredAttributeAsNumber("chargeState");
		    var massCharge = new MassCharge(calculatedMassToCharge, nominalChargeState);
		    // Every evidence of this item shares this sequence, which carries the molecular mass
		    // derived from the calculated m/z and the charge.
		    sequence = sequence.ReplaceMass(massCharge.MolecularMass);

            foreach (var peptideEvidence in spectrumIdentificationItem.Elements(MzMLReader.peptideEvidenceNode))
			{
                yield return ReadPeptideEvidence(peptideEvidence, title, score, sequence);
			}
		}

		private TitledPeptideSearchHit ReadPeptideEvidence(XElement peptideEvidence, string title, double score, PeptideSequence sequence)
		{
			var precedingAminoAcid = BorderAminoAcid(peptideEvidence.OptionalAttributeText("pre"));
			var followingAminoAcid = BorderAminoAcid(peptideEvidence.OptionalAttributeText("post"));
			var peptideInformation = new PeptideInformation(precedingAminoAcid, followingAminoAcid, sequence);

			// A DBSequence_Ref missing from the protein table throws KeyNotFoundException.
			var protein = proteins[peptideEvidence.RequiredAttribute("DBSequence_Ref").Value];
		    return new TitledPeptideSearchHit(protein, peptideInformation, title, score);
		}

		private static char BorderAminoAcid(string aminoAcidElementText)
		{
			// A null or empty attribute gives the no-border marker. Otherwise only the first
			// character is kept, so "KR" gives 'K'.
			return string.IsNullOrEmpty(aminoAcidElementText) ? PeptideInformation.NoBorderAminoAcid : aminoAcidElementText[0];
		}

		private double IdentificationScore(XContainer spectrumIdentificationItem)
		{
			// Yields NaN when the item has no cvParam with the configured title.
			return FindParamValueAsNumber(spectrumIdentificationItem, identificationScoreTitle, Double.NaN);
		}

		private IDictionary<string, PeptideSequence> PeptideCollection(XContainer sequenceCollection)
		{
			var knownModifications = ModificationCollection(root);
			var collection = new Dictionary<string, PeptideSequence>();
			foreach (var peptide in sequenceCollection.Elements(MzMLReader.peptideNode))
			{
				var peptideId = peptide.RequiredAttribute("id").Value;
				var modifications = ReadPeptideModifications(peptide, knownModifications);
				var residues = peptide.RequiredElement(MzMLReader.peptideSequenceNode).Value;
				// A repeated Peptide id makes Dictionary.Add throw ArgumentException.
				collection.Add(peptideId, new PeptideSequence(residues, modifications));
			}
			return collection;
		}

		private static IEnumerable<PeptideModification> ReadPeptideModifications(XContainer peptide, ModificationDescription knownModifications) {
			foreach (var modification in peptide.Elements(MzMLReader.modificationNode))
			{
				// Converts the 1-based location to a 0-based index, so 3 becomes 2 and 0 becomes
				// -1.
				var location = (int)modification.RequiredAttributeAsNumber("location") - 1;
				var massDelta = modification.RequiredAttribute("monoisotopicMassDelta").Value;
				var candidatesResidues = modification.RequiredAttribute("residues").Value;
				// The mass delta and residues are passed as raw text to be matched against the
				// registered search modifications.
				var modificationName = knownModifications.DescribeModification(massDelta, candidatesResidues);
				yield return new PeptideModification(modificationName, location);
			}			
		}

        private static IDictionary<string, ProteinInformation> ProteinCollection(XContainer sequenceCollection)
		{
			var collection = new Dictionary<string, ProteinInformation>();
			foreach (var sequenceDB in sequenceCollection.Elements(MzMLReader.dbSequenceNode))
			{
				var accession = sequenceDB.RequiredAttribute("accession").Value;
                var sequenceId = sequenceDB.RequiredAttribute("id").Value;
                // -1.0 marks an unknown mass. It stays when there is no seq element or when the
                // mass calculation throws ArgumentException.
                var mass = -1.0;
				try
				{
                    var residueSequence = sequenceDB.Element(MzMLReader.seqNode);
                    if (residueSequence != null) mass = AminoAcidMass.MonoisotopicProteinMass(residueSequence.Value);
				}
				catch (ArgumentException) {}
			    // Empty when no "protein description" cvParam is present.
			    var description = FindParamValueText(sequenceDB, "protein description");

            	// This Add is outside the try, so a duplicate id throws rather than being
            	// swallowed.
            	collection.Add(sequenceId, new ProteinInformation(accession, description, mass));
            }
			return collection;
		}

		private static string FindParamValueText(XContainer parent, string paramName)
		{
			var param = FindParam(parent, paramName);
            return param == null ? string.Empty : param.RequiredAttribute("value").Value;
		}

		private static double FindParamValueAsNumber(XContainer parent, string paramName, double defaultValue)
		{
			var param = FindParam(parent, paramName);
            return param == null ? defaultValue : param.RequiredAttributeAsNumber("value");
		}

		/// <summary>
		/// Only direct cvParam children are searched, and the first one whose name matches wins.
		/// </summary>
		private static XElement FindParam(XContainer parent, string paramName)
		{
			foreach (var param in parent.Elements(MzMLReader.cvParamNode))
			{
				if (param.OptionalAttributeText("name") == paramName)
				{
					return param;
				}
			}
			return null;
		}

		private static ModificationDescription ModificationCollection(XContainer root)
		{
			var collection = new ModificationDescription();
			// When any step of this path is absent, the collection stays empty and peptide
			// modifications are described against no known entries.
			var modificationsParentNode = root.OptionalDescendantElement(
                    analysisProtocolCollectionNode, spectrumIdentificationProtocolNode, modificationParamsNode);
			if (modificationsParentNode != null)
			{
				foreach (var modification in modificationsParentNode.Elements(MzMLReader.searchModificationNode))
				{
					var modificationParam = modification.RequiredElement(MzMLReader.modParamNode);
					// Fixed and variable modifications are both registered, as peptides carry both.
					var massDeltaText = modificationParam.RequiredAttribute("massDelta").Value;
					var residuesText = modificationParam.RequiredAttribute("residues").Value;
					// The display name comes from the "unknown modification" cvParam's value, or
					// is empty when that cvParam is absent.
					var nameWithUnimodCode = FindParamValueText(modificationParam, "unknown modification");
					collection.AddModification(massDeltaText, residuesText, nameWithUnimodCode);
				}
			}
		    return collection;
		}
	}
}
