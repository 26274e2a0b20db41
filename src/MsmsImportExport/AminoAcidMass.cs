using System;
using System.Linq;
using System.Globalization;

namespace MsmsImportExport {
	static class AminoAcidMass {
		/// <summary>
		/// This table is indexed by letter minus 'A', so its 26 entries must stay in alphabetical
		/// order. An entry of -1 marks a letter with no mass here.
		/// </summary>
		private static readonly double[] monoisotopicMass = new double[] {
			71.037114,		// A  alanine
			114.53493499999999,  // B  (D-N-average)
			103.00919,		// C  cysteine
			115.02694,		// D  aspartic acid
			129.04259,		// E  glutamic acid
			147.06841,		// F  phenylalanine
			57.021464,		// G  glycine
			137.05891,		// H  histidine
			113.08406,		// I  isoleucine
			113.08406,		// J  (I or L)
			128.09496,		// K  lysine
			113.08406,		// L  leucine
			131.040485,		// M  methionine
			114.04293,		// N  asparagine
			-1,			// O  pyrrolysine
			97.052764,		// P  proline
			128.05858,		// Q  glutamine
			156.10111,		// R  arginine
			87.032028,		// S  serine
			101.04768,		// T  threonine
			-1,			// U  selenocystein
			99.068414,		// V  valine
			186.07931,		// W  tryptophan
			-1,			// X  (any)
			163.06332,		// Y  tyrosine
			128.550585		// Z  (E-Q-average)
		};

		/// <summary>
		/// Adds one water mass to the summed residue masses. Spaces and control characters are
		/// ignored, while any other non-residue character throws.
		/// </summary>
		public static double MonoisotopicProteinMass(string sequence) {
			const double H2O = 18.010565;
			double total = H2O;
			foreach (var r in sequence.ToCharArray().Where(c => c > ' ')) {
				total += ResidueMass(r);
			}
			return total;
		}

		public static int MonoisotopicNominalProteinMass(string sequence) {
			return (int)Math.Round(MonoisotopicProteinMass(sequence));
		}

		/// <summary>
		/// Only the uppercase letters A to Z are accepted. Letters whose mass is -1 (O, U, X) are
		/// also rejected.
		/// </summary>
		public static double ResidueMass(char residue) {
			if (residue < 'A' || residue > 'Z') {
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "{0} is not a valid residue symbol", residue));
			}
			var mass = monoisotopicMass[residue - 'A'];
			if (mass < 0) {
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "{0} is not a valid residue symbol", residue));
			}
			return mass;
		}
	}
}
