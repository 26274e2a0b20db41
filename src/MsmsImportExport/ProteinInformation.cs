namespace MsmsImportExport {
    /// <summary>
    /// The accession is fixed at construction; description and mass can be filled in later. A
    /// mass of -1 means the mass is not known.
    /// </summary>
    public class ProteinInformation {
        private readonly string accession;

        public ProteinInformation(string accession, string description, double mass) {
            this.accession = accession;
            this.Description = description;
            this.Mass = mass;
        }

        public string Accession {
            get { return accession; }
        }

        public string Description { get; set; }

        public double Mass { get; set; }
    }
}
