/*
 * Runs each MEF export in the program's own folder whose contract name matches the one on
 * MsmsReaderApi.ImportSpectrumReport, and prints what it returns. An export is a parameterless
 * function giving rows as string-keyed dictionaries, with metadata read by its Title key. A null
 * result moves on to the next export, while an InvalidOperationException ends the run with exit
 * code 1. Format and FormatValue turn each row into one line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ScaffoldMsmsImportExport;

namespace ImportHost
{
    /// <summary>
    /// Does the host program's part: finds the plug-in's import methods in this folder through
    /// MEF, calls each and prints the rows it returns, one line a hit.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main()
        {
            var contract = typeof(MsmsReaderApi).GetMethod("ImportSpectrumReport").GetCustomAttribute<ExportAttribute>().ContractName;
            using (var catalog = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory))
            using (var container = new CompositionContainer(catalog))
            {
                foreach (var import in container.GetExports<Func<IEnumerable<IDictionary<string, object>>>, IDictionary<string, object>>(contract))
                {
                    Console.WriteLine(import.Metadata["Title"]);
                    IEnumerable<IDictionary<string, object>> rows;
                    try
                    {
                        rows = import.Value();
                    }
                    catch (InvalidOperationException e)
                    {
                        Console.Error.WriteLine(e.Message);
                        // Returning inside both using blocks still disposes container and catalog,
                        // and no later import runs.
                        return 1;
                    }
                    if (rows == null)
                    {
                        Console.WriteLine("No file was chosen.");
                        continue;
                    }
                    foreach (var row in rows)
                    {
                        Console.WriteLine(Format(row));
                    }
                }
            }
            return 0;
        }

        private static string Format(IDictionary<string, object> row)
        {
            return string.Join("; ", row.Select(p => p.Key + "=" + FormatValue(p.Value)));
        }

        /// <summary>
        /// The modifications are a list of rows of their own.
        /// </summary>
        private static string FormatValue(object value)
        {
            var rows = value as IEnumerable<IDictionary<string, object>>;
            // A list of rows prints as [{k=v; k=v}, {...}], with Format called again for each row;
            // other values print culture-invariantly, so doubles keep a decimal point.
            return rows == null
                ? Convert.ToString(value, CultureInfo.InvariantCulture)
                : "[" + string.Join(", ", rows.Select(r => "{" + Format(r) + "}")) + "]";
        }
    }
}
