/*
 * Supplies the Stream that export code writes to for a file name.
 */
using System.IO;

namespace MsmsImportExport
{
    internal interface IExportStreamCreator
    {
        Stream CreateExportStream(string fileName);
    }
}
