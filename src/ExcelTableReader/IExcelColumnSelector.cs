/*
 * Decides, for each header text, whether its column is kept.
 */
namespace ExcelTableReader
{
    public interface IExcelColumnSelector
    {
        bool IncludeColumn(string header);
    }
}
