/*
 * Passes the text reader to MzMLReader.Load along with the fixed label "Scaffold: Peptide
 * Probability".
 */
using System.IO;

namespace ScaffoldMsmsImportExport
{
    public static class ScaffoldMzMLReader
    {
        public static MzMLReader Load(TextReader reader)
        {
            return MzMLReader.Load(reader, "Scaffold: Peptide Probability");
        }
    }
}
