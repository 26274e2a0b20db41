/*
 * A column selector that keeps every header, whatever its text.
 */
namespace ExcelTableReader
{
    class UseAllColumns : IExcelColumnSelector
    {
        public bool IncludeColumn(string header)
        {
            return true;
        }
    }
}
