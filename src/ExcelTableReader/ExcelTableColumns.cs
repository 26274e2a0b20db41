/*
 * Maps header text to a column position for one header row, so later rows can be read by name;
 * RequiredColumn turns a missing header into an InvalidOperationException naming it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ExcelTableReader
{
    /// <summary>
    /// The columns of a header row, found by their header text. Only headers that the selector
    /// includes are kept.
    /// </summary>
    public class ExcelTableColumns
    {
        private readonly Dictionary<string, ExcelTableColumn> columns = new Dictionary<string, ExcelTableColumn>();

        public ExcelTableColumns(object[] entries, IExcelColumnSelector columnSelector)
        {
            for (int i = 0; i < entries.Length; i++)
            {
                // Non-string cells are skipped but i still counts them, so Index stays the cell's
                // real position; a repeated header keeps its last position.
                var header = entries[i] as string;
                if (header != null && columnSelector.IncludeColumn(header))
                {
                    columns[header] = new ExcelTableColumn(i);
                }
            }
        }

        public ExcelTableColumn RequiredColumn(string header)
        {
            ExcelTableColumn column;
            if (!columns.TryGetValue(header, out column))
            {
                throw new InvalidOperationException(String.Format(CultureInfo.CurrentCulture, "Column '{0}' not found", header));
            }

            return column;
        }
    }
}
