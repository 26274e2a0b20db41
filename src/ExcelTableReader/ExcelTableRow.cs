/*
 * Holds the cell values of one worksheet row and reads them as typed values addressed by
 * ExcelTableColumn. Read<T> does a plain unboxing cast of the stored object, so the requested type
 * must match what the workbook delivered. A null cell read as a value type surfaces as
 * ExcelTableValueMissingException, and a value of the wrong type surfaces as
 * ExcelTableIncorrectValueTypeException. The defaulting readers skip null cells before casting,
 * while the required readers turn a missing value into an InvalidOperationException naming the
 * cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExcelTableReader
{
    public class ExcelTableRow
    {
        /// <summary>
        /// Zero-based: entry i belongs to worksheet column i + 1.
        /// </summary>
        private readonly object[] entries;

        /// <summary>
        /// Worksheet row number used as-is in cell references, so row 5 gives addresses like "C5".
        /// </summary>
        public int RowIndex { get; private set; }

        public ExcelTableRow(object[] entries, int rowIndex)
        {
            this.entries = entries;
            RowIndex = rowIndex;
        }

        public bool IsEmpty()
        {
            // Also true for a row with no entries at all.
            return entries.All(e => e == null);
        }

        public ExcelTableColumns ReadColumnHeaders()
        {
            return ReadColumnHeaders(new UseAllColumns());
        }

        public ExcelTableColumns ReadColumnHeaders(IEnumerable<string> columnSelector)
        {
            return ReadColumnHeaders(new UseSpecifiedColumns(columnSelector));
        }

        private ExcelTableColumns ReadColumnHeaders(IExcelColumnSelector columnSelector)
        {
            // This row's entries are taken as header texts, and the selector decides through
            // IncludeColumn which of them are kept.
            return new ExcelTableColumns(entries, columnSelector);
        }

        public double ReadDouble(ExcelTableColumn column, double defaultValue)
        {
            return Read(column, defaultValue);
        }

        public string ReadString(ExcelTableColumn column, string defaultValue)
        {
            return Read(column, defaultValue);
        }

        public double ReadDouble(ExcelTableColumn column)
        {
            return Read<double>(column);
        }

        public string ReadString(ExcelTableColumn column)
        {
            return Read<string>(column);
        }

        public double ReadRequiredDouble(ExcelTableColumn column)
        {
            return ReadRequiredValue<double>(column);
        }
       
        public bool ReadRequiredBoolean(ExcelTableColumn column)
        {
            return ReadRequiredValue<bool>(column);
        }

        public string ReadRequiredString(ExcelTableColumn column)
        {
            var value = ReadRequiredValue<string>(column);

            // Casting a null cell to string gives null rather than throwing, so a missing string
            // is caught here instead of in ReadRequiredValue.
            if (String.IsNullOrEmpty(value))
            {
                throw new InvalidOperationException(String.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.MissingValueAtCellFormat, CellNumber(column)));
            }

            return value;
        }

        private T Read<T>(ExcelTableColumn column, T defaultValue)
        {
            // A null column or an empty cell yields defaultValue, but a non-null value of the
            // wrong type still throws from Read<T>.
            if (column != null && entries[column.Index] != null)
            {
                return Read<T>(column);
            }

            return defaultValue;
        }

        private T ReadRequiredValue<T>(ExcelTableColumn column)
        {
            try
            {
                return Read<T>(column);
            }
            catch (ExcelTableValueMissingException e)
            {
                throw new InvalidOperationException(String.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.MissingValueAtCellFormat, CellNumber(column)), e);
            }
        }

        public T Read<T>(ExcelTableColumn column)
        {
            try
            {
                // Unboxing null into a value type such as double throws NullReferenceException,
                // which is reported as a missing value. A boxed value of another type, for example
                // a string read as double, throws InvalidCastException.
                return (T)entries[column.Index];
            }
            catch (NullReferenceException e)
            {
                var message = String.Format(
                    System.Globalization.CultureInfo.CurrentCulture, 
                    Properties.Resources.MissingValueAtCellFormat, 
                    CellNumber(column));
                throw new ExcelTableValueMissingException(message, e);
            }
            catch (InvalidCastException e)
            {
                // Turns "System.Double" into "Double" for the message.
                var targetType = typeof(T).ToString().Replace("System.", String.Empty);
                var message = String.Format(
                    System.Globalization.CultureInfo.CurrentCulture, 
                    Properties.Resources.CouldNotConvertFormat, 
                    ExcelWorkbookExtensions.CellNumber(column.Index + 1, RowIndex), 
                    entries[column.Index],
                    targetType);
                throw new ExcelTableIncorrectValueTypeException(message, e);
            }
        }

        public string CellNumber(ExcelTableColumn column)
        {
            // Column Index 2 in row 5 gives "C5".
            return ExcelWorkbookExtensions.CellNumber(column.Index + 1, RowIndex);
        }

    }
}
