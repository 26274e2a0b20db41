using System.Collections.Generic;

namespace ExcelTableReader
{
    /// <summary>
    /// Includes only the columns whose header is one of the given names.
    /// </summary>
    class UseSpecifiedColumns : IExcelColumnSelector
    {
        private readonly HashSet<string> headers;

        public UseSpecifiedColumns(IEnumerable<string> headers)
        {
            this.headers = new HashSet<string>(headers);
        }

        public bool IncludeColumn(string header)
        {
            return headers.Contains(header);
        }
    }
}
