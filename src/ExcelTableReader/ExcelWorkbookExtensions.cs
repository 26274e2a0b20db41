/*
 * Reads a worksheet row through Excel interop into an ExcelTableRow and builds A1-style cell
 * addresses from 1-based column and row numbers. ReadRow uses CellNumber for both ends of its
 * range, and CellNumber relies on ColumnNumber, which covers columns A to ZZ.
 */
using System;
using System.Linq;
using System.Text;
using Excel = Microsoft.Office.Interop.Excel;

namespace ExcelTableReader
{
    static class ExcelWorkbookExtensions
    {
        /// <summary>
        /// Reads columns 1 to columnCount of one worksheet row in a single range call. Value2
        /// returns a 1-based two-dimensional array, hence GetValue(1, i + 1), or for a single
        /// cell its value alone.
        /// </summary>
        public static ExcelTableRow ReadRow(this Excel.Worksheet worksheet, int index, int columnCount)
        {
            var begin = CellNumber(1, index);
            var end = CellNumber(columnCount, index);

            var range = worksheet.Range[begin, end];
            var values = range.Value2 as Array;
            // With a columnCount of 1 the range is a single cell, and Value2 is not an array.
            if (values == null)
            {
                return new ExcelTableRow(new[] { range.Value2 }, index);
            }
            // The length of the second dimension is the number of columns read.
            var entries = new object[values.GetLength(1)];

            for (int i = 0; i < entries.Length; i++)
            {
                entries[i] = values.GetValue(1, i + 1);
            }
            return new ExcelTableRow(entries, index);
        }

        public static string CellNumber(int columnIndex, int rowIndex)
        {
            return ColumnNumber(columnIndex) + rowIndex.ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        public static string ColumnNumber(int column)
        {
            if (column < 1)
            {
                throw new ArgumentException("Value must be greater than 0", "column");
            }

            int secondLetterIndex;
            // For column 28, DivRem(27, 26) gives 1 remainder 1, so the letters A and B make "AB".
            // Column 26 gives 0 remainder 25, so only "Z" is written.
            var firstLetterIndex = Math.DivRem(column - 1, 26, out secondLetterIndex);

            var builder = new StringBuilder(2);
            if (firstLetterIndex > 0)
            {
                builder.Append(ToColumnLetter(firstLetterIndex - 1));
            }
            builder.Append(ToColumnLetter(secondLetterIndex));

            return builder.ToString();
        }

        private static string ToColumnLetter(int column)
        {
            // This is reached for columns above 702 (ZZ), where the first-letter index exceeds 25.
            if (column > 25)
            {
                throw new ArgumentException(Properties.Resources.ColumnMustNotBeMoreThan26, "column");
            }

            return Char.ConvertFromUtf32('A' + column);
        }
    }
}
