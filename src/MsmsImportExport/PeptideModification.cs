/*
 * Pairs a modification description with a residue position; the position is fixed after
 * construction, while the description stays settable.
 */
namespace MsmsImportExport {
    public class PeptideModification {
        private readonly int position;

        public PeptideModification(string description, int position) {
            this.Description = description;
            this.position = position;
        }

        public string Description { get; set; }

        public int Position {
            get { return position; }
        }
    }
}
