/*
 * Immutable m/z and charge pair, converted to and from neutral mass with the proton mass.
 * FromMolecularMass divides the mass by the charge and adds a proton, and MolecularMass reverses
 * this, so mass 1000 at charge 2 gives m/z 501.00727646688.
 */
namespace MsmsImportExport {
    class MassCharge {
        private const double protonMass = 1.00727646688;
        private readonly double mz;
        private readonly int charge;

        public MassCharge(double mz, int charge) {
            this.mz = mz;
            this.charge = charge;
        }

        public static MassCharge FromMolecularMass(double molecularMass, int charge) {
            return new MassCharge(molecularMass / charge + protonMass, charge);
        }

        /// <summary>
        /// MH+ already carries one proton, which is removed before dividing by the charge.
        /// </summary>
        public static MassCharge FromMHPlus(double mhPlus, int charge) {
            return FromMolecularMass(mhPlus - protonMass, charge);
        }

        public double MZ {
            get { return this.mz; }
        }

        public int Charge {
            get { return this.charge; }
        }

        public MassCharge SinglyProtonatedMZ() {
            return new MassCharge(this.MolecularMass + protonMass, 1);
        }

        public double MolecularMass {
            get { return (this.mz - protonMass) * this.charge; }
        }
    }
}
