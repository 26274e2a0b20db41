/*
 * Turns a modification's mass delta and residue text into a readable description. AddModification
 * registers entries keyed on mass delta and residues together. DescribeModification builds a key
 * the same way and returns the registered description, or falls back to the mass delta with its
 * residues when nothing matches. The stored description plays no part in key comparison.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ScaffoldMsmsImportExport
{
    public class ModificationDescription
    {
        /// <summary>
        ///  dictionary from mass delta and residues to the modification with its readable description;
        /// </summary>
        private readonly Dictionary<Modification, Modification> modifications = 
            new Dictionary<Modification, Modification>(new SameMassDeltaAndResidues());

        public void AddModification(string massDelta, string residues, string name)
        {
            var kind = CreateModification(massDelta, residues, name);
            // Registering the same mass delta and residues twice throws, because Dictionary.Add
            // rejects duplicate keys.
            this.modifications.Add(kind, kind);
        }

        private static Modification CreateModification(string massDelta, string residues, string name)
        {
            // For example, name "Oxidation" with residues "M" gives "Oxidation (M)", while an
            // empty name with mass delta "15.99" gives "15.99 (M)".
            var nameOrMassDelta = string.IsNullOrEmpty(name) ? massDelta : name;
            return new Modification
                       {
                           MassDelta = massDelta,
                           Residues = residues,
                           Description = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", nameOrMassDelta, residues)
                       };
        }

        public string DescribeModification(string massDifference, string residues)
        {
            var key = CreateModification(massDifference, residues, string.Empty);
            Modification existingModification;
            modifications.TryGetValue(key, out existingModification);
            // On a miss existingModification stays null, so the key's own mass-based description
            // is returned.
            return (existingModification ?? key).Description;
        }

        private class Modification
        {
            public string MassDelta { get; set; }
            public string Residues { get; set; }
            public string Description { get; set; }
        }

        private class SameMassDeltaAndResidues : IEqualityComparer<Modification>
        {
            public bool Equals(Modification x, Modification y)
            {
                return x.MassDelta == y.MassDelta && x.Residues == y.Residues;
            }

            public int GetHashCode(Modification obj)
            {
                // Both strings must be non-null, since each one is hashed.
                return obj.MassDelta.GetHashCode() ^ obj.Residues.GetHashCode();
            }
        }
    }
}
