using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ExcelTableReader;
using MsmsImportExport;

namespace ScaffoldMsmsImportExport
{
    public static class RowReader
    {
        /// <summary>
        /// Yields one row per line, numbered from one in read order as a spreadsheet shows them;
        /// rows are produced lazily, so the reader must stay open until enumeration finishes.
        /// </summary>
        public static IEnumerable<ExcelTableRow> ReadTabSeparatedFile(this TextReader reader)
        {
            string line;
            int rowIndex = 1;
            while ((line = reader.ReadLine()) != null)
            {
                string[] stringValues = line.Split('\t');
                object[] values = stringValues.Select(EntryType).ToArray();
                yield return new ExcelTableRow(values, rowIndex++);
            }
        }

        private static object EntryType(string entry)
        {
            if (entry.Length == 0)
                return entry;
            double factor = 1.0;
            string number = entry;
            // Only a trailing '%' marks a percentage, so "12.5%" becomes 0.125; a '%' elsewhere
            // leaves the entry unscaled.
            if (entry.IndexOf('%') == entry.Length - 1)
            {
                number = entry.Left(entry.Length - 1);
                factor = 0.01;
            }
            double asDouble;
            if (double.TryParse(number, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out asDouble))
                return asDouble*factor;
            // Booleans are tried on the original entry after numbers fail; anything else,
            // including empty cells, stays a string.
            bool asBool;
            if (bool.TryParse(entry, out asBool))
                return asBool;
            return entry;
        }
    }
}
