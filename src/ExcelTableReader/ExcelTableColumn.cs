namespace ExcelTableReader
{
    /// <summary>
    /// A column of a table, by its zero-based index in the row.
    /// </summary>
    public class ExcelTableColumn
    {
        public ExcelTableColumn(int index)
        {
            Index = index;
        }

        public int Index { get; private set; }
    }
}
