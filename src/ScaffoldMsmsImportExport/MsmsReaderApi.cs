using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel.Composition;
using System.IO;
using MsmsImportExport;

namespace ScaffoldMsmsImportExport
{
    public static class MsmsReaderApi
    {
        /// <summary>
        /// Imports search results from one or more Scaffold spectrum report files chosen by the user.
        /// </summary>
        /// <returns>A sequence of items, corresponding to rows in a table, where each item is a table whose columns have names.</returns>
        [ExportMetadata("Identifier", "1FDD5045-E1AE-4F6F-9D7A-EADCF9E79638")]
        [ExportMetadata("Title", "Scaffold Spectrum Report")]
        [ExportMetadata("MsmsExportMethod", "MgfFileBuiltIn")]
        [Export("Nonlinear.Rothbury.Lcms.ProteinIdImportMethod")]
        public static IEnumerable<IDictionary<string, object>> ImportSpectrumReport()
        {
            // The dialog is disposed when the method returns, but the rows are already collected
            // into a list by then.
            using (var importFileDialog = new OpenFileDialog())
            {
                // ReSharper disable LocalizableElement
                importFileDialog.Filter = "Scaffold Spectrum Report files (*.xls)|*.xls";
                importFileDialog.Multiselect = true;
                importFileDialog.SupportMultiDottedExtensions = true;
                importFileDialog.Title = "Import search results";
                // ReSharper restore LocalizableElement
                if (importFileDialog.ShowDialog() != DialogResult.OK)
                    return null;
                var list = new List<TitledPeptideSearchHit>();
                foreach (var filename in importFileDialog.FileNames)
                {
                    // All chosen files are read fully before any row is returned; rows keep file
                    // selection order.
                    list.AddRange(SpectrumReportReader.ReadExcelFile(new FileInfo(filename)));
                }
                return list.Select(h => h.ToExportFormat());
            }
        }
    }
}
